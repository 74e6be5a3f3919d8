/*
 * Root widget for this interaction step. It finds the GivingGifts and CameraPoint nodes and
 * attaches a CameraShadowWidget to a camera-projection child under GivingGifts.
 */
using Cinemachine;
using UnityEngine;
using XPI;
using App.Main;
using App.Common;
using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public class Interaction_0x60a8_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        # region 控件

        public GameObject givingGifts;

        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            // The child path is resolved under this widget's transform. If that node is missing,
            // the shadow widget gets no transform.
            AddWidget<CameraShadowWidget>(BaseView.FindObject("GivingGifts/[实时相机投影]", transform).transform);
        }

        /// <summary>
        /// 实时相机节点
        /// </summary>
        public GameObject CameraPoint { get; private set; }

        protected Interaction_0x60a8_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            givingGifts = BaseView.FindObject("GivingGifts", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
        }
    }
}
