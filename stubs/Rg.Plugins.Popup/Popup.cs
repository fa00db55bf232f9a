// Stands in for Rg.Plugins.Popup's Android entry points: Init and back-button routing.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // Headless: there is no native window to attach the popups to.
        public static void Init(object activity) { }

        // The top popup gets the back press; if its OnBackButtonPressed does not handle it, it
        // closes. With no popup open, backPressedHandler runs and false is returned.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    // The code imports this namespace but uses none of its animations.
    internal static class NamespaceMarker { }
}
