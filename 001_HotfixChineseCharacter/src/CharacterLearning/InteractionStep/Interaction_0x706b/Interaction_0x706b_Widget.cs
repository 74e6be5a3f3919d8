/*
 * Root widget of this interaction step. It only looks up scene objects by path under its own
 * transform and caches them, including the Animator on Long_NOani_0, for other code to use.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
	using UnityEngine;
	using DG.Tweening;
    using global::ILRuntime.Redstone;

    public class Interaction_0x706b_Widget : InteractionBaseWidget
	{
        #region Automatic Generation

        public const string AB = null;

        /// <summary>
        /// <see href="FirePoint"/>
        /// </summary>
        public GameObject FirePoint { get; private set; }
        /// <summary>
        /// <see href="GameManage"/>
        /// </summary>
        public GameObject GameManage { get; private set; }
        /// <summary>
        /// <see href="[烤鸡]"/>
        /// </summary>
        public GameObject Kao_ji { get; private set; }
        /// <summary>
        /// <see href="[烤鸡]/龙_NOani_0"/>
        /// </summary>
        public GameObject Long_NOani_0 { get; private set; }
        /// <summary>
        /// <see href="[烤鸡]/龙_NOani_0"/>
        /// </summary>
        public Animator Long_NOani_0_Animator { get; private set; }
        /// <summary>
        /// <see href="[烤鸡]/龙_NOani_0/通用开心特效01"/>
        /// </summary>
        public GameObject Tong_yong_kai_xin_te_xiao01 { get; private set; }
        /// <summary>
        /// <see href="火特效池子"/>
        /// </summary>
        public GameObject Huo_te_xiao_chi_zi { get; private set; }


		protected Interaction_0x706b_Widget(Transform transform) : base(transform)
		{
        }

        protected override void InitFinder()
		{
			base.InitFinder();
			// Each path is relative to this widget's transform and must match the prefab
			// hierarchy.
			FirePoint = BaseView.FindObject("FirePoint", transform);
			GameManage = BaseView.FindObject("GameManage", transform);
			Kao_ji = BaseView.FindObject("[烤鸡]", transform);
			Long_NOani_0 = BaseView.FindObject("[烤鸡]/龙_NOani_0", transform);
			Long_NOani_0_Animator = Long_NOani_0.GetComponent<Animator>();
			Tong_yong_kai_xin_te_xiao01 = BaseView.FindObject("[烤鸡]/龙_NOani_0/通用开心特效01", transform);
			Huo_te_xiao_chi_zi = BaseView.FindObject("火特效池子", transform);
		}

        #endregion
    }
}
