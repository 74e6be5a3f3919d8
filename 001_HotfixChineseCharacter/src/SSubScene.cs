/*
 * Tracks at most one live sub-scene in __currentScene__. Launch asks SWorld to create the scene
 * only when no live one exists, returns the current scene when it already has the requested type,
 * and throws otherwise. UnloadCurrent unloads through SWorld and clears the field.
 */
using System;
using ILRuntime.Redstone;

public class SSubScene
{
    public static SScene __currentScene__;

    public static T Launch<T>() where T : SScene, new()
    {
        if (!HasCurrent)
        {
            SWorld.AddSubScene(ILRSTunnel.Domain, typeof(T).FullName);
            return (T)__currentScene__;
        }

        if (__currentScene__ is T tScene) return tScene;

        throw new InvalidOperationException("当前SubScene还在运行，无法创建新的SubScene");
    }

    public static SScene Launch(string fullSceneTypeName)
    {
        if (!HasCurrent)
        {
            return __currentScene__ = (SScene)SWorld.AddSubScene(ILRSTunnel.Domain, fullSceneTypeName);
        }

        if (__currentScene__.GetType().FullName == fullSceneTypeName) return __currentScene__;

        throw new InvalidOperationException("当前SubScene还在运行，无法创建新的SubScene");
    }

    /// <summary>
    /// Live means non-null and not Destroyed; a disposed scene also clears the field itself in
    /// SScene.AfterOnDispose.
    /// </summary>
    public static bool HasCurrent => __currentScene__ is { Destroyed: false };

    public static void UnloadCurrent()
    {
        if (!HasCurrent) return;

        SWorld.UnloadSubScene(__currentScene__);
        __currentScene__ = null;
    }
}
