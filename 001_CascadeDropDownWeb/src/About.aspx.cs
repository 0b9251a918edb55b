/*
 * Code-behind for a page with no server logic; Page_Load is empty.
 */
using System;
using System.Web.UI;

namespace CascadeDropDown.Web {
    public class About : Page {
        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
