/*
 * Wraps an ISObject as an IDestroyable taken from the core's managed destroyable pool.
 */
using Babybus.Uno;
using ILRuntime.Redstone;

public static class SObjectExtensions
{
    public static IDestroyable AsDestroyable(this ISObject o)
    {
        return Hotfix.AppCore.ManagedDestroyablePool.CreateDestoryable(o);
    }
}
