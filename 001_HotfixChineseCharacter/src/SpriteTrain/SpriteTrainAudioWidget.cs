/*
 * Drives the spoken prompts of a character-training card. A per-frame timer steps through three
 * tip stages, and each stage runs as a scene coroutine. A second timer replays the current
 * character or group on a fixed loop. Wrong-answer feedback coroutines chain fixed voice clips
 * with the current text, and they wait for each clip by polling a flag that an async play callback
 * clears. Character audio is found through a WordLibrary entry, loaded through
 * ResourceUtilityProxy when it is not already held, and kept in a dictionary; Initialize,
 * SetDelegate and SetCurWordText must supply state before the timers do anything useful.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Its constructor is protected, so only subclasses create it. AutoPlayTipAudio and
    /// UpdateLoopPlayWordAudio add Time.deltaTime on every call, so their timings assume one call
    /// per frame.
    /// </summary>
    public class SpriteTrainAudioWidget : BaseWidget
    {
        // 播放前面的语音的时间间隔
        private readonly float _tipWaitTime = 10;

        // 播放汉字组或者汉字语音的时间间隔
        public readonly float voiceLoopTime = 5;

        /// <summary>
        /// True while a tip coroutine or the read or sentence feedback coroutine is running. The
        /// word-group, listen and look feedback coroutines never change it.
        /// </summary>
        public bool isPlayTipAudio;

        /// <summary>
        /// Stays true for the whole of PlayWriteSuccessAudio, including the extra pause shown for a
        /// likes streak.
        /// </summary>
        public bool isPlayWriteSuccessAudio;

        /// <summary>
        /// ForcePlayWord clears this when it starts a clip and sets it again once the clip length
        /// has passed. It stays false if the widget is disposed during that wait.
        /// </summary>
        public bool isWordAudioOver = true;

        // 播放语音 -> 汉字语音的间隔
        public float playAudioLoopTime;

        /// <summary>
        /// Seconds that AutoPlayTipAudio has gathered since the last reset.
        /// ResetPlayTipAudioLoopTime, the third tip stage and StopTipAudio set it back to zero.
        /// </summary>
        public float PlayTipAudioLoopTime => _playTipAudioLoopTime;

        // 汉字语音缓存
        private Dictionary<string, AudioClip> _wordClipDic = new();

        // 播放汉字语音的函数
        private PlayWordAudio _playWordAudioDelegate;

        /// <summary>
        /// Loads character, term and sentence clips when no cached clip exists. Initialize fetches
        /// it from the facade by name.
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;

        /// <summary>
        /// The next tip stage due to fire. None is only the value before Initialize, and no stage
        /// matches it, so AutoPlayTipAudio fires nothing until Initialize runs.
        /// </summary>
        private TrainingAudioTipType _tipType = TrainingAudioTipType.None;


        /// <summary>
        /// Handles of the three tip coroutines, kept so that StopTipAudio and OnDispose can remove
        /// them from the scene. Each handle is set only when its stage starts and cleared only in
        /// CloseCoroutineID, so a handle can remain after its coroutine has finished.
        /// </summary>
        private ILRSCoroutine.CoroutineID _playFirstTipAudioIE;


        private ILRSCoroutine.CoroutineID _playSecondTipAudioIE;


        private ILRSCoroutine.CoroutineID _playThirdTipAudioIE;


        private float _playTipAudioLoopTime;

        /// <summary>
        /// The single character being trained. ForcePlayWord looks up the WordLibrary entry for any
        /// text longer than one character through this value.
        /// </summary>
        private string _curWord;

        /// <summary>
        /// Text spoken for WordGroup cards and by the sentence and group feedback coroutines.
        /// </summary>
        private string _curWordGroupOrSentence;

        /// <summary>
        /// Supplies continueLikesNum for the streak checks. Initialize keeps any value already
        /// assigned and fetches the proxy only when the field is null.
        /// </summary>
        protected TrainingProxy _trainingProxy;

        protected SpriteTrainAudioWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Starts the tip cycle at stage one with a zero timer and the tip flag cleared. Both
        /// proxies are resolved by name from the facade.
        /// </summary>
        protected override void Initialize()
        {
            isPlayTipAudio = false;
            _playTipAudioLoopTime = 0;
            _tipType = TrainingAudioTipType.First;
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            if (_trainingProxy == null) _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
        }


        /// <summary>
        /// Removes any tip coroutines still registered with the scene. If gameObject is already
        /// null, the method returns first and leaves them in place.
        /// </summary>
        protected override void OnDispose()
        {
            if (gameObject == null) return;
            CloseCoroutineID();
        }


        /// <summary>
        /// Sets the callback that the replay loop and the first two tip stages use to speak text.
        /// Until it is set, those calls do nothing because every use goes through a
        /// null-conditional invoke.
        /// </summary>
        public void SetDelegate(PlayWordAudio playWordAudioDelegate)
        {
            _playWordAudioDelegate = playWordAudioDelegate;
        }

        public void ResetPlayTipAudioLoopTime()
        {
            _playTipAudioLoopTime = 0;
        }

        /// <summary>
        /// Running coroutines read both values at the moment they speak, so changing them during a
        /// tip changes what that tip says next.
        /// </summary>
        public void SetCurWordText(string word, string wordgroupOrSentence)
        {
            _curWord = word;
            _curWordGroupOrSentence = wordgroupOrSentence;
        }


        /// <summary>
        /// 底部卡牌 自动播放语音
        /// </summary>
        public void AutoPlayTipAudio(PlayType playType, TrainingItemType trainingType)
        {
            // With _tipWaitTime at 10, stage one fires at 10 s, stage two at 20 s and stage three
            // at 30 s. Stage three also zeroes the timer and returns to First. Pairing each
            // threshold with a stage check makes each stage fire only once per cycle, even though
            // the timer keeps growing past the threshold.
            _playTipAudioLoopTime += Time.deltaTime;
            if (_playTipAudioLoopTime >= _tipWaitTime && _tipType == TrainingAudioTipType.First)
            {
                _tipType = TrainingAudioTipType.Second;
                _playFirstTipAudioIE =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayFirstTipAudio(playType,
                        trainingType));
            }
            else if (_playTipAudioLoopTime >= _tipWaitTime * 2 && _tipType == TrainingAudioTipType.Second)
            {
                _tipType = TrainingAudioTipType.Third;
                _playSecondTipAudioIE =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySecondTipAudio(playType,
                        trainingType));
            }
            else if (_playTipAudioLoopTime >= _tipWaitTime * 3 && _tipType == TrainingAudioTipType.Third)
            {
                _playTipAudioLoopTime = 0;
                _tipType = TrainingAudioTipType.First;
                _playThirdTipAudioIE =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayThirdTipAudio(playType,
                        trainingType));
            }
        }

        /// <summary>
        /// 底部卡牌 上方汉字循环播放
        /// </summary>
        /// <param name="playType"></param>
        public void UpdateLoopPlayWordAudio(PlayType playType)
        {
            // This method never resets playAudioLoopTime. Once the timer passes voiceLoopTime (5
            // s), every call invokes the delegate until something zeroes the timer. ForcePlayWord
            // zeroes it when it starts and finishes a clip, and the second tip stage zeroes it for
            // Read. Look, Write and WordStone cards never replay here.
            playAudioLoopTime += Time.deltaTime;
            if (playAudioLoopTime < voiceLoopTime) return;
            switch (playType)
            {
                case PlayType.Read:
                    _playWordAudioDelegate?.Invoke(_curWord);
                    break;
                case PlayType.WordGroup:
                    _playWordAudioDelegate?.Invoke(_curWordGroupOrSentence);
                    break;
            }
        }


        public void StopTipAudio()
        {
            // Returns the cycle to stage one, stops all voices and then removes the coroutines.
            // The timer is zeroed only when a third-stage handle is still held. Otherwise the
            // elapsed time carries over: stopping at 15 s puts the stage back to First with 15 s
            // already counted, so stage one fires again on the next AutoPlayTipAudio call.
            _tipType = TrainingAudioTipType.First;
            Audio.Voice.StopAll(false, true);
            if (_playThirdTipAudioIE != null)
            {
                _playTipAudioLoopTime = 0;
            }

            CloseCoroutineID();
            isPlayTipAudio = false;
        }

        /// <summary>
        /// Removes each registered tip coroutine from the current scene and drops its handle. If
        /// the scene or its coroutine manager is null, removal is skipped but the handles are still
        /// cleared.
        /// </summary>
        private void CloseCoroutineID()
        {
            if (_playFirstTipAudioIE != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playFirstTipAudioIE);
                _playFirstTipAudioIE = null;
            }

            if (_playSecondTipAudioIE != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playSecondTipAudioIE);
                _playSecondTipAudioIE = null;
            }

            if (_playThirdTipAudioIE != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playThirdTipAudioIE);
                _playThirdTipAudioIE = null;
            }
        }


        /// <summary>
        /// Stage one plays the intro prompt for the play type; Read uses the listen prompt, and
        /// WordStone picks the fruit or the stone intro by training type. It then speaks the
        /// current character for Read, or the group for WordGroup, through the delegate. A play
        /// type not listed plays nothing but still sets and clears the flag.
        /// </summary>
        public IEnumerator PlayFirstTipAudio(PlayType playType, TrainingItemType trainingType)
        {
            isPlayTipAudio = true;
            // 开始训练语音播放
            switch (playType)
            {
                case PlayType.Read:
                    yield return PlayVoiceCoroutineID(GetStartListenVoicePath());
                    break;
                case PlayType.Look:
                    yield return PlayVoiceCoroutineID(GetStartLookVoicePath());
                    break;
                case PlayType.Write:
                    yield return PlayVoiceCoroutineID(GetStartWriteVoicePath());
                    break;
                case PlayType.WordGroup:
                    yield return PlayVoiceCoroutineID(GetStartWordGroupVoicePath());
                    break;
                case PlayType.WordStone:
                    switch (trainingType)
                    {
                        case TrainingItemType.FruitString:
                            yield return PlayVoiceCoroutineID(GetStartSentenceFruitVoicePath());
                            break;
                        default:
                            yield return PlayVoiceCoroutineID(GetStartSentenceStoneVoicePath());
                            break;
                    }

                    break;
            }

            yield return null;
            isPlayTipAudio = false;
            switch (playType)
            {
                case PlayType.Read:
                    _playWordAudioDelegate?.Invoke(_curWord);
                    break;
                case PlayType.WordGroup:
                    _playWordAudioDelegate?.Invoke(_curWordGroupOrSentence);
                    break;
            }
        }

        /// <summary>
        /// Stage two plays a second prompt for each type, and for WordGroup it speaks the single
        /// character between two prompts. For Read it zeroes the replay timer before speaking the
        /// character, so the 5 s replay loop restarts from that moment.
        /// </summary>
        public IEnumerator PlaySecondTipAudio(PlayType playType, TrainingItemType trainingType)
        {
            isPlayTipAudio = true;
            switch (playType)
            {
                case PlayType.Read:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx03002.ogg");
                    break;
                case PlayType.Look:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx09016.ogg");
                    break;
                case PlayType.Write:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx06002.ogg");
                    break;
                case PlayType.WordGroup:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx04002.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx04003.ogg");
                    break;
                case PlayType.WordStone:
                    switch (trainingType)
                    {
                        case TrainingItemType.FruitString:
                            yield return PlayVoiceCoroutineID(GetStartSentenceFruitVoicePath());
                            break;
                        default:
                            yield return PlayVoiceCoroutineID(GetStartSentenceStoneVoicePath());
                            break;
                    }

                    break;
            }

            yield return null;
            isPlayTipAudio = false;
            switch (playType)
            {
                case PlayType.Read:
                    playAudioLoopTime = 0;
                    _playWordAudioDelegate?.Invoke(_curWord);
                    break;
            }
        }

        /// <summary>
        /// Stage three interleaves prompts with the text: Read speaks the character between two
        /// prompts, and WordGroup speaks the group and then the character, each followed by a
        /// prompt. Look and WordStone repeat the same prompts used in earlier stages.
        /// </summary>
        public IEnumerator PlayThirdTipAudio(PlayType playType, TrainingItemType trainingType)
        {
            isPlayTipAudio = true;
            switch (playType)
            {
                case PlayType.Read:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx03003.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx03004.ogg");
                    break;
                case PlayType.Look:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx09016.ogg");
                    break;
                case PlayType.Write:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx06003.ogg");
                    break;
                case PlayType.WordGroup:
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx04004.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx04005.ogg");
                    break;
                case PlayType.WordStone:
                    switch (trainingType)
                    {
                        case TrainingItemType.FruitString:
                            yield return PlayVoiceCoroutineID(GetStartSentenceFruitVoicePath());
                            break;
                        default:
                            yield return PlayVoiceCoroutineID(GetStartSentenceStoneVoicePath());
                            break;
                    }

                    break;
            }
            
            yield return null;
            isPlayTipAudio = false;
            // Zeroing the timer here as well makes the next cycle count from the moment the third
            // tip finishes, not from when it started.
            _playTipAudioLoopTime = 0;
        }


        /// <summary>
        /// 做完应用题之后的反馈
        /// </summary>
        /// <param name="times">当前的状态</param>
        /// <returns></returns>
        public IEnumerator PlayReadErrorAudioFeedback(int times)
        {
            isPlayTipAudio = true;
            switch (times)
            {
                case 1:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08017.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    break;
                case 2:
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08018.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    break;
                case 3:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08019.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08020.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    break;
            }

            isPlayTipAudio = false;
        }

        /// <summary>
        /// 做完应用题之后的反馈(汉字组/带汉字词语的句子/句子)
        /// </summary>
        /// <param name="times">当前的状态</param>
        /// <returns></returns>
        public IEnumerator PlaySentenceErrorAudioFeedback(int times)
        {
            isPlayTipAudio = true;
            switch (times)
            {
                case 1:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08014.ogg");
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, false);
                    break;
                case 2:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08015.ogg");
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08016.ogg");
                    break;
                case 3:
                    yield return PlayVoiceCoroutineID(PlaySentenceThirdErrorAudio());
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, false);
                    break;
            }

            isPlayTipAudio = false;
        }


        /// <summary>
        /// Never touches isPlayTipAudio. Times 1 plays a single prompt, and times 2 speaks the
        /// group between two prompts.
        /// </summary>
        public IEnumerator PlayWordGroupErrorAudioFeedback(int times)
        {
            switch (times)
            {
                case 1:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08001.ogg");
                    break;
                case 2:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08002.ogg");
                    // 需要传入到当前的word组的语音
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08003.ogg");
                    break;
                case 3:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08005.ogg");
                    yield return ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, false, false);
                    // The last prompt is not awaited. PlayVoiceAsync runs on its own and speaks
                    // the group in its callback after the clip ends, so the coroutine finishes
                    // while that prompt is still playing.
                    PlayVoiceAsync(GetThisVoicePath(), callback: () =>
                    {
                        ForcePlayWord(_curWordGroupOrSentence);
                    });
                    break;
            }
        }

        /// <summary>
        /// 听辨反馈
        /// </summary>
        /// <param name="times"></param>
        public IEnumerator PlayListenErrorAudioFeedback(int times)
        {
            switch (times)
            {
                case 1:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08010.ogg");
                    break;
                case 2:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08011.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08012.ogg");
                    break;
                case 3:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08013.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08021.ogg");
                    break;
            }
        }

        /// <summary>
        /// 看一看反馈
        /// </summary>
        /// <param name="times"></param>
        public IEnumerator PlayLookErrorAudioFeedback(int times)
        {
            // Times 1 and 2 add a 0.5 s pause after the prompt, so the caller resumes slightly
            // after the voice ends.
            switch (times)
            {
                case 1:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx09016.ogg");
                    yield return Coro.Wait(0.5f);
                    break;
                case 2:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08007.ogg");
                    yield return Coro.Wait(0.5f);
                    break;
                case 3:
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08008.ogg");
                    yield return ForcePlayWordCoroutineID(_curWord, true, false, false);
                    yield return PlayVoiceCoroutineID("spritetraincommon.seg/audio/voice/vfx08009.ogg");
                    yield return Coro.Wait(0.2f);
                    // This last ForcePlayWord is not awaited, so the coroutine ends as the
                    // character starts playing.
                    ForcePlayWord(_curWord);
                    break;
            }
        }

        /// <summary>
        /// Turns the callback-based ForcePlayWord into a coroutine by polling a captured flag every
        /// frame. When isAnswer is true and the likes streak is exactly 3 or 6, it also posts the
        /// streak notification and holds for 1.7 s. Each call inside this class passes isAnswer
        /// false.
        /// </summary>
        public IEnumerator ForcePlayWordCoroutineID(string words, bool isCombine = true, bool isSentence = false, bool isAnswer = true)
        {
            var isForcePlayWord = true;
            ForcePlayWord(words, isCombine, isSentence, () => { isForcePlayWord = false; });
            while (isForcePlayWord) yield return null;

            if (isAnswer && (_trainingProxy.continueLikesNum == 3 || _trainingProxy.continueLikesNum == 6))
            {
                AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _trainingProxy.continueLikesNum);
                yield return Coro.Wait(1.7f);
            }
        }

        /// <summary>
        /// A one-character text is looked up by itself, while longer text needs _curWord and is
        /// looked up by it, so groups and sentences always match the current character's entry.
        /// Empty text, or longer text with no current character, invokes the callback at once with
        /// no audio. A cached clip plays straight away; otherwise the clip is loaded
        /// asynchronously.
        /// </summary>
        public async void ForcePlayWord(string words, bool isCombine = true, bool isSentence = false, Action callback = null)
        {
            if (string.IsNullOrEmpty(words))
            {
                callback?.Invoke();
                return;
            }

            WordLibrary data;
            if (words.Length == 1)
            {
                data = Finder.Get<WordLibrary>(words);
            }
            else
            {
                if (string.IsNullOrEmpty(_curWord))
                {
                    callback?.Invoke();
                    return;
                }
                data = Finder.Get<WordLibrary>(_curWord);
            }

            isWordAudioOver = false;
            playAudioLoopTime = 0;

            var tempClip = GetCurrentAudioClip(words, data, isCombine, isSentence);
            var length = 0f;
            if (tempClip != null)
            {
                Audio.Voice.Play(tempClip.name, tempClip);
                length = tempClip.length;
                // A clip length of zero or less falls back to 0.5 s, so the icon notification and
                // the wait always cover a positive time.
                if (length <= 0) length = 0.5f;
                AppCore.Facade.SendNotification("spritetraincommoncmds_play_audio_icon", length);
                await UniTask.Delay(TimeSpan.FromSeconds(length), cancellationToken: Token)
                    .SuppressCancellationThrow();
                // After disposal the callback is skipped and isWordAudioOver stays false.
                if (IsDisposed) return;
                isWordAudioOver = true;
                playAudioLoopTime = 0;
                callback?.Invoke();
            }
            else
            {
                // The lambda shares the captured length. A null clip from a failed load plays
                // nothing, but the 0.5 s wait and the callback still run, so callers polling for
                // the end do not stall.
                GetCurrentAudioClipAsync(words, data, isCombine, isSentence, async clip1 =>
                {
                    if (clip1 == null)
                        length = 0;
                    else
                    {
                        Audio.Voice.Play(clip1.name, clip1);
                        length = clip1.length;
                    }

                    if (length <= 0) length = 0.5f;
                    AppCore.Facade.SendNotification("spritetraincommoncmds_play_audio_icon", length);
                    await UniTask.Delay(TimeSpan.FromSeconds(length), cancellationToken: Token)
                        .SuppressCancellationThrow();
                    if (IsDisposed) return;
                    isWordAudioOver = true;
                    playAudioLoopTime = 0;
                    callback?.Invoke();
                });
            }
        }

        /// <summary>
        /// The cache key depends on the case. A single character or a sentence uses the text
        /// itself. A combined term joins the text, the 的 character and data.WORD. A plain term uses
        /// the text. The method returns null when no key matches.
        /// </summary>
        public AudioClip GetCurrentAudioClip(string words, WordLibrary data, bool isCombine, bool isSentence)
        {
            if (words.Length == 1 || isSentence)
            {
                if (_wordClipDic.ContainsKey(words))
                    return _wordClipDic[words];
            }
            else if (isCombine)
            {
                var word = words + "的" + data.WORD;
                if (_wordClipDic.ContainsKey(word))
                    return _wordClipDic[word];
            }
            else
            {
                if (_wordClipDic.ContainsKey(words))
                    return _wordClipDic[words];
            }

            return null;
        }

        /// <summary>
        /// The loader order follows the same cases. A single character loads by data.WORD alone. A
        /// sentence loads by entry and text. A combined term first tries the combine loader and
        /// falls back to the plain term loader when that returns null. Anything else loads as a
        /// plain term. A loaded clip is cached under the words text, and a null result or an
        /// exception is logged and passed to the callback as null.
        /// </summary>
        public async void GetCurrentAudioClipAsync(string words, WordLibrary data, bool isCombine, bool isSentence,
            Action<AudioClip> callback)
        {
            try
            {
                AudioClip tempClip = null;
                if (words.Length == 1)
                    (_, tempClip) = await _resourceUtility.LoadWordAudio(data.WORD).SuppressCancellationThrow();
                else if (isSentence)
                    (_, tempClip) = await _resourceUtility.LoadWordSentenceAudio(data.WORD, words).SuppressCancellationThrow();
                else if (isCombine)
                {
                    (_, tempClip) = await _resourceUtility.LoadWordCombineTermAudio(data.WORD, words).SuppressCancellationThrow();
                    if (IsDisposed) return;
                    if (tempClip == null)
                        (_, tempClip) = await _resourceUtility.LoadWordTermAudio(data.WORD, words).SuppressCancellationThrow();
                }
                else
                    (_, tempClip) = await _resourceUtility.LoadWordTermAudio(data.WORD, words).SuppressCancellationThrow();
                if (IsDisposed) return;
                if (tempClip != null)
                {
                    AddWordAudioClip(words, tempClip);
                    callback?.Invoke(tempClip);
                }
                else
                {
                    Log.Error("无音效:" + words);
                    callback?.Invoke(null);
                }
            }
            catch (Exception e)
            {
                Log.Error("加载不到- " + words + " -音频 -> " + e);
                callback?.Invoke(null);
            }
        }

        /// <summary>
        /// Replaces an existing entry, so the last loaded clip for a key wins; otherwise adds a new
        /// one.
        /// </summary>
        private void AddWordAudioClip(string key, AudioClip clip)
        {
            if (_wordClipDic.ContainsKey(key))
            {
                _wordClipDic[key] = clip;
                return;
            }

            _wordClipDic.Add(key, clip);
        }

        /// <summary>
        /// 异步播放语音
        /// </summary>
        /// <param name="path">语音路径</param>
        /// <param name="time">要等待的时间</param>
        /// <param name="callback">回调</param>
        public async void PlayVoiceAsync(string path, float time = 0, Action callback = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                callback?.Invoke();
                return;
            }

            var info = await Audio.Voice.PlayAsync(path, Token);
            if (IsDisposed) return;
            // The wait lasts the clip length plus the extra time. For example, a 2.3 s clip with
            // time 0.5 gives 2.8 s before the callback. A null play result skips the wait.
            if (info != null)
                await UniTask.Delay(TimeSpan.FromSeconds(info.Length + time), cancellationToken: Token)
                    .SuppressCancellationThrow();
            if (IsDisposed) return;
            callback?.Invoke();
        }
        
        
        /// <summary>
        /// Unlike PlayVoiceAsync, the returned task completes as soon as the voice has started. The
        /// wait for the clip length and the callback run separately in ForceOver, so an awaiting
        /// caller resumes at playback start and learns of the end only through the callback.
        /// </summary>
        public async UniTask PlayVoiceAsyncTask(string path, float time = 0, Action callback = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                callback?.Invoke();
                return;
            }

            var info = await Audio.Voice.PlayAsync(path, Token);
            if (IsDisposed) return;
            ForceOver().Forget();

            async UniTaskVoid ForceOver()
            {
                if (info != null)
                    await UniTask.Delay(TimeSpan.FromSeconds(info.Length + time), cancellationToken: Token)
                        .SuppressCancellationThrow();
                if (IsDisposed) return;
                callback?.Invoke();
            }
        }

        /// <summary>
        /// 播放语音（协程）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public IEnumerator PlayVoiceCoroutineID(string path)
        {
            if(string.IsNullOrEmpty(path))
               yield break;
            
            var isPlayVoice = true;
            PlayVoiceAsync(path, 0, () => { isPlayVoice = false; });
            
            while (isPlayVoice)
                yield return null;
        }

        /// <summary>
        /// 播放语音（协程）
        /// </summary>
        /// <param name="path"></param>
        /// <param name="afterVoiceLoaded">语音加载完成后执行的回调</param>
        /// <returns></returns>
        public IEnumerator PlayVoiceCoroutineID(string path, Action afterVoiceLoaded)
        {
            if (string.IsNullOrEmpty(path))
                yield break;
            
            var isPlayVoice = true;
            PlayAndNotify().Forget();

            while (isPlayVoice)
                yield return null;

            async UniTaskVoid PlayAndNotify()
            {
                await PlayVoiceAsyncTask(path, 0, () => { isPlayVoice = false; });
                afterVoiceLoaded?.Invoke();
            }
        }

        public string PlayAnswerSuccessAudio()
        {
            var paths = new[]
            {
                "spritetraincommon.seg/audio/voice/vfx02002.ogg",
                "spritetraincommon.seg/audio/voice/vfx02003.ogg",
                "spritetraincommon.seg/audio/voice/vfx02004.ogg",
                "spritetraincommon.seg/audio/voice/vfx02005.ogg",
                "spritetraincommon.seg/audio/voice/vfx02006.ogg"
            };
            // Random.Range with int bounds excludes the upper bound, so the index is 0 to 4 and
            // each of the five clips can be chosen.
            var path = paths[Random.Range(0, paths.Length)];
            // On a likes streak of exactly 3 or 6 it plays nothing and returns null. Otherwise it
            // starts the chosen clip without awaiting it and returns its path.
            if (_trainingProxy.continueLikesNum == 3 || _trainingProxy.continueLikesNum == 6) return null;
            Audio.Voice.PlayAsync(path, Token);
            return path;
        }


        /// <summary>
        /// Keeps isPlayWriteSuccessAudio true while one of three random clips plays to its end. On
        /// a likes streak of 3 or 6, it also stays true for another 1.5 s while the streak
        /// notification shows.
        /// </summary>
        public async void PlayWriteSuccessAudio()
        {
            isPlayWriteSuccessAudio = true;
            var paths = new[]
            {
                "spritetraincommon.seg/audio/voice/vfx06004.ogg",
                "spritetraincommon.seg/audio/voice/vfx06005.ogg",
                "spritetraincommon.seg/audio/voice/vfx06006.ogg"
            };
            var info = await Audio.Voice.PlayAsync(paths[Random.Range(0, paths.Length)], Token);
            if (info != null)
                await UniTask.Delay(TimeSpan.FromSeconds(info.Length), cancellationToken: Token)
                    .SuppressCancellationThrow();
            if (_trainingProxy.continueLikesNum == 3 || _trainingProxy.continueLikesNum == 6)
            {
                AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes",
                    _trainingProxy.continueLikesNum);
                await UniTask.Delay(TimeSpan.FromSeconds(1.5f), cancellationToken: Token)
                    .SuppressCancellationThrow();
            }

            isPlayWriteSuccessAudio = false;
        }

        #region Getter and Setter

        /// <summary>
        /// Each getter in this region returns one fixed voice asset path. The tip stages and
        /// feedback coroutines choose among them.
        /// </summary>
        public string GetStartReadVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx07001.ogg";
        }

        public string GetStartWriteVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx06001.ogg";
        }

        public string GetStartWordGroupVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx04001.ogg";
        }

        public string GetStartLookVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx09016.ogg";
        }

        public string GetStartListenVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx03001.ogg";
        }

        public string GetStartSentenceFruitVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx05001.ogg";
        }

        public string GetStartSentenceStoneVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx05002.ogg";
        }

        public string GetThisVoicePath()
        {
            return "spritetraincommon.seg/audio/voice/vfx02007.ogg";
        }

        public string PlaySentenceThirdErrorAudio()
        {
            return "spritetraincommon.seg/audio/voice/vfx08022.ogg";
        }

        #endregion

        #region Enums

        /// <summary>
        /// The stages cycle First, Second, Third and back to First. None holds only before
        /// Initialize.
        /// </summary>
        private enum TrainingAudioTipType // 播放提示语音类型
        {
            None,
            First,
            Second,
            Third
        }

        #endregion

        #region Delegate

        /// <summary>
        /// Receives the text to speak, which is either the current character or the current group
        /// or sentence.
        /// </summary>
        public delegate void PlayWordAudio(string word);

        #endregion
    }
};
