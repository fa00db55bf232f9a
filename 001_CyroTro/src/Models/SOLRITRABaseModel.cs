using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CyroTro.Models
{
    /// <summary>
    /// Base for models shown on screen: raises PropertyChanged for the property that changed.
    /// </summary>
    public class SOLRITRABaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
