/*
 * Holds the one command name for loading the next scene.
 */
namespace Hotfix {
    public static class StartVideoCmds {

        public const string LOAD_NEXT_SCENE = "startvideocmds_load_next_scene";
    }
}
