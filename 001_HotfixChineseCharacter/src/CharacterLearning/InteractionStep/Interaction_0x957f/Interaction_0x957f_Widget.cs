/*
 * Finds the scene objects of the interaction prefab by path under this widget's transform and
 * exposes them as properties with private setters, for the block and its mini-game code.
 * InitFinder does the lookups. Initialize also attaches a CameraShadowWidget to a child found
 * under the LongGame object's path. The paths are fixed strings, so renaming or moving those
 * objects in the prefab changes what BaseView.FindObject returns.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class Interaction_0x957f_Widget : InteractionBaseWidget
    {
        public const string AB = "Cjdsj_mainline_part1";

        public GameObject JeanParent { private set; get; }
        public GameObject LonVolcanoItems0 { private set; get; }
        public GameObject LonVolcanoItems1 { private set; get; }
        public GameObject LonVolcanoItems2 { private set; get; }
        public GameObject LongGame { private set; get; }
        public GameObject CameraPos { private set; get; }
        public GameObject CharacterEffect { private set; get; }
        public GameObject LonGameOverShowPos0 { private set; get; }
        public GameObject LonGameOverShowPos1 { private set; get; }
        public GameObject ItemPool { private set; get; }
        public GameObject TrainHead { private set; get; }
        
        protected Interaction_0x957f_Widget(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            
            // The shadow widget sits under the same root path at which InitFinder finds LongGame.
            AddWidget<CameraShadowWidget>(BaseView.FindObject("长_小游戏/[长-实时相机投影]", transform).transform);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
            // Page decoration objects: one item and three numbered variants, all found under
            // PageItems.
            JeanParent = BaseView.FindObject("PageItems/新汉字-新字教学-第39课场景-汉字长-装饰2 (1)", transform);
            LonVolcanoItems0 = BaseView.FindObject("PageItems/火山", transform);
            LonVolcanoItems1 = BaseView.FindObject("PageItems/火山 (1)", transform);
            LonVolcanoItems2 = BaseView.FindObject("PageItems/火山 (2)", transform);
            
            // Every path below starts with LongGame's path, so these objects are its descendants.
            // The block attaches LongGameControl to LongGame.
            LongGame = BaseView.FindObject("长_小游戏", transform);
            CameraPos = BaseView.FindObject("长_小游戏/CameraPos", transform);
            CharacterEffect = BaseView.FindObject("长_小游戏/CameraPos/ChineseEFPos/蓝色字", transform);
            // Two specific entries taken from the PointParent children, Pos (3) and Pos (6).
            LonGameOverShowPos0 = BaseView.FindObject("长_小游戏/PointParent/Pos (3)", transform);
            LonGameOverShowPos1 = BaseView.FindObject("长_小游戏/PointParent/Pos (6)", transform);
            ItemPool = BaseView.FindObject("长_小游戏/车厢池", transform);
            TrainHead = BaseView.FindObject("长_小游戏/火车/火车头", transform);
        }
        
        
    }
}
