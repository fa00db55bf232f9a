/*
 * A search entry control that adds two bindable int properties, KeyTypeSearch and KeyId, to
 * SOLRITRACustomSearchEntry and shifts the inherited caption label. Both properties default to 0.
 */
using CyroTro.Custom;
using Xamarin.Forms;

namespace CyroTro.Qualidade
{
    public class SOLRITRACustomLookupSearchEntry : SOLRITRACustomSearchEntry
    {
        /// <summary>
        /// Both properties bind TwoWay by default, so values set on the control flow back to the
        /// bound source without the XAML having to declare a mode.
        /// </summary>
        public static readonly BindableProperty KeyTypeSearchProperty = BindableProperty.Create("KeyTypeSearch", typeof(int), typeof(SOLRITRACustomLookupSearchEntry), 0, BindingMode.TwoWay);
        public static readonly BindableProperty KeyIdProperty = BindableProperty.Create("KeyId", typeof(int), typeof(SOLRITRACustomLookupSearchEntry), 0, BindingMode.TwoWay);

        public int KeyTypeSearch
        {
            get { return (int)GetValue(KeyTypeSearchProperty); }
            set { SetValue(KeyTypeSearchProperty, value); }
        }

        public int KeyId
        {
            get { return (int)GetValue(KeyIdProperty); }
            set { SetValue(KeyIdProperty, value); }
        }

        public SOLRITRACustomLookupSearchEntry()
        {
            // The Thickness arguments are left, top, right and bottom, which indents the caption
            // label 10 units from the left and 10 from the top.
            lblCaption.Margin = new Thickness(10, 10, 0, 0);
        }
    }
}
