/*
 * Makes a candy tool item, on release, store its tool as the candy-sprite proxy's current tool,
 * send the finish-choose and hide-tool notifications, and play a click sound.
 */
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyOptionItemWidget : HlOptionItemBaseWidget
    {
        public const string AB = "homelandcandysprite.seg/prefab/hlcandyoptionitem.prefab";

        protected HlCandyOptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void SendOnUpAction()
        {
            base.SendOnUpAction();
            // Set before the notifications so their handlers read this item's tool.
            AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").currentToolEnum = _toolEnum;
            AppCore.Facade.SendNotification("homelandcandyspritecmds_finish_choose_ball");
            AppCore.Facade.SendNotification("homelandcmds_hide_tool_ui");
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05001.ogg", false);
        }
    }
}
