/*
 * Shows an idle hint. While isGameStart is set, Update polls the mouse and the first touch. A
 * press hides the click guide, stops the audio hint and cancels the pending countdown, and a
 * release starts a fresh seven-second countdown. If the countdown runs out with no new press while
 * the game is still started, StartGuide shows the click guide at this transform and replays the
 * hint voice.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class Chuan_Guide : BaseWidgetWithSObject
    {
        #region OpCode
        AudioHintManagerWidget _audioHintManagerWidget;
        ILRSCoroutine.CoroutineID _tipsCor;
        public bool isGameStart;

        protected override void Initialize()
        {
            base.Initialize();
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            gameObject.HandleUpdateEvent(Update);
        }

        public void StartGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",transform.position);
            // The clip is played at once, and the Length of what Play returns is passed to
            // StartHint together with the same path.
            _audioHintManagerWidget.StartHint("z_0x4e32.seg/audio/voice/vxzchuan005.ogg", Audio.Voice.Play("z_0x4e32.seg/audio/voice/vxzchuan005.ogg").Length);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0) || 
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (isGameStart)
                {
                    OnDown();
                }
            }
            if (Input.GetMouseButtonUp(0) || 
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (isGameStart)
                {
                    OnUp();
                }
            }
        }
        public void OnUp()
        {
            // Removing the previous countdown first means this method keeps at most one Tips
            // coroutine running.
            ChineseCharacterUtility.RemoveCor(_tipsCor);
            _tipsCor = ChineseCharacterUtility.StartCor(RefSObject,Tips());
        }
        public void  OnDown()
        {
            StopHint();
        }

        public void StopHint()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManagerWidget.StopHint(false);
            ChineseCharacterUtility.RemoveCor(_tipsCor);
        }
        /// <summary>
        /// Adds Time.deltaTime once per frame until it reaches 7 seconds. It quits without a hint
        /// if isGameStart turns false or a new press begins within that time.
        /// </summary>
        System.Collections.IEnumerator Tips()
        {
            var time = 0f;
            while (time < 7)
            {
                if(!isGameStart)
                    yield break;
                time += Time.deltaTime;
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    yield break;
                }
                yield return null;
            }
            StartGuide();
        }
		#endregion
        #region Initialization
        protected Chuan_Guide(Transform transform) : base(transform)
        {}

        protected override void InitFinder()
        {
            base.InitFinder();
        }
		#endregion

        #region CallMethod

        #endregion

        #region Callback

        #endregion

        #region OtherMethod
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
