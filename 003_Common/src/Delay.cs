/*
 * Implements IDelay by forwarding to Task.Delay for awaited waits and to Thread.Sleep for blocking
 * ones.
 */
using System;
using System.Threading.Tasks;

namespace Common
{
	public class Delay : IDelay
	{
		public Task TaskDelay(TimeSpan delayTime)
		{
			return Task.Delay(delayTime);
		}

		public void ThreadSleep(TimeSpan delayTime)
		{
			System.Threading.Thread.Sleep(delayTime);
		}
	}
}
