/*
 * Password recovery page that asks for the email, bound to a new RecoverPassViewModel.
 */
using MinhaQualidade.ViewModels;

namespace MinhaQualidade.Views
{
    public class RecoverPassEmailPage : CyroTro.Views.SOLRITRARecoverPassEmailPage
    {
        public RecoverPassEmailPage() : base()
        {
            BindingContext = new RecoverPassViewModel();
        }
    }
}
