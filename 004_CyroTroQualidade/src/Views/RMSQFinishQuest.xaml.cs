/*
 * Page code-behind that builds its compiled XAML layout, then binds it to a newly created view
 * model.
 */
using CyroTro.Qualidade.ViewModel;
using CyroTro.Views;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQFinishQuest : SOLRITRAContentPage
    {
        public RMSQFinishQuest()
        {


            InitializeComponent();
            // Each page instance creates its own view model as the binding source.
            BindingContext = new RMSQFinishQuestViewModel();
        }
    }
}
