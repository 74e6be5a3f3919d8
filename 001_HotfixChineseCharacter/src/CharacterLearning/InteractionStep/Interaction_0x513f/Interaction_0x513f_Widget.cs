/*
 * Looks up, by path under its own transform, the scene objects the step uses. These are the child
 * model's head and body, the camera target point, an effect object, and the mini-game root with
 * its props, including thirteen numbered children of one rig. The properties are filled once in
 * InitFinder and only read afterwards. Interaction_0x513f_Block, for example, takes the renderers,
 * the camera point and the mini-game root from them.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    using UnityEngine;
    
    public class Interaction_0x513f_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Shoskmrs0 { get; private set; }

        public GameObject Shoskmrs1 { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public GameObject SonGame { get; private set; }

        public GameObject SonTools0 { get; private set; }

        public GameObject SonTools2 { get; private set; }

        public GameObject Sho_linePointLists0 { get; private set; }

        public GameObject Sho_linePointLists1 { get; private set; }

        public GameObject Sho_linePointLists2 { get; private set; }

        public GameObject Sho_linePointLists3 { get; private set; }

        public GameObject Sho_linePointLists4 { get; private set; }

        public GameObject Sho_linePointLists5 { get; private set; }

        public GameObject Sho_linePointLists6 { get; private set; }

        public GameObject Sho_linePointLists7 { get; private set; }

        public GameObject Sho_linePointLists8 { get; private set; }

        public GameObject Sho_linePointLists9 { get; private set; }

        public GameObject Sho_linePointLists10 { get; private set; }

        public GameObject Sho_linePointLists11 { get; private set; }

        public GameObject SonTools1 { get; private set; }

        protected Interaction_0x513f_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Both objects need a SkinnedMeshRenderer, since the block reads one from each.
            Shoskmrs0 = BaseView.FindObject("PageItems/小孩/汉字新字教学@儿子_NOani_0/头", transform);

            Shoskmrs1 = BaseView.FindObject("PageItems/小孩/汉字新字教学@儿子_NOani_0/身体", transform);

            // Target point that the block moves the scene camera to.
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);

            CharacterEffect = BaseView.FindObject("字特效", transform);

            // Root of the mini-game, where the block adds Son_GameTick. The prop paths below start
            // from this widget's transform, not from this root.
            SonGame = BaseView.FindObject("儿_小游戏", transform);

            SonTools0 = BaseView.FindObject("儿_小游戏/道具s/浴球", transform);

            SonTools2 = BaseView.FindObject("儿_小游戏/道具s/毛巾", transform);

            // The indices are offset by one: Sho_linePointLists0 holds the child numbered 1, and
            // so on up to Sho_linePointLists11, which holds number 12.
            Sho_linePointLists0 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_1", transform);

            Sho_linePointLists1 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_2", transform);

            Sho_linePointLists2 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_3", transform);

            Sho_linePointLists3 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_4", transform);

            Sho_linePointLists4 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_5", transform);

            Sho_linePointLists5 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_6", transform);

            Sho_linePointLists6 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_7", transform);

            Sho_linePointLists7 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_8", transform);

            Sho_linePointLists8 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_9", transform);

            Sho_linePointLists9 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_10", transform);

            Sho_linePointLists10 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_11", transform);

            Sho_linePointLists11 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_12", transform);

            // The thirteenth child of the same parent is exposed as SonTools1, not as a line point
            // list.
            SonTools1 = BaseView.FindObject("儿_小游戏/道具s/莲蓬头/汉字@喷头_家园_骨骼_NOani_0/喷头_13", transform);

        }
    }
}
