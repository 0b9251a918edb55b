/*
 * A TextBox that implements IMyControl. ControlEnabled is mapped onto Enabled, and the text is
 * read and written as the bound value.
 */
using CascadeDropDown.Component;
using System;
using System.Web.UI.WebControls;

namespace CascadeDropDown.Component
{
    public class MyTextBox : TextBox, IMyControl
    {
        private string _bindColumnName;

        public string FormatString { get; set; }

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
        /// Null is written as empty text.
        /// </summary>
        public void setValue(object value)
        {
            Text = value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Empty text reads as null. A blank box therefore leaves the matching model property at
        /// its default when the model is read back.
        /// </summary>
        public object getValue()
        {
            return String.IsNullOrEmpty(Text) ? null : Text;
        }


        public bool ControlEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
    }
}
