/*
 * Builds a page that hides the shell tab bar, binds to a new RMSQQuestQuantViewModel, and has that
 * view model load attached files each time the page appears.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestQuant : CyroTro.Views.SOLRITRAContentPage
    {
        public RMSQQuestQuant()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            // OnAppearing casts BindingContext back to this view model type, so a different
            // binding context would throw there.
            BindingContext = new ViewModel.RMSQQuestQuantViewModel();
        }

        /// <summary>
        /// Attachments reload on every appearance, before the base handler runs.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModel.RMSQQuestQuantViewModel)(BindingContext)).LoadAttachFiles();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void RMSQEntryQuant_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
