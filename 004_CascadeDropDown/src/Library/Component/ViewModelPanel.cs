/*
 * A Panel that carries a view-model name as a plain string property.
 */
using CascadeDropDown.Library.Component;
using System.Web.UI.WebControls;

namespace CascadeDropDown.Library.Component
{
    public class ViewModelPanel : Panel
    {
        public string ViewModel { get; set; }
    }
}
