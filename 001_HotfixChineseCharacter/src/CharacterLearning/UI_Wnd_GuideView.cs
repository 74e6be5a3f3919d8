/*
 * Window view for the guide prefab whose path is in AB. InitFinder looks up the click finger, its
 * image, its click effect, the drag finger and the mask by child path. InitMediator creates
 * UI_Wnd_GuideMediator with this view and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 指引窗口
    /// </summary>
    public class UI_Wnd_GuideView : WindowView
    {
        /// <summary>
        /// 资源名
        /// </summary>
        public const string AB = "_segment#characterlearningmanager/prefab/ui_wnd_guide.prefab";

        /// <summary>
        /// 点击的手指
        /// </summary>
        public GameObject ClickFinger { get; private set; }
        public Image ClickFingerImage{ get; private set; }
        /// <summary>
        /// 点击光圈
        /// </summary>
        public GameObject ClickFingerEffect { get; private set; }
        public Transform ClickFinger_Trans { get; private set; }

        /// <summary>
        /// 拖动的手指
        /// </summary>
        public GameObject DragFinger{ get; private set; }
        public Transform DragFinger_Trans { get; private set; }
        
        /// <summary>
        /// 指引遮罩
        /// </summary>
        public GameObject GuideMask { get; private set; }
        public Transform GuideMask_Trans { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_GuideMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            ClickFinger = FindObject("ClickFinger", transform);
            // The image and the effect sit under ClickFinger, so deactivating ClickFinger also
            // hides them.
            ClickFingerImage = FindObject("ClickFinger/Finger", transform).GetComponent<Image>();
            // The transforms are cached so the mediator can move the fingers without repeated
            // lookups.
            ClickFinger_Trans = ClickFinger.transform;
            ClickFingerEffect = FindObject("ClickFinger/Finger/通用引导光圈", transform);
            DragFinger = FindObject("DragFinger", transform);
            DragFinger_Trans = DragFinger.transform;
            GuideMask = FindObject("GuideMask", transform);
            GuideMask_Trans = GuideMask.transform;
        }
    }
}
