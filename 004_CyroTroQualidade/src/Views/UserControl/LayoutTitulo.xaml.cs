/*
 * Code-behind for a compiled-XAML Xamarin.Forms view with no extra logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LayoutTitulo : ContentView
    {
		public LayoutTitulo ()
		{
			// Loads the child controls defined in the markup.
			InitializeComponent ();
        }
    }
}
