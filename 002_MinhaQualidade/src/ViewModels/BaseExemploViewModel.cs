/*
 * Handles the load-sample-base command by covering the current page with a wait page and having
 * BaseExemploService build the demonstration base.
 */
using MinhaQualidade.Resx;
using MinhaQualidade.Services;
using CyroTro;
using CyroTro.Models;
using CyroTro.ViewModels;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class BaseExemploViewModel:SOLRITRABaseExemploViewModel
    {
        public BaseExemploViewModel()
        {
        }

        protected async override void CarregarBaseExemploCommand_Clicked(object obj)
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.CarregandoBaseExemplo, SOLRITRAApplication.GetCurrentPage());
            // The finally removes the wait page even when building the base throws; the exception
            // still leaves the handler after that.
            try
            {
                BaseExemploService baseexemploservice = new BaseExemploService();
                await baseexemploservice.CriarBaseDemonstracao();
            }
            finally
            {
                SOLRITRAApplication.DestroiWaitPage(SOLRITRAApplication.GetCurrentPage());
            }
        }
    }
}
