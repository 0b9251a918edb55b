/*
 * Hosts the built-in ChangePassword control, which does the work itself; Page_Load adds no logic.
 */
using System;
using System.Web.UI;

namespace CascadeDropDown.Web.Account {
    public class ChangePassword : Page {
        protected global::System.Web.UI.WebControls.ChangePassword ChangeUserPassword;
        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
