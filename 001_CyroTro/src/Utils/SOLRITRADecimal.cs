/*
 * Parses and formats decimals so that either a comma or a dot is accepted as the decimal
 * separator.
 */
using System;
using System.Globalization;

namespace CyroTro.Utils
{
    public class SOLRITRADecimal
    {
        /// <summary>
        /// Commas become dots, then the text is parsed with invariant rules that allow a sign,
        /// surrounding spaces and one decimal point. "1,5" gives 1.5, but "1.234,56" becomes
        /// "1.234.56" and fails.
        /// </summary>
        public static bool TryParse(string text, out decimal value)
        {
            text = text.Replace(',', '.');

            NumberStyles numberStyle = NumberStyles.Integer | NumberStyles.AllowDecimalPoint;
            return decimal.TryParse(
                text,
                numberStyle,
                NumberFormatInfo.InvariantInfo,
                out value);
        }

        public static decimal Parse(string text)
        {
            text = text.Replace(',', '.');
            if (TryParse(text, out decimal value))
            {
                return value;
            }
            // Falls back to current-culture parsing, which throws on text it cannot read.
            return decimal.Parse(text);
        }

        public static string GetString(decimal value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// digits 2 builds the format "0.00", so 3.14159 gives 3.14 with the current culture's
        /// separator. Zero or negative digits give a whole number.
        /// </summary>
        public static string GetStringByFormat(decimal value, int digits)
        {
            string format = "0";
            if (digits > 0)
            {
                format += ".";
                format += new string('0', digits);
            }
            return value.ToString(format);
        }

        public static string GetStringByFormatC(decimal value, int digits)
        {
            return value.ToString("C" + digits);
        }
    }
}
