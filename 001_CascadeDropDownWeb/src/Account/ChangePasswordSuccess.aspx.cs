/*
 * Confirmation page shown after a password change; its Page_Load is empty.
 */
using System;
using System.Web.UI;

namespace CascadeDropDown.Web.Account {
    public class ChangePasswordSuccess : Page {
        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
