/*
 * Runs one character-learning interaction step that is driven by notifications. It sets the step's
 * asset paths, opens the swipe-down check window, registers the drag-screen event and binds the
 * widget. Once the step starts, a timed intro coroutine plays, and screen-down notifications are
 * passed on to the widget's OnDown. The widget's overFunction is wired to OnFinish only at the end
 * of the intro. OnFinish then runs an outro that moves the camera, disables the prop and up-UI
 * cameras, closes the window and calls Finish. ForceFinish does the same camera and window cleanup
 * without the camera move.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class Interaction_0x4e32_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME, so code that reads NAME through this type gets this step's own
        /// identifier.
        /// </summary>
        public new const string NAME = "Interaction_0x4e32_Block";

        /// <summary>
        /// Typed view of _interactionWidget, set in InitWidget. Everything below that calls into
        /// the widget relies on it being assigned first.
        /// </summary>
        Interaction_0x4e32_Widget _interaction;

        public Interaction_0x4e32_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x4e32_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        /// <summary>
        /// 添加监听 List--string
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // The base call's return value is discarded. This step's notice is appended to the
            // shared _listenNotices list, and that same list is returned, so whatever the base put
            // there is kept.
            base.ListenNotices();
            _listenNotices.Add(ScreenDownCmds.DOWN_SCREEN_EVENT_2D_TRIGGERED);
            return _listenNotices;
        }

        /// <summary>
        /// 处理交互 name--string args--accept array
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case ScreenDownCmds.DOWN_SCREEN_EVENT_2D_TRIGGERED:
                    // Assumes InitWidget has already assigned _interaction.
                    _interaction.OnDown();
                    break;

                default:
                    break;
            }
        }

        #region 游戏流程

        //设置交互资源路径
        protected override void SetInteractionInfo()
        {
            // Both paths share the same bundle prefix as the prefab path in the view's AB
            // constant.
            _interactionPrefabPath = "z_0x4e32.seg/prefab/interaction_0x4e32.prefab";
            _bookPageTexturePath = "z_0x4e32.seg/texture/bookpage.png";
        }

        //绑定交互组件
        protected override void InitWidget()
        {
            base.InitWidget();
            //打开下滑提示窗口
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            //注册监听事件，显示手指下滑动画
            SendNotification(ScreenDownCmds.REGISTER_DRAG_SCREEN_EVENT_2D);
            //绑定交互组件
            _interactionWidget = AddWidget<Interaction_0x4e32_Widget>(_interactionTrans);
            // AddWidget returns the base widget type. The cast copy is kept so that SetWord,
            // OnDown, Init and role can be reached.
            _interaction = _interactionWidget as Interaction_0x4e32_Widget;
            _interaction.SetWord(_character);
        }

        //配置图标
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's per-type icon settings together with the widget's page items, so
            // listeners can configure each item.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x4e32().pageItemInfoDic, _interactionWidget.PageItems);
        }

        //预加载交互音频
        protected override void GetAudioReady()
        {
            // Assigned before the base call so that the base audio preparation works with this
            // step's generated audio resource type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e32.z_0x4e32_seg.audio);
            base.GetAudioReady();
        }

        //初始化交互
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it overrides whatever the base initialisation left in
            // this flag.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            // Cameras are enabled before the intro so the camera move and the role are rendered.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Timeline: 0.6 s, then a looping sound and camera move, 0.8 s, the role speaks, a
            // wait for the voice clip's length, Init, then 0.3 s. For a 2 s clip the finish hook
            // is set about 3.7 s after the start.
            yield return Coro.Wait(0.6f);
            Audio.Sound.Play("z_0x4e32.seg/audio/sound/sfxcgxzchuan11401.ogg").Loop = true;
            _interaction.MoveCameraOnStart();
            yield return Coro.Wait(0.8f);
            _interaction.role.Speak();
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan007.ogg").Length);
            _interaction.Init(_character);
            yield return Coro.Wait(0.3f);
            // Assigned last, so the finish hook is in place only once the intro and Init have run.
            _interaction.overFunction = OnFinish;
        }

        private void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.3f);
            // Moves to the widget's CameraPoint over 0.5 s. The 0.8 s wait that follows covers the
            // move before the cameras are turned off.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            Finish();
        }

        public override void ForceFinish()
        {
            // Mirrors the end of EndTalk so an aborted step also leaves the cameras disabled and
            // the window closed.
            base.ForceFinish();
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }
        #endregion
    }
}
