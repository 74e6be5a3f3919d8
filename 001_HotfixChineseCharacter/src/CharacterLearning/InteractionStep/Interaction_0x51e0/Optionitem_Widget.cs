/*
 * Option item widget with no behaviour beyond OptionItemObjBaseWidget; AB holds its prefab's asset
 * path.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo;
using UnityEngine.Video;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class Optionitem_Widget:OptionItemObjBaseWidget
    {
        public const string AB="z_0x5dfe.seg/prefab/bear.prefab";
        protected Optionitem_Widget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
