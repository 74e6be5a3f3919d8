/*
 * Holds a mask image, a bar transform and a camera found under "CameraPos/PropCamera". IsShowMask
 * turns the mask and that camera on or off together.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    [UI_Prefab("interaction_0x4ee4.prefab.StepInfo.0-载入环境与道具.ChineseCharacter.seg_x4ee4.prefab.InteractionUI.UIControl.prefab", EUI_ParentID.Widget, true)]
    public class LingUIControl : BaseWidgetWithSObject
    {
        //遮罩
        public Image mask;
        //铅笔的权重条
        public Transform compareBar;

        public Camera EndCountCam { get; private set; }

        //铅笔的权重条到达的加量
        public float weightIncrece = 0.8f;

        //是否显示遮罩
        public void IsShowMask(bool isShow)
        {
            // mask is not assigned in this class, so it must be set from outside, and InitFinder
            // must have run, before this is called.
            mask.enabled = isShow;
            EndCountCam.enabled = isShow;
        }

        protected LingUIControl(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            EndCountCam = BaseView.FindObject("CameraPos/PropCamera", transform).GetComponent<Camera>();
        }

        public void UpToPercent(bool isPlayer, float weight, TweenCallback callback = null)
        {
            return;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
