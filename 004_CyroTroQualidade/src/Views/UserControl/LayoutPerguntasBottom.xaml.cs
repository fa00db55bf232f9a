/*
 * Code-behind for a Xamarin.Forms view whose content is declared in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutPerguntasBottom : ContentView
    {
        public LayoutPerguntasBottom()
        {
            // Builds the XAML-declared elements; without this call the view has no content.
            InitializeComponent();
        }
    }
}
