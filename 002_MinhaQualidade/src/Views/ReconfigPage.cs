/*
 * Reconfiguration page with the tab bar hidden, whose view model decides whether backup and
 * restore are offered.
 */
using System;
using MinhaQualidade.ViewModels;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class ReconfigPage : CyroTro.Views.SOLRITRAReconfigPage
    {
        public ReconfigPage(bool isBaseExemplo) : base()
        {
            Shell.SetTabBarIsVisible(this, false);

            var vm = new ReconfigViewModel();

            var usuario = App.GetContexto().User;
            // Backup needs a real base and a logged-in user; an empty or null user name disables
            // it.
            vm.CanBackup = !isBaseExemplo && !string.IsNullOrEmpty(usuario);
            // Restore is enabled only when the server URL starts with this exact prefix; a null
            // URL would throw here.
            vm.CanRestore = vm.URLServidor.StartsWith("http://restoremivisible");

            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
