/*
 * Finds the scene objects the shooting round needs and creates and registers its mediator. The
 * constructor runs InitFinder before InitMediator, so every property is already found when the
 * mediator is built. The mediator uses Cistern as the water raised per right answer, Ground in the
 * finish animation, and CommonPartRef as the parent for the gift box widget.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftShootingPoloSceneView : OpenGiftBaseSceneView
    {
        public GameObject CommonPartRef { get; private set; }
        public GameObject Cistern { get; private set; }
        
        public GameObject SlingshotCtrl { get; private set; }
        
        public GameObject PoloCtrl { get; private set; }
        
        public GameObject SpiritCtrl { get; private set; }
        
        public GameObject Ground { get; private set; }
        
        public OpenGiftShootingPoloSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var med = new OpenGiftShootingPoloSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, med);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SlingshotCtrl  = FindObject("SlingshotCtrl");
            PoloCtrl = FindObject("PoloCtrl");
            SpiritCtrl = FindObject("SpiritCtrl");
            
            // The gift box part sits under SpiritCtrl, and the water and ground lie under the
            // scene root; these paths must match the scene hierarchy.
            CommonPartRef         = FindObject("SpiritCtrl/汉字@吞吞怪2.0_NOani_0/GiftBox_公共部分");
            Cistern   = FindObject("汉字主版本-开礼物5-场景/汉字主版本-开礼物5_场景_水");
            Ground    = FindObject("汉字主版本-开礼物5-场景/汉字主版本-开礼物5_场景_地面");
        }
    }
}
