/*
 * Drives an inspection search screen where the user picks a status, a period or explicit dates,
 * and free text. The search command sends these filters, with the current user and app ids, to
 * SyncManager.GetInspectionsByFilter. Results replace the contents of ListFormsRespostas in place,
 * newest modification first, and the filled collection is broadcast through MessagingCenter.
 * Toggle commands show or hide the pickers, and SetPeriodDate turns a preset into dates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using CyroTro;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Qualidade.Services;
using CyroTro.Utils;
using CyroTro.Views;
using MinhaQualidade.Resx;
using MinhaQualidade.ViewModels.PerguntasViewModel;
using MinhaQualidade.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class SearchViewModel : CyroTro.ViewModels.SOLRITRABaseViewModel
    {


        #region Variables
        /// <summary>
        /// Set by CheckConnection, which the constructor calls once.
        /// </summary>
        bool _IsOffline;
        string _FreeSearchText;
        string _StatusText = Resources.Selecione;
        /// <summary>
        /// Starts as a Status with a null Enum, so a search before any selection passes a null
        /// status.
        /// </summary>
        Status _StatusSelected = new Status();

        /// <summary>
        /// Created with a null Enum that this class never sets, so StartSearch passes whatever Enum
        /// holds, which is null by default.
        /// </summary>
        TipoDataInspecao _TipoDataInspecao = new TipoDataInspecao();
        DateTime? _InitialDate;
        DateTime? _FinalDate;
        string _PeriodText = Resources.Selecione;
        /// <summary>
        /// Starts true, but the constructor sets it to false, and StartSearch sets it to false
        /// again when it finishes.
        /// </summary>
        bool _IsRefreshList = true;

        bool _ViewPeriodList = false;
        bool _ViewStatusList = false;

        ObservableCollection<Status> _ListStatus = new ObservableCollection<Status>();

        ObservableCollection<FormResposta> _listFormsRespostas = new ObservableCollection<FormResposta>();


        #endregion

        #region Construtors
        public SearchViewModel()
        {
            IsRefreshList = false;

            PopulateLists();

            PeriodListTapped = new Command(OpenPeriodList);

            StatusListTapped = new Command(OpenStatusList);

            SearchCommand = new Command(StartSearch);

            RefreshCommand = new Command(RefreshSearch);

            CheckConnection();

        }
        #endregion

        #region Properties

        public bool IsOffline
        {
            get
            {
                return _IsOffline;
            }
            set
            {
                _IsOffline = value;
                OnPropertyChanged(nameof(IsOffline));
            }
        }

        #region Search Parameters
        public string FreeSearchText
        {
            get { return _FreeSearchText; }
            set { _FreeSearchText = value; OnPropertyChanged("FreeSearchText"); }
        }

        public DateTime? InitialDate
        {
            get => _InitialDate;
            set
            {
                _InitialDate = value;
                OnPropertyChanged(nameof(InitialDate));
            }
        }

        public DateTime? FinalDate
        {
            get => _FinalDate;
            set
            {
                _FinalDate = value;
                OnPropertyChanged(nameof(FinalDate));
            }
        }

        public string StatusText
        {
            get => _StatusText;
            set
            {
                _StatusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public Status StatusSelected
        {
            get => _StatusSelected;
            set
            {
                _StatusSelected = value;
                OnPropertyChanged(nameof(StatusSelected));
            }
        }

        /// <summary>
        /// Unlike the other filters, replacing this object raises no property change.
        /// </summary>
        public TipoDataInspecao TipoDataInspecao
        {
            get => _TipoDataInspecao;
            set
            {
                _TipoDataInspecao = value;
            }
        }

        public string PeriodText
        {
            get => _PeriodText;
            set
            {
                _PeriodText = value;
                OnPropertyChanged(nameof(PeriodText));
            }
        }


        #endregion

        public bool ViewPeriodList
        {
            get => _ViewPeriodList;
            set
            {
                _ViewPeriodList = value;
                OnPropertyChanged(nameof(ViewPeriodList));
            }
        }

        public bool ViewStatusList
        {
            get => _ViewStatusList;
            set
            {
                _ViewStatusList = value;
                OnPropertyChanged(nameof(ViewStatusList));
            }
        }


        public bool IsRefreshList
        {
            get => _IsRefreshList;
            set
            {
                _IsRefreshList = value;
                OnPropertyChanged(nameof(IsRefreshList));
            }
        }

        #endregion

        #region Commands
        public Command PeriodListTapped { get; }

        public Command StatusListTapped { get; }

        public Command SearchCommand { get; }
        
        public Command RefreshCommand { get; }


        #endregion

        #region ICollection
        public ObservableCollection<Status> ListStatus
        {
            get => _ListStatus;
            set
            {
                _ListStatus = value;
                OnPropertyChanged(nameof(ListStatus));
            }
        }

        /// <summary>
        /// Replacing the collection raises no notification. StartSearch clears and refills this
        /// same instance, and ObservableCollection reports those edits to bindings.
        /// </summary>
        public ObservableCollection<FormResposta> ListFormsRespostas
        {
            get => _listFormsRespostas;
            set
            {
                _listFormsRespostas = value;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns true whatever the result, so callers learn the connectivity state only through
        /// IsOffline.
        /// </summary>
        public bool CheckConnection()
        {
            var hasInternetAccess = SOLRITRAConnectivity.ExisteConexaoInternet();
            if (hasInternetAccess == true)
            {
                this.IsOffline = false;
            }
            else
            {
                IsOffline = true;
            }

            return true;
        }

        private void PopulateLists()
        {
            // This blank entry has a null Enum, which lets the user pick no status; StartSearch
            // then passes null.
            ListStatus.Add(new Status() { Description = "", Enum = null });
            ListStatus.Add(new Status() { Description = FormRespostaStatusEnum.EmAndamento.Description(), Enum = FormRespostaStatusEnum.EmAndamento });
            ListStatus.Add(new Status() { Description = FormRespostaStatusEnum.NaoIniciado.Description(), Enum = FormRespostaStatusEnum.NaoIniciado });
            ListStatus.Add(new Status() { Description = FormRespostaStatusEnum.Finalizado.Description(), Enum = FormRespostaStatusEnum.Finalizado });
        }

        async void OpenPeriodList(object obj)
        {
            // Each tap flips visibility, so a second tap hides the list again.
            ViewPeriodList = !ViewPeriodList;
        }


        async void OpenStatusList(object obj)
        {
            ViewStatusList = !ViewStatusList;
        }

        async void StartSearch(object obj)
        {
            try
            {
                // The date-order check applies only when both dates are set; if either is missing,
                // the search runs.
                if ((InitialDate.HasValue) && (FinalDate.HasValue))
                {
                    // Only dates are compared, not times. A start on day 10 at 18:00 and an end on
                    // day 10 at 09:00 pass, while a start on day 11 and an end on day 10 return
                    // without searching; the finally block still runs.
                    if (InitialDate.Value.Date > FinalDate.Value.Date)
                        return;
                }

                // Passes the app id. A null status, text or date is passed through as
                // given.
                var listAnswerForm = await new SyncManager().GetInspectionsByFilter(SOLRITRAApplication.contexto.User, App.CodSistema, App.APP_ID_MINHAQUALIDADE, this.FreeSearchText,
                    this.StatusSelected.Enum, this.InitialDate, this.FinalDate, this.TipoDataInspecao.Enum);

                // Clear runs only after the query has returned, so a failed query leaves the
                // previous results on screen.
                ListFormsRespostas.Clear();
                // Sorted by recmodifiedon descending, so the most recently modified answer form
                // comes first.
                foreach (var item in listAnswerForm.OrderByDescending(o => o.recmodifiedon).ToList())
                {              
                    ListFormsRespostas.Add(item);
                }
                // The collection itself is the sender, so subscribers to "RefreshListFormAnswer"
                // receive the filled list directly.
                MessagingCenter.Send(this.ListFormsRespostas, "RefreshListFormAnswer");
            }
            catch (Exception ex)
            {
                // Any exception from the query or the list update is shown as an alert with its
                // message instead of being passed on.
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, ex.Message, Resources.OK);
            }
            finally
            {
                // Runs on success, on failure and on the early date-order return, so IsRefreshList
                // ends false on each of those paths.
                this.IsRefreshList = false;
            }
        }

        async void RefreshSearch(object obj)
        {
           // Reuses StartSearch with the current filters; the refresh has no logic of its own.
           this.StartSearch(obj);
        }

        /// <summary>
        /// Sets both dates from a preset, and each assignment raises its own property change. The
        /// values keep the current time of day, which StartSearch ignores because it compares only
        /// dates.
        /// </summary>
        public void SetPeriodDate(PeriodoEnum periodo)
        {
            switch (periodo)
            {
                case PeriodoEnum.UmDia:
                    {
                        this.InitialDate = DateTime.Now;
                        this.FinalDate = DateTime.Now;
                        break;
                    }
                case PeriodoEnum.SeteDias:
                    {
                        // If today is day 10, SeteDias gives day 3 through day 10, with the
                        // current time on both.
                        this.InitialDate = DateTime.Now.AddDays(-7);
                        this.FinalDate = DateTime.Now;
                        break;
                    }
                case PeriodoEnum.TrintaDias:
                    {
                        this.InitialDate = DateTime.Now.AddDays(-30);
                        this.FinalDate = DateTime.Now;
                        break;
                    }
                case PeriodoEnum.Null:
                    {
                        // Null sets both dates to DateTime.MinValue rather than to null, so
                        // HasValue stays true and these values are passed to the search.
                        this.FinalDate = new DateTime();
                        this.InitialDate = new DateTime();
                        break;
                    }

                // Any other value leaves both dates unchanged.
                default:
                    break;
            }
        }

        #endregion

    }

    /// <summary>
    /// Holds the date type sent with a search; Enum is nullable and starts as null.
    /// </summary>
    public class TipoDataInspecao
    {
        public TipoDataInspecaoEnum? Enum { get; set; }
    }

    /// <summary>
    /// One entry of the status picker: the text shown and the status value sent, with null for the
    /// blank choice.
    /// </summary>
    public class Status
    {
        public FormRespostaStatusEnum? Enum { get; set; }
        public string Description { get; set; }
    }
}
