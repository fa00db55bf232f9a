/*
 * The configure-again action pops the current page, returning to the page below it in the Shell
 * stack.
 */
using CyroTro.ViewModels;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class FailConfigViewModel:SOLRITRAFailConfigViewModel
    {
        protected async override void ConfigurarNovamenteClickedAsync()
        {
            await Shell.Current.Navigation.PopAsync();
        }
    }
}
