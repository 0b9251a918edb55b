/*
 * Registers a user, signs them in and sends them on. Page_Load checks the ReturnUrl query value
 * and stores it on the wizard only if it is local. Load runs before postback events, so
 * CreatedUser later reads that value and falls back to "~/".
 */
using System;
using System.Web.Security;
using System.Web.UI;

namespace CascadeDropDown.Web.Account {
    public class Register : Page {
        protected global::System.Web.UI.WebControls.CreateUserWizard RegisterUser;
        protected global::System.Web.UI.WebControls.CreateUserWizardStep RegisterUserWizardStep;

        protected void Page_Load(object sender, EventArgs e) {
            string returnUrl = Request.QueryString["ReturnUrl"];
            RegisterUser.ContinueDestinationPageUrl = IsLocalUrl(returnUrl) ? returnUrl : null;
        }

        private static bool IsLocalUrl(string url) {
            if (String.IsNullOrEmpty(url)) {
                return false;
            }
            if (url.StartsWith("~/", StringComparison.Ordinal)) {
                return true;
            }
            return url[0] == '/' && (url.Length == 1 || (url[1] != '/' && url[1] != '\\'));
        }

        protected void RegisterUser_CreatedUser(object sender, EventArgs e) {
            // A session cookie, not a persistent one, signs the new user in.
            FormsAuthentication.SetAuthCookie(RegisterUser.UserName, false /* createPersistentCookie */);

            string continueUrl = RegisterUser.ContinueDestinationPageUrl;
            if (String.IsNullOrEmpty(continueUrl)) {
                continueUrl = "~/";
            }
            Response.Redirect(continueUrl);
        }
    }
}
