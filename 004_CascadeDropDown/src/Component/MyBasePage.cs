/*
 * An empty Page subclass whose constructor adds no behaviour.
 */
using System.Web.UI;

namespace CascadeDropDown.Component
{
    public class MyBasePage : System.Web.UI.Page
    {
        public MyBasePage() { }
    }
}
