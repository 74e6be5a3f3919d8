/*
 * Root widget of this interaction step: it carries the prefab's asset path and, in InitFinder,
 * resolves the scene objects the step uses by their hierarchy paths under its own transform.
 */
using UnityEngine;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class Interaction_0x672f_Widget : InteractionBaseWidget
    {
        #region Constants
        public const string AB = "Assets/000_AssetsToBuild/hotfix/ChineseCharacter/CharacterLearning/InteractionStep/Interaction_0x672f.prefab";
        #endregion

        #region Find
        public GameObject Gua_zhi { get; private set; }
        public GameObject Magic { get; private set; }
        public GameObject Dian_wu_jian_chi { get; private set; }
        public GameObject Dian_wu_jian { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject Wood { get; private set; }
        public GameObject Dj { get; private set; }
        protected Interaction_0x672f_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Each lookup runs after the base finder and is relative to this widget's transform, so
        /// renaming or moving a node in the prefab changes what these properties resolve to;
        /// Dian_wu_jian sits under Dian_wu_jian_chi, and Dj sits under Wood.
        /// </summary>
        protected sealed override void InitFinder()
        {
            base.InitFinder();
            this.Gua_zhi = BaseView.FindObject("PageItems/新汉字-新字教学-第12课场景-汉字术大树/挂枝", this.transform);
            this.Magic = BaseView.FindObject("Magic", this.transform);
            this.Dian_wu_jian_chi = BaseView.FindObject("Magic/点物件池", this.transform);
            this.Dian_wu_jian = BaseView.FindObject("Magic/点物件池/点物件", this.transform);
            this.CharacterEffect = BaseView.FindObject("Magic/CharacterEffect", this.transform);
            this.Wood = BaseView.FindObject("Wood", this.transform);
            this.Dj = BaseView.FindObject("Wood/汉字新字教学@木精灵_汉字-术_耍水/_dj", this.transform);
        }
        #endregion

    }
}
