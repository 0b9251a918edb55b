/*
 * Common contract that lets the binding helpers read, write, enable and show controls by bound
 * column name.
 */
using System;
using System.Web;
using System.Web.UI;

namespace CascadeDropDown.Component
{
    public interface IMyControl
    {
        string FormatString { get; set; }
        Boolean ControlEnabled { get; set; }
        string BindColumnName { get; set; }
        void setValue(object value);
        object getValue();
        bool Visible { get; set; }
    }
}
