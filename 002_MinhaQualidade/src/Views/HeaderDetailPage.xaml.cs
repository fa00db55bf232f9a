/*
 * Shows the header of a form response. The constructor copies the response's id, descriptions, due
 * date and status into a new HeaderDetailViewModel, which becomes the binding context. The owner
 * name is filled in later by an asynchronous lookup. When the page was not opened from the initial
 * page, leaving it sends the app home.
 */
using MinhaQualidade.Repository;
using MinhaQualidade.Resx;
using MinhaQualidade.ViewModels;
using CyroTro;
using CyroTro.Qualidade.Models;
using System;
using System.ComponentModel;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderDetailPage : ContentPage
	{
		public HeaderDetailViewModel _headerDetailViewModel;

		/// <summary>
		/// Defaults to true, so home redirection happens only when the constructor is given false.
		/// </summary>
		public bool FromInitPage = true;
		public HeaderDetailPage(FormResposta formResposta, bool fromInitPage)
		{
			Shell.SetTabBarIsVisible(this, false);
			InitializeComponent();

			FromInitPage = fromInitPage;

			_headerDetailViewModel = new HeaderDetailViewModel();
			_headerDetailViewModel.formResposta = formResposta;

			_headerDetailViewModel.FormId = formResposta.formId;
			_headerDetailViewModel.Description = formResposta.description;
			_headerDetailViewModel.LocalDescription = formResposta.localDescription;

			_headerDetailViewModel.DueDate = formResposta.dueDate;
			_headerDetailViewModel.Status = formResposta.status;

            // Not awaited, so UserOwner may be assigned after the binding context is already set.
            SetOwner();
            this.BindingContext = _headerDetailViewModel;
		}


        private async void SetOwner()
        {
            UserParam userLogin = await new UserParamsRepository().GetItem(SOLRITRAApplication.contexto.User);

            if (userLogin != null && userLogin != null && !string.IsNullOrEmpty(userLogin.userName))
            {
                _headerDetailViewModel.UserOwner = userLogin.userName;
            }
            else
            {
                _headerDetailViewModel.UserOwner = SOLRITRAApplication.contexto.User;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.Navigation.PopAsync(true);
            RedirectHome();
            // Returning true stops the default back handling, because the page was already popped
            // above.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            RedirectHome();
        }

        private void RedirectHome()
        {
            if (!FromInitPage)
            {
                AppShell.GetApp().GoToHome();
            }
        }
    }
}
