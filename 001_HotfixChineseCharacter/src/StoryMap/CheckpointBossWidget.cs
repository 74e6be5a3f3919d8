/*
 * Draws the boss checkpoint on the story map and reports whether it is on screen. Init only acts
 * when StoryMapProxy.MapLearnState equals MapState.未解锁: it loads a texture asynchronously, applies
 * it to the checkpoint mesh and shows the object. Initialize hooks the label's became-visible and
 * became-invisible events, and OnDispose unhooks the same handlers. Each handler writes
 * StoryMapProxy.isBossVisible and sends "storymapcmds_visible_boss" with the same flag.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheckpointBossWidget : CheckpointObjectBaseWidget
    {
        private GameObject _renderPart;

        public override async void Init(int lessonId, bool isLock)
        {
            Log.Info("初始化boss关卡");
            var proxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            if (proxy != null && proxy.MapLearnState == MapState.未解锁)
            {
                var path = "_com#storymap/texture/测试关卡3.png";
                var texRes = await AppCore.Res.LoadAsync<Texture2D>(path, Token);
                // The widget can be disposed while the load is awaited, so the renderer is not
                // touched after that.
                if (IsDisposed)
                    return;
                // A property block gives this renderer its own texture without changing the shared
                // material.
                var matBlock = new MaterialPropertyBlock();
                matBlock.SetTexture("_MainTex", texRes.Result);
                Checkpoint_MeshRenderer.SetPropertyBlock(matBlock);
                ShowObject();
            }
        }

        protected CheckpointBossWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            Label.SetActive(true);
            _renderPart = Label_TextMeshPro.gameObject;
            // Visibility follows the label's renderer, so the boss counts as visible whenever its
            // label is drawn by a camera.
            _renderPart.HandleOnBecameVisibleEvent(Visible);
            _renderPart.HandleOnBecameInvisibleEvent(InVisible);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _renderPart.UnHandleOnBecameVisibleEvent(Visible);
            _renderPart.UnHandleOnBecameInvisibleEvent(InVisible);
        }
        
        private void Visible()
        {
            // While Scene.HasSession is true, visibility changes neither update the proxy nor send
            // the notification.
            if (Scene.HasSession)
                return;
            if (AppCore.Facade == null)
                return;
            AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").isBossVisible = true;
            AppCore.Facade.SendNotification("storymapcmds_visible_boss", true);
        }
        
        private void InVisible()
        {
            if (Scene.HasSession)
                return;
            if (AppCore.Facade == null)
                return;
            AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").isBossVisible = false;
            AppCore.Facade.SendNotification("storymapcmds_visible_boss", false);
        }
    }
}
