/*
 * Fish variant whose only change is giving the detached fish object a fixed name after base
 * initialization.
 */
using App.Main;
using Hotfix;
using UnityEngine;
using static Hotfix.Audio;
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfScaldFishWidget : UtUfFishBaseWidget
    {
        protected UtUfScaldFishWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.fish.name = "灯笼鱼Fish";
        }

    }

}
