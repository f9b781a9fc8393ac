/*
 * Keeps a group of tabs, each a named flag in a dictionary the caller supplies, so that checking
 * one tab unchecks the others. It keeps SelectedIndex in step through the GetTabIndexByTag
 * delegate. Derived classes call SetTabChecked and GetTabChecked from property accessors, and the
 * property names serve as dictionary keys. Each change raises PropertyChanged for the affected
 * properties and then TabChangedEvent with what was checked and unchecked.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
	public class TabObservableObject : ObservableObject
	{
		public delegate void TabChangedEventDelegate(TabChangedEventData data);

		public delegate int GetTabIndexByTagDelegate(string tag);

		protected int _mSelectedIndex;

		public event TabChangedEventDelegate TabChangedEvent;

		public int SelectedIndex
		{
			get
			{
				return _mSelectedIndex;
			}
			set
			{
				_mSelectedIndex = value;
				OnPropertyChanged();
			}
		}

		public GetTabIndexByTagDelegate GetTabIndexByTag { get; set; }

		/// <summary>
		/// Example: with {A: true, B: false}, setting B to true clears A, raises PropertyChanged
		/// for A and then B, selects B's index, and raises TabChangedEvent with B checked and A
		/// unchecked. A null name or a name missing from the dictionary changes nothing.
		/// </summary>
		protected void SetTabChecked(Dictionary<string, bool> checkedDictionary, bool value, [CallerMemberName] string propertyName = null)
		{
			if (propertyName == null)
			{
				return;
			}

			if (!checkedDictionary.ContainsKey(propertyName))
			{
				return;
			}

			string propertyChecked = string.Empty;
			List<string> propertiesUnchecked = new List<string>();

			if (value)
			{
				propertyChecked = propertyName;

				foreach (KeyValuePair<string, bool> keyValuePair in checkedDictionary)
				{
					if (keyValuePair.Value)
					{
						propertiesUnchecked.Add(keyValuePair.Key);
					}
				}

				foreach (string tag in propertiesUnchecked)
				{
					checkedDictionary[tag] = false;
					OnPropertiesChanged(tag);
				}
			}
			else
			{
				// Unchecking succeeds only if another tab is still checked, and that tab becomes
				// selected. Unchecking the only checked tab is ignored and raises nothing.
				bool anotherChecked = false;
				foreach (KeyValuePair<string, bool> keyValuePair in checkedDictionary)
				{
					if (keyValuePair.Key != propertyName && keyValuePair.Value)
					{
						anotherChecked = true;
						SetSelectedInexByTag(keyValuePair.Key);
						propertyChecked = keyValuePair.Key;
						break;
					}
				}
				if (!anotherChecked)
				{
					return;
				}

				propertiesUnchecked.Add(propertyName);
			}

			// This is read after the clearing loop, so when checking a tab that was already
			// checked, its old value here is false.
			checkedDictionary.TryGetValue(propertyName, out bool oldValue);
			checkedDictionary[propertyName] = value;

			OnPropertiesChanged(propertyName);

			if (value)
			{
				SetSelectedInexByTag(propertyName);
			}

			if (value != oldValue || propertiesUnchecked.Count > 0)
			{
				TabChangedEventData data = new TabChangedEventData
				{
					PropertyChecked = propertyChecked
				};

				foreach (string propertyUnchecked in propertiesUnchecked)
				{
					data.PropertiesUnchecked.Add(propertyUnchecked);
				}

				TabChangedEvent?.Invoke(data);
			}
		}

		protected bool GetTabChecked(Dictionary<string, bool> checkedDictionary, [CallerMemberName] string propertyName = null)
		{
			if (propertyName == null)
			{
				return false;
			}
			return checkedDictionary.ContainsKey(propertyName)
				   && checkedDictionary[propertyName];
		}

		protected void SetSelectedInexByTag(string tag)
		{
			// A missing delegate yields null, and a null or negative index leaves SelectedIndex
			// unchanged.
			int? index = GetTabIndexByTag?.Invoke(tag);
			if (index >= 0)
			{
				SelectedIndex = (int)index;
			}
		}

		public void FireTabChanged(string currentTab, string previousTab)
		{
			TabChangedEvent?.Invoke(new TabChangedEventData
			{
				PropertyChecked = currentTab,
				PropertiesUnchecked = new List<string> { previousTab },
			});
		}

		public void FireTabChanged()
		{
			// Handlers receive null here and must check for it before reading the data.
			TabChangedEvent?.Invoke(null);
		}

	}
}
