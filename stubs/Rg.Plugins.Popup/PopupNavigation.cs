// Stands in for Rg.Plugins.Popup's PopupNavigation: the stack of open popups (top = last).
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // The popup hangs off the application so bindings, resources and DisplayAlert reach it,
            // and it is platform-enabled once shown.
            if (Application.Current != null)
                page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            return stack.Count > 0 ? RemovePageAsync(stack[stack.Count - 1], animate) : Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (stack.Remove(page))
            {
                page.SendDisappearing();
                page.SendDisappearingAnimationEnd();
            }
            return Task.CompletedTask;
        }
    }
}
