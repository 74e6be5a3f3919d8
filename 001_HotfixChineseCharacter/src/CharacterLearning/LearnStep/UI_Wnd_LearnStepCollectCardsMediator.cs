/*
 * Runs a card-collecting exercise for one WordLibrary entry taken from the view's data, after
 * making sure an InterferenceProxy is registered. Init loads audio and sprites and gives every
 * child of CardGroup a card widget with a right or wrong role. Notifications drive the flow:
 * LEARN_INTERACTION_START slides the cards in and starts voice guidance, right clicks either
 * advance the bar or open a display panel whose DISPLAY_PANEL_FINISH advances it, and on reaching
 * _targetCount advances the mediator sends LEARN_INTERACTION_OVER, which it also handles by
 * sliding the cards out. On TV it also registers the cards as remote-control buttons.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepCollectCardsMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_LearnStepCollectCardsMediator";

        //引用对象
        private readonly UI_Wnd_LearnStepCollectCardsView _view;
        /// <summary>
        /// Progress bar; its UpPresent callback is what drives CheckFinish.
        /// </summary>
        private CollectCardsBarWidget _barWidget;
        private CollectCardsItemWidget[] _itemWidgets;
        
        //内部变量
        private LearnStepProxy _learnStepProxy;
        private InterferenceProxy _interferenceProxy;
        /// <summary>
        /// True from a term-image click until DISPLAY_PANEL_FINISH; while set, guidance is not
        /// rescheduled and clicks are not re-enabled.
        /// </summary>
        private bool _isInTermPanel;
        /// <summary>
        /// Set on the first BindTVButton so the remote-control config component is added to
        /// CardGroup only once.
        /// </summary>
        private bool _isAddedConfig;
        /// <summary>
        /// Number of bar advances needed to finish, set in SetInfo.
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// Counts every CheckCloseClick call, compared with _targetCount to lock the cards.
        /// </summary>
        private int _rightCount;
        /// <summary>
        /// Counts bar advances from UpPresent; each advance passes its own snapshot to CheckFinish.
        /// </summary>
        private int _finishCount;
        /// <summary>
        /// Consecutive wrong clicks; reset by any right click and after every second wrong one.
        /// </summary>
        private int _errorCount;
        private WordLibrary _data;
        /// <summary>
        /// The guide sequence currently running; StopGuide kills it, so only one runs at a time.
        /// </summary>
        private Tween _guideTween;
        private AudioClip _wordClip;
        /// <summary>
        /// Term audio keyed by term text, filled in the background by GetAudio and read in
        /// PlayGuideAudio.
        /// </summary>
        private Dictionary<string, AudioClip> _termClipDic;

        /// <summary>
        /// The view is cast with as, so _view is null if the component has another type.
        /// </summary>
        public UI_Wnd_LearnStepCollectCardsMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LearnStepCollectCardsView;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(LearnStepDisplayCmds.DISPLAY_PANEL_FINISH);
            list.Add(LearnStepCmds.LEARN_INTERACTION_OVER);
            list.Add(LearnStepCmds.LEARN_INTERACTION_START);
            list.Add(LearnStepCmds.LEARN_STEP_OVER);
            list.Add(LearnStepCmds.SKIP_LEARN_STEP);
            return list;
        }

        /// <summary>
        /// DISPLAY_PANEL_FINISH counts the viewed term as one bar advance with no delay, using
        /// args[0] as the object to animate; step over and skip both close this window.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case LearnStepDisplayCmds.DISPLAY_PANEL_FINISH:
                    AppCore.Facade.SendNotification(LearnStepDisplayCmds.HIDE_MASK);
                    _isInTermPanel = false;
                    UpPresent(args[0] as GameObject, 0f);
                    break;
                case LearnStepCmds.LEARN_INTERACTION_START:
                    Start();
                    break;
                case LearnStepCmds.LEARN_INTERACTION_OVER:
                    Hide();
                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                case LearnStepCmds.SKIP_LEARN_STEP:
                    AppCore.UI.Close(UIs.WndLearnStepCollectCards);
                    break;
            }
        }

        public override void OnInitData()
        {
            Init();
        }
        
        /// <summary>
        /// Removes the InterferenceProxy that Init may have registered.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            AppCore.Facade.RemoveProxy(InterferenceProxy.NAME);
        }

        /// <summary>
        /// Persisted first-time flag: while false, the opening guide shows a click hint instead of
        /// the idle loop, and StopGuide does not send HIDE_GUIDE; the first CheckCloseClick sets
        /// it.
        /// </summary>
        public bool IsLearnStepFirstCollectCardsEd
        {
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsLearnStepFirstCollectCardsEd;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsLearnStepFirstCollectCardsEd = value;
        }

        /// <summary>
        /// SetInfo is async void and cannot be awaited, so the display panel is shown while sprites
        /// are still loading.
        /// </summary>
        private async void Init()
        {
            var data = (WordLibrary)_view.data[0];
            _data = data;
            _interferenceProxy = AppCore.Facade.GetProxy<InterferenceProxy>(InterferenceProxy.NAME);
            if (_interferenceProxy == null)
            {
                _interferenceProxy = new InterferenceProxy();
                AppCore.Facade.RegisterSceneProxy(_interferenceProxy);
            }
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
            _barWidget = AddWidget<CollectCardsBarWidget>(_view.Bar.transform);
            SetInfo(data);
            await AppCore.UI.ShowAsync(UIs.WndLearnStepDisplayPanel);
        }

        /// <summary>
        /// Fire-and-forget; on a cancelled load SuppressCancellationThrow yields a default (null)
        /// clip. Only the first two terms are loaded, matching the two term cards.
        /// </summary>
        private async void GetAudio()
        {
            _wordClip = (await _learnStepProxy.GetWordAudioClip(_data.WORD).SuppressCancellationThrow()).Item2;
            _termClipDic = new Dictionary<string, AudioClip>();
            for (int i = 0; i < 2; i++)
            {
                var term = _data.Terms[i];
                _termClipDic.Add(term, (await _learnStepProxy.GetTermAudioClip(term).SuppressCancellationThrow()).Item2);
            }
        }

        /// <summary>
        /// Roles are assigned by index in _itemWidgets after OutOfOrder is applied to it. With 8
        /// cards: 0 is the character image (word), 1 and 2 are term images, 3 and 4 are
        /// interference images (wrong), 5 and 6 take the two error words (wrong), and 7 is the word
        /// as text.
        /// </summary>
        private async void SetInfo(WordLibrary data)
        {
            // Four right cards in that layout (indices 0, 1, 2 and the last), hence four advances.
            _targetCount = 4;
            GetAudio();
            // Destroyed is rechecked after every await so a window closed mid-load stops before
            // touching widgets.
            if (Destroyed)
                return;
            
            //item赋值
            var scrollRectTransform = _view.CardGroup.transform;
            var itemCount = scrollRectTransform.childCount;
            _itemWidgets = new CollectCardsItemWidget[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                _itemWidgets[i] = AddWidget<CollectCardsItemWidget>(scrollRectTransform.GetChild(i));
            }
            _itemWidgets.OutOfOrder();
            
            string word = data.WORD;
            _interferenceProxy.GetInterferenceTerm(new string[] { data.Terms[0], data.Terms[1] }).OutOfOrder();
            
            var sprites = new Sprite[5];
            sprites[0] = (await _learnStepProxy.GetCharacterSprite(word).SuppressCancellationThrow()).Item2;
            if (Destroyed)
                return;
            sprites[1] = (await _learnStepProxy.GetTermSprite(data.WORD, data.Terms[0]).SuppressCancellationThrow()).Item2;
            if (Destroyed)
                return;
            sprites[2] = (await _learnStepProxy.GetTermSprite(data.WORD, data.Terms[1]).SuppressCancellationThrow()).Item2;
            if (Destroyed)
                return;
            sprites[3] = (await _interferenceProxy.LoadInterferenceSprite(data.InterferenceTerms[0]).SuppressCancellationThrow()).Item2;
            if (Destroyed)
                return;
            sprites[4] = (await _interferenceProxy.LoadInterferenceSprite(data.InterferenceTerms[1]).SuppressCancellationThrow()).Item2;
            if (Destroyed)
                return;
            
            //体验
            _learnStepProxy.SetRegisteredLearn(true);
            //错字
            var errorWords = _learnStepProxy.GetErrorWords(2);
            // index walks errorWords for cards between the sprite cards and the last card.
            var index = 0;
            var count = _itemWidgets.Length;
            for (int i = 0; i < count; i++)
            {
                var item = _itemWidgets[i];
                if (i < sprites.Length)
                {
                    // Indices 3 and 4 are interference images with an empty key and the wrong
                    // handler.
                    if (i > 2)
                    {
                        item.Init(string.Empty, sprites[i], true, CheckCloseClick, WrongClick);
                    }
                    else
                    {
                        item.Init(i == 0 ? word : data.Terms[i - 1], sprites[i], false, CheckCloseClick, RightClick);
                    }
                }
                else if (i == count - 1)
                {
                    item.Init(word, null, false, CheckCloseClick, RightClick);
                }
                else
                {
                    item.Init(errorWords[index], null, true, CheckCloseClick, WrongClick);
                    index++;
                }
            }
        }

        /// <summary>
        /// Starts the group 2000 units to the left and slides it to 0 over 0.5s; once there, it
        /// shows the bar and cards and after 0.25s binds TV buttons and plays the guide. The guide
        /// callback runs at the end of each audio cycle: first-time users get a click hint, others
        /// go to StartGuide, which kills that loop and waits 5s of idle time. SetLink kills the
        /// tweens if the linked object is destroyed.
        /// </summary>
        private void Start()
        {
            var group = _view.CardGroup;
            group.transform.localPosition = new Vector3(-(2000), 0, 0);
            group.SetActive(true);
            group.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _barWidget.Show();
                for (int i = 0; i < _itemWidgets.Length; i++)
                {
                    _itemWidgets[i].Show();
                }
                DOTween.Sequence().AppendInterval(0.25f).AppendCallback(() =>
                {
                    BindTVButton();
                    var item = GetGuideItem();
                    PlayGuideAudio(item, () =>
                    {
                        if (!IsLearnStepFirstCollectCardsEd)
                            AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, item.GetGuidePos(), true, false);
                        else
                            StartGuide();
                    });
                }).SetLink(_view.gameObject);
            }).SetLink(group);
        }

        /// <summary>
        /// Slides the cards up to y=1500, out of view.
        /// </summary>
        private void Hide()
        {
            _view.CardGroup.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.InBack).SetLink(_view.CardGroup);
        }

        /// <summary>
        /// Given to every card widget, right or wrong, in SetInfo. Choosing a term option or
        /// reaching the target disables all clicks and TV buttons; the TV config is removed only
        /// when the target is reached, since a term panel returns here.
        /// </summary>
        private void CheckCloseClick(bool isTermOption)
        {
            _rightCount++;
            StopGuide();
            if (isTermOption)
            {
                _isInTermPanel = true;
            }
            if (_rightCount >= _targetCount || isTermOption)
            {
                ClickSwitch(false);
                UnbindTVButton(_rightCount >= _targetCount);
            }
            if (!IsLearnStepFirstCollectCardsEd)
            {
                IsLearnStepFirstCollectCardsEd = true;
            }
        }

        private void ClickSwitch(bool enable)
        {
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].ClickSwitch(enable);
            }
        }

        /// <summary>
        /// count is the snapshot taken in UpPresent. Below target, clicks and TV buttons come back
        /// unless a term panel is open, and the idle guide restarts; at target the interaction-over
        /// notice is sent, which ends up in Hide.
        /// </summary>
        private void CheckFinish(int count)
        {
            if (count < _targetCount)
            {
                if (!_isInTermPanel)
                {
                    ClickSwitch(true);
                    BindTVButton();
                }
                StartGuide();
            }
            else
            {
                StopGuide();
                _barWidget.Hide();
                AppCore.Facade.SendNotification(LearnStepCmds.LEARN_INTERACTION_OVER);
            }
        }

        /// <summary>
        /// Term-image cards open the display panel with the word, the term key and its sentence,
        /// and their bar advance waits for DISPLAY_PANEL_FINISH; other right cards advance the bar
        /// at once.
        /// </summary>
        private void RightClick(CollectCardsItemWidget item, GameObject obj)
        {
            _errorCount = 0;
            if (item.CheckTermImageOption())
            {
                RemoteControlManager.IsShowCursor = false;
                StopGuide();
                var key = item.GetKey();
                SendNotification(LearnStepDisplayCmds.SHOW_DISPLAY_PANEL, _data.WORD, key, GetSentence(key));
            }
            else
            {
                UpPresent(obj);
            }
        }

        /// <summary>
        /// The count is captured before the callback, so with a target of 4 the third advance
        /// checks 3 and continues, while the fourth checks 4 and finishes, however late the bar
        /// animation ends.
        /// </summary>
        private void UpPresent(GameObject obj, float delay = 0.3f)
        {
            _finishCount++;
            var count = _finishCount;
            _barWidget.UpPresent(obj, delay, () => CheckFinish(count));
        }

        /// <summary>
        /// Terms and Sentences are parallel arrays matched by index; returns null if the term is
        /// absent.
        /// </summary>
        private string GetSentence(string term)
        {
            var terms = _data.Terms;
            for (int i = 0; i < terms.Length; i++)
            {
                if (terms[i].Equals(term))
                    return _data.Sentences[i];
            }
            return null;
        }

        /// <summary>
        /// The error voice plays on every wrong click; each second consecutive one also triggers
        /// the guide at once unless a term panel is open.
        /// </summary>
        private void WrongClick(CollectCardsItemWidget item, GameObject obj)
        {
            _errorCount++;
            if (_errorCount >= 2)
            {
                _errorCount = 0;
                if (_isInTermPanel)
                    return;
                ShowGuide();
            }
            Audio.Voice.PlayAsync("learnstepcollectcards.seg/audio/voice/vxzty1305.ogg",Token);
        }

        /// <summary>
        /// Stops all three prompt voices along with the tween, so a new guide never overlaps an old
        /// one.
        /// </summary>
        private void StopGuide()
        {
            if (_guideTween != null)
                _guideTween.Kill();
            var ac = Audio.Voice.GetInfo("learnstepcollectcards.seg/audio/voice/vxzty1308.ogg");
            ac?.Stop(false, true);
            ac = Audio.Voice.GetInfo("learnstepcollectcards.seg/audio/voice/vxzty1307.ogg");
            ac?.Stop(false, true);
            ac = Audio.Voice.GetInfo("learnstepcollectcards.seg/audio/voice/vxzty1305.ogg");
            ac?.Stop(false, true);
            if(IsLearnStepFirstCollectCardsEd)
                AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }

        /// <summary>
        /// Waits 5s of idle time before guiding; nothing is scheduled while a term panel is open.
        /// </summary>
        private void StartGuide()
        {
            StopGuide();
            if (_isInTermPanel)
                return;
            _guideTween = DOTween.Sequence().AppendInterval(5).AppendCallback(ShowGuide).SetLink(_view.gameObject);
        }

        private void ShowGuide()
        {
            StopGuide();
            var item = GetGuideItem();
            if (item == null)
                return;
            PlayGuideAudio(item, null);
        }

        /// <summary>
        /// Voice 1308 is used for word options and 1307 otherwise. The first Play only measures its
        /// length; StopGuide then stops it before the sequence plays it again. Each cycle plays the
        /// prompt, then the term or word clip (0.7s wait if none), sends a click hint from the
        /// second cycle on, runs the callback, waits 5s and repeats until killed.
        /// </summary>
        private void PlayGuideAudio(CollectCardsItemWidget item, Action callback)
        {
            string voiceKey = item.CheckWordOption() ? "learnstepcollectcards.seg/audio/voice/vxzty1308.ogg" : "learnstepcollectcards.seg/audio/voice/vxzty1307.ogg";
            float audioLength = Audio.Voice.Play(voiceKey).Length;
            AudioClip clip = null;
            var audioLength2 = 0.7f;
            if (item.CheckTermImageOption())
            {
                _termClipDic?.TryGetValue(item.GetKey(), out clip);
            }
            else if (_wordClip != null)
            {
                clip = _wordClip;
            }
            if (clip != null)
                audioLength2 = clip.length;
            StopGuide();
            int guideCount = 0;
            _guideTween = DOTween.Sequence().AppendCallback(() => { Audio.Voice.Play(voiceKey); })
                .AppendInterval(audioLength).AppendCallback(() =>
                {
                    if (clip != null)
                        Audio.CharacterVoice.Play(clip.name, clip);
                }).AppendInterval(audioLength2).AppendCallback(() =>
                {
                    guideCount++;
                    if (guideCount > 1)
                        AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, item.GetGuidePos(), true, false);
                    callback?.Invoke();
                }).AppendInterval(5).SetLoops(-1).SetLink(_view.gameObject);
        }

        /// <summary>
        /// Prefers a guide-eligible card that is not a word option, then any guide-eligible card;
        /// null if none remain.
        /// </summary>
        private CollectCardsItemWidget GetGuideItem()
        {
            CollectCardsItemWidget item = null;
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                item = _itemWidgets[i];
                if (item.CheckGuide() && !item.CheckWordOption())
                {
                    return item;
                }
            }
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                item = _itemWidgets[i];
                if (item.CheckGuide())
                {
                    return item;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Closing always unbinds buttons and removes the config.
        /// </summary>
        protected override void OnRemoved()
        {
            UnbindTVButton(true);
            base.OnRemoved();
        }
        
        #region TV接口

        /// <summary>
        /// TV only. The first call adds a config component to CardGroup, registers every unused
        /// card button with a (0,-30) screen offset, sets matrix navigation and makes the first
        /// unused button the default. Later calls only re-add unused buttons and show the cursor
        /// when not in mouse mode.
        /// </summary>
        protected void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;
                GameObject defaultItem = null;
                if (!_isAddedConfig)
                {
                    _isAddedConfig = true;
                    RemoteControlItemConfig config = _view.CardGroup.AddComponent<RemoteControlItemConfig>();
                    for (int i = 0; i < _itemWidgets.Length; i++)
                    {
                        var t = _itemWidgets[i];
                        if (!t.CheckUsed())
                        {
                            RemoteControlItemConfigInfo configInfo = new RemoteControlItemConfigInfo();
                            var temp = t.GetButtonObj();
                            configInfo.item = temp;
                            configInfo.screenOffset = new Vector2(0,-30);
                            config.configs.Add(configInfo);
                            if (defaultItem == null)
                                defaultItem = temp;
                            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON,manifestName, temp);
                        }
                    }
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, manifestName, config);
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, manifestName, 0, RemoteControlNavigation.Mode.Matrix);
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, manifestName, defaultItem);
                }
                else
                {
                    for (int i = 0; i < _itemWidgets.Length; i++)
                    {
                        var t = _itemWidgets[i];
                        if (!t.CheckUsed())
                        {
                            RemoteControlItemConfigInfo configInfo = new RemoteControlItemConfigInfo();
                            var temp = t.GetButtonObj();
                            configInfo.item = temp;
                            configInfo.screenOffset = new Vector2(0,-30);
                            if (defaultItem == null)
                                defaultItem = temp;
                            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON,manifestName, temp);
                            if (!RemoteControlManager.MouseMode)
                            {
                                RemoteControlManager.IsShowCursor = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Buttons are removed for all cards, used or not, on TV only; the config removal and
        /// cursor hiding happen on any platform.
        /// </summary>
        protected void UnbindTVButton(bool isNeedRemoveConfig = false)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;
                for (int i = 0; i < _itemWidgets.Length; i++)
                {
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON,
                        manifestName, _itemWidgets[i].GetButtonObj());
                }
            }

            if (isNeedRemoveConfig)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG,
                    TVRemoteProxy.DefaultManifestName);
            }
            RemoteControlManager.IsShowCursor = false;
        }

        #endregion
    }
}
