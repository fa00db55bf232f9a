/*
 * Drives the notification list. It loads the current user's answer and alert sync logs from the
 * local database, attaches to each log its form answer and display fields, and exposes them in one
 * observable collection. A tap opens a log, while a long press starts a multi-selection that later
 * taps extend. The selection feeds the delete and mark read/unread commands, each of which saves
 * its changes and then reloads through RefreshData. UpdateControl keeps the selected count, both
 * header texts and the tab bar in step with the selection, and list changes are announced with a
 * "RefreshListLog" message that carries the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MinhaQualidade.Repository;
using MinhaQualidade.Resx;
using MinhaQualidade.Views;
using CyroTro;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.ViewModels;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class NotificationViewModel : SOLRITRABaseViewModel
    {
        #region Properties

        /// <summary>
        /// One repository instance serves the load, update and delete paths of this view model.
        /// </summary>
        LogSincronismoRepository logSincronismoRepository = new LogSincronismoRepository();

        /// <summary>
        /// True while at least one log is selected; UpdateControl sets it and keeps it the inverse
        /// of IsVisibleTxtNotifUnread.
        /// </summary>
        private bool _IsVisibleTxtNotifSelect;
        public bool IsVisibleTxtNotifSelect
        {
            get => _IsVisibleTxtNotifSelect;
            set
            {
                _IsVisibleTxtNotifSelect = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true because the selection starts empty; UpdateControl keeps it the opposite of
        /// IsVisibleTxtNotifSelect.
        /// </summary>
        private bool _IsVisibleTxtNotifUnread = true;
        public bool IsVisibleTxtNotifUnread
        {
            get => _IsVisibleTxtNotifUnread;
            set
            {
                _IsVisibleTxtNotifUnread = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mirrors ItemsSelected.Count after each UpdateControl call.
        /// </summary>
        private int _CountLogsSelected;
        public int CountLogsSelected
        {
            get => _CountLogsSelected;
            set
            {
                _CountLogsSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Number of unread logs in the collection, recomputed at the end of each RefreshData.
        /// </summary>
        private int _CountLogs;
        public int CountLogs
        {
            get => _CountLogs;
            set
            {
                _CountLogs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds LogSincronismoModel instances typed as object, and membership is tested with
        /// Contains, which compares by Equals. Adding or removing items raises no PropertyChanged;
        /// only replacing the list does, so UpdateControl publishes the count and flags separately.
        /// </summary>
        private List<object> _ItemsSelected = new List<object>();
        public List<object> ItemsSelected
        {
            get => _ItemsSelected;
            set
            {
                _ItemsSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// RefreshData clears and refills this same instance instead of replacing it, so the
        /// collection sent with each "RefreshListLog" message is always this one object.
        /// </summary>
        private ObservableCollection<LogSincronismoModel> _ObservableCollectionLogs =
            new ObservableCollection<LogSincronismoModel>();

        public ObservableCollection<LogSincronismoModel> ObservableCollectionLogs
        {
            get => _ObservableCollectionLogs;
            set
            {
                _ObservableCollectionLogs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set back to false once RefreshData has filled the list; this class never sets it to
        /// true.
        /// </summary>
        private bool _IsRefreshList;
        public bool IsRefreshList
        {
            get => _IsRefreshList;
            set
            {
                _IsRefreshList = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Commands

        public Command RefreshCommand { get; }
        public Command LongPressCommand { get; }
        public Command ShortPressCommand { get; }
        public Command DeleteNotificationCommand { get; }
        public Command SelectAllCommand { get; }
        public Command CheckReadCommand { get; }
        public Command CheckUnreadCommand { get; }

        #endregion

        #region constructor

        public NotificationViewModel()
        {
            IsRefreshList = false;
            RefreshCommand = new Command(RefreshData);
            LongPressCommand = new Command(LongPressCommand_SelectionChanged);
            ShortPressCommand = new Command(ShortPressCommand_SelectionChanged);
            // Delete and the two read/unread commands wrap Task-returning methods in async
            // lambdas. Both read/unread commands share one method and differ only in the flag
            // passed.
            DeleteNotificationCommand = new Command(async () => await RemoveLogNotificationSelected());
            CheckReadCommand = new Command(async () => await SetLogNotificationReadUnread(true));
            CheckUnreadCommand = new Command(async () => await SetLogNotificationReadUnread(false));
            SelectAllCommand = new Command(SetAllLogsSelected);
        }

        #endregion

        #region functions

        /// <summary>
        /// A long press toggles selection of the pressed log whether or not a selection already
        /// exists. The parameter must be a LogSincronismoModel, or the cast throws.
        /// </summary>
        public void LongPressCommand_SelectionChanged(object obj)
        {
            AddOrRemoveItemSelect((LogSincronismoModel) obj);
        }

        /// <summary>
        /// With nothing selected, a tap marks the item read, saves it and opens either the
        /// inspection (new inspections) or the detail popup; with a selection active it only toggles
        /// selection.
        /// </summary>
        public async void ShortPressCommand_SelectionChanged(object obj)
        {
            // Once any log is selected, short taps join the long-press flow and only toggle
            // selection.
            if (ItemsSelected.Count > 0)
            {
                AddOrRemoveItemSelect((LogSincronismoModel) obj);
            }
            else
            {
                ((LogSincronismoModel) obj).isRead = true;
                ((LogSincronismoModel) obj).BorderColor = Color.LightGray;
                ((LogSincronismoModel) obj).StageColor = Color.White;
                ((LogSincronismoModel) obj).ShadowSize = 0;

                // The read styling set above uses the same three values RefreshData applies to
                // read logs, so the card looks the same after the next reload. The log is saved
                // before the tab bar is refreshed.
                await logSincronismoRepository.UpdateAsync((LogSincronismoModel) obj);
                AppShell.GetApp().RefreshTabBar();
                
                // New-inspection logs carry in ObjetoLog the FormResposta that RefreshData
                // attached; its formId and answerId locate the inspection to open.
                if (((LogSincronismoModel) obj).status == StatusLogSincronismo.NovaInspecao)
                {
                    // The wait page is removed in finally, so it goes away whether navigation
                    // succeeds or throws. An exception is shown as an alert instead of escaping
                    // this async void handler.
                    await SOLRITRAApplication.CreateWaitPage(Color.White, Shell.Current.CurrentPage);
                    try
                    {
                        await App.GetApp().GoToInspectionBySync(((FormResposta) ((LogSincronismoModel) obj).ObjetoLog).formId,((FormResposta) ((LogSincronismoModel) obj).ObjetoLog).answerId);
                    }
                    catch (Exception e)
                    {
                        await Shell.Current.DisplayAlert(Resources.MsgAtencao, e.Message, Resources.OK);
                    }
                    finally
                    {
                        SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
                    }
                }
                else if(await SOLRITRAApplication.HasPopupPageOpen("DetailNotificationPopupPage") == false)
                {
                    // Reached only when no DetailNotificationPopupPage is already showing, so
                    // repeated taps do not stack popups. The detail view model's OnAfterReesend
                    // event reloads the list through NdModel_OnAfterReesend.
                    var ndModel = new NotificationDetailViewModel((LogSincronismoModel) obj);
                    ndModel.OnAfterReesend += NdModel_OnAfterReesend;
                    await SOLRITRAApplication.CreatePopupPage(new DetailNotificationPopupPage(ndModel));
                }
                
                // Runs after either branch. With the selection empty, it keeps the header texts
                // and the tab bar in the unselected state.
                UpdateControl();
            }
        }

        private void NdModel_OnAfterReesend(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Toggles one log in ItemsSelected and restyles the matching card, found by IdSqlite in
        /// the collection. A log absent from the collection still changes the selection but gets no
        /// restyle.
        /// </summary>
        protected void AddOrRemoveItemSelect(LogSincronismoModel log)
        {
            if (!ItemsSelected.Contains(log))
            {
                ItemsSelected.Add(log);
                var lsm = ObservableCollectionLogs.FirstOrDefault(i => i.IdSqlite == log.IdSqlite);
                
                if (lsm != null)
                {
                    // These are the selection colours; SetAllLogsSelected applies the same three
                    // values.
                    lsm.BorderColor = Color.FromHex("#0C9ABE");
                    lsm.StageColor = Color.FromHex("#330c9abe");
                    lsm.ShadowSize = 0;
                }
            }
            else
            {
                ItemsSelected.Remove(log);
                var lsm = ObservableCollectionLogs.FirstOrDefault(i => i.IdSqlite == log.IdSqlite);
                
                if (lsm != null)
                {
                    // Deselecting restores the look from isRead. An unread log gets the tinted
                    // border and fill with shadow 8; a read log gets LightGray, White and no
                    // shadow, the same values RefreshData and the short press use.
                    lsm.BorderColor = lsm.isRead ? Color.LightGray : Color.FromHex("#CEEBF2");
                    lsm.StageColor = lsm.isRead ? Color.White : Color.FromHex("#CEEBF2");
                    lsm.ShadowSize = lsm.isRead ? 0 : 8;
                }
            }

            UpdateControl();
            // Tells listeners that the styling changed, with the collection itself as the message
            // sender.
            MessagingCenter.Send(ObservableCollectionLogs, "RefreshListLog");
        }

        /// <summary>
        /// Derives all selection-dependent UI state from ItemsSelected. Call it after every change
        /// to the selection, because the list itself raises no change notification.
        /// </summary>
        protected void UpdateControl()
        {
            CountLogsSelected = ItemsSelected.Count;
            IsVisibleTxtNotifSelect = ItemsSelected.Any();
            IsVisibleTxtNotifUnread = !IsVisibleTxtNotifSelect;

            // Hides the tab bar of the current Shell page while a selection is active and shows it
            // again once the selection is empty.
            Shell.SetTabBarIsVisible(Shell.Current.CurrentPage, !IsVisibleTxtNotifSelect);
        }
        
        /// <summary>
        /// Reloads the list from the local database. Because it is async void, callers such as the
        /// delete and read/unread methods do not wait for it: it runs up to its first await and
        /// then returns control. It opens its own wait page and removes it at the end.
        /// </summary>
        private async void RefreshData()
        {
            // The user name is compared case-insensitively, with ToLower on both sides, for logs
            // and for form answers alike.
            string currentUser = App.GetContexto().User;
            await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.Buscando, Shell.Current.CurrentPage);
            // Cleared before the awaits, so the list stays empty until loading finishes. The
            // selection goes with the old items, which the reload replaces.
            ObservableCollectionLogs.Clear();
            ItemsSelected.Clear();
            UpdateControl();
            
            var formRespostaRepository = new FormRespostaRepository();
            var formRepository = new FormRepository();
            
            // Only AnswerType and Alert logs that belong to the current user are loaded.
            var ListLogs = await logSincronismoRepository.GetAllItems(x => (x.logType == TipoLogSincronismo.AnswerType 
                                                                            || x.logType == TipoLogSincronismo.Alert) 
                                                                            && x.usuario.ToLower() == currentUser.ToLower()).ToListAsync();

            foreach (var item in ListLogs)
            {
                // Looks for the stored answer that keyReference points to, owned by the user
                // either directly or through userCodeGroup.
                var formResposta = await formRespostaRepository.GetFirst(y => item.keyReference == y.id &&
                                                                          (y.userCode.ToLower() ==
                                                                           currentUser.ToLower() ||
                                                                           y.userCodeGroup.ToLower() ==
                                                                           currentUser.ToLower()));

                // When no local answer exists, one is rebuilt from the log itself as a read-only
                // cloud answer. keyReference is then read as formId|answerId: "12|34" gives formId
                // 12 and answerId 34. A key without the separator or with non-numeric parts throws
                // here, and this method does not catch it.
                if (formResposta == null)
                {
                    formResposta = new FormResposta();
                    var separatorKeyReference = item.keyReference.Split('|');
                    formResposta.formId = Convert.ToInt32(separatorKeyReference[0]);
                    formResposta.answerId = Convert.ToInt32(separatorKeyReference[1]);
                    formResposta.userCode = item.usuario;
                    formResposta.description = item.DescriptionLog;
                    formResposta.localDescription = item.LocalDescriptionLog;
                    formResposta.dueDate = item.dataLog;
                    formResposta.categoryObject = item.CategoryObjectLog;
                    formResposta.isReadOnly = true;
                    formResposta.isCloud = true;
                }

                // Runs for both found and rebuilt answers. When the form exists locally, its
                // category enum description replaces categoryObject; otherwise the value copied
                // from the log stays.
                formResposta.form = await formRepository.GetFirst(p => p.formId == formResposta.formId);

                if (formResposta.form != null)
                {
                    formResposta.categoryObject = ((CategoriaFormEnum) formResposta.form.categoryId).Description();
                }

                item.ObjetoLog = formResposta;

                // Only read logs are restyled here; unread logs keep the styling they were loaded
                // with.
                if (item.isRead)
                {
                    item.BorderColor = Color.LightGray;
                    item.StageColor = Color.White;
                    item.ShadowSize = 0;
                }

                item.ElapsedTime = GetTimeElapsed(item.dataLog);

                item.DescriptionStatus = GetTextStatusLog(item.status);
                item.ColorStatusText = GetColorTextStatusLog(item.status);
                // Alerts show no inspection detail and use the shorter card, 100 instead of 135.
                item.ShowDetailInspection = (item.status != StatusLogSincronismo.Alerta);
                item.ItemHeigth = item.status == StatusLogSincronismo.Alerta ? 100 : 135;
                // Resend is offered only for send errors, answered inspections and alerts.
                item.CanResend = item.status == StatusLogSincronismo.ErroEnviar ||
                                 item.status == StatusLogSincronismo.InspecaoRespondida ||
                                 item.status == StatusLogSincronismo.Alerta;
            }

            // Items are added only after every log has been prepared, so the collection receives
            // fully filled entries.
            foreach (var item in ListLogs)
            {
                ObservableCollectionLogs.Add(item);
            }

            // Counts only unread logs, not the whole list.
            CountLogs = ObservableCollectionLogs.Where(x => x.isRead == false).Count();
            IsRefreshList = false;
            SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
            MessagingCenter.Send(ObservableCollectionLogs, "RefreshListLog");
        }

        /// <summary>
        /// Deletes every selected log, then clears the selection and reloads. A failure is shown
        /// to the user, and the tab bar is refreshed only if at least one delete succeeded.
        /// </summary>
        protected async System.Threading.Tasks.Task RemoveLogNotificationSelected()
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.Aguarde, Shell.Current.CurrentPage);
            bool isDeletedItem = false;
            
            try
            {
                // Deletes one log at a time. An exception stops the loop and skips the selection
                // clear and the reload, so the logs not yet deleted stay selected.
                foreach (var item in ItemsSelected)
                {
                    await logSincronismoRepository.DeleteAsync((LogSincronismoModel) item);
                    isDeletedItem = true;
                }

                ItemsSelected.Clear();
                UpdateControl();
                // Not awaited. RefreshData clears the list and starts its own wait page, and this
                // method continues as soon as RefreshData reaches its first await.
                RefreshData();
            }
            catch (Exception e)
            {
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, e.Message, Resources.OK);
            }
            finally
            {
                if(isDeletedItem)
                    AppShell.GetApp().RefreshTabBar();
            }

            // Reached after success and after a handled failure alike, so the wait page opened at
            // the start is removed in both cases.
            SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
            MessagingCenter.Send(ObservableCollectionLogs, "RefreshListLog");
        }

        /// <summary>
        /// Sets every selected log to read (true) or unread (false) and saves each one, then clears
        /// the selection and reloads. It follows the same wait page, error alert and tab bar steps
        /// as RemoveLogNotificationSelected. If an update fails, logs already saved keep their new
        /// state and the selection stays.
        /// </summary>
        protected async System.Threading.Tasks.Task SetLogNotificationReadUnread(bool isRead)
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.Aguarde, Shell.Current.CurrentPage);
            bool isSetItem = false;
            
            try
            {
                // ItemsSelected holds objects, and this foreach casts each one to
                // LogSincronismoModel.
                foreach (LogSincronismoModel item in ItemsSelected)
                {
                    item.isRead = isRead;
                    await logSincronismoRepository.UpdateAsync(item);
                    isSetItem = true;
                }

                ItemsSelected.Clear();
                UpdateControl();
                RefreshData();
            }
            catch (Exception e)
            {
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, e.Message, Resources.OK);
            }
            finally
            {
                if(isSetItem)
                    AppShell.GetApp().RefreshTabBar();
            }

            SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
            MessagingCenter.Send(ObservableCollectionLogs, "RefreshListLog");
        }
        
        /// <summary>
        /// Adds every non-null log that is not yet selected and gives it the selection styling.
        /// Already-selected logs are skipped, so running the command again changes nothing. Unlike
        /// AddOrRemoveItemSelect, it sends no "RefreshListLog" message.
        /// </summary>
        private void SetAllLogsSelected()
        {
            foreach (var item in ObservableCollectionLogs)
            {
                if (item != null && !ItemsSelected.Contains(item))
                {
                    ItemsSelected.Add(item);
                    item.BorderColor = Color.FromHex("#0C9ABE");
                    item.StageColor = Color.FromHex("#330c9abe");
                    item.ShadowSize = 0;
                }
            }
            UpdateControl();
        }

        /// <summary>
        /// Formats the age of a log and truncates toward zero. For example, 5.7 hours ago gives "5
        /// H", and 50 hours ago (about 2.08 days) gives "2 D". An age under one hour gives "0 H",
        /// and a future date gives a negative span that also falls in the hours branch.
        /// </summary>
        private string GetTimeElapsed(DateTime dateTimeLog)
        {
            string time = "";

            if ((DateTime.Now - dateTimeLog).TotalHours < 24)
            {
                time = ((int) (DateTime.Now - dateTimeLog).TotalHours).ToString() + " H";
            }
            else
            {
                time = ((int) (DateTime.Now - dateTimeLog).TotalDays).ToString() + " D";
            }

            return time;
        }

        /// <summary>
        /// The text is the enum's description, read through the ToDescriptionString extension.
        /// </summary>
        private string GetTextStatusLog(StatusLogSincronismo status)
        {
            return status.ToDescriptionString();
        }

        /// <summary>
        /// Send errors and alerts each get their own colour; every other status uses the same hex
        /// value as the selection border.
        /// </summary>
        private Color GetColorTextStatusLog(StatusLogSincronismo status)
        {
            if (status == StatusLogSincronismo.ErroEnviar)
            {
                return Color.FromHex("#c64840");
            }
            else if (status == StatusLogSincronismo.Alerta)
            {
                return Color.FromHex("#1ab30c");
            }

            return Color.FromHex("#0c9abe");
        }


        #endregion
    }
}
