/*
 * Returns the next-node link by ref, so callers can reassign it in place.
 */
namespace Cysharp.Threading.Tasks
{
	public interface ITaskPoolNode<T>
	{
		ref T NextNode { get; }
	}
}
