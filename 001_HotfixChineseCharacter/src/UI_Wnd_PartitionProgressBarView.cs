/*
 * Declares the partition progress window. InitMediator creates its mediator and binds it through
 * PureMVCUtil. InitFinder caches Bar, Bar/Bg, Bar/Bg/Icon and Bar/Box by path. The mediator then
 * moves, scales and rotates Bar, resizes Box's children to the segment count and sets the Icon
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_PartitionProgressBarView : WindowView
    {
        public new const string AB = "_segment#interaction/prefab/ui_wnd_partitionprogressbar.prefab";

        public GameObject Bar { get; private set; }
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Icon { get; private set; }
        public Image Icon_Image { get; private set; }
        public GameObject Box { get; private set; }
        protected override void InitMediator()
        {
            var temp = new UI_Wnd_PartitionProgressBarMediator(this);
            PureMVCUtil.InitViewMediator(this, temp);
        }

        protected override void InitFinder()
        {
            Bar = FindObject("Bar", transform);
            Bg = FindObject("Bar/Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Icon = FindObject("Bar/Bg/Icon", transform);
            Icon_Image = Icon.GetComponent<Image>();
            Box = FindObject("Bar/Box", transform);
        }
    }
}
