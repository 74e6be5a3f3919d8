/*
 * Builds four pipe option items for the first level and hands them to the common option bar
 * window. BeginInstance stores the owning widget, pairs each of the four option slots with a
 * rotating parent transform, and instantiates one prefab per slot under this widget. It wraps each
 * instance in an option widget bound to that parent and a pipe type, hides the instances, and
 * opens the option bar with the widget array. Each option item gets PauseMoving and ContinueMoving
 * as callbacks, which stop or restart the shared option hint and toggle the stored widget's hint
 * part for that pipe type. BeginInstance has to run before either callback fires, because both use
 * the widget it stores.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    /// <summary>
    /// 第一关中四个移动的水管
    /// </summary>
    public class First_InstanceWaterPipeController : BaseWidgetWithSObject
    {
        private Camera _secenCamera;
        private string _hitTargetName;

        public OptionItemObjBaseWidget[] optionWidgets = new OptionItemObjBaseWidget[4];

        public Transform[] trans; //水管围绕旋转的父物体位置

        private Action<int> _hitTargetPosCallback;
        private Action<int> _selectOptionCallback;
        private Action<int, Vector2> _dragingOptionCallback;
        private Action<int> _hitNothingOptionCallback;
        private bool _isShow;
        protected First_InstanceWaterPipeController(Transform transform) : base(transform)
        {
        }

        private Camera _parentCamera;

        private Action<int> _dropOptionCallback;

        private Interaction_0x7532_Widget _interaction0X7532Widget;

        public void BeginInstance(Interaction_0x7532_Widget widget)
        {
            _interaction0X7532Widget = widget;
            
            // The order is deliberate: slot 0 uses FirTransParentPipes2, slot 1 Pipes0, slot 2
            // Pipes3 and slot 3 Pipes1, and the Init calls below read this array by the same slot
            // index.
            trans = new[]
            {
                widget.FirTransParentPipes2.transform, widget.FirTransParentPipes0.transform,
                widget.FirTransParentPipes3.transform, widget.FirTransParentPipes1.transform
            };

            optionWidgets = new OptionItemObjBaseWidget[4];

            // Each prefab instance is created as a child of this widget's transform and is read
            // straight from the load result.
            var obj0 = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("z_0x7532.seg/prefab/optionitemobjbase0.prefab").Result, transform);
            var obj1 = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("z_0x7532.seg/prefab/optionitemobjbase1.prefab").Result, transform);
            var obj2 = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("z_0x7532.seg/prefab/optionitemobjbase2.prefab").Result, transform);
            var obj3 = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("z_0x7532.seg/prefab/optionitemobjbase3.prefab").Result, transform);
            
            // All four slots use OptionItemObjBase0Widget and differ only in prefab, parent
            // transform and pipe type, which is the value the item passes back to PauseMoving and
            // ContinueMoving.
            optionWidgets[0] = this.AddWidget<OptionItemObjBase0Widget>(obj0.transform).Init(trans[0],
                OptionItemObjBase0Widget.TranParentPipeType.RightMid, PauseMoving, ContinueMoving);
            optionWidgets[1] = this.AddWidget<OptionItemObjBase0Widget>(obj1.transform).Init(trans[1],
                OptionItemObjBase0Widget.TranParentPipeType.LeftMid, PauseMoving, ContinueMoving);
            optionWidgets[2] = this.AddWidget<OptionItemObjBase0Widget>(obj2.transform).Init(trans[2],
                OptionItemObjBase0Widget.TranParentPipeType.RightUp, PauseMoving, ContinueMoving);
            optionWidgets[3] = this.AddWidget<OptionItemObjBase0Widget>(obj3.transform).Init(trans[3],
                OptionItemObjBase0Widget.TranParentPipeType.LeftUp, PauseMoving, ContinueMoving);
            
            // The instances start inactive; showing them is left to the option bar window that
            // receives the widget array.
            obj0.SetActive(false);
            obj1.SetActive(false);
            obj2.SetActive(false);
            obj3.SetActive(false);
            
            AppCore.UI.Show(UIs.WndCommonOptionBar, optionWidgets, 1.2f, OptionUsedType.不自动控制);
        }

        public void ShowOptionBar()
        {
            // The bar is shown before the hint is started, and the voice line plays with both.
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            Audio.Voice.Play("z_0x7532.seg/audio/voice/vxzjia007.ogg");
        }

        /// <summary>
        /// 暂停hint和移动
        /// </summary>
        public void PauseMoving(OptionItemObjBase0Widget.TranParentPipeType type)
        {
            // The option hint is stopped for the whole bar, but only the hint part of the given
            // pipe type is switched off on the interaction widget.
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            _interaction0X7532Widget.SetHintPart(type, false);
        }

        /// <summary>
        /// 继续hint和移动
        /// </summary>
        public void ContinueMoving(OptionItemObjBase0Widget.TranParentPipeType type)
        {
            // Mirrors PauseMoving: restarts the bar-wide hint and re-enables only this pipe type's
            // hint part.
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            _interaction0X7532Widget.SetHintPart(type, true);
        }
    }
}
