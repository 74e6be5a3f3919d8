/*
 * A scene view that finds the MainCamera object during InitFinder and exposes it as read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingBaseView: SceneView
    {
        public GameObject MainCamera { get; private set; }
        protected override void InitFinder()
        {
            MainCamera = FindObject("MainCamera");
        }
    }

}
