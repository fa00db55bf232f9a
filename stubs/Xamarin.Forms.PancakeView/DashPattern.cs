// Stands in for Xamarin.Forms.PancakeView's DashPattern: the dash and gap lengths of a border,
// written in XAML as "6" or "0,5,0,5".
using System;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms.PancakeView
{
    [TypeConverter(typeof(DashPatternTypeConverter))]
    public class DashPattern
    {
        public int[] Pattern { get; }

        public DashPattern(int[] pattern)
        {
            Pattern = pattern ?? new int[0];
        }
    }

    public class DashPatternTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new DashPattern((value ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
