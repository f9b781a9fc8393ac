/*
 * Contract for running an action or function synchronously, or queuing an action through
 * BeginInvoke.
 */
using System;

namespace Common
{
	public interface IDispatcher
	{
		void Invoke(Action action);

		void BeginInvoke(Action action);

		TResult Invoke<TResult>(Func<TResult> callback);
	}
}
