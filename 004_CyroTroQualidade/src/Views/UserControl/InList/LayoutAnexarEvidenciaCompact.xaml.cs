/*
 * Code-behind for a Xamarin.Forms view whose XAML is compiled at build time and which adds no
 * logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutAnexarEvidenciaCompact : ContentView
    {
        public LayoutAnexarEvidenciaCompact()
        {
            // Builds the child controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
