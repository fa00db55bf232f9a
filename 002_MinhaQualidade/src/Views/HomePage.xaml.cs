/*
 * Home screen of a Xamarin.Forms Shell app. It binds a HomeViewModel and reloads its listing each
 * time the page appears. After each load it re-places the carousel entry that matches the
 * context's current answer. It also disables Shell back navigation, closes the app on hardware
 * back, opens a popup menu from the toolbar, and hides the tab bar while scrolling down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro;
using CyroTro.Qualidade.Services;
using MinhaQualidade.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Last vertical offset seen by ScrollView_Scrolled, compared with each new offset to tell
        /// scroll direction.
        /// </summary>
        private double previousScrollPosition;


        public HomeViewModel GetViewModel()
        {
            return (HomeViewModel)this.BindingContext;
        }

        public HomePage()
        {
            SetRemoveBackButton();

            InitializeComponent();

            // Stores this instance in the static App.homePage, replacing any earlier page.
            App.homePage = this;

            this.BindingContext = new HomeViewModel();
            // Subscribed in the constructor, so the reload started by the first OnAppearing
            // already reaches the handler.
            GetViewModel().OnListagemCarregada += HomePage_OnListagemCarregada;
        }

        protected override void OnAppearing()
        {
            // The inspection flag is cleared and automatic sync is triggered before the listing
            // reload below.
            SyncManager.IsUnderInspection = false;
            App.GetApp().OnSincronismoAutomatico();
            
            base.OnAppearing();
            // Null-conditional, so a missing context leaves the span text null.
            spanUsername.Text = SOLRITRAApplication.contexto?.User;
            GetViewModel().RecarregaListagemCommand.Execute(null);

        }

        /// <summary>
        /// The parameter is ignored; this runs the same reload as OnAppearing.
        /// </summary>
        void RefreshHomeListAnswers(Object parm)
        {

            this.GetViewModel().RecarregaListagemCommand.Execute(null);
        }


        private void HomePage_OnListagemCarregada(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var respostaAtual = App.GetContexto().RespostaAtual;
                if (respostaAtual != null)
                {
                    // Matches by IdSqlite, then removes and reinserts the item at the same index
                    // (an item found at index 3 goes back to 3), so order is unchanged.
                    var item = this.GetViewModel().ListFormsRespostasCarrossel.Where(p => p.IdSqlite == respostaAtual.IdSqlite).FirstOrDefault();
                    if (item != null)
                    {
                        var nIndex = this.GetViewModel().ListFormsRespostasCarrossel.IndexOf(item);
                        this.GetViewModel().ListFormsRespostasCarrossel.Remove(item);

                        if (nIndex >= 0)
                        {
                            this.GetViewModel().ListFormsRespostasCarrossel.Insert(nIndex, item);
                        }
                        else {
                            this.GetViewModel().ListFormsRespostasCarrossel.Add(item);
                        }

                    }

                }
            });

        }



        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled after closing the app.
            SOLRITRAApplication.GetApplication().Close();
            return true;
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // The menu page is built on a thread-pool thread while Wait blocks the caller; it is
            // pushed on the main thread only if creation completed normally.
            Task<Rg.Plugins.Popup.Pages.PopupPage> taskPopupPageMenu = Task.Run<Rg.Plugins.Popup.Pages.PopupPage>(() =>
            {
                return new ToolbarMenu();
            });

            taskPopupPageMenu.Wait();
            if (taskPopupPageMenu.Status == TaskStatus.RanToCompletion)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Shell.Current.Navigation.PushPopupAsync(taskPopupPageMenu.Result);

                });
            }
        }

        private void SetRemoveBackButton()
        {
            BackButtonBehavior backButtonBehavior = new BackButtonBehavior();
            // Back is disabled, with empty text and a transparent icon so no back control shows.
            backButtonBehavior.IsEnabled = false;
            backButtonBehavior.TextOverride = string.Empty;
            backButtonBehavior.IconOverride = null;
            backButtonBehavior.IconOverride = "HD_transparent_picture";
            Shell.SetBackButtonBehavior(this, backButtonBehavior);

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {


            // A growing offset hides the tab bar and any other offset shows it; 100 to 150 hides,
            // 150 to 120 shows.
            if (previousScrollPosition < e.ScrollY)
            {
                previousScrollPosition = e.ScrollY;
                Shell.SetTabBarIsVisible(this, false);
            }
            else
            {
                Shell.SetTabBarIsVisible(this, true);
            }
            previousScrollPosition = e.ScrollY;
        }




    }
}
