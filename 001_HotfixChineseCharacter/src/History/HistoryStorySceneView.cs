/*
 * Scene view for the history story. Construction runs InitFinder and then InitMediator, which
 * creates HistoryStorySceneMediator and registers it with this view. The mediator later stores the
 * instantiated interaction prefab here through SetGamePrefab.
 */
using PureMVC.Core;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HistoryStorySceneView : SceneView
    {
        public const string AB = "historystory.seg/historystory.unity";

        public GameObject GamePrefab { get; private set; }

        public HistoryStorySceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new HistoryStorySceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
        }

        public void SetGamePrefab(GameObject go)
        {
            GamePrefab = go;
        }
    }
}
