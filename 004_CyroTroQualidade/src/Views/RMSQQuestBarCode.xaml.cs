/*
 * Page whose appearance makes its bound question view model load attached files, before the base
 * page's appearing logic runs.
 */
using CyroTro.Qualidade.ViewModel;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestBarCode : SOLRITRAContentPage
    {        
        public RMSQQuestBarCode()
        {
            InitializeComponent();            
        }
       
        protected override void OnAppearing()
        {    
            // BindingContext must already be an RMSQBaseQuestViewModel: another type throws on
            // this cast, and null fails on the next call.
            var vm = ((RMSQBaseQuestViewModel)BindingContext);
            vm.LoadAttachFiles();

            base.OnAppearing();    
        }

        private void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
