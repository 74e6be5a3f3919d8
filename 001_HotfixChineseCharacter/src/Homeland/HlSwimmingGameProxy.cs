/*
 * Holds state for the homeland swimming mini-game: the finish, success and settlement flags, a
 * repeating spoken guide tip, and the words answered along with whether each was right.
 * StartVoiceTip and StopVoiceTip work as a pair guarded by _hasUpdateCheck. A tip therefore runs
 * at most once until it is stopped, and stopping fires the end callback that the start stored.
 * UpdateAnswerData appends to two parallel lists. GetCurrentSettlementData turns those lists into
 * a SettlementData and awards flowers by the share of right answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameProxy : BaseProxy
    {
        public const string NAME = "HlSwimmingGameProxy";
        public HlSwimmingGameCameraWidget _cameraWidget;
        public bool isFinish;
        public bool isSuccess;
        public bool isInSettlement;
        /// <summary>
        /// Set while a voice tip is active; it blocks repeat starts and lets StopVoiceTip act only
        /// after a start.
        /// </summary>
        private bool _hasUpdateCheck;
        private Action _startGuideAction;
        private Action _endGuideAction;
        /// <summary>
        /// Handle of the coroutine running VoiceTip, kept so it can be removed from the current
        /// scene's coroutine runner.
        /// </summary>
        private CoroutineID _tipVoice;

        //答题数据
        private List<string> _wordLists;
        /// <summary>
        /// Parallel to _wordLists: entry i tells whether word i was answered right.
        /// </summary>
        private List<bool> _isRight;

        public enum SwimmingGameGuideType
        {
            选精灵引导,
            比赛引导
        }

        public HlSwimmingGameProxy() : base(NAME)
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

        public void StartVoiceTip(float delayTime, SwimmingGameGuideType guideType, Action startGuideAction, Action endGuideCallback)
        {
            // A second start while one is active is ignored, so the first call's callbacks stay in
            // place.
            if (_hasUpdateCheck)
                return;
            _hasUpdateCheck = true;
            var voiceKey = string.Empty;
            _startGuideAction = startGuideAction;
            _endGuideAction = endGuideCallback;
            // Seconds of pause between repeats: 5 for the 选精灵引导 guide and 10 for the 比赛引导 guide.
            var duration = 5f;
            switch (guideType)
            {
                case SwimmingGameGuideType.选精灵引导:
                    voiceKey = "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10033.ogg";
                    break;
                case SwimmingGameGuideType.比赛引导:
                    duration = 10;
                    voiceKey = "homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10034.ogg";
                    break;
            }
            // Only a guide type outside the two cases leaves the key empty; the flag is cleared so
            // a later start can run.
            if (voiceKey == string.Empty)
            {
                _hasUpdateCheck = false;
                return;
            }
            // Any earlier coroutine is removed before a new one is added, so only one tip loop
            // runs.
            if (_tipVoice is not null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_tipVoice);
                _tipVoice = null;
            }
            _tipVoice = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, VoiceTip(delayTime, voiceKey, duration));
        }

        private IEnumerator VoiceTip(float delayTime, string voiceKey, float duration)
        {
            // Waits until that particular voice clip is no longer reported by the voice player,
            // then waits the given delay.
            while (Audio.Voice.GetInfo("_com#storymap/audio/voice/vjld10017.ogg") != null)
                yield return null;
            yield return Coro.Wait(delayTime);
            // voiceKey never changes here, so the start callback, clip and pause repeat until
            // StopVoiceTip removes the coroutine; with a 3-second clip and duration 10 the tip
            // restarts every 13 seconds.
            while(voiceKey != string.Empty)
            {
                _startGuideAction?.Invoke();
                yield return Coro.Wait(Audio.Voice.Play(voiceKey, false).Length);
                yield return Coro.Wait(duration);
            }
        }

        public void StopVoiceTip()
        {
            // Without a prior start there are no callbacks to fire, so nothing happens.
            if (!_hasUpdateCheck)
                return;
            _hasUpdateCheck = false;
            if (_tipVoice is not null)
            {
                // Stops all voices, not only the tip clip, before the loop is removed.
                Audio.Voice.StopAll(false, true);
                SGlobal.CurrentScene.Coroutine.Remove(_tipVoice);
                _tipVoice = null;
            }
            // The end callback runs even when no coroutine was active; both callbacks are then
            // dropped until the next start sets them.
            _endGuideAction?.Invoke();
            _startGuideAction = null;
            _endGuideAction = null;
        }

        public void UpdateAnswerData(string word, bool isRight)
        {
            // Both lists are created together the first time, which keeps their lengths equal.
            if(_wordLists is null)
            {
                _wordLists = new List<string>();
                _isRight = new List<bool>();
            }
            _wordLists.Add(word);
            _isRight.Add(isRight);
        }

        /// <summary>
        /// Creates the lists if no answer was ever recorded, because they are created lazily.
        /// </summary>
        public void ResetAnswerData()
        {
            _wordLists ??= new List<string>();
            _isRight ??= new List<bool>();
            _wordLists.Clear();
            _isRight.Clear();
        }
    
        public SettlementData GetCurrentSettlementData()
        {
            var settlementData = new SettlementData();
            // Words and results are copied into arrays, and rightCount counts the true entries.
            settlementData.sum = _wordLists.Count;
            settlementData.words = new string[_wordLists.Count];
            settlementData.isRights = new bool[_isRight.Count];
            for (var i = 0; i < _wordLists.Count; i++)
            {
                settlementData.words[i] = _wordLists[i];
                settlementData.isRights[i] = _isRight[i];
                if (settlementData.isRights[i])
                    settlementData.rightCount++;
            }

            // The flower count is read before any award below is added.
            settlementData.oriFlowers = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount();
            // With no answers this is 0/0, which gives NaN, so that case is handled first and
            // awards no flowers.
            var rate = settlementData.rightCount * 1f / settlementData.words.Length;
            // Rate thresholds: 3 of 10 (0.3) gives 2 flowers, 5 of 10 gives 4, 8 of 10 gives 5,
            // and 9 of 10 (0.9, not under 0.9) gives 6.
            if (settlementData.words.Length == 0)
            {
                settlementData.flowerSum = 0;
            }
            else if (rate < 0.33f)
            {
                settlementData.flowerSum = 2;
            }
            else if (rate < 0.6f)
            {
                settlementData.flowerSum = 4;
            }
            else if (rate < 0.9f)
            {
                settlementData.flowerSum = 5;
            }
            else
            {
                settlementData.flowerSum = 6;
            }
            // Every call adds the flowers to storage again.
            if(settlementData.flowerSum > 0)
                AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").AddSpriteBall(settlementData.flowerSum, true);
            settlementData.shareType = ShareType.无;
            settlementData.showType = 1;

            return settlementData;
        }
        
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
