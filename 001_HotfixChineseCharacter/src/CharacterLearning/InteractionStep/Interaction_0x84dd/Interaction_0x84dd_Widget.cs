/*
 * Root widget for this interaction. InitFinder finds two named stage roots and exposes them, and
 * Initialize attaches a camera shadow widget to a named child after the base setup has run.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class Interaction_0x84dd_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Kai_chang_biao_yan { get; private set; }

        public GameObject Bian_la_jing_ling { get; private set; }

        protected Interaction_0x84dd_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Kai_chang_biao_yan = BaseView.FindObject("[开场表演]", transform);
            Bian_la_jing_ling = BaseView.FindObject("[变蓝精灵]", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);
        }
    }


}
