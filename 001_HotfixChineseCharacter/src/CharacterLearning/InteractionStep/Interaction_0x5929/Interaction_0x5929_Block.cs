/*
 * Runs one character-learning interaction step, built on InteractionBaseBlock. Setup sets the
 * prefab and book-page texture paths, creates the interaction widget with CompleteGame as its
 * completion callback, and publishes the page-item layout. Starting the step enables the prop
 * camera and runs StartTalk: a voice line, a camera move, then the widget's game. Three notices
 * are forwarded to the widget while it plays. When the widget reports completion, EndTalk moves
 * the camera, plays the closing line and calls Finish. CommonFinish then closes the screen-down
 * check UI and cancels the widget's guide.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    /// <summary>
    /// 大
    /// </summary>
    public class Interaction_0x5929_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5929_Block";
        /// <summary>
        /// Assigned in InitWidget and read by HandleNotices, both talk coroutines and CommonFinish,
        /// so none of them can run before InitWidget.
        /// </summary>
        Interaction_0x5929_Widget _interaction_0x5929_Widget;
        private SceneCameraProxy _cameraProxy; // 场景管理的缓存

        public Interaction_0x5929_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5929_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interaction_0x5929cmds_elf_trigger_bamboo");
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            _listenNotices.Add("screendowncmds_up_screen_event_triggered");
            return _listenNotices;
        }

        /// <summary>
        /// The base handler runs first. For the bamboo notice, args[0] goes through 'as', so a
        /// wrong type gives a null elf widget rather than an error. args[1] uses a direct cast and
        /// throws InvalidCastException if it is not a Transform.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interaction_0x5929cmds_elf_trigger_bamboo":
                    ElfItem_Widget elfItem_Widget = args[0] as ElfItem_Widget;
                    Transform tf = (Transform)args[1];
                    _interaction_0x5929_Widget.BambooFly(elfItem_Widget, tf);
                    break;
                case "screendowncmds_down_screen_event_triggered":
                    _interaction_0x5929_Widget.DownEvent();
                    break;
                case "screendowncmds_up_screen_event_triggered":
                    _interaction_0x5929_Widget.UpEvent();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置互动参数
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5929.seg/prefab/interaction_0x5929.prefab";
            _bookPageTexturePath = "z_0x5929.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();

            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy));

            _interaction_0x5929_Widget = AddWidget<Interaction_0x5929_Widget>(_interactionTrans); ;
            // _interactionWidget is read by InitPageItem for PageItems, so InitWidget must run before
            // InitPageItem.
            _interactionWidget = _interaction_0x5929_Widget;

            // The widget calls CompleteGame when its game ends, and that callback is what starts
            // EndTalk.
            _interaction_0x5929_Widget.Init(_character, CompleteGame);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5929().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            this._audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5929.z_0x5929_seg.audio);

            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so this false value replaces whatever the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");

            // The talk runs as a coroutine on RefSObject, so StartInteraction returns at once.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        IEnumerator StartTalk()
        {
            //提示语
            yield return Coro.Wait(0.5f);

            _interaction_0x5929_Widget.speakElfW.SpeakElfInit(0.2f);//显示察学对话框
            // The wait is the returned Length plus 0.3 seconds, so a 2.0-second line holds the
            // dialog open for 2.3 seconds before it hides.
            yield return Coro.Wait(Voice.Play("z_0x5929.seg/audio/voice/vxztian001.ogg").Length + 0.3f);
            _interaction_0x5929_Widget.speakElfW.SpeakElfHide(0.2f);//隐藏察学对话框
            yield return Coro.Wait(0.3f);

            // The wait after this notification equals the move duration of 0.6 seconds, so
            // StartGame runs only after the camera has arrived.
            SendNotification("scenecameracmds_move_to_point", _interaction_0x5929_Widget.CameraPos.transform, 0.6f);
            yield return Coro.Wait(0.6f);

            _interaction_0x5929_Widget.StartGame();
        }
        public void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            //变大镜头靠近
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0x5929_Widget.CameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);

            //跳舞，台词
            _interaction_0x5929_Widget.SpeakShowEnd();
            // Waits the returned Length plus 0.3 seconds, as in StartTalk.
            yield return Coro.Wait(Voice.Play("z_0x5929.seg/audio/voice/vxztian002.ogg").Length + 0.3f);

            _interaction_0x5929_Widget.StopLastSpeak(0.2f);

            // A one-second pause after the speech is stopped, then Finish.
            yield return Coro.Wait(1);
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // The widget's guide is cancelled along with the UI close, on both the normal and the
            // forced finish paths if they go through CommonFinish.
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            _interaction_0x5929_Widget.CancelGuide();
        }
    }
}
