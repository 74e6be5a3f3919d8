/*
 * Runs one character-learning interaction step. It sets the prefab and book-page paths, builds the
 * prefab widget and attaches a JiaoCornerManager to its GameManage object, then shows the bar UI
 * with a progress bar sized to the manager's targetCount. StartInteraction enables the prop camera
 * and starts a coroutine that prepares the game, plays the coin animation and an intro voice, and
 * then starts the game. When the game reports completion, EndTalk moves the camera, waits for the
 * unicorn's game-over routine and calls Finish. CommonFinish closes the bar that InitUI opened.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2
{
    public class Interaction_0x89d2_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x89d2_Block";

        /// <summary>
        /// Created in InitWidget and then shared by InitUI, StartTalk and EndTalk, so none of those
        /// may run before InitWidget.
        /// </summary>
        private JiaoCornerManager _gameManage;

        protected Interaction_0x89d2_Widget _interactionWidget;

        public Interaction_0x89d2_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x89d2_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// 初始化设置互动prefab路径与书页路径
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x89d2.seg/prefab/interaction_0x89d2.prefab";
            _bookPageTexturePath = "z_0x89d2.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 初始化互动prefab的组件
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            // The prefab widget has to exist first, because the manager is attached to its
            // GameManage child.
            _interactionWidget = AddWidget<Interaction_0x89d2_Widget>(_interactionTrans);
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _gameManage = AddWidget<JiaoCornerManager>(_interactionWidget.GameManage.transform);
            // The manager gets the main scene camera before it searches the interaction root for
            // objects and loads the character effect.
            _gameManage.OnInit(sceneCameraProxy.mainCameraWidget.Self_Camera);
            _gameManage.FindOutside(_interactionTrans);
            _gameManage.LoadCharacterEffect(_character);
            _gameManage.unicornController.FindOutside(_interactionTrans);
            // Runs last because the progress bar reads targetCount from the manager that was just
            // set up.
            InitUI();
        }
        private async void InitUI()
        {
            AppCore.UI.Show(UIs.WndNormalBar);
            // The bar is placed at (-745, 50, 0) with targetCount as its total, and the icon
            // offset is sent only after this awaited setup returns.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(-745, 50, 0), "z_0x89d2.seg/texture/汉字角.png", _gameManage.targetCount, false);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_icon", new Vector2(6.1f, -8.3f));
        }

        /// <summary>
        /// 初始化页内物体信息
        /// </summary>

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x89d2().pageItemInfoDic, _interactionWidget.PageItems);
        }

        /// <summary>
        /// 加载音效方法
        /// </summary>
        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x89d2.z_0x89d2_seg.audio);
            base.GetAudioReady();
        }
        /// <summary>
        /// 初始化互动
        /// </summary>
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value is the one left in place and the step
            // runs without the shared character interaction.
            _isNeedInteractionCharacter = false;
        }

        /// <summary>
        /// 开始播放互动
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The dialogue runs as a coroutine on this block's scene object, so StartInteraction
            // returns right away.
            ChineseCharacterUtility.StartCor(this.RefSObject, StartTalk());
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();

            AppCore.UI.Close(UIs.WndNormalBar);
        }

        private IEnumerator StartTalk()
        {
            _gameManage.InitGame();
            // Each wait takes the returned duration in seconds plus 0.3, so a 2 s coin animation
            // gives a 2.3 s pause before the unicorn speaks.
            yield return Coro.Wait(_gameManage.YuanCoinChangeJiao() + 0.3f);
            _gameManage.unicornController.SpeakToStartGame();
            yield return Coro.Wait(Audio.Voice.Play("z_0x89d2.seg/audio/voice/vxzjiao001.ogg", false).Length + 0.3f);
            // The callback is set before StartGame so that any completion the game raises reaches
            // OnGameFinish.
            _gameManage.finishAction = OnGameFinish;
            _gameManage.StartGame();
        }

        void OnGameFinish()
        {
            ChineseCharacterUtility.StartCor(this.RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The camera moves toward CameraPoint over 0.5 s while the game-over routine runs, and
            // Finish follows 0.3 s after the duration that routine returns.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(_gameManage.unicornController.GameOverMethod() + 0.3f);
            Finish();
        }
    }
}
