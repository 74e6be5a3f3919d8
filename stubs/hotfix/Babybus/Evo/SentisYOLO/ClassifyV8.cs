// Stand-in for the platform's YOLOv8 classifier (Babybus.Evo.SentisYOLO): no model is run here, so
// every detection finds nothing.
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Unity.Sentis;
using UnityEngine;

namespace Babybus.Evo.SentisYOLO
{
    public class DetectionResult
    {
        public int classId;
        public float score;
    }

    public class ClassifyV8 : IDisposable
    {
        readonly string _modelName;

        public ClassifyV8(ModelAsset model, BackendType backend, int inputSize, float threshold)
        {
            _modelName = model != null ? model.name : "none";
            Debug.Log($"[ClassifyV8] model {_modelName} on {backend}, input {inputSize}, threshold {threshold}: no inference here");
        }

        /// <summary>Classifies the picture; nothing is run here, so the list is empty.</summary>
        public UniTask<List<DetectionResult>> DetectAsync(Texture input, int nthLayer, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            Debug.Log($"[ClassifyV8] detect on {(input != null ? input.name : "null")} ({_modelName}): no inference here, nothing found");
            return new UniTask<List<DetectionResult>>(new List<DetectionResult>());
        }

        public void Dispose()
        {
        }
    }
}
