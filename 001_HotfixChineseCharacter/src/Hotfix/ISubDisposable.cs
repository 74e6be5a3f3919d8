/*
 * Declares Dispose(bool); it does not derive from IDisposable, so a using block cannot dispose it.
 */
namespace Hotfix
{
    public interface ISubDisposable
    {
        void Dispose(bool destroyObject);
    }
}
