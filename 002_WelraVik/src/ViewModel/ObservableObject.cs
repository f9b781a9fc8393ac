/*
 * Raises PropertyChanged for view model properties, either for the calling property or for a list
 * of names.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// Base NotifyPropertyChanged implementation is placed here as most viewmodels will need this interface
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// When called from a property setter with no argument, CallerMemberName supplies that
        /// property's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises one event per name, in the order given; an empty call raises nothing.
        /// </summary>
        public void OnPropertiesChanged(params string[] propertyNames)
        {
            foreach(string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }
    }
}
