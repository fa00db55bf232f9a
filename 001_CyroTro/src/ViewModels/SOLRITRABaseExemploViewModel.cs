/*
 * Exposes one command whose handler is an empty virtual method, so tapping does nothing unless a
 * subclass overrides it. The parameter arrives as object.
 */
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class SOLRITRABaseExemploViewModel : SOLRITRABaseViewModel
    {
        public Command CarregarBaseExemploCommand { get; }

        public SOLRITRABaseExemploViewModel()
        {
            CarregarBaseExemploCommand = new Command<object>(CarregarBaseExemploCommand_Clicked);
        }
        protected virtual void CarregarBaseExemploCommand_Clicked(object obj) { }
    }
}
