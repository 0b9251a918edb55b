/*
 * A HiddenField that implements IMyControl and stores its value as text. Its enabled flag is only
 * kept in a field.
 */
using System.Web.UI.WebControls;

namespace CascadeDropDown.Component
{
    public class MyHidden : HiddenField, IMyControl
    {
        private bool _controlEnabled;
        private string _bindColumnName;

        public bool ControlEnabled
        {
            get
            {
                return _controlEnabled;
            }
            set
            {
                _controlEnabled = value;
            }
        }
        public string BindColumnName
        {
            get
            {
                return _bindColumnName;
            }
            set
            {
                _bindColumnName = value;
            }
        }

        /// <summary>
        /// Null is written as an empty string.
        /// </summary>
        public void setValue(object value)
        {
            Value = value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Unlike the text box and list, an empty value is returned as an empty string rather than
        /// null. GetModel skips it only through its own emptiness check.
        /// </summary>
        public object getValue()
        {
            return Value;
        }

        string IMyControl.FormatString { get; set; }
    }
}
