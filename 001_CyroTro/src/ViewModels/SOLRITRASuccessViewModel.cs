/*
 * Exposes a single bindable command that calls IrParaLoginClickedAsync, an empty virtual async
 * method, so subclasses supply what the command does.
 */
using CyroTro.Services;
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class SOLRITRASuccessViewModel : SOLRITRABaseViewModel
    {
        #region ICommandMethods


        public Command IrParaLoginCommand { get; }
        #endregion

        #region Constructor
        public SOLRITRASuccessViewModel()
        {
            IrParaLoginCommand = new Command(IrParaLoginClickedAsync);
        }
        #endregion

        #region Methods CommandClick
        protected virtual async void IrParaLoginClickedAsync()
        {

        }
        #endregion
    }
}
