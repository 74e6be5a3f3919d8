/*
 * Binds the map scene to code: it resolves named scene objects into properties by hierarchy path,
 * then creates an OpenGiftMapSceneMediator and registers it for the scene. The constructor
 * resolves the objects before creating the mediator, so the mediator receives a view whose
 * references are already filled in.
 */
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// View层
    /// </summary>
    public partial class OpenGiftMapSceneView : OpenGiftBaseSceneView
    {
        public const string AB = "opengiftmap.seg/opengiftmap.unity";

        #region 生成的组件引用
        /// <summary>
        /// OpenGiftSceneCam/PropCamera/OperatingFloor
        /// </summary>
        public GameObject OperatingFloor { get; private set; }
        /// <summary>
        /// [角色]/汉字@吞吞怪2.0_NOani_0
        /// </summary>
        public GameObject Han_zi__tun_tun_guai_NOani_0 { get; private set; }
        public Animator Han_zi__tun_tun_guai_NOani_0_Animator { get; private set; }
        /// <summary>
        /// [角色]/汉字@吞吞怪2.0_NOani_0/GiftBox_公共部分
        /// </summary>
        public GameObject CommonPartRef { get; private set; }
        /// <summary>
        /// [角色]/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0
        /// </summary>
        public GameObject Han_zi__xin_duo_bao_NOani_0 { get; private set; }
        /// <summary>
        /// [角色]/汉字@新多宝_日常服_NOani_0
        /// </summary>
        public GameObject Han_zi__xin_duo_bao__ri_chang_fu_NOani_0 { get; private set; }
        /// <summary>
        /// 地图选择
        /// </summary>
        public GameObject Di_tu_xuan_ze { get; private set; }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="scene"></param>
        public OpenGiftMapSceneView(SScene scene)
        {
            // Must precede InitMediator, because the mediator is built from this fully resolved
            // view.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            base.InitMediator(scene);
            // The mediator receives both this view and the scene, and PureMVCUtil then registers
            // it.
            var mediator = new OpenGiftMapSceneMediator(this, scene);

            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each path must match the scene hierarchy name exactly, including the bracketed group
            // and the '@' character names.
            this.OperatingFloor = BaseView.FindObject("OpenGiftSceneCam/PropCamera/OperatingFloor");
            this.Han_zi__tun_tun_guai_NOani_0 = BaseView.FindObject("[角色]/汉字@吞吞怪2.0_NOani_0");
            // Takes the Animator from the character root found on the previous line, so that
            // lookup must succeed first.
            this.Han_zi__tun_tun_guai_NOani_0_Animator = this.Han_zi__tun_tun_guai_NOani_0.GetComponent<Animator>();
            // The shared gift-box part is nested under that same character.
            this.CommonPartRef = BaseView.FindObject("[角色]/汉字@吞吞怪2.0_NOani_0/GiftBox_公共部分");
            this.Han_zi__xin_duo_bao_NOani_0 = BaseView.FindObject("[角色]/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0");
            // The outfit root, which is the parent of the object resolved on the line above.
            this.Han_zi__xin_duo_bao__ri_chang_fu_NOani_0 = BaseView.FindObject("[角色]/汉字@新多宝_日常服_NOani_0");
            this.Di_tu_xuan_ze = BaseView.FindObject("地图选择");
        }
    }
}
