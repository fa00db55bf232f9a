using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MinhaQualidade.ViewModels;
using MinhaQualidade.Resx;
using CyroTro;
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
        private List<Button> buttons { get; set; }

        public SearchViewModel GetViewModel()
        {
            return (SearchViewModel)BindingContext;
        }

        public SearchPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the named buttons.
            GetListBtnPeriod();
            Shell.SetNavBarIsVisible(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new SearchViewModel();

            datePickerEnd.OnNullableDateChanged += DatePicker_OnNullableDateChanged;
            datePickerEnd.OnNullableDateChanged += DatePicker_OnNullableDateChanged;
        }

        protected async override void OnAppearing()
        {
            GetTipoDataInspecaoFiltro();
            base.OnAppearing();

            // Subscribed here and removed in OnDisappearing, so a page shown again holds one
            // handler, not several.
            MessagingCenter.Subscribe<ObservableCollection<FormResposta>>(this, "RefreshListFormAnswer", async (msg) =>
            {
                await RefreshListFormAnswer(msg);
            });

            // The timer repeats for as long as CheckConnection returns true. A new timer is
            // started on every appearance.
            Device.StartTimer(TimeSpan.FromSeconds(5), GetViewModel().CheckConnection);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<ObservableCollection<FormResposta>>(this, "RefreshListFormAnswer");
        }

        async Task RefreshListFormAnswer(ObservableCollection<FormResposta> listAnswer)
        {
            await UserControlListForm.SetItemsList(listAnswer);
        }

        protected void GetTipoDataInspecaoFiltro()
        {
            // The selection is cleared before the children, and the group is rebuilt on every
            // appearance, so the filter always returns to the synchronisation date.
            radioGroupDtInspecao.SelectedItem = null;
            radioGroupDtInspecao.Children.Clear();

            RadioButton rdbDataInspecao = new RadioButton
            {
                AutomationId = TipoDataInspecaoEnum.DataInspecao.ToString(),
                Value = TipoDataInspecaoEnum.DataInspecao.ToString(),
                Text = TipoDataInspecaoEnum.DataInspecao.Description(),
                CircleColor = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                Color = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                TextColor = Xamarin.Forms.Color.FromHex("#4a5c60"),
                TextFontSize = 16
            };
            rdbDataInspecao.CommandParameter = rdbDataInspecao;

            RadioButton rdbDataSincronizacao = new RadioButton
            {
                AutomationId = TipoDataInspecaoEnum.DataSincronizacao.ToString(),
                Value = TipoDataInspecaoEnum.DataSincronizacao.ToString(),
                Text = TipoDataInspecaoEnum.DataSincronizacao.Description(),
                CircleColor = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                Color = Xamarin.Forms.Color.FromHex("#0C9ABE"),
                TextColor = Xamarin.Forms.Color.FromHex("#4a5c60"),
                TextFontSize = 16,
                IsChecked = true,
            };

            rdbDataSincronizacao.CommandParameter = rdbDataSincronizacao;
            // Keeps the view model in step with the button that starts checked, so a search works
            // without touching the group.
            GetViewModel().TipoDataInspecao.Enum = TipoDataInspecaoEnum.DataSincronizacao;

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
                // The tap parameter must be a Status, or the cast throws.
                Status statusSelected = ((Status)((TappedEventArgs)e).Parameter);

                GetViewModel().ViewStatusList = false;

                // A status with an empty description stands for "no status" and restores the
                // placeholder.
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
            // This clears the enum on the existing StatusSelected object, which must not be null.
            GetViewModel().StatusSelected.Enum = null;
            LblStatus.TextColor = Xamarin.Forms.Color.FromHex("#9da7a9");
        }

        async void BtnBuscar_Clicked(object sender, EventArgs e)
        {
            try
            {
                SearchViewModel model = GetViewModel();

                if (model.InitialDate != null)
                {
                    if (model.FinalDate != null)
                    {
                        // Only the date parts are compared, so two times on the same day pass. If
                        // either date is null, the range is not checked.
                        if (model.InitialDate.Value.Date > model.FinalDate.Value.Date)
                        {
                            // The exception only carries the message to the catch block's alert.
                            // It is thrown before the wait page is created.
                            throw new Exception(Resx.Resources.MsgDataFinalMenorDataInicial);
                        }
                    }
                }

                await SOLRITRAApplication.CreateWaitPage(Color.Black, Resx.Resources.Buscando, this);
                model.HasConnection = false;
                BtnBuscar.IsVisible = false;
                BtnNovaBusca.IsVisible = true;
                StackFiltros.IsVisible = false;
                // Brings the search button row to the top so the result list below it is in view.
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

        async void BtnNovaBusca_Clicked(object sender, EventArgs e)
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, this);
            GetViewModel().CheckConnection();
            BtnNovaBusca.IsVisible = false;
            BtnBuscar.IsVisible = true;
            StackFiltros.IsVisible = true;
            UserControlListForm.IsVisible = false;
            // Empties the shown results before the filters are shown again.
            GetViewModel().ListFormsRespostas.Clear();
            await scrollView.ScrollToAsync(StackBtnBuscar, ScrollToPosition.Start, true);
            BtnNovaBusca.IsEnabled = false;
            SOLRITRAApplication.DestroiWaitPage(this);
        }

        void radioGroupDtInspecao_SelectedItemChanged(object sender, EventArgs e)
        {
            int selectedIndex = (sender as RadioButtonGroupView).SelectedIndex;
            // The selected index is cast straight to the enum, so the enum's numeric values must
            // follow the order in which GetTipoDataInspecaoFiltro adds the buttons
            // (synchronisation first, then inspection).
            TipoDataInspecaoEnum tipoInspecao = (TipoDataInspecaoEnum)selectedIndex;
            GetViewModel().TipoDataInspecao.Enum = tipoInspecao;
        }

        void btnToday_Clicked(object sender, EventArgs e)
        {
            // A quick-period button's toggle state is read from its colour: white means not
            // pressed. Pressing an already pressed button switches back to a free period and
            // copies the view model's dates back into the pickers.
            if (btnToday.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Period);
                SetBtnNormalAppearence(btnToday);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Today);
                SetBtnPressedAppearence(btnToday);

            }
        }

        void btnLastWeek_Clicked(object sender, EventArgs e)
        {
            if (btnLastWeek.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Period);
                SetBtnNormalAppearence(btnLastWeek);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.LastWeek);
                SetBtnPressedAppearence(btnLastWeek);
            }
        }

        void btnLastMonth_Clicked(object sender, EventArgs e)
        {
            if (btnLastMonth.BackgroundColor != Color.White)
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.Period);
                SetBtnNormalAppearence(btnLastMonth);
                datePickerEnd.CleanDate();
                datePickerStart.CleanDate();
                datePickerEnd.NullableDate = GetViewModel().FinalDate;
                datePickerStart.NullableDate = GetViewModel().InitialDate;
            }
            else
            {
                GetViewModel().SetPeriodDate(PeriodoEnum.LastMonth);
                SetBtnPressedAppearence(btnLastMonth);
            }
        }

        void SetBtnPressedAppearence(Button button)
        {
            button.TextColor = Color.White;
            button.BackgroundColor = Color.FromHex("#5843C8");
            // Only one quick-period button looks pressed at a time.
            foreach (Button btn in buttons)
            {
                if (btn != button)
                {
                    SetBtnNormalAppearence(btn);
                }
            }
        }

        void SetBtnNormalAppearence(Button button)
        {
            button.TextColor = Color.FromHex("#5843C8");
            button.BackgroundColor = Color.White;
        }

        private void DatePicker_OnNullableDateChanged(object sender, EventArgs e)
        {
        }

        void datePickerStart_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Choosing a date by hand cancels any highlighted quick period.
            foreach (Button btn in buttons)
            {
                SetBtnNormalAppearence(btn);
            }
        }

        void datePickerEnd_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Same reset as for the start date.
            foreach (Button btn in buttons)
            {
                SetBtnNormalAppearence(btn);
            }
        }
    }
}
