/*
 * Exposes a task representing an object's asynchronous initialization, which callers can await.
 */
using System.Threading.Tasks;

namespace Common
{
	public interface IAsyncInitialization
	{
		Task Initialization { get; }
	}
}
