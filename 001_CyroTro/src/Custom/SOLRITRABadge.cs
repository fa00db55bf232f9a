/*
 * Defines three attached properties, Text, TextColor and BackgroundColor, that any BindableObject
 * can carry. Each one has the usual pair of static Get and Set methods. The class only stores
 * these values; nothing in it reads or draws them.
 */
using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRABadge
    {
        /// <summary>
        /// The defaults are an empty string here, white for TextColor and Color.Default for
        /// BackgroundColor, so an element that never set a value reads those, not null.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached("Text", typeof(string), typeof(SOLRITRABadge), string.Empty);

        public static string GetText(BindableObject target)
        {
            return (string)target.GetValue(TextProperty);
        }

        public static void SetText(BindableObject view, string value)
        {
            view.SetValue(TextProperty, value);
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(SOLRITRABadge), Color.White);

        public static Color GetTextColor(BindableObject target)
        {
            return (Color)target.GetValue(TextColorProperty);
        }

        public static void SetTextColor(BindableObject view, Color value)
        {
            view.SetValue(TextColorProperty, value);
        }

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(SOLRITRABadge), Color.Default);

        public static Color GetBackgroundColor(BindableObject target)
        {
            return (Color)target.GetValue(BackgroundColorProperty);
        }

        public static void SetBackgroundColor(BindableObject view, Color value)
        {
            view.SetValue(BackgroundColorProperty, value);
        }
    }
}
