/*
 * Shows a compact bar-code question: when a view model is bound, it loads its attachments and
 * refreshes its controls, and when the code entry loses focus with text in it, the answer is
 * saved.
 */
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestBarCodeCompact : ContentView
    {
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A null context, as when the view is unbound, is skipped, since the casts below would
            // throw.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQBaseQuestViewModel) BindingContext).LoadAttachFiles();
                ((RMSQBaseQuestViewModel) BindingContext).UpdateControles();
            }
        }

        public RMSQQuestBarCodeCompact()
        {
            InitializeComponent();
        }

        private async void entryCode_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the entry empty saves nothing.
            if (!string.IsNullOrEmpty(entryCode.Text))
            {
                await ((RMSQBaseQuestViewModel) BindingContext).SaveRespostaItemCompact();
            }
        }
    }
}
