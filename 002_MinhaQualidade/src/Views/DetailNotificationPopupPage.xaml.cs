using System;
using MinhaQualidade.Resx;
using MinhaQualidade.ViewModels;
using CyroTro;
using CyroTro.Qualidade.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailNotificationPopupPage : SOLRITRAPopupPage
    {
        public DetailNotificationPopupPage(NotificationDetailViewModel notDetailModel)
        {
            InitializeComponent();

            BindingContext = notDetailModel;

            // Label by status: InspecaoRespondida shows "ver", Alerta shows "fechar", every
            // other status keeps "reenviar".
            string textButton = Resx.Resources.LabelReenviar;
            if (notDetailModel.ObjectLog.status == StatusLogSincronismo.InspecaoRespondida)
                textButton = Resx.Resources.LabelVer;
            else if (notDetailModel.ObjectLog.status == StatusLogSincronismo.Alerta)
                textButton = Resx.Resources.LabelFechar;
            btnReenviar.Text = textButton;

            // The error note is shown only for ErroEnviar.
            lblErro.IsVisible = notDetailModel.ObjectLog.status == StatusLogSincronismo.ErroEnviar;
        }

        /// <summary>
        /// The same button does three jobs keyed on status: Alerta only closes the popup, any other
        /// status runs ReesendDetailCommand behind a wait page.
        /// </summary>
        private async void BtnReenviar_Clicked(object sender, EventArgs e)
        {
            if ((BindingContext as NotificationDetailViewModel).ObjectLog.status != StatusLogSincronismo.Alerta)
            {
                await SOLRITRAApplication.CreateWaitPage(Color.Black, this);

                // Disabling the button while the command runs drops repeated taps; the finally
                // block re-enables it and removes the wait page even if the command throws.
                if (btnReenviar.IsEnabled)
                {
                    btnReenviar.IsEnabled = false;

                    try
                    {
                        (BindingContext as NotificationDetailViewModel).ReesendDetailCommand.Execute(null);
                    }
                    finally
                    {
                        btnReenviar.IsEnabled = true;
                        SOLRITRAApplication.DestroiWaitPage(this);
                    }
                }
            }
            else
            {
                (BindingContext as NotificationDetailViewModel).CloseDetailCommand.Execute(null);
            }
        }
    }
}
