using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CyroTro.ViewModels
{
    /// <summary>
    /// Classe base para ViewModels. Processa a chamada aos dados e criar a experiência para aplicar um padrão MVVM
    /// </summary>
    public class SOLRITRABaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Completa o processamento da alteração interna da propriedade
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = ""){
            // Raised with no value check; callers that need change detection use SetProperty.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Titulo
        /// </summary>
        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Evento <see cref="INotifyPropertyChanged.PropertyChanged"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and raises nothing when the value is equal by the type's default comparer.
        /// Otherwise onChanged runs before PropertyChanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
             [CallerMemberName] string propertyName = "",
                  System.Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// Hook for subclasses to refresh control state; it does nothing here.
        /// </summary>
        public virtual void UpdateControles()
        {

        }
    }
}
