// Stand-in for the engine's LayerMask: layer names from a plain table (the engine's built-in layers, and layer 12 that the project's comments call "Layer12").
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "Layer12", "InteractionTop", "Magic_DotObjectFall" };

        /// <summary>The layer's index, or -1 for a name the table does not hold.</summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
    }
}
