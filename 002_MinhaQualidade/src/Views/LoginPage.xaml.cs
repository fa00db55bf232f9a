/*
 * Login screen that hides the Shell tab bar, binds a LoginViewModel, starts with BtnEntrar
 * disabled and closes the application on back press.
 */
using CyroTro;
using CyroTro.Views;
using MinhaQualidade.ViewModels;
using Xamarin.Forms;



namespace MinhaQualidade.Views
{
    public class LoginPage : SOLRITRALoginPage
    {
        public LoginPage()
        {
            Shell.SetTabBarIsVisible(this, false);
            BindingContext = new LoginViewModel();
            BtnEntrar.IsEnabled = false;

        }

        protected override bool OnBackButtonPressed()
        {
            SOLRITRAApplication.GetApplication().Close();

            // Returning true cancels the default back navigation.
            return true;
        }
    }
}
