/*
 * Master layout that content pages fill through HeadContent and MainContent. It holds the page's
 * single ScriptManager, which content pages share, plus the login view and header links. Page_Load
 * adds nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CascadeDropDown.Web {
    public class SiteMaster : MasterPage {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;
        protected global::System.Web.UI.ScriptManager MasterPageScriptManager;
        protected global::System.Web.UI.WebControls.LoginView HeadLoginView;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor HeadHomeLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor HeadAboutLink;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
