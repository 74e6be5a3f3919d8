/*
 * Bridge-crossing frame view: its finder looks up the "Complete" child, and after the base setup
 * it creates and registers the bridge-crossing frame mediator.
 */
using ILRuntime.Redstone;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_BridgeCrossingView : UI_Frm_SpriteTrainBaseView
    {
        /// <summary>
        /// Prefab path for this frame.
        /// </summary>
        public const string AB = "spritetrainbridgecrossing.seg/prefab/ui_frm_bridgecrossing.prefab";
        public GameObject Complete_Object { get; private set; }
        
        protected override void InitMediator()
        {
            base.InitMediator();
            var mediator = new UI_Frm_BridgeCrossingMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Complete_Object = BaseView.FindObject("Complete", transform);
        }
    }
}
