/*
 * Builds the scene view for the card-splicing game. The constructor first resolves a fixed set of
 * scene objects by hierarchy path into read-only properties, then builds an
 * OpenGiftSpliceCardSceneMediator with this view and the scene and registers it through
 * PureMVCUtil. Nearly every lookup is rooted at SpliceCardGameManager, and a few later lookups
 * depend on objects found just before them. The mediator gets this view, so the properties are
 * filled before it is built.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;

    /// <summary>
    /// 自动生成的UI窗口类：拼字卡玩法
    /// </summary>
    public class OpenGiftSpliceCardSceneView : OpenGiftBaseSceneView
    {
        public const string AB = "opengiftsplicecard.seg/opengiftsplicecard.unity";

        /// <summary>
        /// SpliceCardGameManager
        /// </summary> 
        public GameObject SpliceCardGameManager { get; private set; }

        /// <summary>
        /// 地面盒子
        /// </summary> 
        public GameObject RiseGround { get; private set; }

        /// <summary>
        /// 宝箱里的字
        /// </summary> 
        public GameObject CharacterObj { get; private set; }

        /// <summary>
        /// 放置阴影框的父对象
        /// </summary> 
        public GameObject ShadowBoxParent { get; private set; }

        /// <summary>
        /// tmpVec
        /// </summary> 
        public GameObject TempVec { get; private set; }

        /// <summary>
        /// tmpLastPos
        /// </summary> 
        public GameObject TempLastPos { get; private set; }

        /// <summary>
        /// 相机的终点
        /// </summary> 
        public Transform EndPos { get; private set; }

        /// <summary>
        /// 相机的起点
        /// </summary> 
        public Transform FirstPos { get; private set; }

        /// <summary>
        /// 相机看嘀嗒
        /// </summary> 
        public Transform ThingShowCamPos { get; private set; }

        /// <summary>
        /// 嘀嗒路径
        /// </summary> 
        public GameObject DidaPathTrans { get; private set; }

        /// <summary>
        /// 嘀嗒
        /// </summary> 
        public GameObject Dida { get; private set; }

        /// <summary>
        /// 拼字卡的模板
        /// </summary> 
        public GameObject CardFrame { get; private set; }

        /// <summary>
        /// 半个拼字卡池子
        /// </summary> 
        public GameObject HalfCardPool { get; private set; }

        /// <summary>
        /// 实时相机投影
        /// </summary> 
        public GameObject Shadow { get; private set; }

        /// <summary>
        /// Shadow Camera
        /// </summary> 
        public Camera ShadowCamera { get; private set; }

        /// <summary>
        /// 汉字@泡泡机_NOani (1)
        /// </summary> 
        public GameObject Duck1 { get; private set; }

        /// <summary>
        /// 汉字@泡泡机_NOani
        /// </summary> 
        public GameObject Duck2 { get; private set; }

        /// <summary>
        /// dragPlane (1)
        /// </summary> 
        public GameObject DragPlane { get; private set; }

        /// <summary>
        /// dragPlane Col
        /// </summary> 
        public Collider DragPlane_Col { get; private set; }

        public OpenGiftSpliceCardSceneView(SScene scene)
        {
            // InitFinder must run before InitMediator so the mediator is built against a view
            // whose properties are already set.
            InitFinder();
            InitMediator(scene);
        }

        /// <summary>
        /// Pairs this view with a new mediator for the given scene and hands both to PureMVCUtil
        /// for registration.
        /// </summary>
        protected override void InitMediator(SScene scene)
        {
            var med = new OpenGiftSpliceCardSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, med);
        }

        protected override void InitFinder()
        {
            // The base lookups run first, so anything the base class resolves is available before
            // this class's own paths are searched.
            base.InitFinder();
            // These calls to FindObject pass only a path, unlike the window view that passes its
            // own transform, and every path below starts from this root object.
            SpliceCardGameManager = BaseView.FindObject("SpliceCardGameManager");
            TempLastPos = BaseView.FindObject("SpliceCardGameManager/_tempLastPos");
            TempVec = BaseView.FindObject("SpliceCardGameManager/TempVec");
            Shadow = BaseView.FindObject("SpliceCardGameManager/[实时相机投影]");
            // The camera is read from a child of the Shadow object found on the line before, so
            // both paths must stay in step if the hierarchy changes.
            ShadowCamera = BaseView.FindObject("SpliceCardGameManager/[实时相机投影]/Shadow/Shadow Camera").GetComponent<Camera>();
            // The three camera marker transforms are kept as Transform rather than GameObject, so
            // callers can read their position and rotation directly.
            EndPos = BaseView.FindObject("SpliceCardGameManager/拼字卡/相机终点").transform;
            FirstPos = BaseView.FindObject("SpliceCardGameManager/拼字卡/相机起点").transform;
            ThingShowCamPos = BaseView.FindObject("SpliceCardGameManager/拼字卡/相机终点 (1)").transform;
            DidaPathTrans = BaseView.FindObject("SpliceCardGameManager/拼字卡/嘀嗒路径");
            Dida = BaseView.FindObject("SpliceCardGameManager/拼字卡/嘀嗒");
            CardFrame = BaseView.FindObject("SpliceCardGameManager/拼字卡/拼图框");
            HalfCardPool = BaseView.FindObject("SpliceCardGameManager/拼字卡/池子/pool");
            RiseGround = BaseView.FindObject("SpliceCardGameManager/开礼物1-室内舞台盖子");
            // CharacterObj and ShadowBoxParent sit under the RiseGround object's path, so they are
            // descendants of it in the hierarchy.
            CharacterObj = BaseView.FindObject("SpliceCardGameManager/开礼物1-室内舞台盖子/礼物盒/汉字@吞吞怪2.0_NOani_0");
            ShadowBoxParent = BaseView.FindObject("SpliceCardGameManager/开礼物1-室内舞台盖子/礼物盒/相机Trans");
            Duck1 = BaseView.FindObject("SpliceCardGameManager/汉字@泡泡机_NOani_0");
            Duck2 = BaseView.FindObject("SpliceCardGameManager/汉字@泡泡机_NOani_0 (1)");
            DragPlane = BaseView.FindObject("SpliceCardGameManager/dragPlane (1)");
            // The collider comes from the DragPlane object resolved on the line before, so this
            // line must stay after that lookup.
            DragPlane_Col = DragPlane.GetComponent<Collider>();
        }
    }
}
