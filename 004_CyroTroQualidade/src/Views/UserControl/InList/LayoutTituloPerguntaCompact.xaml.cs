/*
 * Content view whose layout comes wholly from its build-time compiled XAML; the code only loads
 * it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutTituloPerguntaCompact : ContentView
    {
        public LayoutTituloPerguntaCompact()
        {
            // Builds the XAML-defined children; without this call the view shows nothing.
            this.InitializeComponent();
        }
    }
}
