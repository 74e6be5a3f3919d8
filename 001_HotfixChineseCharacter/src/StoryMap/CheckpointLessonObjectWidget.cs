/*
 * Lesson checkpoint that first applies the base label setup and then loads one of two textures,
 * chosen by isLock, onto the checkpoint mesh.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheckpointLessonObjectWidget : CheckpointObjectBaseWidget
    {
        public const string AB = "_com#storymap/prefab/checkpointlessonobject.prefab";
        
        public override async void Init(int lessonId, bool isLock)
        {
            // The label number and colour are set at once, before the texture load is awaited.
            base.Init(lessonId, isLock);
            var path = "_com#storymap/texture/课程关卡1.png";
            // Locked lessons use the other texture; unlocked ones keep the default path.
            if (isLock)
            {
                path = "_com#storymap/texture/课程关卡3.png";
            }
            var texRes = await AppCore.Res.LoadAsync<Texture2D>(path, Token);
            // Stops both when the widget was disposed during the await and when the load did not
            // finish, so Result is only used once it is loaded.
            if (IsDisposed || texRes.IsLoaded == false)
                return;
            var matBlock = new MaterialPropertyBlock();
            matBlock.SetTexture("_MainTex", texRes.Result);
            Checkpoint_MeshRenderer.SetPropertyBlock(matBlock);
        }
        
        protected CheckpointLessonObjectWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
