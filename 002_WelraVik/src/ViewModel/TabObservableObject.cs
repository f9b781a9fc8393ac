/*
 * Keeps a group of tab flags, stored as a dictionary from property name to bool, so that checking
 * one clears the others and the only checked one cannot be unchecked. Derived properties pass
 * their own name through CallerMemberName into SetTabChecked and GetTabChecked. SelectedIndex
 * follows the checked tab only when the GetTabIndexByTag delegate is assigned, and each change is
 * reported through TabChangedEvent.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelraVik.ViewModel
{
    class TabObservableObject : ObservableObject
    {
        public delegate int GetTabIndexByTagDelegate(string tag);

        public GetTabIndexByTagDelegate GetTabIndexByTag { get; set; }
        public event TabChangedEventDelegate TabChangedEvent;
        public delegate void TabChangedEventDelegate(TabChangedEventData data);

        protected int _mSelectedIndex;

        public int SelectedIndex
        {
            get
            {
                return _mSelectedIndex;
            }

            set
            {
                _mSelectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        /// <summary>
        /// Example: with {A:true, B:false}, checking B clears A, sets B, moves SelectedIndex to B's
        /// tab and raises the event with PropertyChecked "B" and PropertiesUnchecked ["A"].
        /// </summary>
        protected void SetTabChecked(Dictionary<string, bool> checkedDictionary, bool value, [CallerMemberName] string propertyName = null)
        {
            if (propertyName == null)
                return;

            // Names not already in the dictionary are ignored, so keys must be added before use.
            if (!checkedDictionary.ContainsKey(propertyName))
                return;

            string tagChecked = string.Empty;

            List<string> propertiesUnchecked = new List<string>();

            if (value)
            {
                tagChecked = propertyName;

                // This also collects propertyName itself when it is already checked, so it is
                // cleared here and set again below.
                foreach (KeyValuePair<string, bool> entry in checkedDictionary)
                {
                    if (entry.Value == true)
                        propertiesUnchecked.Add(entry.Key);
                }

                foreach (string propertyNameUnchecked in propertiesUnchecked)
                {
                    checkedDictionary[propertyNameUnchecked] = false;
                    OnPropertiesChanged(propertyNameUnchecked);
                }
            }
            else
            {
                // if value is unchecked, the dictionary must still contain a select property
                bool hasSelected = false;
                // Unchecking A when only A is true finds no other entry and returns, leaving A
                // checked and raising nothing.
                foreach (KeyValuePair<string, bool> entry in checkedDictionary)
                {
                    if (entry.Key != propertyName && entry.Value == true)
                    {
                        hasSelected = true;
                        SetSelectedInexByTag(entry.Key);
                        tagChecked = entry.Key;
                        break;
                    }
                }

                if (!hasSelected)
                    return;

                propertiesUnchecked.Add(propertyName);
            }

            bool propertyStateBeforeChange;
            // When value is true the entry was already cleared above, so this reads false and
            // checking always raises the event.
            checkedDictionary.TryGetValue(propertyName, out propertyStateBeforeChange);

            checkedDictionary[propertyName] = value;
            OnPropertiesChanged(propertyName);

            if (value)
                SetSelectedInexByTag(propertyName);

            // When unchecking, propertiesUnchecked holds propertyName, so the event is raised
            // whenever the method gets this far.
            if (value != propertyStateBeforeChange || propertiesUnchecked.Count > 0)
            {
                TabChangedEventData data = new TabChangedEventData()
                {
                    PropertyChecked = tagChecked
                };

                foreach (string property in propertiesUnchecked)
                    data.PropertiesUnchecked.Add(property);

                TabChangedEvent?.Invoke(data);
            }
        }

        protected bool GetTabChecked(Dictionary<string, bool> checkedDictionary, [CallerMemberName] string propertyName = null)
        {
            if (propertyName == null)
                return false;

            // Returns false for an unknown name rather than throwing.
            return checkedDictionary.ContainsKey(propertyName) && checkedDictionary[propertyName];
        }

        protected void SetSelectedInexByTag(string tag)
        {
            // An unassigned delegate yields null and a negative index is ignored, so SelectedIndex
            // stays unchanged in both cases.
            int? tabIndex = GetTabIndexByTag?.Invoke(tag);

            if (tabIndex != null && tabIndex >= 0)
                SelectedIndex = (int)tabIndex;
        }

        /// <summary>
        /// Reports the first checked entry in dictionary order, or an empty string if none is
        /// checked; PropertiesUnchecked stays empty.
        /// </summary>
        public void FireTabChanged(Dictionary<string, bool> checkedDictionary)
        {
            string tagChecked = string.Empty;

            foreach (KeyValuePair<string, bool> entry in checkedDictionary)
            {
                if (entry.Value == true)
                {
                    tagChecked = entry.Key;
                    break;
                }
            }

            if (TabChangedEvent != null)
            {
                TabChangedEvent(new TabChangedEventData()
                {
                    PropertyChecked = tagChecked
                });
            }
        }

        /// <summary>
        /// Handlers receive null here and must allow for it.
        /// </summary>
        public void FireTabChanged()
        {
            if (TabChangedEvent != null)
            {
                TabChangedEvent(null);
            }
        }
    }


    public class TabChangedEventData
    {
        public string PropertyChecked { get; set; }
        /// <summary>
        /// Created with the object and has no setter, so it is never null.
        /// </summary>
        public List<string> PropertiesUnchecked { get; } = new List<string>();
    }
}
