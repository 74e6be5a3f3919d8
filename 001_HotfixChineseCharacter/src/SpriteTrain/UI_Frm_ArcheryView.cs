/*
 * The archery UI view runs the base mediator setup first, then creates its own archery mediator
 * and binds it to itself. AB holds the prefab path.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.Main;
using PureMVC.Interfaces;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain {
    /// <summary>
    /// 弓箭场景视图
    /// </summary>
    public class UI_Frm_ArcheryView : UI_Frm_SpriteTrainBaseView {
        public const string AB = "spritetrainarchery.seg/prefab/ui_frm_archery.prefab";

        protected override void InitMediator() {
            base.InitMediator();
            var mediator = new UI_Frm_ArcheryMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
    }
}
