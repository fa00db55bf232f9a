/*
 * Page that hides the Shell tab bar, binds to a new RMSQQuestSignViewModel, and on each appearance
 * disables slContainer when that view model's Resposta is read-only.
 */
using CyroTro.Qualidade.ViewModel;
using CyroTro.Qualidade.Views;
using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestSign : SOLRITRAContentPage
    {
        public RMSQQuestSign()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            BindingContext = new RMSQQuestSignViewModel();
        }

        protected override void OnAppearing()
        {
            // The cast throws if BindingContext is later set to another type.
            RMSQQuestSignViewModel viewModel = (RMSQQuestSignViewModel)BindingContext;
            base.OnAppearing();

            // This runs on every appearance, so the read-only state is checked again each time the
            // page is shown.
            SOLRITRAViewUtilsClass.SetDisabledByCondition(slContainer, viewModel.Resposta.isReadOnly);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
