using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The web site started as the README starts it, on a free port, for the tests of one collection.
    /// </summary>
    public class Site : IDisposable
    {
        public string Url { get; private set; }
        private readonly System.Diagnostics.Process process;

        private readonly StringBuilder log = new StringBuilder();

        public Site()
        {
            int port;
            do
                port = FreePort(0);
            while (port > 65000 || FreePort(port + 1) == 0);
            Url = "http://127.0.0.1:" + port + "/";
            process = Programs.Start("001_CascadeDropDownWeb/start.sh", port.ToString());
            process.OutputDataReceived += (s, e) => log.AppendLine(e.Data);
            process.ErrorDataReceived += (s, e) => log.AppendLine(e.Data);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            for (var started = DateTime.Now; ; Thread.Sleep(1000))
            {
                Assert.False(process.HasExited, "start.sh stopped: " + log);
                Assert.True(DateTime.Now - started < TimeSpan.FromMinutes(5), "The site did not start: " + log);
                try
                {
                    new Browser(this).Get("About.aspx");
                    return;
                }
                catch (WebException)
                {
                }
            }
        }

        /// <summary>
        /// The port if it is free (0 for any), else 0.
        /// </summary>
        private static int FreePort(int port)
        {
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                return port;
            }
            catch (SocketException)
            {
                return 0;
            }
        }

        public void Dispose()
        {
            // start.sh stops nginx and the FastCGI server when it is asked to end.
            System.Diagnostics.Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit(10000);
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>
    /// Gets pages and posts their forms back as a browser would, following redirects within the
    /// site only.
    /// </summary>
    public class Browser
    {
        private readonly Site site;
        private readonly CookieContainer cookies = new CookieContainer();

        public Uri Url { get; private set; }
        public string Page { get; private set; }

        public Browser(Site site)
        {
            this.site = site;
        }

        public Cookie Cookie(string name)
        {
            return cookies.GetCookies(new Uri(site.Url))[name];
        }

        public Browser Get(string path)
        {
            return Send(new Uri(new Uri(site.Url), path), null);
        }

        /// <summary>
        /// Posts the form with its hidden fields and the lists' chosen values; each name given
        /// stands for the field whose name ends in it.
        /// </summary>
        public Browser Post(params string[] namesAndValues)
        {
            var form = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (Match select in Regex.Matches(Page, "<select name=\"([^\"]+)\"(.*?)</select>", RegexOptions.Singleline))
            {
                var option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = option.Success ? option.Groups[1].Value : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"").Groups[1].Value;
            }
            for (int i = 0; i < namesAndValues.Length; i += 2)
                form[FieldName(namesAndValues[i])] = namesAndValues[i + 1];
            var action = WebUtility.HtmlDecode(Regex.Match(Page, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
            return Send(new Uri(Url, action), string.Join("&", form.Select(f => f.Key + "=" + Uri.EscapeDataString(f.Value))));
        }

        /// <summary>
        /// Chooses a value in a list, whose change posts the page back.
        /// </summary>
        public Browser Choose(string list, string value)
        {
            return Post(list, value, "__EVENTTARGET", FieldName(list));
        }

        /// <summary>
        /// The list's options as "text=value", "*" marking the chosen one; null when the page does
        /// not show the list.
        /// </summary>
        public string[] Options(string list)
        {
            var select = Regex.Match(Page, "<select name=\"[^\"]*\\$" + list + "\"(.*?)</select>", RegexOptions.Singleline);
            if (!select.Success)
                return null;
            return Regex.Matches(select.Groups[1].Value, "<option( selected=\"selected\")? value=\"([^\"]*)\">([^<]*)<").Cast<Match>()
                .Select(m => (m.Groups[1].Success ? "*" : "") + WebUtility.HtmlDecode(m.Groups[3].Value) + "=" + m.Groups[2].Value).ToArray();
        }

        private string FieldName(string name)
        {
            return name.StartsWith("__") ? name : Regex.Match(Page, "name=\"([^\"]*\\$" + Regex.Escape(name) + ")\"").Groups[1].Value;
        }

        private Browser Send(Uri url, string form)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.AllowAutoRedirect = false;
            request.CookieContainer = cookies;
            if (form != null)
            {
                var body = Encoding.UTF8.GetBytes(form);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.GetRequestStream().Write(body, 0, body.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                Url = url;
                Page = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                var location = response.Headers["Location"];
                if ((int)response.StatusCode / 100 != 3)
                    return this;
                Url = new Uri(url, location);
                Page = null;
            }
            return Url.Authority == url.Authority ? Send(Url, null) : this;
        }
    }
}
