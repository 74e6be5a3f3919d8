/*
 * Wraps the mini game for this interaction step. PreInit finds the game root and creates and
 * prepares the game widget. Init moves the scene camera to PlayCameraPoint and starts the game 0.8
 * s later with the same finish callback. PreInit relies on InitFinder having set GameTick, and
 * Init relies on PreInit having set gameTickWidget.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class Interaction_0x5de5_Widget : InteractionBaseWidget
    {
        //游戏组件
        public Gong_GameTick_Widget gameTickWidget;
        public const string AB = null;
        /// <summary>
        /// 游戏父节点
        /// </summary>
        public GameObject GameTick { get; private set; }

        public Transform PlayCameraPoint { get; private set; }

        protected Interaction_0x5de5_Widget(Transform transform) : base(transform)
        {
        }

        public void PreInit(string character)
        {
            gameTickWidget = AddWidget<Gong_GameTick_Widget>(GameTick.transform);
            // FindOutside receives the game root's parent, under which the conveyor, basket and
            // elephant paths are looked up.
            gameTickWidget.FindOutside(GameTick.transform.parent);
            gameTickWidget.PreInit(character);
        }

        public override void Init(System.Action finishCallBack)
        {
            base.Init(finishCallBack);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, PlayCameraPoint);
            ChineseCharacterUtility.Invoke(RefSObject,()=> { gameTickWidget.Init(finishCallBack); },0.8f);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GameTick = BaseView.FindObject("工_小游戏", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform).transform;
        }
    }
}
