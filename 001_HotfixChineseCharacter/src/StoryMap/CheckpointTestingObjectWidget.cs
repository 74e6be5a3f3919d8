/*
 * Test checkpoint that picks one of two texture paths by isLock, loads it asynchronously and
 * applies it to the checkpoint mesh through a property block.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheckpointTestingObjectWidget : CheckpointObjectBaseWidget
    {
        public const string AB = "_com#storymap/prefab/checkpointtestingobject.prefab";

        /// <summary>
        /// Does not call base.Init, so this override leaves the label number and colour untouched.
        /// </summary>
        public override async void Init(int lessonId, bool isLock)
        {
            var path = "_com#storymap/texture/测试关卡1.png";
            if (isLock)
            {
                path = "_com#storymap/texture/测试关卡3.png";
            }

            var texRes = await AppCore.Res.LoadAsync<Texture2D>(path, Token);
            // Only disposal is checked here; texRes.Result is applied whether or not the load
            // reports it as loaded.
            if (IsDisposed)
                return;
            var matBlock = new MaterialPropertyBlock();
            matBlock.SetTexture("_MainTex", texRes.Result);
            Checkpoint_MeshRenderer.SetPropertyBlock(matBlock);
        }

        protected CheckpointTestingObjectWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
