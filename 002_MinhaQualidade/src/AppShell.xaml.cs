/*
 * Acts as the app's shell: it toggles the navigation bar on a tap, hides it again each time the
 * shell appears, and handles the logout and settings menu items. Back presses and home requests
 * are steered to the tabInicio tab of tabBar, and RefreshTabBar hands badge updates to the bound
 * ShellViewModel.
 */
using MinhaQualidade.ViewModels;
using MinhaQualidade.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade
{
	public partial class AppShell : CyroTro.SOLRITRAAppShell
    {
        /// <summary>
        /// Set only by OnButtonTapped and OnAppearing, and each time SetNavBarIsVisible is called
        /// right after it.
        /// </summary>
        public bool NavVisible { get; set; }
		public AppShell()
		{
			InitializeComponent();
		}

        void OnButtonTapped(object sender, EventArgs args)
        {
            NavVisible = !NavVisible;
            SetNavBarIsVisible(this, NavVisible);
        }

        public static AppShell GetApp()
        {
            // The cast throws InvalidCastException if Current is not an AppShell.
            return (AppShell)Current;
        }

        protected override void OnAppearing()
        {
            NavVisible = false;
            SetNavBarIsVisible(this, NavVisible);

            base.OnAppearing();
        }

        async void OnMenuItemLoginPageClicked(object sender, EventArgs e)
        {
            await App.GetApp().Logout();
        }

        async void OnMenuItemConfigPageClicked(object sender, EventArgs e)
        {
            await Current.Navigation.PushAsync(new ConfigPage());
        }

        private void TabBar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "CurrentItem")
            {
                var item = tabBar;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var stack = Current.Navigation.NavigationStack;
            var last = stack.LastOrDefault();

            // A null top entry counts as the root of a tab: there, a back press on any other tab
            // switches to tabInicio and returns true so the base handler is skipped.
            if (last == null)
            {
                var item = tabBar;

                if (item.CurrentItem != tabInicio)
                {
                    item.CurrentItem = tabInicio;
                    return true;
                }
            }

            return base.OnBackButtonPressed();
        }

        public void GoToHome()
        {
            var stack = Current.Navigation.NavigationStack;
            var last = stack.LastOrDefault();

            // Equals with true is false for a false or null FromInitPage, so such a
            // HeaderDetailPage also switches tabs; the page is not popped.
            if (last == null || (last is MinhaQualidade.Views.HeaderDetailPage && !Equals((last as MinhaQualidade.Views.HeaderDetailPage).FromInitPage, true)))
            {
                var item = tabBar;
                if (item.CurrentItem != tabInicio)
                {
                    item.CurrentItem = tabInicio;
                }
            }
        }

        
        public void RefreshTabBar()
        {
            // Assumes the BindingContext is still the ShellViewModel set in XAML; otherwise viewModel
            // is null and the call throws.
            var viewModel = this.BindingContext as ShellViewModel;

            viewModel.RefreshBadgeNotification();
        }

    }
}
