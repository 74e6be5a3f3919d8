/*
 * Finds the named objects of this step under the interaction root and exposes them as properties.
 * The finds cover the producing machine under PageItems and, under "包_小游戏", four prop pools, two
 * bags, two effect pools and two end-show positions. Initialize also attaches a CameraShadowWidget
 * to the shadow-camera child of "包_小游戏".
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class Interaction_0x5305_Widget : InteractionBaseWidget
    {
        public GameObject Machine { get; private set; }
        public GameObject Bao__xiao_you_xi { get; private set; }
        public GameObject BagPropPools1 { get; private set; }
        public GameObject BagPropPools2 { get; private set; }
        public GameObject BagPropPools3 { get; private set; }
        /// <summary>
        /// The pool properties are numbered 0 to 3, but 1, 2 and 3 come before 0 here. Each number
        /// keeps its own path, so the numbering and the list order differ.
        /// </summary>
        public GameObject BagPropPools0 { get; private set; }
        public GameObject PlayerBab { get; private set; }
        public GameObject AIBag { get; private set; }
        public GameObject PropPool { get; private set; }
        public GameObject InkPool { get; private set; }
        public GameObject BagEndShowPos0 { get; private set; }
        public GameObject BagEndShowPos1 { get; private set; }

        public const string AB = null;

        protected Interaction_0x5305_Widget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            AddWidget<CameraShadowWidget>(BaseView.FindObject("包_小游戏/[包-实时相机投影]", transform).transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // This is the only lookup outside "包_小游戏"; it sits under the PageItems hierarchy.
            Machine = BaseView.FindObject("PageItems/底座/生成机器", transform);
            Bao__xiao_you_xi = BaseView.FindObject("包_小游戏", transform);
            BagPropPools1 = BaseView.FindObject("包_小游戏/道具/尺子池", transform);
            BagPropPools2 = BaseView.FindObject("包_小游戏/道具/橡皮池", transform);
            BagPropPools3 = BaseView.FindObject("包_小游戏/道具/墨水池1", transform);
            BagPropPools0 = BaseView.FindObject("包_小游戏/道具/书池", transform);
            // Both bags are found under "包_小游戏/书包"; the AI bag path is used exactly as written,
            // including its last character.
            PlayerBab = BaseView.FindObject("包_小游戏/书包/玩家书包", transform);
            AIBag = BaseView.FindObject("包_小游戏/书包/AI书包 ", transform);
            // There are two separate effect pools under the bag node, one for props and one for
            // ink, found by separate names.
            PropPool = BaseView.FindObject("包_小游戏/书包/吃道具特效池", transform);
            InkPool = BaseView.FindObject("包_小游戏/书包/吃墨水特效池", transform);
            // The end-show positions are numbered in left-then-right order.
            BagEndShowPos0 = BaseView.FindObject("包_小游戏/EndShowPos/LeftPos", transform);
            BagEndShowPos1 = BaseView.FindObject("包_小游戏/EndShowPos/RightPos", transform);
        }
    }
}
