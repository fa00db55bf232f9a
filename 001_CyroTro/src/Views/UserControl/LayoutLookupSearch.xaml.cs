using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutLookupSearch : ContentView
    {
        /// <summary>
        /// Only the XAML content is built here, with no code-behind logic.
        /// </summary>
        public LayoutLookupSearch()
        {
            InitializeComponent();
        }
    }
}
