namespace Common
{
	/// <summary>
	/// Marks a class as a view model: the object a view takes as its DataContext.
	/// </summary>
	public interface IViewModel
	{
	}
}
