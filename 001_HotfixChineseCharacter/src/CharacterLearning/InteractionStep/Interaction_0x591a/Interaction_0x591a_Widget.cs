/*
 * Node lookup for the 0x591a interaction prefab: InitFinder resolves fixed hierarchy paths under
 * the widget's transform into GameObject properties. They cover three page-item clouds and, under
 * the mini-game root, the camera anchor with its character effect, the star, NPC path and
 * last-star parents, the Tomato object, the follow line with its player, and the star pool. The
 * paths are literal strings, so moving or renaming a node in the prefab needs the matching string
 * changed here.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class Interaction_0x591a_Widget : InteractionBaseWidget
    {
	    /// <summary>
	    /// No asset path is given for this widget.
	    /// </summary>
	    public const string AB = null;
        #region 节点
        public GameObject Cloud0 { get; private set; }
        public GameObject Cloud1 { get; private set; }
        public GameObject Cloud2 { get; private set; }
        public GameObject MuchGame { get; private set; }
        public GameObject CameraPos { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject StarPosParent { get; private set; }
        public GameObject NpcPathParent { get; private set; }
        public GameObject LastStarParent { get; private set; }
        public GameObject Tomato { get; private set; }
        public GameObject FollowLine { get; private set; }
        public GameObject DragonPlayer { get; private set; }
        public GameObject StarPool { get; private set; }
        #endregion

        #region 构造

        protected Interaction_0x591a_Widget(Transform transform) : base(transform) { }

        #endregion

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
            Cloud0 = BaseView.FindObject("PageItems/新字教学-第19课场景-小多少-云", transform);
            Cloud1 = BaseView.FindObject("PageItems/新字教学-第19课场景-小多少-云朵02", transform);
            Cloud2 = BaseView.FindObject("PageItems/新字教学-第19课场景-小多少-小云朵", transform);
            MuchGame = BaseView.FindObject("多_小游戏", transform);
            // CameraPos and the nodes after it sit under MuchGame; CharacterEffect is nested under
            // CameraPos.
            CameraPos = BaseView.FindObject("多_小游戏/CameraPos", transform);
            CharacterEffect = BaseView.FindObject("多_小游戏/CameraPos/ChineseEFPos/黄色字", transform);
            StarPosParent = BaseView.FindObject("多_小游戏/StarPosParent", transform);
            NpcPathParent = BaseView.FindObject("多_小游戏/NpcPathParent", transform);
            LastStarParent = BaseView.FindObject("多_小游戏/LastStarParent", transform);
            Tomato = BaseView.FindObject("多_小游戏/Game/番茄怪 (1)", transform);
            FollowLine = BaseView.FindObject("多_小游戏/Game/FollowLine", transform);
            // DragonPlayer is a child of FollowLine, so it moves with that line's transform.
            DragonPlayer = BaseView.FindObject("多_小游戏/Game/FollowLine/辰龙", transform);
            StarPool = BaseView.FindObject("多_小游戏/Game/星星池", transform);
        }

        #endregion
    }
}
