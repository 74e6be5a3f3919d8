/*
 * A selectable pipe option carrying an id, a PipeType and a direction. On press it runs the base
 * handling, then sends the "z_0x8282cmds_down_option" notification with itself as the only element
 * of the argument array.
 */
using UnityEngine;
using DG.Tweening;
using App.Main;
using App;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class OptionItem : OptionItemObjBaseWidget
    {
        public int id;
        public PipeType type;
        public int dir;
        public Transform Decoration { get; private set; }

        protected OptionItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Decoration = transform;
        }

        public void FindOutside(Transform outParent) { }

        public override void DownMethod()
        {
            base.DownMethod();
            AppCore.Facade.SendNotification("z_0x8282cmds_down_option", new object[] { this });
        }
    }
}
