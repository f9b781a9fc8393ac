/*
 * Subject side of the observer pattern: it keeps a set of observers and calls them through Notify.
 */
namespace Common.ObserverPattern
{
	public interface ISubject
	{
		void Attach(IObserver observer);
		void Detach(IObserver observer);
		void Notify();
	}
}
