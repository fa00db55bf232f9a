using Rg.Plugins.Popup.Pages;

namespace CyroTro
{
    /// <summary>
    /// Base of the apps' popup pages.
    /// </summary>
    public class SOLRITRAPopupPage : PopupPage
    {
    }
}
