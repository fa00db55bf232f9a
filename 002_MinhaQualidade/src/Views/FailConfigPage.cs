/*
 * Page over the base fail-config view that binds a new FailConfigViewModel and pops the Shell
 * stack on back press.
 */
using MinhaQualidade.Models;
using MinhaQualidade.ViewModels;
using MinhaQualidade.Views;
using CyroTro.Models;
using CyroTro.Views;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class FailConfigPage : CyroTro.Views.SOLRITRAFailConfigPage
    {
		public FailConfigPage() : base()
        {
			BindingContext = new FailConfigViewModel();
		}

		protected override bool OnBackButtonPressed()
		{
			// PopAsync is not awaited; the handler returns at once.
			Shell.Current.Navigation.PopAsync();
			return true;
		}
    }
}
