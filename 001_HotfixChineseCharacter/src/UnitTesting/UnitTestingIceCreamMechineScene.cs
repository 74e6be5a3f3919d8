/*
 * Defines a scene whose init step builds a UnitTestingIceCreamMechineSceneView with the scene as
 * its argument. The awake step does nothing, and dispose defers to the base class.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingIceCreamMechineScene : HotfixScene
    {
        public override Tag SceneTag { get { return Tag.Scene; } }
        
        protected override string SceneName() => $"UnitTestingIceCreamMechine";
        
        protected override void OnInit()
        {
            // The view is built with this scene passed in and is not kept in any field here.
            new UnitTestingIceCreamMechineSceneView(this);
        }

        #region 生命周期函数

        protected override void OnAwake()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #endregion
    }
}
