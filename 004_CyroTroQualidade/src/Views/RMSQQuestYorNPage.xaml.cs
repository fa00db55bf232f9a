/*
 * Page that hides the tab bar, binds a new view model, reloads attachments each time it appears
 * and disables its container for read-only answers.
 */
using CyroTro.Qualidade.ViewModel;
using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Views;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestYorNPage : SOLRITRAContentPage
    {
        public RMSQQuestYorNPage()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            // OnAppearing casts BindingContext to this view model type, so setting another type
            // throws there.
            this.BindingContext = new RMSQQuestYorNViewModel();
        }

        protected override void OnAppearing()
        {
            ((RMSQQuestYorNViewModel)this.BindingContext).LoadAttachFiles();

            base.OnAppearing();

            // Checked on every appearance, so a changed isReadOnly applies when the page is shown
            // again.
            SOLRITRAViewUtilsClass.SetDisabledByCondition(slContainer, ((RMSQQuestYorNViewModel)this.BindingContext).Resposta.isReadOnly);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
