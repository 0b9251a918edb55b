/*
 * Sends visitors who need an account on to registration without losing the page they first asked
 * for.
 */
using System;
using System.Web;
using System.Web.UI;

namespace CascadeDropDown.Web.Account {
    public class Login : Page {
        protected global::System.Web.UI.WebControls.HyperLink RegisterHyperLink;
        protected global::System.Web.UI.WebControls.Login LoginUser;

        protected void Page_Load(object sender, EventArgs e) {
            // UrlEncode keeps characters like & or ? in ReturnUrl from breaking this query string;
            // a missing ReturnUrl yields an empty value.
            RegisterHyperLink.NavigateUrl = "Register.aspx?ReturnUrl=" + HttpUtility.UrlEncode(Request.QueryString["ReturnUrl"]);
        }
    }
}
