/*
 * Drives the running site through Browser on the shared "Site" fixture. It walks the cascading
 * province, district and neighbourhood lists on the home page, the master page links and the About
 * page. It also runs the register, log-in and change-password flows. Each membership test makes
 * its own user with NewUser, so the tests do not clash over names.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    [Collection("Site")]
    public class SiteTests
    {
        private const string Password = "Parola1!";
        private readonly Site site;

        public SiteTests(Site site)
        {
            this.site = site;
        }

        private Browser Register(string user, string returnUrl)
        {
            // Field names are given as suffixes; Browser maps each to the full posted name. The
            // button name and value come last, so the wizard moves on to create the user.
            return new Browser(site).Get("Account/Register.aspx?ReturnUrl=" + Uri.EscapeDataString(returnUrl))
                .Post("UserName", user, "Password", Password, "ConfirmPassword", Password, "Email", user + "@example.com",
                    "Question", "Renk?", "Answer", "Mavi", "StepNextButtonButton", "Create User");
        }

        private static string NewUser()
        {
            // "u" followed by 12 hex digits of a new Guid, 13 characters in all.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void HomeListsFollowTheChosenProvinceAndDistrict()
        {
            var browser = new Browser(site).Get("");
            // Each option reads as "text=value", with "*" marking the chosen one. Options returns
            // null when the page does not render the list.
            Assert.Equal(new[] { "Seçiniz=", "İstanbul=34", "Bursa=16" }, browser.Options("ddlIl"));
            Assert.Null(browser.Options("ddlIlce"));

            // Choose posts the page back with the list as __EVENTTARGET, as its change would.
            browser.Choose("ddlIl", "34");
            Assert.Equal(new[] { "Seçiniz=", "Gültepe=1" }, browser.Options("ddlIlce"));
            Assert.Null(browser.Options("ddlSemt"));

            browser.Choose("ddlIlce", "1").Choose("ddlSemt", "1");
            Assert.Equal("*İstanbul=34", browser.Options("ddlIl")[1]);
            Assert.Equal("*Gültepe=1", browser.Options("ddlIlce")[1]);
            Assert.Equal(new[] { "Seçiniz=", "*Talatpaşa=1" }, browser.Options("ddlSemt"));

            browser.Choose("ddlIl", "16");
            Assert.Equal("*Bursa=16", browser.Options("ddlIl")[2]);
            // Switching to Bursa refills the district list with Nilüfer, and nothing in it is
            // chosen.
            Assert.Equal(new[] { "Seçiniz=", "Nilüfer=2" }, browser.Options("ddlIlce"));
        }

        [Fact]
        public void ChoosingSecinizAgainHidesTheListsBelow()
        {
            var browser = new Browser(site).Get("").Choose("ddlIl", "34").Choose("ddlIlce", "1");

            // Choosing the empty "Seçiniz" value must hide both lists below.
            browser.Choose("ddlIl", "");

            Assert.Equal(new[] { "Seçiniz=", "İstanbul=34", "Bursa=16" }, browser.Options("ddlIl"));
            Assert.Null(browser.Options("ddlIlce"));
            Assert.Null(browser.Options("ddlSemt"));
        }

        [Fact]
        public void MasterPageLinksHomeAboutAndLogInForAVisitor()
        {
            var page = new Browser(site).Get("").Page;

            Assert.Contains("href=\"Default.aspx\">Home</a>", page);
            Assert.Contains("href=\"About.aspx\">About</a>", page);
            Assert.Contains("href=\"Account/Login.aspx\">Log In</a>", page);
            Assert.Contains("PageRequestManager._initialize('ctl00$MasterPageScriptManager'", page);
        }

        [Fact]
        public void AboutPageShows()
        {
            Assert.Contains("<h2>About</h2>", new Browser(site).Get("About.aspx").Page);
        }

        [Fact]
        public void RegisterSignsTheUserInForTheSessionAndReturnsToALocalUrl()
        {
            var user = NewUser();

            var browser = Register(user, "/About.aspx");

            Assert.Equal("/About.aspx", browser.Url.AbsolutePath);
            Assert.Contains(">" + user + "</span>", browser.Page);
            Assert.Contains(">Log Out</a>", browser.Page);
            // An Expires of DateTime.MinValue means the auth cookie is a session cookie, not a
            // persistent one.
            Assert.Equal(DateTime.MinValue, browser.Cookie(".MONOAUTH").Expires);
        }

        [Theory]
        [InlineData("//127.0.0.2/")]
        [InlineData("/\\127.0.0.2/")]
        [InlineData("http://127.0.0.2/")]
        public void RegisterDropsAReturnUrlThatIsNotLocal(string returnUrl)
        {
            // A protocol-relative URL, a backslash variant and an absolute URL to another host
            // must all be dropped. Each registration should end on this site's home page.
            var browser = Register(NewUser(), returnUrl);

            Assert.Equal(site.Url, browser.Url.GetLeftPart(UriPartial.Authority) + "/");
            Assert.Contains("id=\"ctl00_MainContent_ddlIl\"", browser.Page);
        }

        [Fact]
        public void LoginSignsARegisteredUserIn()
        {
            var user = NewUser();
            Register(user, "/");

            // "%2FAbout.aspx" is the escaped "/About.aspx".
            var browser = new Browser(site).Get("Account/Login.aspx?ReturnUrl=%2FAbout.aspx")
                .Post("UserName", user, "Password", Password, "LoginButton", "Log In");

            Assert.Equal("/About.aspx", browser.Url.AbsolutePath);
            Assert.Contains(">" + user + "</span>", browser.Page);
        }

        [Fact]
        public void LoginPassesTheReturnUrlToRegisterEncoded()
        {
            // The target contains "&". The regex stops at "&" or a quote, so the link only
            // round-trips if Login encoded it.
            var page = new Browser(site).Get("Account/Login.aspx?ReturnUrl=" + Uri.EscapeDataString("/About.aspx?a=1&b=2")).Page;

            // HttpUtility is left out here: on Mono it switches this process to web configuration.
            var link = Regex.Match(page, "href=\"Register.aspx\\?ReturnUrl=([^\"&]*)\"").Groups[1].Value;
            Assert.Equal("/About.aspx?a=1&b=2", Uri.UnescapeDataString(link));
        }

        [Fact]
        public void ChangePasswordSendsAVisitorToLogInFirst()
        {
            var user = NewUser();
            Register(user, "/");

            var browser = new Browser(site).Get("Account/ChangePassword.aspx");
            // An anonymous visitor is redirected to the log-in page.
            Assert.Equal("/Account/Login.aspx", browser.Url.AbsolutePath);
            // Logging in returns to the change-password page. The new password is posted there,
            // then Continue leads to the success page.
            browser.Post("UserName", user, "Password", Password, "LoginButton", "Log In")
                .Post("CurrentPassword", Password, "NewPassword", "Yeni1!parola", "ConfirmNewPassword", "Yeni1!parola", "ChangePasswordPushButton", "Change Password")
                .Post("ContinuePushButton", "Continue");

            Assert.Equal("/Account/ChangePasswordSuccess.aspx", browser.Url.AbsolutePath);
            // A new Browser has no cookies, so this is a fresh log-in that succeeds only with the
            // new password.
            browser = new Browser(site).Get("Account/Login.aspx").Post("UserName", user, "Password", "Yeni1!parola", "LoginButton", "Log In");
            Assert.Contains(">" + user + "</span>", browser.Page);
        }
    }
}
