using Xamarin.Forms;

namespace CyroTro.Custom
{
    /// <summary>
    /// ViewCell carrying the colour a platform renderer is expected to paint behind the row while
    /// it is selected.
    /// </summary>
    public class CustomViewCell : ViewCell
    {
        /// <summary>
        /// Color.Default here means the platform's own selection colour.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(CustomViewCell), Color.Default);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
