/*
 * Moves values between a tree of IMyControl controls and an object's public properties. Each
 * control is paired with the property whose name equals its BindColumnName. Every method walks the
 * control tree depth first and recurses into any control that has children, including bound ones.
 * Bind copies values from an object to the controls, GetModel copies them back, ClearForm empties
 * the controls, and ConfigureView also applies a view model's visibility rules, edit rules and
 * option lists. A BindColumnName with no matching property makes First throw
 * InvalidOperationException.
 */
using CascadeDropDown.Component;
using CascadeDropDown.Library.Component;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CascadeDropDown.Helpers
{
    public class DataBindHelper
    {
        public static void Bind(Control mainControl, object data, params string[] exceptColumns)
        {
            Type type = data.GetType();
            PropertyInfo[] props = type.GetProperties();

            foreach (Control control in mainControl.Controls)
            {
                if (control is IMyControl)
                {
                    var myControl = control as IMyControl;
                    // Unbound controls and names listed in exceptColumns are left untouched.
                    if (String.IsNullOrEmpty(myControl.BindColumnName) || exceptColumns.Contains(myControl.BindColumnName))
                        continue;
                    var property = props.Where(pi => pi.Name == myControl.BindColumnName).First();
                    var value = property.GetValue(data, null);
                    // Null property values are skipped, so the control keeps whatever it already
                    // showed.
                    if (value != null)
                        myControl.setValue(value);
                    // A property without a public setter makes its control read-only, which
                    // matches GetModel never writing such a property.
                    if (property.GetSetMethod() == null)
                        myControl.ControlEnabled = false;
                }
                if (control.Controls.Count > 0)
                    Bind(control, data, exceptColumns);
            }
        }

        /// <summary>
        /// Builds a new T and fills it from the controls. Properties with no filled control keep
        /// their defaults.
        /// </summary>
        public static T GetModel<T>(Control mainControl)
            where T : new()
        {
            return GetModelPriv(mainControl, new T());
        }

        private static T GetModelPriv<T>(Control mainControl, T model)
            where T : new()
        {

            Type type = model.GetType();
            PropertyInfo[] props = type.GetProperties();

            foreach (Control control in mainControl.Controls)
            {
                if (control is IMyControl)
                {
                    var myControl = control as IMyControl;
                    // Controls that are unbound or read as null contribute nothing.
                    if (myControl.getValue() != null && !String.IsNullOrEmpty(myControl.BindColumnName))
                    {
                        var property = props.Where(pi => pi.Name == myControl.BindColumnName).First();
                        // Nullable types are unwrapped so the text converts to the underlying
                        // type. For example, for an int? property the text "42" becomes the int
                        // 42, which SetValue stores in the nullable.
                        Type propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        if (property.GetSetMethod() != null && !String.IsNullOrEmpty(myControl.getValue().ToString()))
                            property.SetValue(model, Convert.ChangeType(myControl.getValue(), propertyType), null);
                    }
                }
                // Child levels fill the same model instance, so one object collects values from
                // the whole tree.
                if (control.Controls.Count > 0)
                    GetModelPriv(control, model);
            }
            return model;
        }

        /// <summary>
        /// Exceptions here are matched on control IDs, not on BindColumnName as in Bind.
        /// </summary>
        public static void ClearForm(Control mainControl, params string[] exceptControlIDList)
        {
            foreach (Control control in mainControl.Controls)
            {
                if (control is IMyControl && !exceptControlIDList.Contains(control.ID))
                {
                    var myControl = control as IMyControl;
                    // An empty string is written, not null. A text box or hidden field goes blank,
                    // while a list selects an item with an empty value if one exists and otherwise
                    // keeps its selection.
                    myControl.setValue(string.Empty);
                }
                if (control.Controls.Count > 0)
                    ClearForm(control, exceptControlIDList);
            }
        }

        public static void ConfigureView<TViewModel>(Control mainControl, ViewModelBase<TViewModel> viewModel)
            where TViewModel : ViewModelBase<TViewModel>, new()
        {
            Type type = viewModel.GetType();
            PropertyInfo[] props = type.GetProperties();

            foreach (Control control in mainControl.Controls)
            {
                if (control is IMyControl)
                {
                    var myControl = control as IMyControl;
                    if (String.IsNullOrEmpty(myControl.BindColumnName))
                        continue;
                    var property = props.Where(pi => pi.Name == myControl.BindColumnName).First();
                    var value = property.GetValue(viewModel, null);
                    // Visibility follows CanGet, which falls back to the view model's
                    // DefaultAccess when no rule names the property.
                    myControl.Visible = viewModel.CanGet(myControl.BindColumnName);
                    // A control is editable only if its property has a public setter and CanSet
                    // passes; both must hold.
                    myControl.ControlEnabled = property.GetSetMethod() != null && viewModel.CanSet(myControl.BindColumnName);
                    // Options are loaded only for enabled controls with a registered source, so a
                    // locked list keeps the items it already had.
                    if (control is DataBoundControl && viewModel.HasDataSourceFor(myControl.BindColumnName) && myControl.ControlEnabled)
                    {
                        (control as DataBoundControl).DataSource = viewModel.GetDatasourceFor(myControl.BindColumnName);
                        (control as DropDownList).AutoPostBack= true;
                        (control as DataBoundControl).DataBind();
                    }
                    // Unlike Bind, null values are written too, so cleared fields show empty. Written
                    // after the options are bound, so a list's value is chosen among its new items.
                    myControl.setValue(value);
                }
                if (control.Controls.Count > 0)
                    ConfigureView(control, viewModel);
            }
        }
    }
}
