/*
 * Password recovery step for entering the new password, carrying the email collected earlier.
 */
using MinhaQualidade.ViewModels;

namespace MinhaQualidade.Views
{
    public class RecoverPassNewPassPage : CyroTro.Views.SOLRITRARecoverPassNewPassPage
    {
        /// <summary>
        /// Casts the binding context, which throws if it has been replaced by another type.
        /// </summary>
        public RecoverPassViewModel GetViewModel()
        {
            return (RecoverPassViewModel)BindingContext;
        }

        public RecoverPassNewPassPage(string email) : base()
        {
            BindingContext = new RecoverPassViewModel();
            // Stores the email passed from the previous recovery step on the fresh view model.
            GetViewModel().Email = email;
        }
    }
}
