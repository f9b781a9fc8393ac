// Stand-in for Windows.Foundation's TypedEventHandler.
namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
