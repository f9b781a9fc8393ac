/*
 * Base class for INotifyPropertyChanged objects. Derived setters call OnPropertyChanged with no
 * argument, and the compiler fills in the calling member's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Common
{
	public class ObservableObject : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises one event per name in the given order, and an empty array raises nothing.
		/// </summary>
		public void OnPropertiesChanged(params string[] propertyNames)
		{
			foreach (string propertyName in propertyNames)
			{
				OnPropertyChanged(propertyName);
			}
		}
	}
}
