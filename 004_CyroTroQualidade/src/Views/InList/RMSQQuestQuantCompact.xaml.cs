/*
 * Compact in-list view of a quantitative question that, each time it gets a non-null binding
 * context, has that view model load its attached files and then refresh its controls.
 */
using CyroTro.Qualidade.ViewModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestQuantCompact : ContentView
    {
        public RMSQQuestQuantCompact()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Any non-null context other than RMSQQuestQuantViewModel makes the cast throw
            // InvalidCastException.
            if (propertyName == "BindingContext" && BindingContext != null)
            {
                ((RMSQQuestQuantViewModel)BindingContext).LoadAttachFiles();
                ((RMSQQuestQuantViewModel)BindingContext).UpdateControles();
            }
        }
    }
}
