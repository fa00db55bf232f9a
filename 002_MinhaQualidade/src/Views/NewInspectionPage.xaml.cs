/*
 * Screen for creating an inspection: builds its own view model, hides the shell and navigation
 * bars, and checks connectivity once on construction and every five seconds after it appears.
 */
using MinhaQualidade.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewInspectionPage : ContentPage
    {
        /// <summary>
        /// Casting means this throws if anything other than a NewInspectionViewModel becomes the
        /// binding context.
        /// </summary>
        public NewInspectionViewModel GetViewModel() => (NewInspectionViewModel)BindingContext;

        public NewInspectionPage()
        {
            InitializeComponent();
            // Must come before the connection check, since GetViewModel reads this binding
            // context.
            this.BindingContext = new NewInspectionViewModel();
            GetViewModel().CheckConnection();

            Shell.SetNavBarIsVisible(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Blocks picking a past schedule date.
            datePickerSchedule.MinimumDate = DateTime.Today;
        }

        private void datePickerStart_DateSelected(object sender, DateChangedEventArgs e)
        {

        }

        protected override void OnAppearing()
        {
            // The timer keeps firing as long as CheckConnection returns true.
            Device.StartTimer(TimeSpan.FromSeconds(5), GetViewModel().CheckConnection);
        }
    }
}
