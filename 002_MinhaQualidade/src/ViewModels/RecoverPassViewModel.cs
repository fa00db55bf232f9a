/*
 * Two-step password recovery. When the reset email request succeeds, the new-password page opens
 * with the entered email, and a successful token-based change opens the success page. When either
 * step reports failure, nothing is pushed and the user stays on the current page.
 */
using System;
using MinhaQualidade.Models;
using MinhaQualidade.Views;
using CyroTro.Models;
using CyroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.ViewModels
{
    public class RecoverPassViewModel : SOLRITRARecoverPassViewModel
    {
        public override async void OnSendEmailRecover_ClickedAsync(object obj)
        {
            var isRequested = await SendEmailRecoverPass();

            if (isRequested)
            {
                await Shell.Current.Navigation.PushAsync(new RecoverPassNewPassPage(Email), true);
            }
        }

        public override async void OnChangePass_ClickedAsync(object obj)
        {
            var isChanged = await ChangePassByToken();

            if (isChanged)
            {
                await Shell.Current.Navigation.PushAsync(new SuccessRecoverPassPage(), true);
            }
        }
    }
}
