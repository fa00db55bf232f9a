/*
 * A page that hides the shell tab bar, binds to its own options view model, and on every
 * appearance reloads attached files and disables its main container whenever the bound answer is
 * read-only.
 */
using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro.Qualidade.ViewModel;
using CyroTro.Qualidade.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Plugin.InputKit;
using Plugin.InputKit.Shared.Configuration;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestOptions : CyroTro.Views.SOLRITRAContentPage
    {
        public RMSQQuestOptions()
        {
            Shell.SetTabBarIsVisible(this, false);
            InitializeComponent();
            // Each page instance gets a fresh view model, so its state is not shared between
            // pages.
            BindingContext = new RMSQQuestOptionsViewModel();
        }

        protected override void OnAppearing()
        {
            ((RMSQQuestOptionsViewModel)this.BindingContext).LoadAttachFiles();
            base.OnAppearing();

            // This runs on each appearance, so the read-only state of the answer is applied again
            // every time the page is shown.
            SOLRITRAViewUtilsClass.SetDisabledByCondition(slContainer, ((RMSQQuestOptionsViewModel)this.BindingContext).Resposta.isReadOnly);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
