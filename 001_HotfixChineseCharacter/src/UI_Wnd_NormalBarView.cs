/*
 * Declares the bar window's view. InitFinder resolves the bar root, fill image, icon background,
 * icon and text under fixed hierarchy paths and caches their GameObjects and components.
 * InitMediator creates the UI_Wnd_NormalBarMediator bound to this view and hands both to
 * PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Timeline;
using Image = UnityEngine.UI.Image;


using XPI;
using DG.Tweening;


namespace Hotfix.ChineseCharacter{
	public class UI_Wnd_NormalBarView : WindowView {
		public UnityEngine.GameObject ParentTrans { get; private set; }
		public UnityEngine.GameObject Progress { get; private set; }
		public UnityEngine.UI.Image Progress_Image { get; private set; }
		public UnityEngine.RectTransform Progress_RectTransform { get; private set; }
		public UnityEngine.GameObject IconBg { get; private set; }
		public UnityEngine.UI.Image IconBg_Image { get; private set; }
		public UnityEngine.GameObject Icon { get; private set; }
		public UnityEngine.UI.Image Icon_Image { get; private set; }
		public UnityEngine.GameObject Text { get; private set; }
        public TMPro.TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Asset path of the window prefab; new hides the base class's AB member.
        /// </summary>
        public new const string AB = "globalassets.seg/prefab/ui_wnd_normalbar.prefab";

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_NormalBarMediator(this);
            PureMVCUtil.InitViewMediator(this,mediator);
        }

        /// <summary>
        /// 查询子物体
        /// </summary>
        protected override void InitFinder() {
			// Every path is relative to this view's transform and must match the prefab hierarchy.
			// The component lookups that follow assume each found object carries that component.
			ParentTrans = FindObject("Bar", transform);
			Progress = FindObject("Bar/遮罩/进度条", transform);
			Progress_Image = Progress.GetComponent<UnityEngine.UI.Image>();
			Progress_RectTransform = Progress.GetComponent<UnityEngine.RectTransform>();
			IconBg = FindObject("Bar/IconBg", transform);
			IconBg_Image = IconBg.GetComponent<UnityEngine.UI.Image>();
			Icon = FindObject("Bar/IconBg/Icon", transform);
			Icon_Image = Icon.GetComponent<UnityEngine.UI.Image>();
			Text = FindObject("Bar/IconBg/Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TMPro.TextMeshProUGUI>();
        }
	}
}
