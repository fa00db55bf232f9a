/*
 * Keeps a badge text for the shell. It counts unread, unsuccessful answer and alert entries in the
 * sync log for the current user, then formats that count for display.
 */
using System;
using CyroTro;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Repository;
using CyroTro.Qualidade.Services;
using CyroTro.ViewModels;
using MinhaQualidade.Resx;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class ShellViewModel : SOLRITRABaseViewModel
    {
        private LogSincronismoRepository _logSyncRepo;
        string _badgeNotification;

        public string BadgeNotification
        {
            get => _badgeNotification;
            set
            {
                _badgeNotification = value;
                OnPropertyChanged(nameof(BadgeNotification));
            }
        }


        public ShellViewModel()
        {
            // The repository must exist before RefreshBadgeNotification runs, because the count
            // query uses it.
            this._logSyncRepo = new LogSincronismoRepository();
            RefreshBadgeNotification();
        }

        public void RefreshBadgeNotification()
        {
            var currentUser = MinhaQualidade.App.GetContexto().User;
            // User names are compared in lower case on both sides, so currentUser must not be
            // null. Result blocks until the count completes.
            var qty = _logSyncRepo.GetAllItems(x => x.status != StatusLogSincronismo.Sucesso && x.usuario.ToLower() == currentUser.ToLower() && (x.logType == TipoLogSincronismo.AnswerType || x.logType == TipoLogSincronismo.Alert) && x.isRead == false).CountAsync().Result;

            // Clearing first means a zero count leaves an empty badge: 0 gives "", 42 gives "42"
            // and 150 gives "+99".
            BadgeNotification = "";

            if (qty > 99)
            {
                BadgeNotification = "+99";
            }
            else
            if (qty > 0)
            {
                BadgeNotification = qty.ToString();
            }
        }
    }
}
