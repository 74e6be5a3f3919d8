using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    /// <summary>
    /// Item widget for this interaction; finishAction is invoked once, one second after the last
    /// caterpillar is fed, just as the butterfly sequence begins.
    /// </summary>
    public class Interaction_0x7247_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// 游戏是否完成
        /// </summary>
        public Action finishAction;
        /// <summary>
        /// All nine leaf widgets in a fixed order; index 0 gets special handling when leaves are
        /// dealt, and indices 6 to 8 form the "big" group.
        /// </summary>
        public PieceLeafItem[] leafItems;
        /// <summary>
        /// The three caterpillar widgets; index 0 is the guide caterpillar, and index 1 flies off
        /// first in the butterfly sequence.
        /// </summary>
        public PieceCaterpillarItem[] caterpillarItems;
        /// <summary>
        /// Six textures indexed by GetMaterialTex; the order here sets which leaf type produces
        /// which texture.
        /// </summary>
        public Texture[] caterpillerTexs;
        public Material cocoonMat;
        /// <summary>
        /// Node handles filled by InitFinder from fixed hierarchy paths under this widget's
        /// transform; the three caterpillar groups share one sub-structure, which is why the _Clone
        /// and _Clone_Clone sets mirror the first.
        /// </summary>
        public GameObject PieCaterpillarItems0 {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims0 {
            get;
            private set;
        }
        public GameObject PieAllEatPos0 {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims1 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender0 {
            get;
            private set;
        }
        public GameObject PieAllEatPos1 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender1 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender2 {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims2 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender3 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender4 {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender5 {
            get;
            private set;
        }
        public GameObject PieAllEatPos2 {
            get;
            private set;
        }
        public GameObject PieCaterpillarItems1 {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims0_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos0_Clone {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims1_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender0_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos1_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender1_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender2_Clone {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims2_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender3_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender4_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender5_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos2_Clone {
            get;
            private set;
        }
        public GameObject PieCaterpillarItems2 {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims0_Clone_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos0_Clone_Clone {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims1_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender0_Clone_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos1_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender1_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender2_Clone_Clone {
            get;
            private set;
        }
        public GameObject PieCaterpillarAnims2_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender3_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender4_Clone_Clone {
            get;
            private set;
        }
        public GameObject PiecaterpillarRender5_Clone_Clone {
            get;
            private set;
        }
        public GameObject PieAllEatPos2_Clone_Clone {
            get;
            private set;
        }
        public GameObject CameraPoint {
            get;
            private set;
        }
        public GameObject CameraPosTF {
            get;
            private set;
        }
        public GameObject PieLeafItems6 {
            get;
            private set;
        }
        public GameObject PieLeafItems7 {
            get;
            private set;
        }
        public GameObject PieLeafItems1 {
            get;
            private set;
        }
        public GameObject PieLeafItems0 {
            get;
            private set;
        }
        public GameObject PieLeafItems2 {
            get;
            private set;
        }
        public GameObject PieLeafItems8 {
            get;
            private set;
        }
        public GameObject PieLeafItems3 {
            get;
            private set;
        }
        public GameObject PieLeafItems4 {
            get;
            private set;
        }
        public GameObject PieLeafItems5 {
            get;
            private set;
        }
        /// <summary>
        /// Set only once StartGame's think-box callback has enabled dragging; IsCanDrag also
        /// requires that no leaf is being held.
        /// </summary>
        public bool isCanDragLeaf;
        public PieceLeafItem curDragLeafItem;
        /// <summary>
        /// Leaves not yet eaten; a leaf is removed from here as it flies to a caterpillar, and the
        /// count drives PlayPieceSound and the TV button set.
        /// </summary>
        public List<PieceLeafItem> curLeafItems = new List<PieceLeafItem>();
        /// <summary>
        /// Source for ShakeFruitTip; nothing happens if this list is empty.
        /// </summary>
        public List<PieceLeafItem> curWantLeafItem = new List<PieceLeafItem>();
        /// <summary>
        /// Set in Init and again in StartGame to caterpillarItems[0]; the drag-gesture tip always
        /// points from its first wanted leaf to it.
        /// </summary>
        public PieceCaterpillarItem guideCaterpillar;
        /// <summary>
        /// Flips to true on the first successful eat and never back; it decides which of the two
        /// tip schedules CancleAllTip and InvokeAllTip act on.
        /// </summary>
        public bool isGuideOver;
        /// <summary>
        /// One-shot flag: only the first ShowNextThinkLeaf call takes the immediate-show path.
        /// </summary>
        private bool _isOverGuide;
        /// <summary>
        /// One-shot flag so ShowOtherThinkBox opens the other caterpillars' boxes a single time.
        /// </summary>
        private bool _isOverGuideShow;
        /// <summary>
        /// Stops JudgeGameOverMethod from starting the ending twice if it is called again after
        /// everything is fed.
        /// </summary>
        private bool _isGameOver;
        /// <summary>
        /// Blocks the wrong-caterpillar voice from replaying until the previous clip has finished.
        /// </summary>
        private bool _isPlayNotOne;
        /// <summary>
        /// Scene camera, used for drag setup, drop raycasts and converting gesture-tip positions.
        /// </summary>
        private Camera _cam;
        private string _word;
        /// <summary>
        /// Cached once in InitGame; it gates all remote-control binding and skips the on-screen
        /// gesture tip.
        /// </summary>
        private bool _isTV;
        /// <summary>
        /// True between BindTVButton and UnbindTVButton, so unbinding happens only if something was
        /// bound.
        /// </summary>
        private bool _isBindTVButton;
        /// <summary>
        /// Handles of the repeating post-guide tip; they are cancelled through CancelTip before
        /// they are replaced.
        /// </summary>
        private List<ITimeHandler> _playputTipHandlers = new List<ITimeHandler>();
        /// <summary>
        /// Handles of the repeating drag-gesture voice tip; they are cancelled through
        /// CancleDragTip before they are replaced.
        /// </summary>
        private List<ITimeHandler> _playTipHandlers = new List<ITimeHandler>();
        /// <summary>
        /// Caterpillar index (0 to 2) mapped to the leaves dealt to it by SetCaterpillarWantLeaf.
        /// </summary>
        private Dictionary<int, List<PieceLeafItem>> _wantLeafListDic = new Dictionary<int, List<PieceLeafItem>>();
        /// <summary>
        /// Shared by PlayTipSound and PlayPutTipSound so the tip voice never overlaps itself; it is
        /// cleared after the clip's length.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Prefab asset path for this widget.
        /// </summary>
        public const string AB = "Assets/Art/Chinese/0x7247/Widget/Interaction_0x7247_Widget.prefab";
        protected Interaction_0x7247_Widget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Resolves every node by path relative to this widget's transform; it must run before
        /// Init, which reads the caterpillar group roots and the leaf nodes.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // First caterpillar group: its root, then three stage subtrees, each holding a render
            // node and a deep eat-position node.
            PieCaterpillarItems0 = BaseView.FindObject("PageItems/毛毛虫",transform);
            PieCaterpillarAnims0 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@初级毛毛虫_NOani_0",transform);
            PieAllEatPos0 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@初级毛毛虫_NOani_0/35课-毛毛虫-幼虫_1/35课-毛毛虫-幼虫_2/35课-毛毛虫-幼虫_3/Point001/35课-毛毛虫-幼虫_29/35课-毛毛虫-幼虫_4/35课-毛毛虫-幼虫_5/35课-毛毛虫-幼虫_30",transform);
            PieCaterpillarAnims1 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@二级毛毛虫_NOani_0",transform);
            PiecaterpillarRender0 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级",transform);
            PieAllEatPos1 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级/35课-毛毛虫-二级_1/35课-毛毛虫-二级_2/35课-毛毛虫-二级_3/35课-毛毛虫-二级_4/35课-毛毛虫-二级_5/35课-毛毛虫-二级_6/35课-毛毛虫-二级_7/35课-毛毛虫-二级_25",transform);
            PiecaterpillarRender1 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-右眼",transform);
            PiecaterpillarRender2 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-左眼",transform);
            PieCaterpillarAnims2 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@三级毛毛虫_NOani_0",transform);
            PiecaterpillarRender3 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级",transform);
            PiecaterpillarRender4 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-右眼",transform);
            PiecaterpillarRender5 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-左眼",transform);
            PieAllEatPos2 = BaseView.FindObject("PageItems/毛毛虫/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级_1/35课-毛毛虫-三级_2/35课-毛毛虫-三级_3/35课-毛毛虫-三级_4/35课-毛毛虫-三级_5/35课-毛毛虫-三级_6/35课-毛毛虫-三级_28",transform);
            // Second caterpillar group, with the same relative paths under a different root.
            PieCaterpillarItems1 = BaseView.FindObject("PageItems/毛毛虫 (1)",transform);
            PieCaterpillarAnims0_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@初级毛毛虫_NOani_0",transform);
            PieAllEatPos0_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@初级毛毛虫_NOani_0/35课-毛毛虫-幼虫_1/35课-毛毛虫-幼虫_2/35课-毛毛虫-幼虫_3/Point001/35课-毛毛虫-幼虫_29/35课-毛毛虫-幼虫_4/35课-毛毛虫-幼虫_5/35课-毛毛虫-幼虫_30",transform);
            PieCaterpillarAnims1_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@二级毛毛虫_NOani_0",transform);
            PiecaterpillarRender0_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级",transform);
            PieAllEatPos1_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级/35课-毛毛虫-二级_1/35课-毛毛虫-二级_2/35课-毛毛虫-二级_3/35课-毛毛虫-二级_4/35课-毛毛虫-二级_5/35课-毛毛虫-二级_6/35课-毛毛虫-二级_7/35课-毛毛虫-二级_25",transform);
            PiecaterpillarRender1_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-右眼",transform);
            PiecaterpillarRender2_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-左眼",transform);
            PieCaterpillarAnims2_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@三级毛毛虫_NOani_0",transform);
            PiecaterpillarRender3_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级",transform);
            PiecaterpillarRender4_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-右眼",transform);
            PiecaterpillarRender5_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-左眼",transform);
            PieAllEatPos2_Clone = BaseView.FindObject("PageItems/毛毛虫 (1)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级_1/35课-毛毛虫-三级_2/35课-毛毛虫-三级_3/35课-毛毛虫-三级_4/35课-毛毛虫-三级_5/35课-毛毛虫-三级_6/35课-毛毛虫-三级_28",transform);
            // Third caterpillar group, again with identical relative paths.
            PieCaterpillarItems2 = BaseView.FindObject("PageItems/毛毛虫 (2)",transform);
            PieCaterpillarAnims0_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@初级毛毛虫_NOani_0",transform);
            PieAllEatPos0_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@初级毛毛虫_NOani_0/35课-毛毛虫-幼虫_1/35课-毛毛虫-幼虫_2/35课-毛毛虫-幼虫_3/Point001/35课-毛毛虫-幼虫_29/35课-毛毛虫-幼虫_4/35课-毛毛虫-幼虫_5/35课-毛毛虫-幼虫_30",transform);
            PieCaterpillarAnims1_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@二级毛毛虫_NOani_0",transform);
            PiecaterpillarRender0_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级",transform);
            PieAllEatPos1_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级/35课-毛毛虫-二级_1/35课-毛毛虫-二级_2/35课-毛毛虫-二级_3/35课-毛毛虫-二级_4/35课-毛毛虫-二级_5/35课-毛毛虫-二级_6/35课-毛毛虫-二级_7/35课-毛毛虫-二级_25",transform);
            PiecaterpillarRender1_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-右眼",transform);
            PiecaterpillarRender2_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-左眼",transform);
            PieCaterpillarAnims2_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@三级毛毛虫_NOani_0",transform);
            PiecaterpillarRender3_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级",transform);
            PiecaterpillarRender4_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-右眼",transform);
            PiecaterpillarRender5_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-左眼",transform);
            PieAllEatPos2_Clone_Clone = BaseView.FindObject("PageItems/毛毛虫 (2)/汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级_1/35课-毛毛虫-三级_2/35课-毛毛虫-三级_3/35课-毛毛虫-三级_4/35课-毛毛虫-三级_5/35课-毛毛虫-三级_6/35课-毛毛虫-三级_28",transform);
            CameraPoint = BaseView.FindObject("CameraPoint",transform);
            // CameraPosTF is where InitGame and StartGame move the scene camera.
            CameraPosTF = BaseView.FindObject("片_小游戏/CameraPos",transform);
            // The nine leaf nodes; their PieLeafItems numbering differs from the scene order, and
            // Init uses the numbering to build leafItems.
            PieLeafItems6 = BaseView.FindObject("片_小游戏/叶子们/蓝色叶子1",transform);
            PieLeafItems7 = BaseView.FindObject("片_小游戏/叶子们/黄色叶子2",transform);
            PieLeafItems1 = BaseView.FindObject("片_小游戏/叶子们/绿色叶子3",transform);
            PieLeafItems0 = BaseView.FindObject("片_小游戏/叶子们/深绿叶子4",transform);
            PieLeafItems2 = BaseView.FindObject("片_小游戏/叶子们/橙黄叶子5",transform);
            PieLeafItems8 = BaseView.FindObject("片_小游戏/叶子们/翠绿叶子6",transform);
            PieLeafItems3 = BaseView.FindObject("片_小游戏/叶子们/黄绿叶子7",transform);
            PieLeafItems4 = BaseView.FindObject("片_小游戏/叶子们/枫叶8",transform);
            PieLeafItems5 = BaseView.FindObject("片_小游戏/叶子们/蓝绿叶子9",transform);
        }
        /// <summary>
        /// Builds the item widgets and assets; it runs after Initialize() so the InitFinder handles
        /// exist.
        /// </summary>
        protected void Init(string word)
        {
            Initialize();
            _word = word;
            // Scene camera from the proxy; later raycasts and screen conversions depend on it.
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>().SceneCamera;
            // Array position matters: deep green at index 0 always goes to the guide caterpillar,
            // and the last three (blue, yellow, emerald) are the group dealt one per caterpillar.
            leafItems = new PieceLeafItem[]
            {
                AddWidget<PieceLeafItem>(PieLeafItems0.transform).SetData(this, PianLeafType.深绿色叶子),
                AddWidget<PieceLeafItem>(PieLeafItems1.transform).SetData(this, PianLeafType.绿色叶子),
                AddWidget<PieceLeafItem>(PieLeafItems2.transform).SetData(this, PianLeafType.橙黄色叶子),
                AddWidget<PieceLeafItem>(PieLeafItems3.transform).SetData(this, PianLeafType.黄绿色叶子),
                 AddWidget<PieceLeafItem>(PieLeafItems4.transform).SetData(this, PianLeafType.枫叶),
                AddWidget<PieceLeafItem>(PieLeafItems5.transform).SetData(this, PianLeafType.蓝绿叶子),
                AddWidget<PieceLeafItem>(PieLeafItems6.transform).SetData(this, PianLeafType.蓝色叶子),
                AddWidget<PieceLeafItem>(PieLeafItems7.transform).SetData(this, PianLeafType.黄色叶子),
                AddWidget<PieceLeafItem>(PieLeafItems8.transform).SetData(this, PianLeafType.翠绿色叶子),
            };
            // Caterpillars get ids 1 to 3 and the lesson word; the first one is also stored as
            // guideCaterpillar in the same expression.
            caterpillarItems = new PieceCaterpillarItem[]
            {
                guideCaterpillar = AddWidget<PieceCaterpillarItem>(PieCaterpillarItems0.transform).SetData(this, 1, word),
                AddWidget<PieceCaterpillarItem>(PieCaterpillarItems1.transform).SetData(this, 2, word),
                AddWidget<PieceCaterpillarItem>(PieCaterpillarItems2.transform).SetData(this, 3, word),
            };
            // Loaded synchronously through .Result, so Init blocks until every texture is ready.
            caterpillerTexs = new Texture[]
            {
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫02.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫06.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫05.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫01.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫04.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫03.jpg").Result,
            };
            cocoonMat = AppCore.Res.Load<Material>("z_0x7247.seg/materials/奇妙汉字-道具-蛛丝和蛛丝球.mat").Result;
        }
        /// <summary>
        /// Entry point: Init runs first, the camera moves over 0.5 s, and only after that delay
        /// does the leaf setup coroutine start.
        /// </summary>
        public void InitGame(string word)
        {
            _isTV = ChineseCharacterUtility.IsTV();
            Init(word);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF.transform, 0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, InitLeafs());
            }, 0.5f);
        }
        /// <summary>
        /// Registers each leaf 0.05 s apart, waits one more second, then deals want lists;
        /// InitCaterpillar reads _wantLeafListDic for every caterpillar index, so dealing must have
        /// filled all three keys.
        /// </summary>
        private IEnumerator InitLeafs()
        {
            for (int i = 0; i < leafItems.Length; i++)
            {
                curLeafItems.Add(leafItems[i]);
                leafItems[i].InitDragParamer(_cam);
                yield return Coro.Wait(0.05f);
            }
            yield return Coro.Wait(1f);
            SetCaterpillarWantLeaf();
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                caterpillarItems[i].InitCaterpillar(_wantLeafListDic[i]);
            }
        }
        /// <summary>
        /// Must follow InitLeafs; drag stays disabled until the guide caterpillar's think box
        /// finishes, and only then are the gesture tip, leaf dragging and TV buttons enabled.
        /// </summary>
        public void StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF.transform, 0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                guideCaterpillar = caterpillarItems[0];
                guideCaterpillar.ShowThinkBox(() =>
                {
                    InvokeDragTip();
                    for (int i = 0; i < curLeafItems.Count; i++)
                    {
                        // Only leaves still in curLeafItems are enabled; eaten leaves keep
                        // dragging off.
                        curLeafItems[i].dragGesture.enabled = true;
                    }
                    isCanDragLeaf = true;
                    BindTVButton();
                });
            }, 0.5f);
        }

        /// <summary>
        /// Allows a new drag only while dragging is enabled and no leaf is currently held.
        /// </summary>
        public bool IsCanDrag()
        {
            return isCanDragLeaf && curDragLeafItem == null;
        }
        /// <summary>
        /// Splits leafItems[1..5] into a normal pool of five and leafItems[6..8] into a big pool of
        /// three, passes both pools to OutOfOrder, then puts leafItems[0] at the front of the
        /// normal pool so the guide caterpillar's first wanted leaf is always deep green.
        /// </summary>
        private void SetCaterpillarWantLeaf()
        {
            List<PieceLeafItem> norLeafItems = new List<PieceLeafItem>();
            List<PieceLeafItem> bigLeafItems = new List<PieceLeafItem>();
            for (int i = 1; i < leafItems.Length; i++)
            {
                if (i < 6)
                {
                    norLeafItems.Add(leafItems[i]);
                }
                else
                {
                    bigLeafItems.Add(leafItems[i]);
                }
            }
            ChineseCharacterUtility.OutOfOrder(norLeafItems);
            ChineseCharacterUtility.OutOfOrder(bigLeafItems);
            norLeafItems.Insert(0, leafItems[0]);
            // Each caterpillar takes two normal leaves and one big one: five plus the inserted one
            // make six normal, so 3 × (2 + 1) = 9 leaves are used exactly.
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                var curList = SetLeafList(norLeafItems, bigLeafItems);
                // Expected size is curLeafItems.Count / caterpillar count, 9 / 3 = 3; a shorter
                // list stops dealing, so later indices get no entry.
                if (curList == null || curList.Count < curLeafItems.Count / caterpillarItems.Length)
                {
                    return;
                }
                _wantLeafListDic.Add(i, curList);
            }
        }
        /// <summary>
        /// Removes from the front of the shared pools, so successive calls deal different leaves;
        /// an empty pool only shortens the returned list.
        /// </summary>
        private List<PieceLeafItem> SetLeafList(List<PieceLeafItem> norLeafItems, List<PieceLeafItem> bigLeafItems)
        {
            List<PieceLeafItem> curList = new List<PieceLeafItem>();
            for (int i = 0; i < 2; i++)
            {
                if (norLeafItems.Count > 0)
                {
                    curList.Add(norLeafItems[0]);
                    norLeafItems.RemoveAt(0);
                }
            }
            if (bigLeafItems.Count > 0)
            {
                curList.Add(bigLeafItems[0]);
                bigLeafItems.RemoveAt(0);
            }
            return curList;
        }
        /// <summary>
        /// Called when a leaf is picked up: it clears pending tips, records the held leaf and
        /// pulses the think box of the first caterpillar that wants this leaf type.
        /// </summary>
        public void ClickLeafMethod(PieceLeafItem leafItem)
        {
            CancleAllTip();
            curDragLeafItem = leafItem;
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                if (caterpillarItems[i].wantLeafType == leafItem.pianLeafType)
                {
                    caterpillarItems[i].thinkBoxItem.ShowThinkBoxScale();
                    return;
                }
            }
        }
        /// <summary>
        /// Stops the think-box pulse on every caterpillar, whichever one was pulsing.
        /// </summary>
        public void UpLeafMethod()
        {
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                caterpillarItems[i].thinkBoxItem.StopThinkBoxScale();
            }
        }
        /// <summary>
        /// Drop test: casts through the screen point and accepts a hit only if its collider name
        /// contains "毛毛虫" and its transform's direct parent is a caterpillar root. Returns true if
        /// any matching caterpillar wants this leaf type.
        /// </summary>
        public bool IsRayClickPos(Vector3 pos, PieceLeafItem leafItem)
        {
            bool flag = false;
            var hits = Physics.RaycastAll(_cam.ScreenPointToRay(pos));
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.name.Contains("毛毛虫"))
                {
                    PieceCaterpillarItem curCaterpillar = null;
                    for (int k = 0; k < caterpillarItems.Length; k++)
                    {
                        if (hits[i].transform.parent == caterpillarItems[k].transform)
                        {
                            curCaterpillar = caterpillarItems[k];
                            break;
                        }
                    }
                    if (curCaterpillar != null)
                    {
                        // The steps run in this order for a reason: TV buttons are unbound while
                        // the leaf is still in curLeafItems, so its button is removed too, and
                        // ClickTipTV then rebinds only the leaves that remain.
                        if (curCaterpillar.wantLeafType == leafItem.pianLeafType)
                        {
                            flag = true;
                            leafItem.dragGesture.enabled = false;
                            UnbindTVButton();
                            curLeafItems.Remove(leafItem);
                            leafItem.FlyToMouse(curCaterpillar.EatPos);
                            UpLeafMethod();
                            if (!isGuideOver)
                            {
                                isGuideOver = true;
                            }
                            curCaterpillar.EatChange(GetMaterialTex(leafItem.pianLeafType));
                            ClickTipTV();
                        }
                        else
                        {
                            // A wrong caterpillar plays the rejection voice once; further wrong
                            // hits, even in the same raycast, are skipped until the clip length
                            // has passed.
                            if (_isPlayNotOne)
                            {
                                continue;
                            }
                            _isPlayNotOne = true;
                            var time = Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian012.ogg").Length;
                            ChineseCharacterUtility.Invoke(RefSObject, () =>
                            {
                                _isPlayNotOne = false;
                            }, time);
                        }
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Same eat sequence as a successful drop in IsRayClickPos, but without a raycast; it also
        /// clears pending tips first.
        /// </summary>
        public void AutoMoveToCaterpillar(PieceLeafItem leafItem, PieceCaterpillarItem caterPillar)
        {
            CancleAllTip();
            leafItem.dragGesture.enabled = false;
            UnbindTVButton();
            curLeafItems.Remove(leafItem);
            leafItem.FlyToMouse(caterPillar.EatPos);
            UpLeafMethod();
            if (!isGuideOver)
            {
                isGuideOver = true;
            }
            caterPillar.EatChange(GetMaterialTex(leafItem.pianLeafType));
            ClickTipTV();
        }
        /// <summary>
        /// Returns the first caterpillar whose wanted type matches the leaf, or null if none wants
        /// it.
        /// </summary>
        public PieceCaterpillarItem GetEatCaterpillarItem(PieceLeafItem leafItem)
        {
            PieceCaterpillarItem caterPillar = null;
            for (int k = 0; k < caterpillarItems.Length; k++)
            {
                if (caterpillarItems[k].wantLeafType == leafItem.pianLeafType)
                {
                    caterPillar = caterpillarItems[k];
                    break;
                }
            }
            return caterPillar;
        }
        /// <summary>
        /// TV only: rebinds buttons, then takes the first caterpillar that still wants something
        /// and focuses the first remaining leaf of that type. If that caterpillar's leaf is not
        /// found, the cursor is hidden and no other caterpillar is tried.
        /// </summary>
        public void ClickTipTV()
        {
            if (_isTV)
            {
                BindTVButton();
                PieceLeafItem curLeaf = null;
                for (int i = 0; i < caterpillarItems.Length; i++)
                {
                    if (caterpillarItems[i].wantLeafType != PianLeafType.None)
                    {
                        for (int j = 0; j < curLeafItems.Count; j++)
                        {
                            if (caterpillarItems[i].wantLeafType == curLeafItems[j].pianLeafType)
                            {
                                curLeaf = curLeafItems[j];
                                break;
                            }
                        }
                        // This break leaves the outer loop after the first caterpillar whose
                        // wanted type is not None, whether or not its leaf was found.
                        break;
                    }
                }
                if (curLeaf != null)
                {
                    SetDefaultItem(curLeaf);
                }
                else
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }
        }
        /// <summary>
        /// Runs once per game: one second later it opens the think box of every caterpillar except
        /// the one passed in.
        /// </summary>
        public void ShowOtherThinkBox(PieceCaterpillarItem pieceCaterpillarItem)
        {
            if (!_isOverGuideShow)
            {
                _isOverGuideShow = true;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    for (int i = 0; i < caterpillarItems.Length; i++)
                    {
                        if (caterpillarItems[i] != pieceCaterpillarItem)
                        {
                            caterpillarItems[i].ShowThinkBox();
                        }
                    }
                }, 1f);
            }
        }
        /// <summary>
        /// The first call shows the box at once and schedules the tips 0.5 s later; later calls
        /// start the tips from the think box's completion callback.
        /// </summary>
        public void ShowNextThinkLeaf(PieceCaterpillarItem pieceCaterpillarItem)
        {
            if (!_isOverGuide)
            {
                _isOverGuide = true;
                pieceCaterpillarItem.ShowThinkBox();
                ChineseCharacterUtility.Invoke(RefSObject, InvokeAllTip, 0.5f);
            }
            else
            {
                pieceCaterpillarItem.ShowThinkBox(InvokeAllTip);
            }
        }
        /// <summary>
        /// True only when every caterpillar reports isFeedOver; an empty array also gives true.
        /// </summary>
        private bool IsFeedAllOver()
        {
            bool flag = true;
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                if (!caterpillarItems[i].isFeedOver)
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// After each feed: if all are fed it starts the ending once, otherwise it restarts the tip
        /// schedule for the current phase.
        /// </summary>
        public void JudgeGameOverMethod()
        {
            if (IsFeedAllOver())
            {
                if (!_isGameOver)
                {
                    UnbindTVButton();
                    _isGameOver = true;
                    CancleAllTip();
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        ShowAllChangeToFly();
                        // Invoked right after the transformation starts, not after the butterfly
                        // coroutine finishes.
                        finishAction?.Invoke();
                    }, 1f);
                }
            }
            else
            {
                InvokeAllTip();
            }
        }
        /// <summary>
        /// Starts each caterpillar's butterfly change with duration 2 and then runs the timed
        /// fly-out sequence.
        /// </summary>
        public void ShowAllChangeToFly()
        {
            Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11303.ogg");
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                caterpillarItems[i].ChangeButterFly(2f);
            }
            ChineseCharacterUtility.StartCor(RefSObject, ShowAllButterfly());
        }
        /// <summary>
        /// Timeline: 2.3 s wait, voice and finish effect, 0.2 s, sound, caterpillar 1 flies, 0.2 s,
        /// then the other two fly.
        /// </summary>
        private IEnumerator ShowAllButterfly()
        {
            yield return Coro.Wait(2.3f);
            Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian005.ogg");
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.2f);
            Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11301.ogg");
            caterpillarItems[1].ButterflyMovePath();
            yield return Coro.Wait(0.2f);
            for (int i = 0; i < caterpillarItems.Length; i++)
            {
                if (i != 1)
                {
                    caterpillarItems[i].ButterflyMovePath();
                }
            }
        }
        /// <summary>
        /// Hides every butterfly over the given time; it unbinds TV buttons even when the widget is
        /// already disposed.
        /// </summary>
        public void HideAllButterfly(float time = 0.3f)
        {
            UnbindTVButton();
            if (IsDisposed)
            {
                return;
            }
            if (caterpillarItems != null)
            {
                for (int i = 0; i < caterpillarItems.Length; i++)
                {
                    caterpillarItems[i].HideButterfly(time);
                }
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                }, time);
            }
        }
        /// <summary>
        /// Maps a leaf type to a caterpillar texture; the blue, yellow and emerald leaf types hit
        /// the default and get caterpillerTexs[0], the same texture as 绿色叶子.
        /// </summary>
        public Texture GetMaterialTex(PianLeafType leafType)
        {
            Texture mat = caterpillerTexs[0];
            switch (leafType)
            {
                case PianLeafType.绿色叶子:
                    mat = caterpillerTexs[0];
                    break;
                case PianLeafType.深绿色叶子:
                    mat = caterpillerTexs[1];
                    break;
                case PianLeafType.橙黄色叶子:
                    mat = caterpillerTexs[2];
                    break;
                case PianLeafType.黄绿色叶子:
                    mat = caterpillerTexs[3];
                    break;
                case PianLeafType.枫叶:
                    mat = caterpillerTexs[4];
                    break;
                case PianLeafType.蓝绿叶子:
                    mat = caterpillerTexs[5];
                    break;
                default:
                    break;
            }
            return mat;
        }
        /// <summary>
        /// count equals eaten leaves plus 2, so the first eaten leaf gives 3 and the ninth gives
        /// 11; each eat selects its own clip, and with nothing eaten (2) it returns silently.
        /// </summary>
        public void PlayPieceSound()
        {
            var count = leafItems.Length - curLeafItems.Count + 2;
            if (count < 3 || count > 11)
            {
                return;
            }
            // When this interaction is reused for another word, the character pronunciation is
            // played instead of the per-leaf clip.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>().CheckIsReuseInteraction(_word))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                return;
            }
            switch (count)
            {
                case 3:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian006.ogg");
                    break;
                case 4:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian007.ogg");
                    break;
                case 5:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian008.ogg");
                    break;
                case 6:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian001.ogg");
                    break;
                case 7:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian002.ogg");
                    break;
                case 8:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian010.ogg");
                    break;
                case 9:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian011.ogg");
                    break;
                case 10:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian003.ogg");
                    break;
                case 11:
                    Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian013.ogg");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Cancels only the tip schedule of the current phase: the leaf hint after the guide, the
        /// drag gesture before it.
        /// </summary>
        public void CancleAllTip()
        {
            if (isGuideOver)
            {
                CancelTip();
            }
            else
            {
                CancleDragTip();
            }
        }
        /// <summary>
        /// Switches to the current phase's tip, cancelling the other phase's tip first so both
        /// never run together.
        /// </summary>
        public void InvokeAllTip()
        {
            if (isGuideOver)
            {
                CancleDragTip();
                InvokeTip();
            }
            else
            {
                CancelTip();
                InvokeDragTip();
            }

        }

        /// <summary>
        /// Cancels the repeating put tip and stops hints on leaves not yet put.
        /// </summary>
        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_playputTipHandlers);
            StopFruitTip();
        }
        /// <summary>
        /// Replaces any running put tip with a new one that first fires after startTime (3 s by
        /// default) and then every 4 s.
        /// </summary>
        public void InvokeTip(float startTime = 3f)
        {
            CancelTip();
            _playputTipHandlers = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayPutTipSound, startTime, 4f);
        }
        /// <summary>
        /// The voice is skipped while another tip clip is playing, but the leaf hint still runs on
        /// every tick.
        /// </summary>
        private void PlayPutTipSound()
        {
            if (!_isPlaying)
            {
                _isPlaying = true;
                var time = Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian009.ogg").Length;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isPlaying = false;
                }, time);
            }
            ShakeFruitTip();
        }
        /// <summary>
        /// Hints the first wanted leaf whose type is not emerald, None or yellow; if every entry is
        /// one of those, entry 0 is hinted.
        /// </summary>
        private void ShakeFruitTip()
        {
            if (curWantLeafItem.Count <= 0)
            {
                return;
            }
            int index = 0;
            for (int i = 0; i < curWantLeafItem.Count; i++)
            {
                if (curWantLeafItem[i].pianLeafType != PianLeafType.翠绿色叶子 &&
                    curWantLeafItem[i].pianLeafType != PianLeafType.None &&
                    curWantLeafItem[i].pianLeafType != PianLeafType.黄色叶子)
                {
                    index = i;
                    break;
                }
            }
            curWantLeafItem[index].HintOnce();
        }
        private void StopFruitTip()
        {
            for (int i = 0; i < curLeafItems.Count; i++)
            {
                if (!curLeafItems[i].isPut)
                {
                    curLeafItems[i].StopHint();
                }
            }
        }
        //提示正确拖拽动画
        private void CancleDragTip()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.CancelInvokeRepeating(_playTipHandlers);
        }
        /// <summary>
        /// Before the guide is done, it shows a gesture from the guide caterpillar's first wanted
        /// leaf to that caterpillar and repeats the tip voice every 5 s, the first time at
        /// startTime (0 by default).
        /// </summary>
        private void InvokeDragTip(float startTime = 0f)
        {
            CancleDragTip();
            if (isGuideOver)
            {
                return;
            }
            var curTf = guideCaterpillar.wantEatLeafList[0].transform;
            GestureTip(curTf.transform, guideCaterpillar.transform);
            _playTipHandlers = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, startTime, 5f);
        }
        /// <summary>
        /// Not shown on TV; the end point is raised 0.5 units above the caterpillar, and both
        /// points go through screen space with the scene camera before being sent to the guide.
        /// </summary>
        private void GestureTip(Transform startTf, Transform endTf)
        {
            if (_isTV)
            {
                return;
            }
            var startPos = _cam.ScreenToWorldPoint(_cam.WorldToScreenPoint(startTf.position));
            var endPos = _cam.ScreenToWorldPoint(_cam.WorldToScreenPoint(endTf.position + Vector3.up * 0.5f));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, false);
        }
        /// <summary>
        /// Same shared _isPlaying guard as PlayPutTipSound, but with no leaf hint.
        /// </summary>
        private void PlayTipSound()
        {
            if (!_isPlaying)
            {
                _isPlaying = true;
                var time = Audio.Voice.Play("z_0x7247.seg/audio/voice/vxzpian009.ogg").Length;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isPlaying = false;
                }, time);
            }            
        }
        /// <summary>
        /// Removes remote-control bindings before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            UnbindTVButton();
            base.OnDispose();
        }
        /// <summary>
        /// TV only, and only while leaves remain: each call adds a new RemoteControlItemConfig
        /// component with one entry per remaining leaf (the leaf itself as anchor, scene camera),
        /// registers the leaves as buttons and focuses the first leaf.
        /// </summary>
        public void BindTVButton()
        {
            if (_isTV)
            {
                if (curLeafItems.Count <= 0)
                {
                    return;
                }
                _isBindTVButton = true;
                var tvName = TVRemoteProxy.DefaultManifestName;
                var config = gameObject.AddComponent<RemoteControlItemConfig>();
                GameObject[] items = new GameObject[curLeafItems.Count];
                Camera cam = AppCore.Facade.GetProxy<SceneCameraProxy>().SceneCamera;
                for (int i = 0; i < curLeafItems.Count; i++)
                {
                    items[i] = curLeafItems[i].gameObject;
                    var info = new RemoteControlItemConfigInfo();
                    info.item = items[i];
                    info.anchor = curLeafItems[i].transform.gameObject;
                    info.camera = cam;
                    config.configs.Add(info);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", tvName, items);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", tvName, config);
                if (curLeafItems.Count > 0)
                {
                    SetDefaultItem(curLeafItems[0]);
                }
            }
        }
        public void SetDefaultItem(PieceLeafItem leaf)
        {
            if (!leaf.isPut)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, leaf.gameObject);
            }
        }
        /// <summary>
        /// Returns early if the game object is gone or nothing is bound; it removes the buttons for
        /// the leaves currently in curLeafItems, so callers must unbind before removing a leaf from
        /// that list.
        /// </summary>
        public void UnbindTVButton()
        {
            if (gameObject == null)
            {
                return;
            }
            if (!_isBindTVButton)
            {
                return;
            }
            if (_isTV)
            {
                var tvName = TVRemoteProxy.DefaultManifestName;
                GameObject[] items = new GameObject[curLeafItems.Count];
                for (int i = 0; i < curLeafItems.Count; i++)
                {
                    items[i] = curLeafItems[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", tvName, items);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", tvName);
                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
