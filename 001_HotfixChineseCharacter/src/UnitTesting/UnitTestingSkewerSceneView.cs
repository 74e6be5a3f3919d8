/*
 * A scene view that, when constructed, resolves named objects in the test scene by hierarchy path
 * into read-only properties and then creates and registers its mediator. InitFinder runs before
 * InitMediator, so every property is already set when the mediator receives this view.
 */
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 单元测试-烤串场景 View
    /// </summary>
    public class UnitTestingSkewerSceneView : UnitTestingBaseView
    {

        #region 成员属性


        //  PropCamera 
        public GameObject PropCamera { get; private set; }

        //  场景 
        public GameObject Chang_jing { get; private set; }

        //  烤炉热气效果 
        public GameObject Kao_lu_re_qi_xiao_guo { get; private set; }

        //  烤串 
        public GameObject Kao_chuan { get; private set; }

        //  烤盘 
        public GameObject Kao_pan { get; private set; }

        //  正面 
        public GameObject Zheng_mian { get; private set; }

        //  背面 
        public GameObject Bei_mian { get; private set; }

        //  投影相机 
        public GameObject Tou_ying_xiang_ji { get; private set; }

        //  汉字@新多宝_日常服_NOani_0 
        public GameObject Duo_bao_NOani_0 { get; private set; }

        //  舌头 
        public GameObject SheTou { get; private set; }

        //  多宝口气效果 
        public GameObject Duo_bao_kou_qi_xiao_guo { get; private set; }

        //  多宝口气效果 (1) 
        public GameObject Duo_bao_kou_qi_xiao_guo_01 { get; private set; }

        #endregion

        #region 成员变量

        /// <summary>
        /// 场景模型assetbundle名字
        /// </summary>
        public const string AB = "unittestingskewer.seg/unittestingskewer.unity";

        #endregion

        #region 函数

        public UnitTestingSkewerSceneView(SScene scene)
        {
            // 初始化系统节点
            InitFinder();

            // 初始化中介
            InitMediator(scene);
        }

        /// <summary>
        /// Builds the scene mediator around this view and the scene, then passes both to
        /// PureMVCUtil.InitSceneMediator.
        /// </summary>
        protected override void InitMediator(SScene scene)
        {
            UnitTestingSkewerSceneMediator mediator = new UnitTestingSkewerSceneMediator(this, scene);

            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The base lookups run before the scene-specific ones below.
            base.InitFinder();
            // Each path is matched against the scene hierarchy by node name, so renaming or moving
            // a node in the scene breaks the matching lookup.
            PropCamera = FindObject("MainCamera/PropCamera");
            Chang_jing = FindObject("场景");
            Kao_lu_re_qi_xiao_guo = FindObject("场景/烤炉热气效果");
            Kao_chuan = FindObject("烤串");
            Kao_pan = FindObject("烤盘");
            Zheng_mian = FindObject("烤盘/汉字主版本-测试-烤串场景-烤盘/正面");
            Bei_mian = FindObject("烤盘/汉字主版本-测试-烤串场景-烤盘/背面");
            Tou_ying_xiang_ji = FindObject("烤盘/投影相机");
            Duo_bao_NOani_0 = FindObject("角色/汉字@新多宝_日常服_NOani_0");
            // The tongue and the first mouth effect sit under the character's jaw bone chain, so
            // they follow that bone's transform as a child would.
            SheTou = FindObject("角色/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head/Head_Down/Jaw_pt/SheTou_01");
            Duo_bao_kou_qi_xiao_guo = FindObject("角色/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head/Head_Down/Jaw_pt/SheTou_01/SheTou_02/SheTou_04/SheTou_03/多宝口气效果");
            // The second mouth effect hangs directly under the character root rather than under
            // the jaw.
            Duo_bao_kou_qi_xiao_guo_01 = FindObject("角色/汉字@新多宝_日常服_NOani_0/多宝口气效果_01");
        }
        #endregion
    }
}
