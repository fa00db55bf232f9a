/*
 * Popup shown after an inspection is created, letting the user go home or start the inspection.
 * Starting first synchronizes data for the current user, then reloads the stored answer record
 * matching the passed-in form and answer ids and owned by the user or their group, and opens its
 * header detail page. A wait page covers this work and is removed in every case, and the popup
 * closes afterwards whether or not a record was found.
 */
using MinhaQualidade.Repository;
using Rg.Plugins.Popup.Extensions;
using CyroTro.Models;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionCreatedPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only its form and answer ids are read, as the key for reloading the record after sync.
        /// </summary>
        FormResposta _formResposta;
        public InspectionCreatedPopUp(FormResposta formResposta)
        {
            _formResposta = formResposta;
            InitializeComponent();
        }

        private async void GoToInitialPage_Clicked(object sender, EventArgs e)
        {
            AppShell.GetApp().GoToHome();
            await Shell.Current.Navigation.RemovePopupPageAsync(this, true);
        }

        private async void StartInspection_Clicked(object sender, EventArgs e)
        {
            await CyroTro.SOLRITRAApplication.CreateWaitPage(Color.White, this);
            try
            {
                var currentUser = App.GetContexto().User;
                // Sync runs before the lookup so the record read below reflects the synchronized
                // data.
                await new SyncManager().Sincronizar(currentUser, App.CodSistema, App.APP_ID_MINHAQUALIDADE);

                // User codes compare case-insensitively, so "ABC" matches "abc".
                var formResposta = await new FormRespostaRepository().GetFirst(x => _formResposta.formId == x.formId && x.answerId == _formResposta.answerId && (x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()));

                // When nothing matches, no page opens and the popup simply closes.
                if (formResposta != null)
                {
                    await Shell.Current.Navigation.PushAsync(new HeaderDetailPage(formResposta, true));
                }
            }
            catch (Exception ex)
            {
                // Sync or lookup failures become an alert rather than escaping this async void
                // handler.
                await Shell.Current.DisplayAlert(Resx.Resources.MsgAtencao, ex.Message, Resx.Resources.OK);
            }
            finally
            {
                CyroTro.SOLRITRAApplication.DestroiWaitPage(this);
            }

            await Shell.Current.Navigation.RemovePopupPageAsync(this, true);
        }
    }
}
