using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Qualidade.Views.UserControl.InList;
using Xamarin.Forms;

namespace CyroTro.Qualidade.Views
{
    /// <summary>
    /// Turns a form layout read-only while keeping evidence-attachment and question-footer widgets
    /// usable, so evidence and notes can still be added.
    /// </summary>
    public class SOLRITRAViewUtilsClass
    {
        public static void SetDisabledByCondition(StackLayout sl, bool disabled)
        {
            // Only disables; passing false changes nothing, so controls are never re-enabled here.
            if (disabled)
            {
                foreach (var child in sl.Children)
                {
                    // Nested StackLayouts are walked recursively rather than disabled whole, so
                    // exempt widgets inside them stay enabled.
                    if (child is StackLayout stckLayout)
                    {
                        SetDisabledByCondition(stckLayout, disabled);
                    }
                    else if (!(child is LayoutAnexarEvidencia) && !(child is LayoutPerguntasBottom) && !(child is LayoutAnexarEvidenciaCompact) && !(child is LayoutPerguntasObsCompact))
                    {
                        child.IsEnabled = !disabled;

                        // A Frame's content is disabled as well.
                        if (child is Frame)
                        {
                            (((Frame)child).Content as View).IsEnabled = !disabled;
                        }
                    }
                }
            }
        }
    }
}
