/*
 * Extends DatePicker so that a date can be absent. Callers bind to NullableDate, and Date mirrors
 * it, showing a year-1900 sentinel while NullableDate is null. OnPropertyChanged moves a
 * NullableDate change into Date and moves a Date the user picks back into NullableDate.
 * OnBindingContextChanged repeats the first sync once a new context is in place. The other
 * bindable properties only store values; nothing in this class reads them.
 */
using System;
using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRACustomDatePicker : DatePicker
    {
        public SOLRITRACustomDatePicker()
        {
            // "d" is the .NET short date pattern, so the shown text follows the current culture.
            Format = "d";
        }

        #region Propiedades


        public Color GeneralColor
        {
            get { return (Color)GetValue(GeneralColorProperty); }
            set { SetValue(GeneralColorProperty, value); }
        }

        public static readonly BindableProperty GeneralColorProperty =
           BindableProperty.Create("GeneralColor", typeof(Color),
           typeof(SOLRITRACustomDatePicker), null, BindingMode.OneWay);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public static readonly BindableProperty FontProperty =
           BindableProperty.Create("Font", typeof(Font),
           typeof(SOLRITRACustomDatePicker), default(Font), BindingMode.OneWay);

        /// <summary>
        /// Raised on each assignment through the NullableDate setter, which includes CleanDate,
        /// AssignValue and the sync from a picked Date. A binding that writes NullableDateProperty
        /// goes straight to SetValue, so it does not raise this event.
        /// </summary>
        public event EventHandler OnNullableDateChanged;

        public DateTime? NullableDate
        {
            get
            {
                return (DateTime?)(GetValue(NullableDateProperty));
            }
            set
            {
                SetValue(NullableDateProperty, value);
                this.OnNullableDateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// TwoWay by default, so a picked date flows back to the bound source even when the binding
        /// names no mode.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create("NullableDate", typeof(DateTime?), typeof(SOLRITRACustomDatePicker), null, BindingMode.TwoWay);

        public TextAlignment XAlign
        {
            get
            {
                return (TextAlignment)GetValue(XAlignProperty);
            }
            set
            {
                SetValue(XAlignProperty, value);
            }
        }

        public static readonly BindableProperty XAlignProperty =
            BindableProperty.Create("XAlign", typeof(TextAlignment), typeof(SOLRITRACustomDatePicker), TextAlignment.Start, BindingMode.OneWay);

        public bool HasBorder
        {
            get
            {
                return (bool)GetValue(HasBorderProperty);
            }
            set
            {
                SetValue(HasBorderProperty, value);
            }
        }

        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create("HasBorder", typeof(bool), typeof(SOLRITRACustomDatePicker), true, BindingMode.OneWay);

        public new string Placeholder
        {
            get
            {
                return (string)GetValue(PlaceholderProperty);
            }
            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

        public static readonly new BindableProperty PlaceholderProperty =
            BindableProperty.Create("Placeholder", typeof(string), typeof(SOLRITRACustomDatePicker), string.Empty, BindingMode.OneWay);

        public Color PlaceholderTextColor
        {
            get
            {
                return (Color)GetValue(PlaceholderTextColorProperty);
            }
            set
            {
                SetValue(PlaceholderTextColorProperty, value);
            }
        }

        public static readonly new BindableProperty PlaceholderTextColorProperty =
           BindableProperty.Create("PlaceholderTextColor", typeof(Color), typeof(SOLRITRACustomDatePicker), Color.Default, BindingMode.OneWay);

        #endregion

        protected override void OnBindingContextChanged()
        {
            // The base call applies the new context first, so the NullableDate read below already
            // holds the bound value.
            base.OnBindingContextChanged();

            if (NullableDate.HasValue)
            {
                Date = NullableDate.Value;
            }
            else
            {
                Date = new DateTime(1900, 1, 1);
            }
        }

        /// <summary>
        /// Keeps Date in sync for every NullableDate change, including ones made by a binding, and
        /// NullableDate for a picked Date.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Example: the user picks a day D while NullableDate is null. Date changes, so
            // NullableDate becomes D, which reenters this method for NullableDate and assigns D to
            // Date again. That value is unchanged, so no further change fires and the cycle stops.
            if (propertyName == NullableDateProperty.PropertyName)
            {
                if (NullableDate.HasValue)
                {
                    Date = NullableDate.Value;
                }
                else
                {
                    // Picking the sentinel day itself is ignored by the Date branch below. That
                    // branch compares only the date part of NullableDate, so a time part stored
                    // there never retriggers the sync.
                    Date = new DateTime(1900, 1, 1);
                }
            }
            else if (propertyName == DateProperty.PropertyName && Date != new DateTime(1900, 1, 1) && NullableDate?.Date != Date)
            {
                // A date the user picks becomes the nullable date.
                NullableDate = Date;
            }
        }

        /// <summary>
        /// Limpia la variable
        /// </summary>
        public void CleanDate()
        {
            // Clearing sends Date to the sentinel through OnPropertyChanged and also raises
            // OnNullableDateChanged.
            NullableDate = null;
        }

        /// <summary>
        /// Asigna un valor a la variable
        /// </summary>
        /// <param name="data">data a asignar</param>
        public void AssignValue(DateTime data)
        {
            // Triggers the same Date sync and the same event as any other assignment to
            // NullableDate.
            NullableDate = data;
        }
    }
}
