/*
 * Binds the continuous-likes window prefab. InitFinder looks up the background and, under
 * SafeArea/_all, the baseplate, sign, signX and number images. InitMediator creates the mediator
 * that fills these images and shows them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter {
    public class UI_Wnd_ContinuousLikesView : WindowView {

        // 加载UI_Wnd_ContinuousLikes预制体
        public const string AB = "_segment/prefab/ui_wnd_continuouslikes.prefab";

        //控件查找
        #region Finder
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject All { get; private set; }
        public GameObject Baseplate { get; private set; }
        public Image Baseplate_Image { get; private set; }
        public GameObject Sign { get; private set; }
        public Image Sign_Image { get; private set; }
        public GameObject SignX { get; private set; }
        public Image SignX_Image { get; private set; }
        public GameObject Number { get; private set; }
        public Image Number_Image { get; private set; }

        /// <summary>
        /// Passing this view lets the mediator cast it back to UI_Wnd_ContinuousLikesView to reach
        /// these properties.
        /// </summary>
        protected override void InitMediator() {
            var mediator = new UI_Wnd_ContinuousLikesMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder() {
            Bg = FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            // The mediator toggles this group to show and hide the celebration, and it replaces
            // the sprites of the sign, signX and number images below for each count.
            All = FindObject("SafeArea/_all", transform);
            Baseplate = FindObject("SafeArea/_all/_Baseplate", transform);
            Baseplate_Image = Baseplate.GetComponent<Image>();
            Sign = FindObject("SafeArea/_all/_sign", transform);
            Sign_Image = Sign.GetComponent<Image>();
            SignX = FindObject("SafeArea/_all/_signX", transform);
            SignX_Image = SignX.GetComponent<Image>();
            Number = FindObject("SafeArea/_all/_number", transform);
            Number_Image = Number.GetComponent<Image>();
        }
        #endregion
    }
}
