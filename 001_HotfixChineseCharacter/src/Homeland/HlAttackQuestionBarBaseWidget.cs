/*
 * Runs one question bar in a boss-attack panel. It fades the bar in, reads the target word's
 * audio, and repeats that reading on a loop until the question ends. Subclasses fill _options,
 * load images and handle answers; this base builds distractor lists from the WordLibrary table and
 * plays right or wrong feedback. The expected order is InitFinder, InitBarData, SetOptionCount,
 * then ShowBar, whose background fade enables clicks and starts reading. Reading state is shared
 * through _isPlaying, _isQuestionEnd, _wordAudioClip and the _loopCor handle, which StopRead and
 * OnDispose clear.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackQuestionBarBaseWidget : BaseWidget
    {
        /// <summary>
        /// Set by SetOptionCount; ReadWord switches on it to choose which audio to load.
        /// </summary>
        protected UI_Frm_HlBossAttackPanelMediator.AttackQuestionType _attackQuestionType;
        protected WordLibrary _targetWord;

        protected HlNormalClickBaseWidget _barClickArea;
        protected PlayAudioIconWidget _playAudioIconWidget;
        
        /// <summary>
        /// Filled by subclasses; SetIsCanInteractive logs and returns early while this is still
        /// null.
        /// </summary>
        protected HlAttackQuestionOptionBaseWidget[] _options;
        /// <summary>
        /// Index that ReadWord uses into _targetWord.Terms or _targetWord.Sentences when loading
        /// term or sentence audio.
        /// </summary>
        protected int _termsIndex;
        /// <summary>
        /// Audio for the current question; ShowBar and StopRead reset it to null, so the next
        /// ReadWord loads it again.
        /// </summary>
        protected AudioClip _wordAudioClip;

        /// <summary>
        /// True while the looped reading is sounding; ReadWord will not start while it is set, and
        /// LoopReadQuestion clears it before the 5 second pause so a click on the bar can reread
        /// during the pause.
        /// </summary>
        protected bool _isPlaying;
        /// <summary>
        /// Handle of the looping read coroutine, kept so TipVoice, StopRead and OnDispose can
        /// remove it before another starts or the widget goes away.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _loopCor;
        /// <summary>
        /// Owner object that every read coroutine is added against; it is created in Initialize and
        /// disposed in OnDispose.
        /// </summary>
        private ILRuntime.Redstone.ISObject _refSObject;
        

        /// <summary>
        /// Either 2 or 4, as chosen by SetOptionCount.
        /// </summary>
        protected int  _optionCount;

        /// <summary>
        /// Read by SetOptionCount, so SetIsInFreeCheckpoint must be called before it to take
        /// effect.
        /// </summary>
        private bool _isInFreeCheckpoint;
        
        /// <summary>
        /// Set once the question is resolved; it stops ReadWord and both answer progress methods,
        /// and ShowBar clears it for the next word.
        /// </summary>
        protected bool _isQuestionEnd;

        private Image _bgImage;
        /// <summary>
        /// Four speaker images that fade together with the background.
        /// </summary>
        private Image[] _soundImage;
        private GameObject[] _soundWaves;

        private HorizontalLayoutGroup _horizontalLayout;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new ILRuntime.Redstone.SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The pending read loop is removed as well, so it cannot keep calling TipVoice after
            // disposal.
            _refSObject?.Dispose();
            if (_loopCor != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
        }

        /// <summary>
        /// Wraps the "题目" node in a click widget that starts disabled and ignores scale and click
        /// sound; a click rereads the word. It relies on InitFinder having filled _bgImage,
        /// _soundImage and _soundWaves, and starts every image fully transparent so ShowBar can
        /// fade it in.
        /// </summary>
        public virtual void InitBarData()
        {
            _barClickArea = this.AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("题目",  transform).transform);
            _barClickArea.SetIsIgnoreScale(true);
            _barClickArea.SetIsIgnoreSound(true);
            _barClickArea.SetIsCanClick(false);
            _barClickArea.SetClickCallback(OnClickBar);

            _playAudioIconWidget = this.AddWidget<PlayAudioIconWidget>(BaseView.FindObject("喇叭",  transform).transform);
            _playAudioIconWidget.SetSoundWaves(_soundWaves);
            
            _bgImage.ColorAlpha(0);
            for (int i = 0; i < _soundImage.Length; i++)
            {
                _soundImage[i].ColorAlpha(0);
            }
        }

        public void SetIsInFreeCheckpoint(bool isIn)
        {
            _isInFreeCheckpoint = isIn;
        }

        protected void SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType type)
        {
            _attackQuestionType = type;
            // Example: 听音辨字判断题 gives 2 options at spacing 100 even outside a free checkpoint; any
            // other type gives 2 at 100 inside a free checkpoint, or 4 at 55 otherwise.
            var spacingLayout = BaseView.FindObject("Container", transform).GetComponent<HorizontalLayoutGroup>();

            if (_attackQuestionType == UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音辨字判断题)
            {
                _optionCount = 2;
                spacingLayout.spacing = 100;
            }
            else if (_isInFreeCheckpoint)
            {
                _optionCount = 2;
                spacingLayout.spacing = 100;
            }
            else
            {
                _optionCount = 4;
                spacingLayout.spacing = 55;
            }
            XPI.Log.Info($"{_attackQuestionType} _isInFreeCheckpoint：{_isInFreeCheckpoint} _optionCount：{_optionCount}  spacing:{spacingLayout.spacing}");
        }
        
        public virtual void ShowBar(float fadeTime, WordLibrary word)
        {
            // Resetting the end flag and cached clip here lets the same bar be reused for a new
            // word.
            _isQuestionEnd = false;
            _wordAudioClip = null;
            _targetWord = word;
            // LoadImage is not awaited, so the fade starts at once while images load.
            LoadImage();
            gameObject.SetActive(true);
            // Only the background fade's completion calls ShowEndCallback, so interaction and
            // reading begin fadeTime seconds after the call.
            _bgImage.DOFade(1, fadeTime).SetLink(_bgImage.gameObject).OnComplete(()=>ShowEndCallback());

            for (int i = 0; i < _soundImage.Length; i++)
            {
                _soundImage[i].DOFade(1, fadeTime).SetLink(_soundImage[i].gameObject);
            }
        }

        public virtual void HideBar(float fadeTime = 0.5f)
        {
            // The object is deactivated before the fades start; StopRead(false) ends this bar's
            // loop without silencing other voices.
            gameObject.SetActive(false);
            _bgImage.DOFade(0, fadeTime).SetLink(_bgImage.gameObject);
            for (int i = 0; i < _soundImage.Length; i++)
            {
                _soundImage[i].DOFade(0, fadeTime).SetLink(_soundImage[i].gameObject);
            }
            
            StopRead(false);
        }
        
        public void SetIsCanInteractive(bool isCan)
        {
            if (_options == null)
            {
                XPI.Log.Info(transform.name + "_options 没有初始化 检查检查");
                return;
            }

            // Options are switched before the bar click area is checked, so when _barClickArea is
            // null the options have already changed.
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].SetIsCanClick(isCan);
            }

            if (_barClickArea == null)
            {
                XPI.Log.Info(transform.name + "_barClickArea 没有初始化 检查检查");
                return;
            }

            _barClickArea.SetIsCanClick(isCan);
        }

        protected virtual async void LoadImage()
        {
            // Does nothing here; overrides load the images for _targetWord.
            await UniTask.CompletedTask;
        }

        protected virtual void ShowEndCallback()
        {
            // Runs when the ShowBar background fade completes.
            SetIsCanInteractive(true);
            ReadWord();
        }

        protected virtual void AnswerCallback(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            // The base reaction to an answer is only to stop the reading loop.
            StopRead();
        }
        
        /// <summary>
        /// 获取普通词干选项
        /// </summary>
        /// <param name="count"></param>
        /// <param name="targetWord"></param>
        /// <param name="isComparePinYin"></param>
        /// <returns></returns>
        protected List<string> GetNormalWordOptions(int count, WordLibrary targetWord, bool isComparePinYin = true)
        {
            // The correct answer sits at index 0. Random entries are drawn from a copy of the
            // table, skipping any whose WORD is already listed and, when isComparePinYin is set,
            // any whose Pinyin is already listed. For example, with count 4, a candidate sharing
            // the target's pinyin is dropped and another is drawn; the target itself is skipped
            // because its WORD is already present.
            var options = new List<string> { targetWord.WORD };
            List<string> pinyins = new List<string> { targetWord.Pinyin };

            int randomIndex = 0;
            // Every drawn entry is removed whether or not it was accepted, so no entry is tried
            // twice.
            List<WordLibrary> wordLibraries = new List<WordLibrary>(Hotfix.Table.Finder.All<WordLibrary>());
            do
            {
                // When the table runs out, the list is returned with fewer than count entries.
                if(wordLibraries.Count==0)
                    break;
                
                randomIndex = Random.Range(0, wordLibraries.Count);
                var tempWord = wordLibraries[randomIndex];
                if (options.Contains(tempWord.WORD) == false)
                {
                    if (isComparePinYin)
                    {
                        if (pinyins.Contains(tempWord.Pinyin) == false)
                        {
                            options.Add(tempWord.WORD);
                            pinyins.Add(tempWord.Pinyin);
                        }
                    }
                    else
                    {
                        options.Add(tempWord.WORD);
                    }
                }

                wordLibraries.RemoveAt(randomIndex);
            } while (options.Count < count);
            return options;
        }
        
        /// <summary>
        /// 获取词语的词干选项
        /// </summary>
        /// <param name="count"></param>
        /// <param name="targetWord"></param>
        /// <param name="isComparePinYin"></param>
        /// <returns></returns>
        protected List<string> GetNormaTermOptions(int count, WordLibrary targetWord, int termIndex, bool isComparePinYin)
        {
            // Works like GetNormalWordOptions but on terms: the answer is Terms[termIndex] with
            // TermPinyins[termIndex], which must both be valid indices. Other words offer only
            // their first term and pinyin, and words with no terms are skipped.
            var options = new List<string> { targetWord.Terms[termIndex] };
            List<string> pinyins = new List<string> { targetWord.TermPinyins[termIndex] };

            int randomIndex = 0;
            List<WordLibrary> wordLibraries = new List<WordLibrary>(Hotfix.Table.Finder.All<WordLibrary>());
            do
            {
                if(wordLibraries.Count==0)
                    break;

                randomIndex = Random.Range(0, wordLibraries.Count);
                var tempWord = wordLibraries[randomIndex];
                if (tempWord.Terms.Length > 0)
                {
                    if (options.Contains(tempWord.Terms[0]) == false)
                    {
                        if (isComparePinYin)
                        {
                            if (pinyins.Contains(tempWord.TermPinyins[0]) == false)
                            {
                                options.Add(tempWord.Terms[0]);
                                pinyins.Add(tempWord.TermPinyins[0]);
                            }
                        }
                        else
                        {
                            options.Add(tempWord.Terms[0]);
                        }
                    }

                }
                wordLibraries.RemoveAt(randomIndex);
            } while (options.Count < count);
            return options;
        }
        
        private void OnClickBar()
        {
            ReadWord();
        }

        protected virtual async void ReadWord(bool isNeedTip = true, float delayTime = 0)
        {
            // State is checked again after the delay, since the widget may be disposed, a loop may
            // have started or the question may have ended while waiting.
            if (_isPlaying || _isQuestionEnd)
                return;
            // 等待延迟读题
            await UniTask.DelaySeconds(delayTime);
            if (IsDisposed || _isPlaying || _isQuestionEnd)
                return;
            // StopRead clears _wordAudioClip, so the branch below always reloads the clip.
            StopRead();
         
            // 读词语
            if (_wordAudioClip==null)
            {
                // Any type without a case here, such as 听音辨字判断题, leaves the clip null and ends at
                // the missing-audio log below.
                switch (_attackQuestionType)
                {
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图识字:
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音辨字:
                    {
                        // SuppressCancellationThrow returns a tuple instead of throwing, so a
                        // cancelled load gives the default Result, a null clip.
                        _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(_targetWord.WORD).SuppressCancellationThrow()).Result;
                    }
                        break;
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图选词:
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音选词:
                    {
                        _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _targetWord.Terms[_termsIndex]).SuppressCancellationThrow()).Result;
                    }
                        break; 
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图填词:
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音填词:
                    {
                        // With isNeedTip false, the 填词 types load no clip at all.
                        if (isNeedTip)
                        {
                            _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _targetWord.Terms[_termsIndex],isNeedTip).SuppressCancellationThrow()).Result;
                        }
                    }
                        break;
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.选词填句:
                    case UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.选字填句:
                    {
                        _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordSentenceAudio(_targetWord.WORD, _targetWord.Sentences[_termsIndex]).SuppressCancellationThrow()).Result;
                    }
                        break;
                }
            }
            // The load is awaited, so the widget may have been disposed meanwhile.
            if (IsDisposed)
                return;
            
            if (_wordAudioClip == null)
            {
                XPI.Log.Info("未加载到音频：" + this._targetWord.WORD, Color.red);
            }else if (_isQuestionEnd || gameObject.activeSelf==false)
            {
                // If the question ended or the bar was hidden during the load, the clip is dropped
                // and other voices keep playing.
                XPI.Log.Info($"_isQuestionEnd:{_isQuestionEnd} gameObject.activeSelf:{gameObject.activeSelf} 强制关闭", Color.red);
                StopRead(false);
            }
            else
            {
                // A tip read loops through TipVoice with the speaker animation; otherwise the clip
                // is played once, without the animation or loop.
                if (isNeedTip)
                {
                    TipVoice();
                }
                else
                {
                    Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
                }
            }
        }

        protected void TipVoice()
        {
            // Any existing loop is removed first so only one loop runs; _isPlaying is set before
            // the new one starts, so ReadWord calls made in between return early.
            if (_loopCor != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
            _isPlaying = true;
            _loopCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(_refSObject,LoopReadQuestion());
        }

        protected virtual System.Collections.IEnumerator LoopReadQuestion()
        {
            // Example: a 1.2 second clip sounds, then the loop waits 5 seconds and calls TipVoice,
            // so the word repeats every 6.2 seconds until StopRead or OnDispose removes the
            // coroutine.
            var waitS = Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip).Length;
            _playAudioIconWidget.Play(waitS);
            yield return ILRuntime.Redstone.Coro.Wait(waitS);
            _isPlaying = false;
            yield return ILRuntime.Redstone.Coro.Wait(5f);
            TipVoice();
        }
        
        protected void StopRead(bool isStopAllVoice = true)
        {
            // HideBar and ReadWord's forced close pass false to skip Audio.Voice.StopAll. Clearing
            // the clip makes the next ReadWord load it again. _playAudioIconWidget must already
            // exist from InitBarData.
            _isPlaying = false;
            if (_loopCor!=null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }

            if (isStopAllVoice)
            {
                Audio.Voice.StopAll();
            }
            _wordAudioClip = null;
            _playAudioIconWidget.Stop();
        }

        public void UpdateQuestionEnd()
        {
            // Blocks new reads and both answer progress methods, but does not stop a loop that is
            // already running.
            _isQuestionEnd = true;
        }
        
        private float PlayOptionVoice(bool isSuccess)
        {
            // Only a success plays a voice; the return is that clip's length, or 0 on failure.
            float wordFullTime = 0;
            if (isSuccess)
            {
                wordFullTime =  Audio.Voice.Play("homelandmainland.seg/audio/voice/vboss01025.ogg",false).Length;
            }

            return wordFullTime;
        }

        private void PlayOptionSound(bool isSuccess)
        {
            if (isSuccess)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01002.ogg",false);
                // Random.Range with int bounds excludes the maximum, so this yields 0 or 1 and
                // picks either success effect with equal chance.
                if (Random.Range(0, 2) == 0)
                {
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgboss01109.ogg",false);
                }
                else
                {
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgboss01110.ogg",false);
                }
            }
            else
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01003.ogg",false);
            }
        }
        
        protected virtual async UniTask PlayRightProgress(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            // The guard stops a second correct tap; ending the question and disabling clicks
            // before the feedback makes later taps ignored.
            if (_isQuestionEnd)
            {
                return;
            }
            
            UpdateQuestionEnd();
            SetIsCanInteractive(false);

            #region 播放对错特效
            PlayOptionVoice(true);
            PlayOptionSound(true);
            #endregion

            #region 播放选项 对应的动画 (出现一颗爱心 播放消失的动画)
            optionBaseWidget.SetRightState();
            #endregion
            // The 0.7 second wait gives the right-state animation time before the answer is sent
            // as true.
            await  UniTask.DelaySeconds(0.7f);
            
            if (IsDisposed)
            {
                return;
            }
            
            //此方法将答案类型返回
            AppCore.Facade.SendNotification("hllandbossattackcmds_answer_attack_question", true);
        }

        protected virtual async UniTask PlayWrongProgress(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            // A wrong answer neither ends the question nor disables clicks, so the player can try
            // another option.
            if (_isQuestionEnd)
            {
                return;
            }

            #region 播放对错特效
            PlayOptionVoice(false);
            PlayOptionSound(false);
            #endregion

            #region 播放选项 对应的动画(播放一次滚动动画)
            optionBaseWidget.SetWrongState();
            #endregion

            //此方法将答案类型返回
            AppCore.Facade.SendNotification("hllandbossattackcmds_answer_attack_question", false);       

            // The reread is not awaited and starts after 0.7 seconds, while the chosen option
            // begins hiding over 0.125 seconds at the 0.5 second mark.
            ReadWord(true, 0.7f);
            await UniTask.DelaySeconds(0.5f);

            if (IsDisposed)
            {
                return;
            }
            optionBaseWidget.HideOption(0.125f);
        }
        
        protected HlAttackQuestionBarBaseWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            // The two sound-wave objects are also entries 2 and 3 of _soundImage, so they fade
            // with the speaker, and they are handed to the speaker widget in InitBarData.
            base.InitFinder();

            _bgImage = BaseView.FindObject("题目",  transform).GetComponent<Image>();
            _soundWaves = new GameObject[2];
            _soundWaves[0] = BaseView.FindObject("喇叭/喇叭纹1", transform);
            _soundWaves[1] = BaseView.FindObject("喇叭/喇叭纹2", transform);

            _soundImage = new Image[4];
            _soundImage[0] = BaseView.FindObject("喇叭",  transform).GetComponent<Image>();
            _soundImage[1] = BaseView.FindObject("喇叭/喇叭", transform).GetComponent<Image>();
            _soundImage[2] = BaseView.FindObject("喇叭/喇叭纹1", transform).GetComponent<Image>();
            _soundImage[3] = BaseView.FindObject("喇叭/喇叭纹2", transform).GetComponent<Image>();

            this._horizontalLayout = BaseView.FindObject("Container", transform).GetComponent<HorizontalLayoutGroup>();
        }
    }
}
