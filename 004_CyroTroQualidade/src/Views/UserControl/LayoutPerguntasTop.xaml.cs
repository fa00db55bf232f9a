/*
 * Code-behind for a Xamarin.Forms view whose layout comes entirely from its compiled XAML.
 */
namespace CyroTro.Qualidade.Views.UserControl
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]


    public partial class LayoutPerguntasTop : Xamarin.Forms.ContentView
    {
        public LayoutPerguntasTop()
        {
            // Builds the XAML-defined elements; named children are null until this runs.
            InitializeComponent();
        }
    }
}
