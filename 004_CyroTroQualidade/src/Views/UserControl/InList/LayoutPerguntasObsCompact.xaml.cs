/*
 * Compact content view that only loads its XAML; without its own BindingContext, bindings use the
 * context inherited from its parent.
 */
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutPerguntasObsCompact : Xamarin.Forms.ContentView
    {
        public LayoutPerguntasObsCompact()
        {
            InitializeComponent();
        }
    }
}
