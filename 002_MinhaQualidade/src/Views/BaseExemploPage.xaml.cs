/*
 * Page whose only setup is binding a new BaseExemploViewModel.
 */
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class BaseExemploPage : CyroTro.Views.SOLRITRABaseExemploPage
    {
        public BaseExemploPage()
        {
            BindingContext = new ViewModels.BaseExemploViewModel();
        }
    }
}
