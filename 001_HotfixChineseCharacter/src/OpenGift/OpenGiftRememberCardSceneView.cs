/*
 * Scene view for the remember-card gift scene. Its constructor first resolves the scene's
 * controller objects by hierarchy path, then builds a scene mediator from this view and the given
 * scene and registers it through PureMVCUtil.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftRememberCardSceneView : OpenGiftBaseSceneView
    {
        public const string AB = "opengiftremembercard.seg/opengiftremembercard.unity";
        public GameObject CommonPartRef { get; private set; }
        public GameObject CardCtrl { get; private set; }
        public GameObject SpriteCtrl { get; private set; }
        public GameObject RockCtrl { get; private set; }
        public GameObject CameraPoint { get; private set; }
        
        /// <summary>
        /// InitFinder runs before InitMediator, so the object properties are already set when the
        /// mediator receives this view.
        /// </summary>
        public OpenGiftRememberCardSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new OpenGiftRememberCardSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();

            // This object sits deep under SpriteCtrl and is looked up by its full path from the
            // scene root, separately from SpriteCtrl itself.
            CommonPartRef = FindObject("SpriteCtrl/汉字@吞吞怪2.0_NOani_0/GiftBox_公共部分");
            SpriteCtrl = FindObject("SpriteCtrl");
            CardCtrl = FindObject("CardCtrl");
            RockCtrl = FindObject("RockCtrl");
            CameraPoint = FindObject("摄像机位置");
        }
    }
}
