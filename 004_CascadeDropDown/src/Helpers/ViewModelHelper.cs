/*
 * Runs one round: reads the view model from the controls, applies its business rules, then writes
 * visibility, options and values back to the controls.
 */
using CascadeDropDown.Library.Component;
using System.Web.UI;

namespace CascadeDropDown.Helpers
{
    public class ViewModelHelper
    {
        public static void Run<TViewModel>(Control mainControl) where TViewModel : ViewModelBase<TViewModel>, new()
        {
            var viewModel = DataBindHelper.GetModel<TViewModel>(mainControl);
            viewModel.RunBussiness();
            DataBindHelper.ConfigureView(mainControl, viewModel);
        }
    }
}
