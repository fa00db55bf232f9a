/*
 * Turns parent changes into hooks: setting a parent calls OnOpenPage and clearing it calls
 * OnClosePage, both empty for subclasses to override.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract class SOLRITRACarouselPage : CarouselPage
    {
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
            {
                OnClosePage();
            }
            else
            {
                OnOpenPage();
            }
        }
        protected virtual void OnOpenPage()
        {
        }
        protected virtual void OnClosePage()
        {
        }
    }
}
