/*
 * Hosts the claw-machine game. Init shows the display panel, loads the voice and sound clips, then
 * marks the learn as registered. Start creates the control widget on SceneNode, switches the
 * camera to orthographic and slides the prefab down, wiring input only when the slide ends.
 * DisplayCardFinish forwards to the control, and DoDestroy destroys the object and asks for the
 * display panel to be hidden. Start uses the proxy and word data that Init assigns before its
 * first await.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    ///     抓娃娃游戏 互动游戏 - 先播放机器抓取娃娃的动画 之后机器人出来
    /// </summary>
    public class LearnStepClawMachineWidget : BaseWidget
    {
        private WordLibrary                          _wordData;
        private LearnStepClawMachineControl          _machineControl;
        private LearnStepProxy                       _proxy;
        public const string AB = "learnstepclawmachine.seg/prefab/learnstepclawmachine.prefab";
        protected override void Initialize()
        {
            // Starts 15 units up; Start tweens it down to 0.
            transform.localPosition = new Vector3(0, 15, 0);
        }

        public async UniTaskVoid Init(WordLibrary wordData)
        {
            _proxy = AppCore.Facade.GetProxy<LearnStepProxy>(nameof(LearnStepProxy));
            _wordData = wordData;
            await AppCore.UI.ShowAsync(UIs.WndLearnStepDisplayPanel);
            await _proxy.LoadAllAudioClip(learnstepclawmachine_seg.audio.voice.all).SuppressCancellationThrow();
            // SuppressCancellationThrow returns instead of throwing on cancel. This check
            // therefore stops work on a disposed widget.
            if (IsDisposed) return;
            await _proxy.LoadAllAudioClip(learnstepclawmachine_seg.audio.sound.all).SuppressCancellationThrow();
            if (IsDisposed) return;
            _proxy.SetRegisteredLearn(true);
        }

        public void Start()
        {
            _machineControl = AddWidget<LearnStepClawMachineControl>(transform.Find("SceneNode"));
            _machineControl.InitData(_wordData);
            _proxy.CameraChangeToOrthographic(transform.parent.position);
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue041.ogg");
            // Click and drag events are wired only after the 0.5 s slide completes. SetLink ends
            // the tween if the object is destroyed first.
            transform.DOLocalMoveY(0, 0.5f).OnComplete(() => { _machineControl.SetClickAndDragEvent(); }).SetLink(gameObject);
        }

        public void DisplayCardFinish()
        {
            _machineControl.DisplayCardFinish();
        }

        public void DoDestroy()
        {
            // Unity's null check also treats an already destroyed object as null. The hide-panel
            // notification is sent either way.
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
            }
            AppCore.Facade?.SendNotification("learnstepdisplaycmds_hide_display_panel");
        }

        public LearnStepClawMachineWidget(Transform transform) : base(transform)
        {
        }

        protected LearnStepClawMachineWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
