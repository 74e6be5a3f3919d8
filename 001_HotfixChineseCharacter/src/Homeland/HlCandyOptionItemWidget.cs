using Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Model;
using Hotfix.ChineseCharacter.Utility;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PuzzleGlobal = App.Main.Puzzle.Global;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Tool item that, when released, records its tool as the current one and tells the game.
    /// </summary>
    public class HlCandyOptionItemWidget : HlOptionItemBaseWidget
    {
        public const string AB = "homelandcandysprite.seg/prefab/hlcandyoptionitem.prefab";

        protected HlCandyOptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void SendOnUpAction()
        {
            base.SendOnUpAction();
            // Must be set before the notification so handlers read the new tool.
            AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").currentToolEnum = _toolEnum;
            AppCore.Facade.SendNotification("homelandcandyspritecmds_finish_choose_ball");
            AppCore.Facade.SendNotification("homelandcmds_hide_tool_ui");
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05001.ogg", false);
        }
    }
}
