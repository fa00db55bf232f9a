/*
 * Notifications page: it creates its own NotificationViewModel, hides the navigation bars, reloads
 * its list each time it appears and passes tapped items to the view model.
 */
using MinhaQualidade.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        /// <summary>
        /// A plain cast, so it throws InvalidCastException if the BindingContext is replaced by
        /// another type.
        /// </summary>
        public NotificationViewModel GetViewModel() => (NotificationViewModel)BindingContext;

        public NotificationPage()
        {
            InitializeComponent();
            this.BindingContext = new NotificationViewModel();

            // Both calls are needed, because one hides the Shell bar and the other hides the bar
            // shown under a NavigationPage.
            Shell.SetNavBarIsVisible(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model loads nothing by itself, so the list is read again on every
            // appearance.
            GetViewModel().RefreshCommand.Execute(null);
        }

        void listLogsView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            GetViewModel().ShortPressCommand.Execute(e.Item);
        }
    }
}
