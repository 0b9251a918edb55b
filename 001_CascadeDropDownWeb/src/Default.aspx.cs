/*
 * Page_Load hands the whole page to ViewModelHelper.Run with AddressViewModel. It runs on every
 * request, postbacks included.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CascadeDropDown.Data;
using CascadeDropDown.Component;
using CascadeDropDown.Helpers;

namespace CascadeDropDown.Web {
    public class _Default : Page {
        /// <summary>
        /// ASP.NET binds these three MyDropDownList fields to the matching markup controls by id.
        /// </summary>
        protected global::CascadeDropDown.Component.MyDropDownList ddlIl;
        protected global::CascadeDropDown.Component.MyDropDownList ddlIlce;
        protected global::CascadeDropDown.Component.MyDropDownList ddlSemt;

        protected void Page_Load(object sender, EventArgs e) {
            ViewModelHelper.Run<AddressViewModel>(this);
        }
    }
}
