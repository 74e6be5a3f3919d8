/*
 * Scene-level view with an empty InitMediator hook, taking the SScene, that subclasses may
 * override.
 */
using App.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;

namespace Hotfix
{
    public abstract class SceneView : BaseView
    {
        protected virtual void InitMediator(SScene scene)
        {
        }
    }
}
