/*
 * Three page modes numbered from one, so a zero default matches none.
 */
using System.Web.UI;
using System.Web;

namespace CascadeDropDown.Component
{
    public enum PageStates
    {
        View = 1,
        Edit = 2,
        New = 3
    }
}
