/*
 * A DropDownList that implements IMyControl. It maps ControlEnabled onto Enabled, reads and writes
 * the selection by item value, and binds items itself so that null values become empty ones.
 */
using CascadeDropDown.Component;
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CascadeDropDown.Component
{
    public class MyDropDownList : DropDownList, IMyControl
    {
        private string _bindColumnName;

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
        /// Null clears the selection. A value that matches no item is ignored, so the current
        /// selection stays in place.
        /// </summary>
        public void setValue(object value)
        {
            if (value == null)
                this.SelectedIndex = -1;
            else
                if (this.Items.FindByValue(value.ToString()) != null)
                this.SelectedValue = value.ToString();
        }
        /// <summary>
        /// An empty selected value, such as a placeholder row bound with an empty value, reads as
        /// null, so the helpers skip it.
        /// </summary>
        public object getValue()
        {
            return String.IsNullOrEmpty(this.SelectedValue) ? null : this.SelectedValue;
        }

        /// <summary>
        /// Mono's ListControl throws NullReferenceException when an item's DataValueField value is
        /// null, as in the "Seçiniz" rows; here the items are bound as .NET binds them, with an
        /// empty value for null.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable dataSource)
        {
            // Without a value field there is no null value to handle, so the base binding is used.
            if (dataSource == null || String.IsNullOrEmpty(DataValueField))
            {
                base.PerformDataBinding(dataSource);
                return;
            }
            // Existing items are kept only when AppendDataBoundItems is set.
            if (!AppendDataBoundItems)
                Items.Clear();
            foreach (object item in dataSource)
                Items.Add(new ListItem(DataBinder.GetPropertyValue(item, DataTextField, DataTextFormatString),
                    DataBinder.GetPropertyValue(item, DataValueField, null)));
        }

        /// <summary>
        /// This is an explicit implementation, so the format string can only be reached through an
        /// IMyControl reference.
        /// </summary>
        string IMyControl.FormatString { get; set; }
    }
}
