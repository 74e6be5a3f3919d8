/*
 * View for the square-jump gift-opening scene. The constructor first looks up four scene objects
 * by name or path, then creates the mediator and registers it through PureMVCUtil. That order
 * matters because the mediator reads these properties when it sets up the level.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftSquareJumpSceneView : OpenGiftBaseSceneView
    {
        #region 常量

        /// <summary>
        /// Asset path of the scene inside its bundle segment.
        /// </summary>
        public const string AB = "opengiftsquarejump.seg/opengiftsquarejump.unity";

        #endregion

        public GameObject CameraPoint {
            private set;
            get;
        }

        public GameObject Di_kuai_kong_zhi {
            private set;
            get;
        }

        public GameObject TipsBox {
            private set;
            get;
        }

        public GameObject CommonPartRef
        {
            private set;
            get;
        }
        
        public OpenGiftSquareJumpSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var sceneMediator = new OpenGiftSquareJumpSceneMediator(this,scene);
            PureMVCUtil.InitSceneMediator(this, sceneMediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
		    CameraPoint = FindObject("推近镜头点");
		    Di_kuai_kong_zhi = FindObject("[地块控制]");
		    TipsBox = FindObject("汉字提示框");
		    // The mediator moves this object's parent for 6 or 8 targets and searches its
		    // grandparent for the character.
		    CommonPartRef = FindObject("[角色]/汉字@吞吞怪2.0_NOani_0/GiftBox_公共部分");
        }
    }
}
