/*
 * Lazily creates and caches the UndeadScene through SWorld, and once HotfixStartup.Status reaches
 * Disposing logs an error and returns null instead. __Destroy__ unloads the scene and clears the
 * cache, so the next access creates it again.
 */
namespace ILRuntime.Redstone
{
    public static class SGlobal
    {
        static UndeadScene _undeadScene;
        public static UndeadScene UndeadScene
        {
            get
            {
                if (HotfixStartup.Status >= HotfixStatus.Disposing)
                {
                    XPI.Log.Error("热更程序集已卸载");
                    return null;
                }
                _undeadScene ??= (UndeadScene)SWorld.InitializeUndeadScene(ILRSTunnel.Domain);
                return _undeadScene;
            }
        }
        public static SScene CurrentScene => ILRSTunnel.CurrentScene;
        public static SObjectDieTogether FinalObjectCleaner =>  UndeadScene.FinalCleanup;
        
        public static void __Destroy__()
        {
            SWorld.UnloadUndeadScene(_undeadScene);
            _undeadScene = null;
        }
    }
}
