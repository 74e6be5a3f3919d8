// Stand-in for the engine's inference library (Unity.Sentis): a model asset and the backend kinds; no model is run.
using UnityEngine;

namespace Unity.Sentis
{
    /// <summary>An imported model; there is no model data here, so nothing loads one.</summary>
    public class ModelAsset : ScriptableObject
    {
    }

    /// <summary>Where a model runs.</summary>
    public enum BackendType
    {
        GPUCompute,
        GPUPixel,
        CPU,
    }
}
