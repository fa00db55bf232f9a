/*
 * Code-behind for a Xamarin.Forms page that loads the bound view model's attached files each time
 * the page appears.
 */
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestQRCode : CyroTro.Views.SOLRITRAContentPage
    {
        public RMSQQuestQRCode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be an RMSQBaseQuestViewModel when the page appears; a null
        /// or other-typed context makes this method throw.
        /// </summary>
        protected override void OnAppearing()
        {
            ((RMSQBaseQuestViewModel)BindingContext).LoadAttachFiles();
            base.OnAppearing();
        }

        private void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
