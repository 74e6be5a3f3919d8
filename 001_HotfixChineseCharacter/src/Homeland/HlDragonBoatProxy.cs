/*
 * Holds race-wide state for the dragon boat mode and runs a repeating voice-guide prompt. Callers
 * set the finish, win and settlement flags through the Update methods, and the finish-line and
 * sprite widgets read _cameraWidget through this proxy. StartVoiceTip stores two callbacks, picks
 * a clip and a pause from the guide type, and schedules VoiceTip on the current scene. The prompt
 * loops until StopVoiceTip removes it, fires the end callback and clears both callbacks.
 */
using System.Collections;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatProxy : BaseProxy
    {
        public const string NAME = "HlDragonBoatProxy";

        /// <summary>
        /// HlHolidayFinalWidget.SetFinalData and HlHolidaySpriteWidget.SetCamera dereference this
        /// field, so it needs a value before either of them runs.
        /// </summary>
        public HlDragonBoatCameraWidget _cameraWidget;
        
        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isFinish = false;

        /// <summary>
        /// 是否龙舟赛获胜
        /// </summary>
        public bool isSuccess = false;

        /// <summary>
        /// 是否进入结算场景
        /// </summary>
        public bool isInSettlement;

        /// <summary>
        /// 是否进行了语音引导检测
        /// </summary>
        private bool _hasUpdateCheck = false;

        /// <summary>
        /// 引导开始事件
        /// </summary>
        private System.Action _startGuideAction;

        /// <summary>
        /// 引导结束事件
        /// </summary>
        private System.Action _endGuideAction;

        /// <summary>
        /// 音效事件
        /// </summary>
        private CoroutineID _tipVoice;
        
        /// <summary>
        /// 引导类型
        /// </summary>
        public enum DragonBoatGuideType
        {
            涂色引导,
            选精灵引导,
            比赛引导
        }
        
        public HlDragonBoatProxy() : base(NAME)
        {
        }

        public void UpdateIsFinish(bool finish)
        {
            isFinish = finish;
        }

        public void UpdateIsSuccess(bool success)
        {
            isSuccess = success;
        }

        public void UpdateIsInSettlement(bool settlement)
        {
            isInSettlement = settlement;
        }

        /// <summary>
        /// Ignored while a prompt is active, so a second call before StopVoiceTip keeps the first
        /// prompt and its callbacks. The pause after each clip defaults to 5 and is 10 for 比赛引导.
        /// </summary>
        public void StartVoiceTip(float delayTime, DragonBoatGuideType guideType, System.Action startGuideAction,
            System.Action endGuideCallback)
        {
            if (_hasUpdateCheck)
            {
                return;
            }

            _hasUpdateCheck = true;
            string voiceAudio = string.Empty;
            _startGuideAction = startGuideAction;
            _endGuideAction = endGuideCallback;
            float duration = 5;
            switch (guideType)
            {
                case DragonBoatGuideType.涂色引导:
                    voiceAudio = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09026.ogg";
                    break;
                case DragonBoatGuideType.选精灵引导:
                    voiceAudio = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09027.ogg";
                    break;
                case DragonBoatGuideType.比赛引导:
                    duration = 10;
                    voiceAudio = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09028.ogg";
                    break;
            }

            // Reached only for a guide type outside the three cases. The flag is cleared so that a
            // later call can still start a prompt.
            if (voiceAudio == string.Empty)
            {
                _hasUpdateCheck = false;
                return;
            }
            
            // Removes any coroutine handle still held before scheduling a new one, so at most one
            // prompt runs on the scene.
            if (_tipVoice != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_tipVoice);
                _tipVoice = null;
            }

            _tipVoice = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, VoiceTip(delayTime, voiceAudio, duration));
        }

        /// <summary>
        /// Waits delayTime once, then repeats: invoke the start callback, play the clip and wait
        /// its length, then wait duration. With delay 2, a clip of length 3 and duration 5, the
        /// start callback fires at 2, 10, 18 and so on. voiceKey never changes inside the loop, so
        /// only Coroutine.Remove ends it.
        /// </summary>
        private IEnumerator VoiceTip(float delayTime, string voiceKey, float duration)
        {
            yield return Coro.Wait(delayTime);
            while (voiceKey != string.Empty)
            {
                _startGuideAction?.Invoke();
                yield return Coro.Wait(Audio.Voice.Play(voiceKey, false).Length);
                yield return Coro.Wait(duration);
            }
        }

        /// <summary>
        /// Does nothing unless a prompt was started, so the end callback never fires without a
        /// matching start. The coroutine is removed before the end callback runs.
        /// </summary>
        public void StopVoiceTip()
        {
            if (!_hasUpdateCheck)
            {
                return;
            }

            _hasUpdateCheck = false;
            if (_tipVoice != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_tipVoice);
                _tipVoice = null;
            }

            _endGuideAction?.Invoke();
            _startGuideAction = null;
            _endGuideAction = null;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
