/*
 * Negates a bool in both directions for bindings. A value that is not a bool throws when it is
 * unboxed.
 */
using Xamarin.Forms;

namespace CyroTro.Utils
{
    public class SOLRITRAInverseBoolConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        #endregion Methods
    }
}
