using CyroTro.Qualidade.ViewModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestSignCompact : ContentView
    {
        public RMSQQuestSignCompact()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Cells can be recycled with a new context, so the signature state reloads on each
            // assignment (the signature question has no evidence or note); a null context is skipped.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQQuestSignViewModel)BindingContext).UpdateControles();
            }
        }
    }
}
