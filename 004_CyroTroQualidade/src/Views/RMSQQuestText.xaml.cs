using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestText : CyroTro.Views.SOLRITRAContentPage
    {
        public RMSQQuestText()
        {
			Shell.SetTabBarIsVisible(this, false);
			InitializeComponent();
            // OnAppearing casts BindingContext to RMSQQuestTextViewModel, so replacing this with
            // another type makes that cast throw when the page opens.
            BindingContext = new RMSQQuestTextViewModel();
        }
        protected override void OnAppearing()
        {
            //Esta função serve para que ao abrir a página o valor buscado do ANEXO no banco de dados seja passado ao ViewModel
            ((RMSQQuestTextViewModel)BindingContext).LoadAttachFiles();
            // Attachments reload on every appearance, including when returning to this page, not
            // just on first open.
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
