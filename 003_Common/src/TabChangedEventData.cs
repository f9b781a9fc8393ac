/*
 * Payload describing a tab switch: the tab now checked and the tabs that were unchecked.
 */
using System.Collections.Generic;

namespace Common
{
	public class TabChangedEventData
	{
		public string PropertyChecked { get; set; }
		public List<string> PropertiesUnchecked { get; set; } = new List<string>();
	}
}
