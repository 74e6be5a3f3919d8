/*
 * Thin option item for this interaction that adds nothing to its base beyond calling the base
 * finder.
 */
using Babybus.Evo.ScreenAdapter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone;
using Babybus.Evo.SubAppSys;
using DG.Tweening;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class OptionItem_Widget : OptionItemObjBaseWidget
    {
        protected OptionItem_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
