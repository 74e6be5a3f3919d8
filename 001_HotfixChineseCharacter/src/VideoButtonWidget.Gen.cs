/*
 * Binds this button widget's view properties to its prefab hierarchy. InitFinder takes the button
 * from the root, finds three named children, and caches one component from each of them. The video
 * loading code in the other part of this partial class reads these properties.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main.TinyModule.Video;
using RenderHeads.Media.AVProVideo;

namespace Hotfix.ChineseCharacter {
    public partial class VideoButtonWidget : BaseWidget {
        /// <summary>
        /// The three children are looked up by name under this transform, and each component is
        /// taken from the object just found.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            LoopImg = BaseView.FindObject("LoopImg", transform);
            LoopImg_RawImage = LoopImg.GetComponent<RawImage>();
            LoopVideo = BaseView.FindObject("LoopVideo", transform);
            LoopVideo_TransparentVideoPlayer = LoopVideo.GetComponent<TransparentVideoPlayer>();
            LoopVideoAVPro = BaseView.FindObject("LoopVideoAVPro", transform);
            LoopVideoAVPro_DisplayUGUI = LoopVideoAVPro.GetComponent<DisplayUGUI>();
        }

        #region Auto Generated Code. Do Not Modify manually.
        public Button Self_Button{ get; private set; }
        public GameObject LoopImg{ get; private set; }
        public RawImage LoopImg_RawImage{ get; private set; }
        public GameObject LoopVideo{ get; private set; }
        public TransparentVideoPlayer LoopVideo_TransparentVideoPlayer{ get; private set; }
        public GameObject LoopVideoAVPro{ get; private set; }
        public DisplayUGUI LoopVideoAVPro_DisplayUGUI{ get; private set; }
        #endregion

        /// <summary>
        /// Number of seconds the timeout coroutine waits before marking the load as out of time and
        /// calling the fail callback; being public, it can be changed per instance before Init.
        /// </summary>
        public float timeLimit = 1f;

        public VideoButtonWidget(UnityEngine.Transform transform) : base(transform) {
        }

        protected VideoButtonWidget(UnityEngine.Transform transform, object parent) : base(transform, parent) {
        }
    }
}
