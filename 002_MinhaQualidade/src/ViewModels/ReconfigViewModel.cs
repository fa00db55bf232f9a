/*
 * Reconfiguration menu in which each option pushes a page: help, QR code setup, manual setup or
 * example base. The backup option runs the base behaviour, calls CloseConnection on a new
 * FormRepository, and then shares a database backup using localized title and message texts.
 * Restore does nothing here, because its override is empty and does not call the base.
 */
using System;
using MinhaQualidade.Models;
using MinhaQualidade.Repository;
using MinhaQualidade.Services;
using MinhaQualidade.Views;
using CyroTro;
using CyroTro.Models;
using CyroTro.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.ViewModels
{
    public class ReconfigViewModel : SOLRITRAReconfigViewModel
    {
        protected override async void OnAjudaCommand_ClickedAsyncInternal()
        {
            await Shell.Current.Navigation.PushAsync(new ExplicaQRCodePage(), true);
        }

        protected override async void OnReconfAutocommand_ClickedAsyncInternal()
        {
            await Shell.Current.Navigation.PushAsync(new QRCodePage(), true);
        }
        protected override async void OnReconfManualCommand_ClickedAsyncInternal()
        {
            await Shell.Current.Navigation.PushAsync(new ConfigPage(), true);
        }
        protected override async void BaseExemploCommand_Clicked(object obj)
        {
            await Shell.Current.Navigation.PushAsync(new BaseExemploPage(), true);
        }

        protected override void OnBackupCommand_ClickedAsyncInternal()
        {
            base.OnBackupCommand_ClickedAsyncInternal();
            
            new FormRepository().CloseConnection();
            // The share message is built by formatting MsgBackupMI with a fixed app name.
            SOLRITRAApplication.BackupDatabase(Resx.Resources.TitleShareBackup, string.Format(Resx.Resources.MsgBackupMI, "Minhas Inspeções"));
        }

        protected override void OnRestoreCommand_ClickedAsyncInternal()
        {


        }

    }
}
