// Stand-in for the platform's scene-load failure (XPI): what XPI.Scene.DirectSwitchThrows throws.
using System;

namespace XPI
{
    public class AppSceneLoadException : Exception
    {
        public AppSceneLoadException(string sceneKey, string message, Exception inner = null)
            : base($"{message}: {sceneKey}", inner)
        {
        }
    }
}
