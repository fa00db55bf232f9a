/*
 * Code-behind for a login page that creates its own SOLRITRALoginViewModel and asks it whether the
 * login button should be enabled each time the page appears or the user or password text changes.
 * It also switches the password entry between masked and plain text, swapping the eye icon to
 * match, and clears the view model's configuration-required message flag when the page leaves the
 * screen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro.ViewModels;
using CyroTro.Resx;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRALoginPage : ContentPage

    {
        public SOLRITRALoginViewModel GetViewModel()
        {
            return (SOLRITRALoginViewModel)BindingContext;
        }

        public SOLRITRALoginPage()
        {
            InitializeComponent();

            // The view model is created here and never replaced, so the casts in GetViewModel and
            // HabilitaBotaoLogin rely on BindingContext staying an SOLRITRALoginViewModel.
            BindingContext = new SOLRITRALoginViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Re-checked on every appearance, not only on text edits, so the button matches the
            // view model's current state when the page returns.
            HabilitaBotaoLogin();
        }

        protected override void OnDisappearing()
        {
            // Clearing the flag here keeps the message from still showing the next time the page
            // appears.
            this.GetViewModel().IsVisibleMsgRequireConfigFirst = false;
        }

        private void entryUsuario_TextChanged(object sender, TextChangedEventArgs e)
        {
            HabilitaBotaoLogin();
        }

        private void entrySenha_TextChanged(object sender, TextChangedEventArgs e)
        {
            HabilitaBotaoLogin();
        }

        private void HabilitaBotaoLogin()
        {
            // The button's enabled state is set directly rather than bound, so each input change
            // has to call this method for it to update.
            BtnEntrar.IsEnabled = ((SOLRITRALoginViewModel)BindingContext).GetHabilitaBotaoLogin();
        }

        private void ImageShowSenha_Clicked(object sender, EventArgs e)
        {
            // IsPassword serves as the toggle state; the icon is set in the same branch so it
            // reads On while the text is visible and Off while it is masked.
            if (entrySenha.IsPassword)
            {
                entrySenha.IsPassword = false;
                this.ImageShowSenha.Source = "ImageShowSenhaOn.png";
            }
            else
            {
                entrySenha.IsPassword = true;
                this.ImageShowSenha.Source = "ImageShowSenhaOff.png";
            }
        }

        private void SwitchSaveUserAndPass_Toggled(object sender, ToggledEventArgs e)
        {
        }
    }
}
