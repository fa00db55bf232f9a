/*
 * Shows one sync-log entry in a detail popup. The constructor sets the entry's header message from
 * its status. For a send error, resending closes the popup, sends the entry's answer again through
 * SyncManager and raises OnAfterReesend. For an answered inspection, it opens that inspection
 * behind a wait page. A flag blocks overlapping runs, and the popup is closed by its name.
 */
using System;

using Xamarin.Forms;

using CyroTro.ViewModels;
using CyroTro.Utils;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using CyroTro;
using Newtonsoft.Json;
using CyroTro.Qualidade.Enums;
using Resources = MinhaQualidade.Resx.Resources;
using MinhaQualidade.Resx;
using System.Threading.Tasks;

namespace MinhaQualidade.ViewModels
{
    public class NotificationDetailViewModel : SOLRITRABaseViewModel
    {
        /// <summary>
        /// Guards against a second tap while an earlier resend is still awaiting; it is released in
        /// the finally block.
        /// </summary>
        private bool _isReesend;
        public Command CloseDetailCommand { get; }
        public Command ReesendDetailCommand { get; }

        public event EventHandler OnAfterReesend;

        public LogSincronismoModel ObjectLog { get; }

        public NotificationDetailViewModel(LogSincronismoModel log) 
        {
            this.ObjectLog = log;
            // The header is written onto the log object that was passed in, so the caller's
            // instance changes too. The alert text is formatted with the current user.
            if (this.ObjectLog.status == StatusLogSincronismo.InspecaoRespondida)
            {
                this.ObjectLog.headerMensagemErro = Resources.LabelLogRespondida;
            }
            else if (this.ObjectLog.status == StatusLogSincronismo.Alerta)
            {
                this.ObjectLog.headerMensagemErro = String.Format(Resources.LabelMsgAlerta, App.GetContexto().User);
            }
            else
            {
                this.ObjectLog.headerMensagemErro = Resources.LabelErroEnvio;
            }
            CloseDetailCommand = new Command(CloseDetailNotification);
            this.ReesendDetailCommand = new Command(ReesendDetail);
        }


        public virtual async void CloseDetailNotification(object obj)
        {
            await this.CloseDetailPage();
        }

        public async virtual void ReesendDetail(object obj)
        {
            if (!_isReesend)
            {
                _isReesend = true;

                // Both branches treat the log's payload as the answer record.
                FormResposta itemLog = (FormResposta)this.ObjectLog.ObjetoLog;

                try
                {
                    if (this.ObjectLog.status == StatusLogSincronismo.ErroEnviar)
                    {
                        // The popup is closed before the resend starts; the finally block closes
                        // it again for every status, including statuses handled by neither branch.
                        await this.CloseDetailPage();

                        var syncManager = new SyncManager();

                        await syncManager.SendCompletedInspections(App.GetContexto().User, App.CodSistema, App.APP_ID_MINHAQUALIDADE, true, itemLog);

                        if(OnAfterReesend != null)
                        {
                            // Raised with a null sender and null args, and only after the resend
                            // finishes without throwing.
                            OnAfterReesend(null, null);
                        }
                    }
                    else if (this.ObjectLog.status == StatusLogSincronismo.InspecaoRespondida)
                    {
                        await SOLRITRAApplication.CreateWaitPage(Color.White, Shell.Current.CurrentPage);

                        try
                        {
                            await App.GetApp().GoToInspectionByDetail(itemLog, true);
                        }
                        finally
                        {
                            // The wait page is removed even if navigating to the inspection
                            // throws.
                            SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
                        }
                    }
                }
                finally
                {
                    _isReesend = false;
                    await this.CloseDetailPage();
                }

            }
        }

        private async Task CloseDetailPage()
        {
            // The popup is found by its registered name string.
            await SOLRITRAApplication.DestroyPopupPage("DetailNotificationPopupPage");
        }
    }
}
