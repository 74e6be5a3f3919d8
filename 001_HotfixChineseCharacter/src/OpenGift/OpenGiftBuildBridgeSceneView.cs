/*
 * Caches references to the bridge-building scene's objects, each found by a fixed hierarchy path,
 * and binds the scene to OpenGiftBuildBridgeSceneMediator. The constructor fills every property
 * before the mediator is created, so the mediator can read them as soon as it exists. Renaming or
 * moving an object in the scene means changing its path here.
 */
using ILRuntime.Redstone;
using UnityEngine;
// ------------------- 此脚本由工具自动生成，请勿手动修改 -------------------



// The warning CS0169 is harmless as it is used for Redstone serialization,
// which does not use reflection to access fields and therefore generates an erroneous warning.
#pragma warning disable CS0169,CS0414
namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftBuildBridgeSceneView : OpenGiftBaseSceneView
    {
        // AB路径
        public const string AB = "opengiftbuildbridge.seg/opengiftbuildbridge.unity";

        public GameObject ShadowRef { get; private set; } 

        public Camera ShadowRefCamera { get; private set; } 

        public GameObject CamPoints { get; private set; } 

        public GameObject GameManager { get; private set; } 

        public GameObject BridgeItemParentRefs { get; private set; } 

        public GameObject GiftCharacterRef { get; private set; } 

        public GameObject DuoBaoRef { get; private set; } 

        public GameObject Hammer { get; private set; } 

        public GameObject Hammer1 { get; private set; } 

        public GameObject Hammer2 { get; private set; } 

        public GameObject HammerAnimRef { get; private set; } 

        public GameObject HammerEFRef { get; private set; } 

    #region 构造函数

        /// <summary>
        /// InitFinder has to run before InitMediator; with the order reversed, the mediator would
        /// see null properties.
        /// </summary>
        public OpenGiftBuildBridgeSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        /// <summary>
        /// The mediator receives this view and the scene, and PureMVCUtil registers it.
        /// </summary>
        protected override void InitMediator(SScene scene) {
            var mediator = new OpenGiftBuildBridgeSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

    #endregion

    #region 属性查找器

        protected override void InitFinder()
        {
            // The base finder runs first so that references it sets up exist before this class
            // adds its own.
            base.InitFinder();
            ShadowRef = BaseView.FindObject("搭桥互动/汉字主版本-开礼物3-场景/[实时相机投影]/Shadow", null);
            // GetComponent is chained straight onto the lookup, so the shadow camera object has to
            // exist and carry a Camera.
            ShadowRefCamera = BaseView.FindObject("搭桥互动/汉字主版本-开礼物3-场景/[实时相机投影]/Shadow Camera", null).GetComponent<Camera>();
            CamPoints = BaseView.FindObject("搭桥互动/CamPoints", null);
            GameManager = BaseView.FindObject("搭桥互动/GameManager", null);
            BridgeItemParentRefs = BaseView.FindObject("搭桥互动/GameManager/桥部分", null);
            GiftCharacterRef = BaseView.FindObject("搭桥互动/GameManager/拟人礼物盒", null);
            DuoBaoRef = BaseView.FindObject("搭桥互动/GameManager/多宝", null);
            Hammer = BaseView.FindObject("搭桥互动/GameManager/锤子", null);
            Hammer1 = BaseView.FindObject("搭桥互动/GameManager/锤子 (1)", null);
            Hammer2 = BaseView.FindObject("搭桥互动/GameManager/锤子 (2)", null);
            // HammerEFRef's path runs through HammerAnimRef's path, so the effect sits under that
            // hammer's bone and follows it.
            HammerAnimRef = BaseView.FindObject("搭桥互动/GameManager/汉字@桥_锤子_NOani_0", null);
            HammerEFRef = BaseView.FindObject("搭桥互动/GameManager/汉字@桥_锤子_NOani_0/chuizi_bone_00/锤子击打特效", null);
        }

    #endregion
    }
}
