/*
 * Generic factory contract that builds a TCreate from TParameters, covariant in its result and
 * contravariant in its parameter.
 */
namespace Common
{
	public interface IFactory<out TCreate, in TParameters>
	{
		TCreate Create(TParameters parameters);
	}
}
