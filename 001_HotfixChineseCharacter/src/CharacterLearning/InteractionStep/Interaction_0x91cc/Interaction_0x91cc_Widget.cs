/*
 * Sets up the 0x91cc interaction widget. Initialize attaches a CameraShadowWidget to the child
 * found by that bracketed name. InitFinder caches the CameraPoint, SmallGame and Gift objects,
 * each looked up by name under this widget's transform.
 */
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class Interaction_0x91cc_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        /// <summary>
        /// 摄像点
        /// </summary>
        public GameObject CameraPoint { get; private set; }

        /// <summary>
        /// 小游戏触发器(初始旋转的掉落触发)
        /// </summary>
        public GameObject SmallGame { get; private set; }

        /// <summary>
        /// 结束触发动画播放后的礼物
        /// </summary>
        public GameObject Gift { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // The lookup searches only beneath this widget's transform, and AddWidget is given the
            // found object's transform.
            var shadowWidget = AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);

        }

        protected Interaction_0x91cc_Widget(Transform transform):base(transform){}

        /// <summary>
        /// 每次BaseView初始化后都会调用
        /// 不论是新创建的BaseView还是继续沿用的List中的BaseView
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            SmallGame = BaseView.FindObject("SmallGame", transform);
            Gift = BaseView.FindObject("Gift", transform);
        }
    }
}
