/*
 * Binds the one-flower settlement window prefab at path AB. InitFinder looks up its children by
 * path, and InitMediator attaches the mediator that drives the animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_OneFlowerSettlementView : WindowView
    {
        public const string AB = "homelandcakesprite.seg/prefab/ui_wnd_oneflowersettlement.prefab";

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Taiyi { get; private set; }
        public GameObject Flower { get; private set; }
        public Transform FlowerPoint { get; private set; }
        public GameObject TrailEffect { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject TrailFeedbackEffect { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_OneFlowerSettlementMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("Bg", transform);
            // Bg must carry an Image, because the mediator restores and fades its color.
            Bg_Image = Bg.GetComponent<Image>();
            Taiyi = FindObject("Taiyi", transform);
            Flower = FindObject("Flower", transform);
            // FlowerPoint is a nested transform inside Flower; the mediator moves and scales it
            // and reparents the trail and show effects under it.
            FlowerPoint = FindObject("Flower/xiaohonghua01/xiaohonghua02/xiaohonghua03", transform).transform;
            TrailEffect = FindObject("拖尾特效", transform);
            ShowEffect = FindObject("结算特效", transform);
            TrailFeedbackEffect = FindObject("拖尾反馈", transform);
        }
    }
}
