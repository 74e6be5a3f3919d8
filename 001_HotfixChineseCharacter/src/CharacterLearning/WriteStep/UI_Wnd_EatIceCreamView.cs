/*
 * Window view for the ice-cream screen, loaded from the bundle path in AB. It finds the atmosphere
 * effect object and its animator, then creates the mediator that switches that animator on and
 * off.
 */
using UnityEngine;
using PureMVC.Patterns.Mediator;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    [UIWindowV2(bundleName = UI_Wnd_EatIceCreamView.AB)]
    public class UI_Wnd_EatIceCreamView : WindowView
    {
        public const string AB = "writestep_eatfood.seg/prefab/ui_wnd_eaticecream.prefab";

        public GameObject Atmosphere { get; private set; }
        public Animator Atmosphere_Animator { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_EatIceCreamMediator mediator = new UI_Wnd_EatIceCreamMediator(this); ;
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            Atmosphere = FindObject("冰块生成特效_氛围特效", this.transform);
            // The animator sits on the atmosphere object itself; GetComponent returns null if the
            // object has none.
            Atmosphere_Animator = Atmosphere.transform.GetComponent<Animator>();
        }
    }
}
