/*
 * Provides an option widget that lifts its image child while pressed and asks for a present
 * decoration when released. The first press stores the child's local position and a copy with z
 * reduced by 100. Each press then moves the child there and stops the option hint. A release
 * returns the child to the stored position and plays a sound. It then sends notices to play the
 * character, restart the hint and show the decoration of type Present.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c7d
{
    public class OptionItem_Present6c7dWidget : OptionItemObjBaseWidget
    {
        /// <summary>
        /// option个人AB路径
        /// </summary>
        public const string AB = "z_0x6c7d.seg/prefab/optionitem_present6c7d.prefab";


        /// <summary>
        /// option图子物体
        /// </summary>
        private Transform _child;
        /// <summary>
        /// 否已经设置了出去的位置
        /// </summary>
        private bool _isSettingPos;
        /// <summary>
        /// option原来的位置
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// option飞出去的位置
        /// </summary>
        private Vector3 _outPos;
        /// <summary>
        /// Passed with the show-decorate notice on release.
        /// </summary>
        private DecorateCarControl.DecorateCarType _decorateCarType=DecorateCarControl.DecorateCarType.Present;

        protected OptionItem_Present6c7dWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The widget's image is taken as its first child, and GetChild(0) throws if there is
            // none.
            _child = transform.GetChild(0);
        }
        /// <summary>
        /// 在option下滑方法
        /// </summary>
        public override void DownMethod()
        {
            // The guard keeps later presses from recording an already moved position. A child at z
            // 0 always goes to -100, not -200 on the second press.
            if (!_isSettingPos)
            {
                _oriPos = _child.localPosition;
                _outPos = _oriPos;
                _outPos.z -= 100;
                _isSettingPos = true;
            }
            base.DownMethod();
            _child.localPosition = _outPos;

            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }
        /// <summary>
        /// 在option上滑方法
        /// </summary>
        public override void UpMethod()
        {
            base.UpMethod();
            // A release with no earlier press sends the child to the zero vector, the default of
            // _oriPos.
            _child.localPosition = _oriPos;
            Audio.Sound.Play("z_0x6c7d.seg/audio/sound/sfxcgxzche01902.ogg");

            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");

            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");

            AppCore.Facade.SendNotification("interaction_0x6c7dcmds_show_decorate", _decorateCarType);

        }
    }
}
