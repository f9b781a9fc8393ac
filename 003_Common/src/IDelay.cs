/*
 * Abstracts waiting, either awaitable or thread-blocking, behind one injectable interface.
 */
using System;
using System.Threading.Tasks;

namespace Common
{
	public interface IDelay
	{
		Task TaskDelay(TimeSpan delayTime);

		void ThreadSleep(TimeSpan delayTime);
	}
}
