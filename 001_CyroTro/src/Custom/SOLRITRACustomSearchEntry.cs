/*
 * Builds a search box from a caption Label stacked above a rounded Frame that holds an entry and a
 * search icon. The bindable properties are the public surface. The constructor binds the inner
 * views to them with this control as the source, so setting TextSearch, PlaceHolder, StyleEntry
 * and the others reaches the children. Typing into the entry writes back to TextSearch. Tapping
 * the icon plays the shared press animation and then raises ImageClicked.
 */
using System;
using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRACustomSearchEntry : StackLayout
    {
        #region Properties
        /// <summary>
        /// Every property here defaults to TwoWay, so a page that binds TextSearch gets the typed
        /// text back without naming a mode.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create("PlaceHolder", typeof(string), typeof(SOLRITRACustomSearchEntry), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty CaptionSearchProperty =
            BindableProperty.Create("CaptionSearch", typeof(string), typeof(SOLRITRACustomSearchEntry), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty GeneralColorProperty =
            BindableProperty.Create("GeneralColor", typeof(Color), typeof(SOLRITRACustomSearchEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty StyleLabelProperty =
            BindableProperty.Create("StyleLabel", typeof(Style), typeof(SOLRITRACustomSearchEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty StyleEntryProperty =
            BindableProperty.Create("StyleEntry", typeof(Style), typeof(SOLRITRACustomSearchEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty TextSearchProperty =
            BindableProperty.Create("TextSearch", typeof(string), typeof(SOLRITRACustomSearchEntry), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty IsEnabledAllProperty =
            BindableProperty.Create("IsEnabledAll", typeof(bool), typeof(SOLRITRACustomSearchEntry), true, BindingMode.TwoWay);

        public event EventHandler ImageClicked;
        #endregion

        #region Constructors
        public SOLRITRACustomSearchEntry() : base()
        {
            entSearch = new SOLRITRACustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 2, 0)
            };
            // The Binding arguments are path, mode, converter, converter parameter, string format
            // and source. Passing this as the source ties the entry to the control's own
            // properties instead of its BindingContext. BackgroundColorProperty, StyleProperty and
            // IsEnabledProperty are inherited static fields, the same ones Entry itself uses.
            entSearch.SetBinding(BackgroundColorProperty, new Binding("GeneralColor", BindingMode.TwoWay, null, null, null, this));
            entSearch.SetBinding(StyleProperty, new Binding("StyleEntry", BindingMode.TwoWay, null, null, null, this));
            entSearch.SetBinding(Entry.TextProperty, new Binding("TextSearch", BindingMode.TwoWay, null, null, null, this));
            entSearch.SetBinding(Entry.PlaceholderProperty, new Binding("PlaceHolder", BindingMode.TwoWay, null, null, null, this));
            // IsEnabledAll also drives imgSearch below, so one flag disables both typing and the
            // icon tap.
            entSearch.SetBinding(IsEnabledProperty, new Binding("IsEnabledAll", BindingMode.TwoWay, null, null, null, this));

            imgSearch = new SOLRITRACustomImage
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                WidthRequest = 35,
                HeightRequest = 35,
                Source = "iconSearch.png",
            };
            imgSearch.SetBinding(IsEnabledProperty, new Binding("IsEnabledAll", BindingMode.TwoWay, null, null, null, this));
            // This subscription is what attaches the tap recognizer to the image.
            imgSearch.Clicked += ImgSearch_Clicked;

            // The border and background colors are fixed here. GeneralColor colors only the entry
            // that sits inside this white frame.
            frmEnt = new Frame
            {
                CornerRadius = 18,
                HasShadow = true,
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.FromHex("#B6BDBF"),
                BackgroundColor = Color.FromHex("#FFFFFF")
            };

            var gridSearch = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            gridSearch.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star widths split the row 9 to 1. In a 300-unit grid the entry column gets 270
            // and the icon column gets 30, while the image itself asks for 35.
            gridSearch.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            gridSearch.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            gridSearch.Children.Add(entSearch, 0, 0);
            gridSearch.Children.Add(imgSearch, 1, 0);

            frmEnt.Content = gridSearch;

            lblCaption = new Label();
            lblCaption.SetBinding(StyleProperty, new Binding("StyleLabel", BindingMode.TwoWay, null, null, null, this));
            lblCaption.SetBinding(Label.TextProperty, new Binding("CaptionSearch", BindingMode.TwoWay, null, null, null, this));

            this.VerticalOptions = LayoutOptions.StartAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Order matters: the caption is added first, so it sits above the frame in this
            // vertical StackLayout.
            this.Children.Add(lblCaption);
            this.Children.Add(frmEnt);
        }
        #endregion

        #region Objects
        /// <summary>
        /// These views can be reassigned, but a new one is not added to Children. The view built by
        /// the constructor stays on screen while members such as HeightRequestFrame or SourceImage
        /// act on the replacement.
        /// </summary>
        public Label lblCaption { get; set; }

        public SOLRITRACustomEntry entSearch { get; set; }

        public Frame frmEnt { get; set; }
        #endregion

        #region Images
        public SOLRITRACustomImage imgSearch { get; set; }
        #endregion

        /// <summary>
        /// Passes straight through to the frame's size requests. Reading before any set returns the
        /// Xamarin.Forms default of -1.
        /// </summary>
        public double HeightRequestFrame
        {
            get
            {
                return frmEnt.HeightRequest;
            }
            set
            {
                frmEnt.HeightRequest = value;
            }
        }

        public double WidthRequestFrame
        {
            get
            {
                return frmEnt.WidthRequest;
            }
            set
            {
                frmEnt.WidthRequest = value;
            }
        }

        public ImageSource SourceImage
        {
            get
            {
                // The getter writes the default icon back when the source is null, so reading this
                // property has a side effect.
                if (imgSearch.Source == null)
                {
                    imgSearch.Source = "iconSearch.png";
                }
                return imgSearch.Source;
            }
            set
            {
                // Null is never stored here; it stands for the default icon.
                if (value == null)
                {
                    imgSearch.Source = "iconSearch.png";
                }
                else
                {
                    imgSearch.Source = value;
                }
            }
        }

        public string PlaceHolder
        {
            get
            {
                return (string)GetValue(PlaceHolderProperty);
            }
            set
            {
                SetValue(PlaceHolderProperty, value);
            }
        }

        public string CaptionSearch
        {
            get
            {
                return (string)GetValue(CaptionSearchProperty);
            }
            set
            {
                SetValue(CaptionSearchProperty, value);
            }
        }

        public Color GeneralColor
        {
            get
            {
                return (Color)GetValue(GeneralColorProperty);
            }
            set
            {
                SetValue(GeneralColorProperty, value);
            }
        }

        public Style StyleLabel
        {
            get
            {
                return (Style)GetValue(StyleLabelProperty);
            }
            set
            {
                SetValue(StyleLabelProperty, value);
            }
        }

        public Style StyleEntry
        {
            get
            {
                return (Style)GetValue(StyleEntryProperty);
            }
            set
            {
                SetValue(StyleEntryProperty, value);
            }
        }

        public string TextSearch
        {
            get
            {
                return (string)GetValue(TextSearchProperty);
            }
            set
            {
                SetValue(TextSearchProperty, value);
            }
        }

        public bool IsEnabledAll
        {
            get
            {
                return (bool)GetValue(IsEnabledAllProperty);
            }
            set
            {
                // The icon swap happens only in this CLR setter. A binding that changes
                // IsEnabledAllProperty enables or disables the children but leaves the icon as it
                // was. Example: setting IsEnabledAll = false shows icon_search_gray.png and
                // disables both the entry and the icon.
                if (value)
                {
                    this.SourceImage = "iconSearch.png";
                }
                else
                {
                    this.SourceImage = "icon_search_gray.png";
                }
                SetValue(IsEnabledAllProperty, value);
            }
        }

        public bool ShowImage
        {
            get
            {
                return imgSearch.IsVisible;
            }
            set
            {
                // Hides only the icon; the entry and the frame stay visible.
                imgSearch.IsVisible = value;
            }
        }

        private void ImgSearch_Clicked(object sender, EventArgs e)
        {
            if (ImageClicked != null)
            {
                // Raised with a null sender and null args, so handlers must not read either one.
                ImageClicked(null, null);
            }
        }
    }
}
