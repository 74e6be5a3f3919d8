/*
 * Widget that holds a camera found outside its own hierarchy; UICamera stays null until
 * FindOutside is called with the parent to search.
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
using Vector2 = UnityEngine.Vector2;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    /// <summary>
    /// 20251023 冬季（砸雪人 新加）
    /// </summary>
    public class Dong_Winter_Interaction : BaseWidgetWithSObject
    {
        public Camera UICamera { get; private set; }

        protected Dong_Winter_Interaction(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // Searches outParent, not this widget's own transform, for the object named "UICamera"
            // and stores its Camera component.
            UICamera=BaseView.FindObject("UICamera",outParent).GetComponent<Camera>();;
        }
    }
}
