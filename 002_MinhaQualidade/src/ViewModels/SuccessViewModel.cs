/*
 * On the success screen, going to login logs the user out through the app.
 */
using System;
using CyroTro.ViewModels;

namespace MinhaQualidade.ViewModels
{
    public class SuccessViewModel : SOLRITRASuccessViewModel
    {
        protected override async void IrParaLoginClickedAsync()
        {
            await App.GetApp().Logout();
        }
    }
}
