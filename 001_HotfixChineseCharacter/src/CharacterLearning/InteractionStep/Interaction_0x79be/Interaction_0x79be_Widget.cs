/*
 * Looks up four scene objects by path under this widget's transform after the base finder runs and
 * exposes them as read-only properties.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    public class Interaction_0x79be_Widget : InteractionBaseWidget
    {
        public const string AB = "cc_0x79be.seg";

        #region Variables

        public GameObject Wheats { get; private set; }

        public GameObject MuElf { get; private set; }

        public GameObject Dj { get; private set; }

        public GameObject Seeds { get; private set; }

        #endregion

        protected Interaction_0x79be_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to transform and must match the scene hierarchy exactly,
            // including spaces and bracketed suffixes.
            Wheats = BaseView.FindObject($"PageItems/篮子 (1)/麦穗堆", transform);
            MuElf = BaseView.FindObject($"木精灵", transform);
            Dj = BaseView.FindObject($"木精灵/汉字新字教学@木精灵__NOani_0 (2)/_dj", transform);
            Seeds = BaseView.FindObject($"[顶种子]", transform);
        }
    }
}
