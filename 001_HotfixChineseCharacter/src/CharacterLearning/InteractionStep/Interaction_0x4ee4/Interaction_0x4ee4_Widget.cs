/*
 * Looks up named child objects of this step's prefab by path under the widget's root transform and
 * exposes them as properties that the block uses to build its game controls. Initialize also
 * attaches a CameraShadowWidget to one child of Lin_interaction. Renaming or moving a child in the
 * prefab breaks the matching lookup.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    public class Interaction_0x4ee4_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        protected override void Initialize()
        {
            base.Initialize();
            
            // The path is resolved under this widget's transform, like the finder paths below.
            this.AddWidget<CameraShadowWidget>(BaseView.FindObject("Lin_interaction/[令_实时相机投影]", transform).transform);
        }



        /// <summary>
        /// Lin交互
        /// </summary>
        public GameObject Lin_interaction { get; private set; }
        /// <summary>
        /// 相机位置
        /// </summary>
        public GameObject CameraPos { get; private set; }
        /// <summary>
        /// 书本
        /// </summary>
        public GameObject BookPointParent { get; private set; }
        /// <summary>
        /// Found in InitFinder like the others, but nothing shown here reads it.
        /// </summary>
        public GameObject PencilPos { get; private set; }
        /// <summary>
        /// 铅笔对象池
        /// </summary>
        public GameObject Qian_bi_dui_xiang_chi { get; private set; }
        /// <summary>
        /// 精灵们
        /// </summary>
        public GameObject Jing_ling_men { get; private set; }
        
        protected Interaction_0x4ee4_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Every path is relative to transform and nested under Lin_interaction, except the
            // first, which is that node itself.
            Lin_interaction = BaseView.FindObject("Lin_interaction", transform);
            CameraPos = BaseView.FindObject("Lin_interaction/CameraPos", transform);
            BookPointParent = BaseView.FindObject("Lin_interaction/BookPointParent", transform);
            PencilPos = BaseView.FindObject("Lin_interaction/PencilPos", transform);
            Qian_bi_dui_xiang_chi = BaseView.FindObject("Lin_interaction/铅笔对象池", transform);
            Jing_ling_men = BaseView.FindObject("Lin_interaction/精灵们", transform);
        }
    }
}
