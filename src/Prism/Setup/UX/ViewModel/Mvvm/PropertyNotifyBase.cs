using System.Collections.Generic;
using System.ComponentModel;

namespace Prism.Setup.UX.ViewModel.Mvvm
{
    /// <summary>
    /// Base of the observable models: raises PropertyChanged for the properties that change.
    /// </summary>
    public abstract class PropertyNotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs from the field.
        /// </summary>
        protected void UpdateOnChangeAndRaise<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
