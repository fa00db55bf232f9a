/*
 * Builds the search screen in code and runs its filters. The filters are the date type, the period
 * presets, explicit start and end dates, a status, and free text. A SearchViewModel set as
 * BindingContext holds the filter state; most controls are bound to its properties, and the click
 * handlers change the rest. The page switches between two states: the filter form with the search
 * button, or the FormList of results with the new-search button. While the page is shown, it
 * listens for the "RefreshListFormAnswer" message to reload results and polls the view model's
 * connection check every five seconds.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MinhaQualidade.ViewModels;
using MinhaQualidade.Resx;
using CyroTro;
using CyroTro.Custom;
using CyroTro.Utils;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using Plugin.InputKit.Shared.Controls;
using System.Collections.ObjectModel;
using MinhaQualidade.Views.UserControl;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// All view fields are created and assigned in InitializeComponent. Event handlers that
        /// touch them rely on the constructor having run it first.
        /// </summary>
        private ScrollView scrollView;
        private Label LabelSearch;
        private StackLayout StackOffline;
        private Image ImgOffline;
        private StackLayout StackFiltros;
        private Label LabelDescription;
        private RadioButtonGroupView radioGroupDtInspecao;
        private Label LabelPeriod;
        private Button btnToday;
        private Button btnLastWeek;
        private Button btnLastMonth;
        private SOLRITRACustomDatePicker datePickerStart;
        private SOLRITRACustomDatePicker datePickerEnd;
        private Frame FrameStatus;
        private Label LblStatus;
        private Frame FrameListStatus;
        private ListView ListStatus;
        private Frame FrameFreeSearch;
        private SOLRITRACustomEntry EntryFreeSearch;
        private StackLayout StackBtnBuscar;
        private Frame BtnBuscar;
        private Frame BtnNovaBusca;
        private UserControl.FormList UserControlListForm;

        /// <summary>
        /// Holds the three period preset buttons, so that pressing one or picking a date by hand
        /// can reset the look of the others in one loop.
        /// </summary>
        private List<Button> buttons { get; set; }

        /// <summary>
        /// This is a hard cast, so BindingContext must stay a SearchViewModel; any other object
        /// makes every handler that calls this throw InvalidCastException.
        /// </summary>
        public SearchViewModel GetViewModel()
        {
            return (SearchViewModel)BindingContext;
        }

        public SearchPage()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because ListStatus is null until that
            // method creates it. Each status row is then built by CreateStatusCell.
            ListStatus.ItemTemplate = new DataTemplate(CreateStatusCell);
            // The list captures the button instances, so it must be filled after
            // InitializeComponent has created them.
            GetListBtnPeriod();
            Shell.SetNavBarIsVisible(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The bindings set up in InitializeComponent use paths such as "IsOffline" and
            // "StatusText". They resolve only once this context is assigned.
            BindingContext = new SearchViewModel();

            datePickerStart.OnNullableDateChanged += DatePicker_OnNullableDateChanged;
            datePickerEnd.OnNullableDateChanged += DatePicker_OnNullableDateChanged;
        }

        protected async override void OnAppearing()
        {
            // Rebuilds the date-type radio buttons on every appearance, so an earlier choice is
            // dropped and the filter returns to the creation date.
            GetTipoDataInspecaoFiltro();
            base.OnAppearing();

            // The subscription is paired with the Unsubscribe in OnDisappearing, so results are
            // only pushed into the list while the page is on screen. The message's sender is the
            // new result collection.
            MessagingCenter.Subscribe<ObservableCollection<FormResposta>>(this, "RefreshListFormAnswer", async (msg) =>
            {
                await RefreshListFormAnswer(msg);
            });

            // Device.StartTimer repeats only while the callback returns true. Connection polling
            // therefore continues until CheckConnection returns false, and each appearance starts
            // another timer.
            Device.StartTimer(TimeSpan.FromSeconds(5), GetViewModel().CheckConnection);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<ObservableCollection<FormResposta>>(this, "RefreshListFormAnswer");
        }

        async Task RefreshListFormAnswer(ObservableCollection<FormResposta> listAnswer)
        {
            // Passes the pushed collection to the FormList control, which displays it.
            await UserControlListForm.SetItemsList(listAnswer);
        }

        protected void GetTipoDataInspecaoFiltro()
        {
            // Clears the selection before removing the children, so the group starts empty before
            // the two new buttons are added.
            radioGroupDtInspecao.SelectedItem = null;
            radioGroupDtInspecao.Children.Clear();

            RadioButton rdbDataInspecao = new RadioButton
            {
                AutomationId = TipoDataInspecaoEnum.Agendamento.ToString(),
                Value = TipoDataInspecaoEnum.Agendamento.ToString(),
                Text = TipoDataInspecaoEnum.Agendamento.Description(),
                CircleColor = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                Color = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                TextColor = Xamarin.Forms.Color.FromHex("#4a5c60"),
                TextFontSize = 16
            };
            rdbDataInspecao.CommandParameter = rdbDataInspecao;

            RadioButton rdbDataSincronizacao = new RadioButton
            {
                AutomationId = TipoDataInspecaoEnum.Criacao.ToString(),
                Value = TipoDataInspecaoEnum.Criacao.ToString(),
                Text = TipoDataInspecaoEnum.Criacao.Description(),
                CircleColor = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                Color = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                TextColor = Xamarin.Forms.Color.FromHex("#4a5c60"),
                TextFontSize = 16,
                IsChecked = true,
            };

            rdbDataSincronizacao.CommandParameter = rdbDataSincronizacao;
            // Sets the view model to match the button created with IsChecked = true, because that
            // initial check does not go through radioGroupDtInspecao_SelectedItemChanged here.
            GetViewModel().TipoDataInspecao.Enum = TipoDataInspecaoEnum.Criacao;

            // The order of insertion matters: the selection handler casts SelectedIndex straight
            // to TipoDataInspecaoEnum. Index 0 must be the creation-date button and index 1 the
            // scheduling button, matching the enum's numeric values.
            radioGroupDtInspecao.Children.Add(rdbDataSincronizacao);
            radioGroupDtInspecao.Children.Add(rdbDataInspecao);
        }

        void GetListBtnPeriod()
        {
            buttons = new List<Button>();

            buttons.Add(btnToday);
            buttons.Add(btnLastWeek);
            buttons.Add(btnLastMonth);
        }

        void StatusTapped(object sender, EventArgs e)
        {
            if (e != null)
            {
                // The parameter is the Status bound to the tapped row, because CreateStatusCell
                // binds CommandParameter to the whole item with ".".
                Status statusSelected = ((Status)((TappedEventArgs)e).Parameter);

                // Any tap closes the dropdown, whether or not the row holds a usable status.
                GetViewModel().ViewStatusList = false;

                // A row with an empty or null Description is treated as "no status" and resets the
                // label to the placeholder text and grey colour.
                if (!string.IsNullOrEmpty(statusSelected.Description))
                {
                    GetViewModel().StatusText = statusSelected.Description;
                    GetViewModel().StatusSelected = statusSelected;
                    LblStatus.TextColor = Xamarin.Forms.Color.FromHex("#4a5c60");
                }
                else
                {
                    SetStatusPlaceholder();
                }
            }
        }

        void SetStatusPlaceholder()
        {
            GetViewModel().StatusText = Resx.Resources.Selecione;
            // A new empty status, so the list entry chosen before keeps its enum.
            GetViewModel().StatusSelected = new Status();
            LblStatus.TextColor = Xamarin.Forms.Color.FromHex("#9da7a9");
        }

        async void BtnBuscar_Clicked(object sender, EventArgs e)
        {
            try
            {
                SearchViewModel model = GetViewModel();

                // Only when both dates are set are they compared, and only by day. For example,
                // start 10th and end 5th throws, and the catch below shows the message as an
                // alert. Start and end on the same day pass, and so does any search with one or
                // both dates empty.
                if (model.InitialDate != null)
                {
                    if (model.FinalDate != null)
                    {
                        if (model.InitialDate.Value.Date > model.FinalDate.Value.Date)
                        {
                            throw new Exception(Resx.Resources.MsgDataFinalMenorDataInicial);
                        }
                    }
                }

                // The search itself runs through the SearchCommand bound to the same button; this
                // handler only switches the page from the filter state to the result state.
                await SOLRITRAApplication.CreateWaitPage(Color.Black, Resx.Resources.Buscando, this);
                // Clearing IsOffline hides the offline banner and, through the inverse converter,
                // shows the description label again.
                model.IsOffline = false;
                BtnBuscar.IsVisible = false;
                BtnNovaBusca.IsVisible = true;
                StackFiltros.IsVisible = false;
                // Scrolls the button row to the top so that the result list, now visible below it,
                // comes into view after the filters collapse.
                await scrollView.ScrollToAsync(StackBtnBuscar, ScrollToPosition.Start, true);
                UserControlListForm.IsVisible = true;
                BtnNovaBusca.IsEnabled = true;
                SOLRITRAApplication.DestroiWaitPage(this);
            }
            catch (Exception error)
            {
                await Shell.Current.DisplayAlert(Resx.Resources.MsgAtencao, error.Message, Resx.Resources.OK);
            }
        }

        /// <summary>
        /// Reverses BtnBuscar_Clicked: it rechecks the connection, shows the filters again, hides
        /// the list, and empties the view model's result collection.
        /// </summary>
        async void BtnNovaBusca_Clicked(object sender, EventArgs e)
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, this);
            GetViewModel().CheckConnection();
            BtnNovaBusca.IsVisible = false;
            BtnBuscar.IsVisible = true;
            StackFiltros.IsVisible = true;
            UserControlListForm.IsVisible = false;
            GetViewModel().ListFormsRespostas.Clear();
            await scrollView.ScrollToAsync(StackBtnBuscar, ScrollToPosition.Start, true);
            BtnNovaBusca.IsEnabled = false;
            SOLRITRAApplication.DestroiWaitPage(this);
        }

        void radioGroupDtInspecao_SelectedItemChanged(object sender, EventArgs e)
        {
            // The radio buttons carry string values, but the enum is derived from position alone.
            // This is why GetTipoDataInspecaoFiltro adds them in a fixed order.
            int selectedIndex = (sender as RadioButtonGroupView).SelectedIndex;
            TipoDataInspecaoEnum tipoInspecao = (TipoDataInspecaoEnum)selectedIndex;
            GetViewModel().TipoDataInspecao.Enum = tipoInspecao;
        }

        void btnToday_Clicked(object sender, EventArgs e)
        {
            // A white background marks the button as not pressed, because SetBtnPressedAppearence
            // is the only place that gives it a colour. Clicking a pressed button therefore clears
            // the period and empties both pickers. Clicking an unpressed one applies the one-day
            // period and highlights it.
            if (btnToday.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Null);
                SetBtnNormalAppearence(btnToday);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                // After clearing, the pickers are refilled from whatever dates
                // SetPeriodDate(PeriodoEnum.Null) left in the view model.
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.UmDia);
                SetBtnPressedAppearence(btnToday);

            }
        }

        void btnLastWeek_Clicked(object sender, EventArgs e)
        {
            // This uses the same toggle as btnToday_Clicked, with PeriodoEnum.SeteDias as the
            // preset.
            if (btnLastWeek.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Null);
                SetBtnNormalAppearence(btnLastWeek);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.SeteDias);
                SetBtnPressedAppearence(btnLastWeek);
            }
        }

        void btnLastMonth_Clicked(object sender, EventArgs e)
        {
            // This uses the same toggle as btnToday_Clicked, with PeriodoEnum.TrintaDias as the
            // preset.
            if (btnLastMonth.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Null);
                SetBtnNormalAppearence(btnLastMonth);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.TrintaDias);
                SetBtnPressedAppearence(btnLastMonth);
            }
        }

        /// <summary>
        /// Highlights the given button and resets every other button in the list, so at most one
        /// preset looks pressed at a time.
        /// </summary>
        void SetBtnPressedAppearence(Button button)
        {
            button.TextColor = Color.White;
            button.BackgroundColor = Color.FromHex("#5843C8");
            foreach (Button btn in buttons)
            {
                if (btn != button)
                {
                    SetBtnNormalAppearence(btn);
                }
            }
        }

        /// <summary>
        /// White is the marker the click handlers test for; changing this background colour would
        /// break their pressed or unpressed check.
        /// </summary>
        void SetBtnNormalAppearence(Button button)
        {
            button.TextColor = Color.FromHex("#5843C8");
            button.BackgroundColor = Color.White;
        }

        private void DatePicker_OnNullableDateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Picking a start date by hand cancels any highlighted preset, so no button suggests a
        /// period the dates no longer match.
        /// </summary>
        void datePickerStart_DateSelected(object sender, DateChangedEventArgs e)
        {
            foreach (Button btn in buttons)
            {
                SetBtnNormalAppearence(btn);
            }
        }

        /// <summary>
        /// This does the same for the end date: a manual choice clears all preset highlights.
        /// </summary>
        void datePickerEnd_DateSelected(object sender, DateChangedEventArgs e)
        {
            foreach (Button btn in buttons)
            {
                SetBtnNormalAppearence(btn);
            }
        }

        /// <summary>
        /// Builds the whole visual tree in code. In order, it creates the title, the offline banner
        /// bound to IsOffline, the filter stack, the search and new-search frames, and the hidden
        /// FormList. Every named field is assigned here.
        /// </summary>
        private void InitializeComponent()
        {
            var textColor = Color.FromHex("#4A5C60");
            var accentColor = Color.FromHex("#5843C8");
            var borderColor = Color.FromHex("#B6BDBF");
            var placeholderColor = Color.FromHex("#9DA7A9");
            var buttonColor = Color.FromHex("#0C9ABE");
            const string regularFont = "NunitoSans-Regular.ttf#NunitoSans-Regular";
            const string boldFont = "NunitoSans-Bold.ttf#NunitoSans-Bold";

            scrollView = new ScrollView();
            var contentView = new ContentView();

            var mainStack = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            LabelSearch = new Label
            {
                Text = Resx.Resources.Pesquisar,
                Margin = new Thickness(0, 17, 0, 14),
                TextColor = textColor,
                FontSize = 24,
                VerticalOptions = LayoutOptions.Start,
                FontFamily = regularFont,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            mainStack.Children.Add(LabelSearch);

            StackOffline = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            StackOffline.SetBinding(VisualElement.IsVisibleProperty, "IsOffline");

            ImgOffline = new Image
            {
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Source = "icon_off_line.png"
            };
            StackOffline.Children.Add(ImgOffline);

            StackOffline.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Text = Resx.Resources.VoceEstaOffline,
                TextColor = textColor,
                FontFamily = regularFont,
                FontSize = 14
            });

            StackOffline.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Text = Resx.Resources.BuscaOffline,
                TextColor = textColor,
                FontFamily = regularFont,
                FontSize = 14
            });
            mainStack.Children.Add(StackOffline);

            StackFiltros = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            LabelDescription = new Label
            {
                Margin = new Thickness(32, 15, 32, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = Resx.Resources.DescPesq,
                TextColor = textColor,
                FontSize = 14,
                FontFamily = regularFont
            };
            LabelDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOffline", BindingMode.TwoWay, new SOLRITRAInverseBoolConverter()));
            StackFiltros.Children.Add(LabelDescription);

            StackFiltros.Children.Add(new Label
            {
                Text = Resx.Resources.FiltrarPor,
                TextColor = textColor,
                FontSize = 14,
                Margin = new Thickness(11, 12, 0, 7),
                VerticalOptions = LayoutOptions.Start,
                FontFamily = regularFont,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });

            var radioStack = new StackLayout();
            radioGroupDtInspecao = new RadioButtonGroupView
            {
                Margin = new Thickness(16, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 60,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent
            };
            radioGroupDtInspecao.SelectedItemChanged += radioGroupDtInspecao_SelectedItemChanged;
            radioGroupDtInspecao.Orientation = StackOrientation.Horizontal;
            radioGroupDtInspecao.IsRequired = false;
            radioStack.Children.Add(radioGroupDtInspecao);
            StackFiltros.Children.Add(radioStack);

            LabelPeriod = new Label
            {
                Text = Resx.Resources.Periodo,
                TextColor = textColor,
                FontSize = 14,
                Margin = new Thickness(11, 21, 0, 10),
                VerticalOptions = LayoutOptions.Start,
                FontFamily = regularFont,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            StackFiltros.Children.Add(LabelPeriod);

            var periodStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0)
            };
            var periodGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 23 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) }
                }
            };

            btnToday = CreatePeriodButton(Resx.Resources.Hoje, new Thickness(0, 0, 10, 0), accentColor, boldFont);
            Grid.SetRow(btnToday, 0);
            Grid.SetColumn(btnToday, 0);
            btnToday.Clicked += btnToday_Clicked;
            periodGrid.Children.Add(btnToday);

            btnLastWeek = CreatePeriodButton(Resx.Resources.UltimaSemana, new Thickness(0, 0, 10, 0), accentColor, boldFont);
            Grid.SetRow(btnLastWeek, 0);
            Grid.SetColumn(btnLastWeek, 1);
            btnLastWeek.Clicked += btnLastWeek_Clicked;
            periodGrid.Children.Add(btnLastWeek);

            btnLastMonth = CreatePeriodButton(Resx.Resources.Ultimos30Dias, new Thickness(0, 0, 5, 0), accentColor, boldFont);
            Grid.SetRow(btnLastMonth, 0);
            Grid.SetColumn(btnLastMonth, 2);
            btnLastMonth.Clicked += btnLastMonth_Clicked;
            periodGrid.Children.Add(btnLastMonth);

            periodStack.Children.Add(periodGrid);
            StackFiltros.Children.Add(periodStack);

            var dateGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 10, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };

            var labelStartDate = CreateFieldLabel(Resx.Resources.DataInicio, textColor, regularFont);
            Grid.SetRow(labelStartDate, 0);
            Grid.SetColumn(labelStartDate, 0);
            dateGrid.Children.Add(labelStartDate);

            datePickerStart = new SOLRITRACustomDatePicker();
            datePickerStart.DateSelected += datePickerStart_DateSelected;
            var frameStartDate = CreateDateFrame(datePickerStart, "InitialDate", new Thickness(0, 0, 7, 0), textColor, borderColor, placeholderColor);
            Grid.SetColumn(frameStartDate, 0);
            Grid.SetRow(frameStartDate, 1);
            dateGrid.Children.Add(frameStartDate);

            var labelEndDate = CreateFieldLabel(Resx.Resources.DataFim, textColor, regularFont);
            Grid.SetRow(labelEndDate, 0);
            Grid.SetColumn(labelEndDate, 1);
            dateGrid.Children.Add(labelEndDate);

            datePickerEnd = new SOLRITRACustomDatePicker();
            datePickerEnd.DateSelected += datePickerEnd_DateSelected;
            var frameEndDate = CreateDateFrame(datePickerEnd, "FinalDate", new Thickness(7, 0, 0, 0), textColor, borderColor, placeholderColor);
            Grid.SetColumn(frameEndDate, 1);
            Grid.SetRow(frameEndDate, 1);
            dateGrid.Children.Add(frameEndDate);

            StackFiltros.Children.Add(dateGrid);

            var separatorStack = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 5),
                Padding = new Thickness(0)
            };
            separatorStack.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 2,
                Color = borderColor
            });
            StackFiltros.Children.Add(separatorStack);

            StackFiltros.Children.Add(CreateFieldLabel(Resx.Resources.Status, textColor, regularFont));

            var statusStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(0)
            };
            var statusGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            FrameStatus = new Frame
            {
                BorderColor = borderColor,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = true,
                Margin = new Thickness(0, 0, 0, 0),
                CornerRadius = 18
            };
            Grid.SetRow(FrameStatus, 0);

            var statusHeaderGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                }
            };

            LblStatus = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = placeholderColor,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(LblStatus, 0);
            Grid.SetColumn(LblStatus, 0);
            LblStatus.SetBinding(Label.TextProperty, "StatusText");
            statusHeaderGrid.Children.Add(LblStatus);

            var statusArrow = new ImageButton
            {
                Margin = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Source = "icon_arrow_down.png"
            };
            statusArrow.SetBinding(ImageButton.CommandProperty, "StatusListTapped");
            Grid.SetRow(statusArrow, 0);
            Grid.SetColumn(statusArrow, 1);
            statusHeaderGrid.Children.Add(statusArrow);

            FrameStatus.Content = statusHeaderGrid;
            statusGrid.Children.Add(FrameStatus);

            FrameListStatus = new Frame
            {
                BorderColor = Color.FromHex("#CCD0D1"),
                HasShadow = true,
                Margin = new Thickness(0, 3, 0, 0),
                Padding = new Thickness(0),
                CornerRadius = 18,
                BackgroundColor = Color.Transparent
            };
            FrameListStatus.SetBinding(VisualElement.IsVisibleProperty, "ViewStatusList");
            Grid.SetRow(FrameListStatus, 1);

            ListStatus = new ListView
            {
                RowHeight = 37,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            ListStatus.SetBinding(ListView.ItemsSourceProperty, "ListStatus");

            FrameListStatus.Content = ListStatus;
            statusGrid.Children.Add(FrameListStatus);
            statusStack.Children.Add(statusGrid);
            StackFiltros.Children.Add(statusStack);

            StackFiltros.Children.Add(CreateFieldLabel(Resx.Resources.NomeInspecao, textColor, regularFont));

            FrameFreeSearch = new Frame
            {
                BorderColor = borderColor,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HasShadow = true,
                Margin = new Thickness(0, 0, 0, 0),
                CornerRadius = 18
            };
            Grid.SetRow(FrameFreeSearch, 0);

            EntryFreeSearch = new SOLRITRACustomEntry
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Placeholder = Resx.Resources.BuscaInspPlaceHolder,
                TextColor = textColor,
                Margin = new Thickness(10, 0, 0, 0)
            };
            EntryFreeSearch.SetBinding(Entry.TextProperty, "FreeSearchText", BindingMode.TwoWay);
            FrameFreeSearch.Content = EntryFreeSearch;
            StackFiltros.Children.Add(FrameFreeSearch);

            mainStack.Children.Add(StackFiltros);

            StackBtnBuscar = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            var searchButton = CreateActionButton(Resx.Resources.Busca, buttonColor);
            searchButton.SetBinding(Button.CommandProperty, "SearchCommand");
            searchButton.Clicked += BtnBuscar_Clicked;
            BtnBuscar = CreateActionFrame(searchButton, true, borderColor);
            StackBtnBuscar.Children.Add(BtnBuscar);

            var newSearchButton = CreateActionButton(Resx.Resources.NovaBusca, buttonColor);
            newSearchButton.Clicked += BtnNovaBusca_Clicked;
            BtnNovaBusca = CreateActionFrame(newSearchButton, false, borderColor);
            StackBtnBuscar.Children.Add(BtnNovaBusca);

            mainStack.Children.Add(StackBtnBuscar);

            UserControlListForm = new UserControl.FormList
            {
                Padding = new Thickness(0, 0, 0, 0),
                IsVisible = false
            };
            mainStack.Children.Add(UserControlListForm);

            scrollView.Content = mainStack;
            contentView.Content = scrollView;
            Content = contentView;
        }

        /// <summary>
        /// Creates a rounded preset button in its unpressed look: white fill with accent text and
        /// border. This is the state the click handlers read as not pressed.
        /// </summary>
        private static Button CreatePeriodButton(string text, Thickness margin, Color accentColor, string fontFamily)
        {
            return new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = margin,
                Padding = new Thickness(0),
                CornerRadius = 22,
                HeightRequest = 20,
                BorderWidth = 1,
                Text = text,
                TextColor = accentColor,
                BackgroundColor = Color.White,
                BorderColor = accentColor,
                FontFamily = fontFamily,
                FontSize = 12
            };
        }

        /// <summary>
        /// Creates the small caption label used above the date, status, and name fields.
        /// </summary>
        private static Label CreateFieldLabel(string text, Color textColor, string fontFamily)
        {
            return new Label
            {
                Text = text,
                TextColor = textColor,
                FontSize = 14,
                Margin = new Thickness(11, 11, 0, 5),
                VerticalOptions = LayoutOptions.Start,
                FontFamily = fontFamily,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// Wraps a date picker in a rounded frame with a calendar icon. The picker's NullableDate
        /// is bound two-way to the view-model property named by bindingPath.
        /// </summary>
        private static Frame CreateDateFrame(SOLRITRACustomDatePicker datePicker, string bindingPath, Thickness margin, Color textColor, Color borderColor, Color placeholderColor)
        {
            var frame = new Frame
            {
                HasShadow = true,
                HeightRequest = 44,
                BorderColor = borderColor,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                CornerRadius = 22,
                Margin = margin
            };

            // Three star columns split the width 78, 20 and 2: the picker, the icon, and an empty
            // right-hand gap.
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.78, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.02, GridUnitType.Star) }
                }
            };

            Grid.SetColumn(datePicker, 0);
            datePicker.Margin = new Thickness(10, 0, 10, 0);
            datePicker.TextColor = textColor;
            datePicker.FontSize = 14;
            // "d" is the culture's short date pattern, so the displayed format follows the
            // device's locale.
            datePicker.Format = "d";
            // The placeholder is shown while NullableDate is null, which is the state after
            // CleanDate.
            datePicker.SetValue(SOLRITRACustomDatePicker.PlaceholderProperty, Resx.Resources.DataFormat);
            datePicker.SetValue(SOLRITRACustomDatePicker.PlaceholderTextColorProperty, placeholderColor);
            // Two-way binding lets the preset buttons and the view model's SetPeriodDate fill the
            // pickers, and lets manual picks flow back to InitialDate or FinalDate.
            datePicker.SetBinding(SOLRITRACustomDatePicker.NullableDateProperty, bindingPath, BindingMode.TwoWay);
            grid.Children.Add(datePicker);

            var calendarIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                Source = "icon_calendar_blue",
                Margin = new Thickness(5, 5, 5, 5)
            };
            Grid.SetColumn(calendarIcon, 1);
            grid.Children.Add(calendarIcon);

            frame.Content = grid;
            return frame;
        }

        private static Button CreateActionButton(string text, Color buttonColor)
        {
            return new Button
            {
                Text = text,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 44,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = buttonColor,
                TextColor = Color.White
            };
        }

        /// <summary>
        /// Creates a frame around an action button. Only BtnBuscar starts visible; it and
        /// BtnNovaBusca swap visibility in the click handlers, so exactly one of them shows at a
        /// time.
        /// </summary>
        private static Frame CreateActionFrame(Button button, bool isVisible, Color borderColor)
        {
            return new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 26, 0, 39),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = borderColor,
                CornerRadius = 22,
                HeightRequest = 44,
                HasShadow = true,
                IsVisible = isVisible,
                Content = button
            };
        }

        /// <summary>
        /// Serves as the factory for the status ListView's DataTemplate, and is called once for
        /// each row that is realized.
        /// </summary>
        private object CreateStatusCell()
        {
            var tapStatus = new TapGestureRecognizer();
            // Binding "." passes the row's Status object itself to StatusTapped as the tap
            // parameter.
            tapStatus.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tapStatus.Tapped += StatusTapped;

            var labelDescription = new Label
            {
                Margin = new Thickness(10, 5, 0, 5),
                Padding = new Thickness(0),
                FontSize = 14,
                TextColor = Color.FromHex("#4A5C60"),
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
            };
            labelDescription.SetBinding(Label.TextProperty, new Binding("Description"));

            var stack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            // The tap is attached to the whole stack rather than the label, so a tap anywhere in
            // the row selects it.
            stack.GestureRecognizers.Add(tapStatus);
            stack.Children.Add(labelDescription);

            var content = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = stack
            };

            // ListView templates must produce a Cell, so the row content is wrapped in a ViewCell.
            return new ViewCell { View = content };
        }
    }
}
