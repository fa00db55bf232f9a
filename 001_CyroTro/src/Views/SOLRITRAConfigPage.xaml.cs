using CyroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAConfigPage : ContentPage
    {
        public SOLRITRAConfigPage()
        {
            InitializeComponent();

            BindingContext = new SOLRITRAConfigViewModel();

            entryURL.Placeholder = "http://";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            HabilitaBotaoPronto();
        }

        /// <summary>
        /// Runs on every keystroke, so the button state follows the typed address.
        /// </summary>
        private void entryURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            HabilitaBotaoPronto();
        }

        /// <summary>
        /// Also assigns IsEnabled directly, so it can override the TwoWay-bound HabilitaBotaoConcluir
        /// value; the view model's GetHabilitaBotaoPronto decides, and the cast requires
        /// BindingContext to stay an SOLRITRAConfigViewModel.
        /// </summary>
        private void HabilitaBotaoPronto()
        {
            BtnPronto.IsEnabled = ((SOLRITRAConfigViewModel)BindingContext).GetHabilitaBotaoPronto();
        }
    }
}
