/*
 * Observer side of the observer pattern, called back with the subject that notifies it.
 */
namespace Common.ObserverPattern
{
	public interface IObserver
	{
		void Update(ISubject subject);
	}
}
