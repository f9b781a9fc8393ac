/*
 * Observable base class that adds page enter and exit events, raised only when the Fire methods
 * are called.
 */
using System;

namespace Common
{
	public class PageObservableObject : ObservableObject
	{
		public event Action EnterPageEvent;
		public event Action ExitPageEvent;

		public void FireEnterPageEvent()
		{
			EnterPageEvent?.Invoke();
		}

		public void FireExitPageEvent()
		{
			ExitPageEvent?.Invoke();
		}

	}
}
