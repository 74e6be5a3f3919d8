/*
 * Runs the end-of-session results panel. OnShowed reads a SettlementData from the view's data,
 * copies it into fields and into the scene's SettlementProxy, picks a voice clip by score, and
 * prepares the word, digit and flower widgets. It then starts the ShowStep coroutine, a timed
 * tween sequence that ends with flowers flying into the player info widget. A flowerSum of -1
 * takes the ShowSimple path instead, which hides the flowers and skips the background, sharing and
 * escape handling. Notices from the share and study flows toggle the share button, the screen
 * shake and audio pausing. Every close goes through Hide, which _isSendEnd limits to one end
 * notice, while BeginHide and StopHide start and cancel a four second auto-close on free lessons.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using PureMVC.Interfaces;
using Cysharp.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Res;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScreenAdapter;
using BabybusEffectToolkit;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// OnShowed relies on the SettlementProxy registered in OnInitData and on the widgets and
    /// sprites built in OnInitWidget, so both must have run before the panel is shown.
    /// </summary>
    public class UI_Wnd_AllSettlementMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_AllSettlementMediator";
        /// <summary>
        /// Receives the current tweened value; each digit widget subscribes its OnUpdate, so one
        /// tween drives a whole column of digits.
        /// </summary>
        public delegate void OnNumberChange(float value);
        
        readonly UI_Wnd_AllSettlementView _view;

        /// <summary>
        /// Score inputs copied from SettlementData; the percentage is rightCount / sum floored,
        /// e.g. 3 of 4 gives 75.
        /// </summary>
        int _rightCount, _sum;
        /// <summary>
        /// _wrongWords keeps, in order and with duplicates, the words whose _isRights entry is
        /// false; the review button removes duplicates before use.
        /// </summary>
        string[] _words, _wrongWords;
        /// <summary>
        /// Parallel to _words and indexed with it, so it must be at least as long as _words.
        /// </summary>
        bool[] _isRights;
        /// <summary>
        /// Flowers to award; OnShowed caps it at the number of flower slots, and -1 selects the
        /// simplified display.
        /// </summary>
        int _flowerSum;
        /// <summary>
        /// Flower count shown on the player info widget before the new flowers arrive.
        /// </summary>
        int _oriFlowers;
        /// <summary>
        /// A value of 1 makes ShowStep send OPEN_ALL_SETTLEMENT_CHECK at its end and makes the
        /// review button send the matching close notice.
        /// </summary>
        int _showType;
        /// <summary>
        /// Filters share notices, so only those whose first argument equals this type are acted on;
        /// it also selects the event label and the login source.
        /// </summary>
        ShareType _shareType;

        /// <summary>
        /// Owner object passed with every coroutine this mediator adds; it is disposed in
        /// OnRemoved.
        /// </summary>
        ISObject _refSObject;
        /// <summary>
        /// Taken from the initial state sprites of the two template word widgets, so the prefab's
        /// first word slot must carry the right mark and the second the wrong mark.
        /// </summary>
        Sprite _rightSprite, _wrongSprite;

        /// <summary>
        /// Handles kept so OnClickBackButton can remove the show sequence and StopHide can remove
        /// the countdown.
        /// </summary>
        ILRSCoroutine.CoroutineID _coroutineID;
        ILRSCoroutine.CoroutineID _hideCoroutineID;

        /// <summary>
        /// Set while the auto-close countdown runs so BeginHide does not schedule a second one;
        /// StopHide clears it.
        /// </summary>
        bool _isBeginHide;
        bool _isShowing;
        /// <summary>
        /// Set once Hide has run; Hide and every click handler return early afterwards, so the end
        /// notice goes out only once.
        /// </summary>
        bool _isSendEnd;
        /// <summary>
        /// Set by SHOW_SHARE and read near the end of ShowStep's flower branch to reveal the share
        /// button.
        /// </summary>
        bool _isShowShare;
        /// <summary>
        /// True while the player info prefab loads; ShowStep waits on it before flying flowers.
        /// </summary>
        bool _isLoadingPlayInfo;

        PlayerInfoWidget _playerInfoWidget;
        List<SettlementWordWidget> _wordWidgets;
        
        /// <summary>
        /// _flowers and _flowerEffects are parallel, with one entry per awarded flower after
        /// capping; _flowerBgs holds one Image per flower slot.
        /// </summary>
        Transform[] _flowers;
        Image[] _flowerBgs;
        GameObject[] _flowerEffects;

        SfxShake _sfxShake;
        SharjahEventProxy _sharjahEventProxy;
        
        /// <summary>
        /// Each delegate collects the OnUpdate of every digit widget under Ten or Individual.
        /// </summary>
        OnNumberChange _onTenNumberChange;
        OnNumberChange _onIndividualNumberChange;

        /// <summary>
        /// Set after the share button is pressed; BeginHide then never starts the auto-close.
        /// </summary>
        bool _isShared;
        Image _cupImage;
        Image[] _cupBgImages;
        Image[] _baseboard;

        public UI_Wnd_AllSettlementMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null if the component is of another type.
            _view = viewComponent as UI_Wnd_AllSettlementView;
        }

        /// <summary>
        /// Only these notices reach HandleNotices: four from sharing, the study window close and
        /// the background hide.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(ShareInformationCmds.SHOW_SHARE);
            notices.Add(ShareInformationCmds.HIDE_SHARE);
            notices.Add(ShareInformationCmds.SHOW_SHARE_REWARD);
            notices.Add(ShareInformationCmds.SHOW_SHARE_PUSH_POP);
            notices.Add(SegmentSettlementCmds.CLOSE_SETTLEMENT_STUDY_WINDOW);
            notices.Add(SettlementCmds.HIDE_BACKMASK);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case ShareInformationCmds.SHOW_SHARE:
                {
                    // Skipped after destruction because LoadShareButton works on the view.
                    if (Destroyed) break;
                    // args[0] must be a ShareType; a notice for another settlement type is
                    // ignored.
                    if (_shareType != (ShareType)args[0]) break;
                    _isShowShare = true;
                    // Only prepares the button; it becomes visible when ShowStep reaches its end
                    // with _isShowShare set.
                    LoadShareButton();
                    SendSharjahEvent(true, "分享");
                    break;
                }
                case ShareInformationCmds.HIDE_SHARE:
                {
                    if (_shareType != (ShareType)args[0]) break;
                    SendSharjahEvent(true, "无");
                    break;
                }
                case SegmentSettlementCmds.CLOSE_SETTLEMENT_STUDY_WINDOW:
                {
                    // Reverses what OnClickReviewButton did: resumes the paused audio, restores
                    // the mascot animation and finish effect, and restarts the auto-close
                    // countdown.
                    Audio.Bgm.UnPause();
                    Audio.Sound.UnPause();
                    Audio.Voice.UnPause();
                    BeginHide();
                    _view.Xiaodida_Anima.enabled = true;
                    _view.FinishEffect.SetActive(true);
                    break;
                }
                case ShareInformationCmds.SHOW_SHARE_REWARD:
                case ShareInformationCmds.SHOW_SHARE_PUSH_POP:
                {
                    // Stops the flower shake when a share reward or push popup appears;
                    // DOKill(true) completes the tweens on the shaken transform, so it ends at its
                    // final pose rather than mid-shake.
                    if (_sfxShake == null) break;
                    _sfxShake.target.DOKill(true);
                    _sfxShake.enabled = false;
                    break;
                }
                case SettlementCmds.HIDE_BACKMASK:
                {
                    _view.Bg.gameObject.SetActive(false);
                    break;
                }
            }
        }

        public override void OnInitData()
        {
            // Fresh owner for this mediator's coroutines.
            _refSObject = new SObjectInternal();
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            // Registers a new SettlementProxy for the scene; OnShowed writes into it and OnRemoved
            // removes it.
            AppCore.Facade.RegisterSceneProxy(new SettlementProxy());
        }

        public override void OnInitWidget()
        {
            // The two authored word slots act as templates, and OnShowed clones the first one when
            // there are more words.
            _wordWidgets = new List<SettlementWordWidget>
            {
                AddWidget<SettlementWordWidget>(_view.WordGridLayoutGroup.transform.Find("字1")),
                AddWidget<SettlementWordWidget>(_view.WordGridLayoutGroup.transform.Find("字2")),
            };
            // Every child of Ten and of Individual subscribes to one delegate, so a single tween
            // value updates the whole column.
            for (int i = 0; i < _view.Ten.transform.childCount; i++)
            {
                SettlementNumberWidget w = AddWidget<SettlementNumberWidget>(_view.Ten.transform.GetChild(i));
                _onTenNumberChange += w.OnUpdate;
            }
            for (int i = 0; i < _view.Individual.transform.childCount; i++)
            {
                SettlementNumberWidget w = AddWidget<SettlementNumberWidget>(_view.Individual.transform.GetChild(i));
                _onIndividualNumberChange += w.OnUpdate;
            }
            _rightSprite = _wordWidgets[0].state.sprite;
            _wrongSprite = _wordWidgets[1].state.sprite;
            // The shake component sits on the flower parent but shakes the root of the whole view.
            _sfxShake = _view.FlowerParent.GetComponent<SfxShake>();
            _sfxShake.target = _view.gameObject.transform;
            _cupImage = _view.Jiang_bei.GetComponent<Image>();
            // GetComponentsInChildren also returns an Image on the root object itself; ShowStep
            // fades all of them in.
            _cupBgImages = _view.Jiang_bei_di_ban.GetComponentsInChildren<Image>();
            _baseboard = _view.Di_ban.GetComponentsInChildren<Image>();
        }

        protected override void OnRegistered()
        {
            // OnShowed may swap this listener for the play-again handler.
            _view.ReviewButton.onClick.AddListener(OnClickReviewButton);
            _view.CloseButton.onClick.AddListener(OnClickBackButton);
            _view.CloseArea.OnClick(OnClickBackButton);
        }

        protected override void OnRemoved()
        {
            Audio.Bgm.StopAll(false, true);
            _refSObject?.Dispose();
            _view.ReviewButton.onClick.RemoveAllListeners();
            // Removes the proxy registered in OnInitData.
            AppCore.Facade.RemoveProxy(SettlementProxy.NAME);
            // Escape is unregistered only when the back-button option is on, matching the
            // conditional registration in OnShowed.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
			// data[0] must be a SettlementData; an optional non-null Sprite in data[1] replaces
			// the background.
			SettlementData data = (SettlementData)_view.data[0];
            // -1 marks a display-only use: ShowSimple runs and none of the steps below happen
            // (background, audio stop, sharing, escape).
            if (data.flowerSum == -1)
            {
                XPI.Log.Info("传入增加小红花数量为-1 仅借用面板 无实际功能");
                ShowSimple(data);
                return;
            }
            if (AppCore.UI.Exists(UIs.FrmBack)) 
            {
                AppCore.UI.Hide(UIs.FrmBack);
            }
            Audio.Bgm.StopAll(true, true);
            Audio.Bgm.Play("settlement.seg/audio/bgmcgty01038.ogg");
            if (_view.data.Length > 1)
            {
                Sprite sprite = (Sprite)_view.data[1];
                if (sprite != null)
                {
                    _view.Bg.sprite = sprite;
                    _view.Bg.gameObject.SetActive(true);
                }
            }
            _rightCount = data.rightCount;
            _sum = data.sum;
            _oriFlowers = data.oriFlowers;
            _words = data.words;
            _isRights = data.isRights;
            _flowerSum = data.flowerSum;
            _shareType = data.shareType;
            _showType = data.showType;
            // Collects wrong words in order, e.g. words A, B, C with isRights true, false, false
            // give [B, C].
            List<string> wWords = new List<string>();
            for (int i = 0; i < _words.Length; i++)
            {
                if (!_isRights[i])
                {
                    wWords.Add(_words[i]);
                }
            }
            _wrongWords = wWords.ToArray();
            SettlementProxy settlementProxy = AppCore.Facade.GetProxy<SettlementProxy>(SettlementProxy.NAME);
            settlementProxy.words = _words;
            // Floored percentage, e.g. 3 right of 4 gives 75 and picks the middle voice clip
            // below; 4 of 4 gives 100.
            settlementProxy.percentage = Mathf.FloorToInt(_rightCount * 1f / _sum * 100);
            if (settlementProxy.percentage >= 100)
            {
                settlementProxy.percentage = 100;
                Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00030.ogg", Token);
            }
            else if (settlementProxy.percentage >= 50)
            {
                Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00029.ogg", Token);
            }
            else
            {
                // Below 50%, the restricted review type and the push entry get a clip chosen by
                // how far the score falls short of half; every other case gets one fallback clip.
                TrainingReviewType type = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).reviewType;
                if (type == TrainingReviewType.学习限制 || AppCore.Facade.GetProxy<UnitTestingCommonProxy>(UnitTestingCommonProxy.NAME).CurrentEnterType == EntranceType.精灵岛推送)
                {
                    if (type == TrainingReviewType.学习限制)
                    {
                        // The restricted review type turns the review button into a play-again
                        // button by swapping its label and listener.
                        _view.ReviewButton.transform.Find("Text (TMP)").GetComponent<TMPro.TextMeshProUGUI>().text = "再来一次";
                        _view.ReviewButton.onClick.RemoveAllListeners();
                        _view.ReviewButton.onClick.AddListener(OnClickPlayAgainButton);
                    }
                    // Shortfall below half, e.g. sum 8 and rightCount 2 give 4 - 2 = 2 and the
                    // second clip; a shortfall outside 1 to 3 plays no voice.
                    switch (data.sum / 2 - data.rightCount)
                    {
                        case 1:
                            Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00027.ogg", Token);
                            break;
                        case 2:
                            Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00026.ogg", Token);
                            break;
                        case 3:
                            Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00025.ogg", Token);
                            break;
                    }
                }
                else
                {
                    Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00028.ogg", Token);
                }
            }
            // Starts the async load once; ShowStep waits on _isLoadingPlayInfo before using the
            // widget.
            if (_playerInfoWidget == null)
            {
                LoadPlayerInfo();
            }
            SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _view.PlayInfoPos.parent.GetComponent<SafeAreaAdaptiveContainer>());
            // Only a perfect score with at least one item may offer sharing, so 0 of 0 counts as
            // imperfect. On the excluded entry type a perfect score sends no show event at all.
            if (_rightCount != 0 && _rightCount == _sum)
            {
                if (AppCore.Facade.GetProxy<UnitTestingCommonProxy>(UnitTestingCommonProxy.NAME).CurrentEnterType != EntranceType.幼小衔接)
                {
                    // Sharing is set up only for a logged-in account that did not come through the
                    // push entry; all other cases only report a show event.
                    if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginAccount() && AppCore.Facade.GetProxy<UnitTestingCommonProxy>(UnitTestingCommonProxy.NAME).CurrentEnterType != EntranceType.精灵岛推送)
                    {
                        SendNotification(ShareInformationCmds.INIT_SHARE, _shareType);
                    }
                    else
                    {
                        SendSharjahEvent(true, "无");
                    }
                }
            }
            else
            {
                SendSharjahEvent(true, "错字复习");
            }
            // Each child of FlowerParent is one flower slot, and its Image is the background that
            // ShowStep fades in.
            int w = _view.FlowerParent.childCount;
            _flowerBgs = new Image[w];
            for (int i = 0; i < w; i++)
            {
                _flowerBgs[i] = _view.FlowerParent.GetChild(i).GetComponent<Image>();
            }
            if (_flowerSum > 0)
            {
                // Extra flowers are capped, e.g. 5 awarded with 3 slots shows 3.
                if (_flowerSum > w)
                {
                    _flowerSum = w;
                }
                _flowers = new Transform[_flowerSum];
                _flowerEffects = new GameObject[_flowerSum];
                for (int i = 0; i < _flowerSum; i++)
                {
                    if (i < w)
                    {
                        // Each awarded flower takes the Image and light effect of the slot with
                        // the same index.
                        _flowers[i] = _view.FlowerParent.GetChild(i).Find("Image");
                        Transform effect = _view.FlowerParent.GetChild(i).Find("小红花点亮效果");
                        // The flower image is moved under the light effect. ShowFlower later
                        // reparents the flower out and disables this light object once the pop-in
                        // scale finishes.
                        _flowers[i].SetParent(effect);
                        _flowerEffects[i] = effect.gameObject;
                    }
                }
            }
            // Clones the first template until there is a widget for each word; surplus widgets are
            // left as they are.
            while (_words.Length > _wordWidgets.Count)
            {
                GameObject copy = Object.Instantiate(_wordWidgets[0].gameObject, _view.WordGridLayoutGroup.transform);
                _wordWidgets.Add(AddWidget<SettlementWordWidget>(copy.transform));
            }
            // With more than four words the constraint count becomes ceil(n / 2), e.g. 7 words
            // give 4; with four or fewer it is fixed at 7.
            if (_words.Length > 4)
            {
                _view.WordGridLayoutGroup.constraintCount = Mathf.CeilToInt(_words.Length * 0.5f);
            }
            else
            {
                _view.WordGridLayoutGroup.constraintCount = 7;
            }
            // The null-conditional leaves _coroutineID null when no scene is current, and then the
            // display sequence does not run.
            _coroutineID = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowStep());
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Display-only variant for flowerSum -1. It copies the same data and plays a score voice,
        /// but has no low-score branching, flower setup, sharing, background or escape handling,
        /// and it does not copy _showType.
        /// </summary>
        void ShowSimple(SettlementData data)
        {
            _rightCount = data.rightCount;
            _sum = data.sum;
            _oriFlowers = data.oriFlowers;
            _words = data.words;
            _isRights = data.isRights;
            _flowerSum = data.flowerSum;
            _shareType = data.shareType;
            List<string> wWords = new List<string>();
            for (int i = 0; i < _words.Length; i++)
            {
                if (!_isRights[i])
                {
                    wWords.Add(_words[i]);
                }
            }
            _wrongWords = wWords.ToArray();
            SettlementProxy settlementProxy = AppCore.Facade.GetProxy<SettlementProxy>(SettlementProxy.NAME);
            settlementProxy.words = _words;
            settlementProxy.percentage = Mathf.FloorToInt(_rightCount * 1f / _sum * 100);
            if (settlementProxy.percentage >= 100)
            {
                settlementProxy.percentage = 100;
                Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00030.ogg", Token);
            }
            else if (settlementProxy.percentage >= 50)
            {
                Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00029.ogg", Token);
            }
            else
            {
                Audio.Voice.PlayAsync("settlement.seg/audio/voice/vhzty00028.ogg", Token);
            }
            // Flowers are hidden from the start, and ShowStep skips its flower branch because
            // flowerSum is not positive.
            _view.FlowerParent.gameObject.SetActive(false);
            while (_words.Length > _wordWidgets.Count)
            {
                GameObject copy = Object.Instantiate(_wordWidgets[0].gameObject, _view.WordGridLayoutGroup.transform);
                _wordWidgets.Add(AddWidget<SettlementWordWidget>(copy.transform));
            }
            if (_words.Length > 4)
            {
                _view.WordGridLayoutGroup.constraintCount = Mathf.CeilToInt(_words.Length * 0.5f);
            }
            else
            {
                _view.WordGridLayoutGroup.constraintCount = 7;
            }
            _coroutineID = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowStep());
        }

        /// <summary>
        /// Timed reveal in this order: mask, cup and cup base, flapping wings, glow and accuracy
        /// bar, baseboard, flower slots and mascot, then words, rolling digits and finally flowers.
        /// Each tween is linked to its GameObject, so destroying that object kills the tween.
        /// </summary>
        IEnumerator ShowStep()
        {
            _isShowing = true;

            _view.MaskImage.DOFade(0.86f, 0.25f).SetEase(Ease.Linear).SetLink(_view.MaskImage.gameObject);
            yield return Coro.Wait(0.15f);
            _cupImage.DOFade(1, 0.15f).SetEase(Ease.Linear).SetLink(_cupImage.gameObject);
            _cupImage.transform.DOLocalMoveY(335, 0.25f).SetEase(Ease.OutBack).SetLink(_cupImage.gameObject);
            _view.Jiang_bei_di_ban.transform.DOLocalMoveY(352, 0.25f).SetEase(Ease.OutBack).SetLink(_view.Jiang_bei_di_ban.gameObject);
            yield return Coro.Wait(0.125f);
            foreach (var baseImage in _cupBgImages)
            {
                baseImage.DOFade(1, 0.15f).SetEase(Ease.Linear).SetLink(baseImage.gameObject);
            }
            yield return Coro.Wait(0.1f);
            // The wings start from fixed scales on each run, so the flap below always begins from
            // the same pose.
            _view.RightWing.localScale = Vector3.one;
            _view.LeftWing.localScale = Vector3.one;
            _view.RightWingBg.localScale = Vector3.one * 1.5f;
            _view.LeftWingBg.localScale = Vector3.one * 1.5f;
            _view.RightWing.DOLocalRotate(Vector3.forward * -30, 0.25f).SetLink(_view.RightWing.gameObject);
            _view.LeftWing.DOLocalRotate(Vector3.forward * 30, 0.25f).SetLink(_view.LeftWing.gameObject);
            Transform rightWingBgTf = _view.RightWingBg;
            Transform leftWingBgTf = _view.LeftWingBg;
            rightWingBgTf.DOLocalRotate(Vector3.forward * -30, 0.25f).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOLocalRotate(Vector3.forward * 30, 0.25f).SetLink(leftWingBgTf.gameObject);
            yield return Coro.Wait(0.1f);
            rightWingBgTf.DOScale(Vector3.one * 1.25f, 0.1f).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOScale(Vector3.one * 1.25f, 0.1f).SetLink(leftWingBgTf.gameObject);
            yield return Coro.Wait(0.15f);
            _view.RightWing.DOLocalRotate(Vector3.zero, 0.125f).SetEase(Ease.Linear).SetLink(_view.RightWing.gameObject);
            _view.LeftWing.DOLocalRotate(Vector3.zero, 0.125f).SetEase(Ease.Linear).SetLink(_view.LeftWing.gameObject);
            rightWingBgTf.DOLocalRotate(Vector3.zero, 0.125f).SetEase(Ease.Linear).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOLocalRotate(Vector3.zero, 0.125f).SetEase(Ease.Linear).SetLink(leftWingBgTf.gameObject);
            rightWingBgTf.DOScale(Vector3.one, 0.125f).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOScale(Vector3.one, 0.125f).SetLink(leftWingBgTf.gameObject);
            _view.Guang.DOFade(0.47f, 0.25f).SetEase(Ease.Linear).SetLink(_view.Guang.gameObject);
            _view.Guang.transform.DOScale(Vector3.one * 1.25f, 0.125f).SetEase(Ease.OutBack).SetLink(_view.Guang.gameObject);
            _view.AccuracyRate.DOScaleX(1.5f, 0.125f).SetLink(_view.AccuracyRate.gameObject);
            _view.AccuracyRateBg.DOScaleX(1.5f, 0.125f).SetLink(_view.AccuracyRateBg.gameObject);
            yield return Coro.Wait(0.125f);
            _view.Guang.transform.DOScale(Vector3.one, 0.125f).SetLink(_view.Guang.gameObject);
            _view.AccuracyRateBg.DOScaleX(1, 0.125f).SetLink(_view.AccuracyRateBg.gameObject);
            _view.AccuracyRate.DOScaleX(1, 0.125f).SetLink(_view.AccuracyRate.gameObject);
            rightWingBgTf.DOScale(Vector3.one * 1.5f, 0.2f).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOScale(Vector3.one * 1.5f, 0.2f).SetLink(leftWingBgTf.gameObject);
            rightWingBgTf.DOLocalMove(new Vector3(150, 230, 0), 0.2f).SetEase(Ease.OutBack).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOLocalMove(new Vector3(-150, 230, 0), 0.2f).SetEase(Ease.OutBack).SetLink(leftWingBgTf.gameObject);
            yield return Coro.Wait(0.125f);
            Transform dbTf = _view.Di_ban.transform;
            dbTf.DOScale(Vector3.one * 1.25f, 0.2f).SetLink(dbTf.gameObject);
            dbTf.DOLocalMoveY(-125, 0.2f).SetLink(dbTf.gameObject);
            foreach (var baseImage in _baseboard)
            {
                baseImage.DOFade(1, 0.25f).SetEase(Ease.Linear).SetLink(baseImage.gameObject);
            }
            yield return Coro.Wait(0.075f);
            // The first child of each wing background is an Image that fades out as the wings
            // spread.
            Image rightWingWing = _view.RightWingBg.transform.GetChild(0).GetComponent<Image>();
            Image leftWingWing = _view.LeftWingBg.transform.GetChild(0).GetComponent<Image>();
            rightWingBgTf.DOScaleX(1.65f, 0.2f).SetEase(Ease.Linear).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOScaleX(1.65f, 0.2f).SetEase(Ease.Linear).SetLink(leftWingBgTf.gameObject);
            rightWingBgTf.DOLocalMoveX(200, 0.2f).SetEase(Ease.Linear).SetLink(rightWingBgTf.gameObject);
            leftWingBgTf.DOLocalMoveX(-200, 0.2f).SetEase(Ease.Linear).SetLink(leftWingBgTf.gameObject);
            rightWingWing.DOFade(0, 0.25f).SetEase(Ease.Linear).SetLink(rightWingWing.gameObject);
            leftWingWing.DOFade(0, 0.25f).SetEase(Ease.Linear).SetLink(leftWingWing.gameObject);
            yield return Coro.Wait(0.125f);
            dbTf.DOScale(Vector3.one, 0.1f).SetLink(dbTf.gameObject);
            dbTf.DOLocalMoveY(-45, 0.1f).SetLink(dbTf.gameObject);
            yield return Coro.Wait(0.1f);
            for (int i = 0; i < _flowerBgs.Length; i++)
            {
                _flowerBgs[i].DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLink(_flowerBgs[i].gameObject);
            }
            GameObject finishEffect = _view.FinishEffect;
            App.Main.EffectManager.ShowHolders(finishEffect.name, finishEffect);
            _view.Xiaodida_Tran.gameObject.SetActive(true);
            _view.Xiaodida_Tran.DOLocalMoveX(-595, 0.5f).SetEase(Ease.OutBack).SetLink(_view.Xiaodida_Tran.gameObject);
            yield return Coro.Wait(0.5f);
            // Each word widget gets its word and the right or wrong sprite from the parallel flag.
            for (int i = 0; i < _words.Length; i++)
            {
                _wordWidgets[i].ShowWord(_words[i], _isRights[i] ? _rightSprite : _wrongSprite);
            }
            // Splits into digits, e.g. 75 gives ten 7 and individual 5, and 100 gives ten 10 and
            // individual 0.
            int percent = Mathf.FloorToInt(_rightCount * 1f / _sum * 100);
            int ten, individual;
            if (percent > 100)
            {
                percent = 100;
                ten = 0;
                individual = 0;
            }
            else
            {
                ten = percent / 10;
                individual = percent % 10;
            }
            yield return Coro.Wait(0.3f);
            Audio.Sound.PlayAsync("settlement.seg/audio/sound/sfxcgty01035.ogg", Token);
            // Both digit columns roll up from 0 over one second to (30 + individual) * 84 and (10
            // + ten) * 84, e.g. 5 gives 2940 and 7 gives 1428; OnComplete pushes the exact end
            // value once more.
            DOTween.To(() => 0f, value => { _onIndividualNumberChange?.Invoke(value); }, (30 + individual) * 84, 1)
                .SetEase(Ease.Linear).SetLink(_view.Individual)
                .OnComplete(() => { _onIndividualNumberChange?.Invoke((30 + individual) * 84); });
            DOTween.To(() => 0f, value => { _onTenNumberChange?.Invoke(value); }, (10 + ten) * 84, 1)
                .SetEase(Ease.Linear).SetLink(_view.Ten)
                .OnComplete(() =>
                {
                    _onTenNumberChange?.Invoke((10 + ten) * 84);
                    // Hundred is shown only for exactly 100, after the ten column settles.
                    if (percent == 100)
                    {
                        _view.Hundred.SetActive(true);
                    }
                    Audio.Sound.PlayAsync("settlement.seg/audio/sound/sfxcgty01036.ogg", Token);
                });
            yield return Coro.Wait(2f);
            // The flower branch needs a positive award and built flower arrays; without them the
            // sequence only starts the auto-close.
            if (_flowerSum > 0 && _flowers != null && _flowers.Length > 0)
            {
                // No shake while a share window is open.
                if (!AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME).CheckIsShowingShareWindow())
                {
                    // Shake length grows with the flower count: 3 flowers take 1 s, 4 flowers 1.25
                    // s, and any other count 1.5 s.
                    switch (_flowers.Length)
                    {
                        case 3:
                            _sfxShake.duration = 1f;
                            break;
                        case 4:
                            _sfxShake.duration = 1.25f;
                            break;
                        default:
                            _sfxShake.duration = 1.5f;
                            break;
                    }
                    _sfxShake.strength = 7;
                    _sfxShake.vibratoVector = new Vector3(3, 0.5f, 0);
                    _sfxShake.vibrato = 10;
                    _sfxShake.randomness = 5;
                    _sfxShake.enabled = true;
                }
                // Flowers pop in 0.2 s apart.
                for (int i = 0; i < _flowers.Length; i++)
                {
                    ShowFlower(_flowers[i], _flowerEffects[i]);
                    yield return Coro.Wait(0.2f);
                }
                yield return Coro.Wait(0.2f);
                // Waits for LoadPlayerInfo; if the load failed, the widget stays null and the
                // flowers fly to PlayInfoPos instead.
                while (_isLoadingPlayInfo)
                {
                    yield return null;
                }

                if (_playerInfoWidget != null)
                {
                    _playerInfoWidget.SetHintPartActive(false);
                    _playerInfoWidget.gameObject.SetActive(true);
                    _playerInfoWidget.UpdateFlowerCount(_oriFlowers);
                }
                // The target sits 15 units below the flower point.
                Vector3 target = _playerInfoWidget != null ? _playerInfoWidget.GetFlowerPointPosition() : _view.PlayInfoPos.position;
                target.y -= 15;
                for (int i = 0; i < _flowers.Length; i++)
                {
                    // A copy of i, so each arrival callback refers to its own flower.
                    int index = i;
                    // Keeps each flower's own depth, so only x and y change in flight.
                    target.z = _flowers[index].transform.position.z;
                    CurveMover.Move(_flowers[index].gameObject, target, Vector3.up, 0.5f, () =>
                    {
                        _flowers[index].gameObject.SetActive(false);
                        _playerInfoWidget?.AddFlower(1);
                        // When the last launched flower arrives, the whole flower parent is
                        // hidden.
                        if (index == _flowers.Length - 1)
                        {
                            _view.FlowerParent.gameObject.SetActive(false);
                        }
                    }, 0.5f);
                    yield return Coro.Wait(0.1f);
                }
                // Covers the flights, e.g. 3 flowers wait 3 * 0.1 + 0.5 = 0.8 s after the last
                // launch.
                yield return Coro.Wait(_flowers.Length * 0.1f + 0.5f);
                if (_playerInfoWidget != null)
                {
                    _playerInfoWidget.gameObject.SetActive(false);
                }
                _isShowing = false;
                // The close area and review button appear only off TV, and the review button only
                // when there is a wrong word.
                if (!ChineseCharacterUtility.IsTV())
                {
                    _view.CloseArea.gameObject.SetActive(true);
                    if (_wrongWords != null && _wrongWords.Length > 0)
                    {
                        _view.ReviewButton.gameObject.SetActive(true);
                    }
                }
                if (_isShowShare)
                {
                    _view.ShareButtonWidget.gameObject.SetActive(true);
                }
                // Starts the auto-close, which runs only for free lessons and only when nothing
                // was shared.
                BeginHide();
            }
            else
            {
                _isShowing = false;
                BeginHide();
            }

            if (_showType == 1)
            {
                AppCore.Facade.SendNotification(HomelandHolidayCmds.OPEN_ALL_SETTLEMENT_CHECK);
            }
        }
        /// <summary>
        /// Pops one flower in. It grows from 0 to 1.5 while the light effect plays, then leaves the
        /// light object for its slot, the light is hidden, and the flower settles to scale 1.
        /// </summary>
        void ShowFlower(Transform flower, GameObject flowerEffect)
        {
            flower.localScale = Vector3.zero;
            flower.gameObject.SetActive(true);
            App.Main.EffectManager.PlayHolders(flowerEffect.name, flowerEffect);
            flower.DOScale(1.50f, 0.1f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    Transform lightTf = flower.parent;
                    // Undoes the reparenting done in OnShowed, so the flower becomes a child of
                    // its slot again.
                    flower.SetParent(lightTf.parent);
                    lightTf.gameObject.SetActive(false);
                    Audio.Sound.Play("_com/audio/sound/sfxcgty01021.ogg");
                    flower.DOScale(1.0f, 0.05f).SetEase(Ease.OutFlash).SetLink(flower.gameObject);
                })
                .SetLink(flower.gameObject);
        }

        /// <summary>
        /// Closes the panel: stops the auto-close and the show coroutine, then Hide sends the end
        /// notice. The call is ignored on TV while the study page is showing, and after the end
        /// notice was already sent.
        /// </summary>
        void OnClickBackButton()
        {
            if (ChineseCharacterUtility.IsTV() && AppCore.UI.IsShowing(UIs.WndSettlementStudyPage))
            {
                return;
            }
            if (_isSendEnd)
            {
                return;
            }
            StopHide();
            if (_coroutineID != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutineID);
            }
            Hide();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Always returns true; the close runs only once the close area is visible, which in this
        /// class happens only at the end of ShowStep's flower branch.
        /// </summary>
        bool OnPressEscape()
        {
            if (_view.CloseArea.activeSelf)
            {
                OnClickBackButton();
            }
            return true;
        }

        /// <summary>
        /// Opens the study page with the wrong words, duplicates removed in order, e.g. [B, C, B]
        /// becomes [B, C]. It pauses audio and stops the auto-close; CLOSE_SETTLEMENT_STUDY_WINDOW
        /// later reverses both.
        /// </summary>
        async void OnClickReviewButton()
        {
            if (_isSendEnd)
            {
                return;
            }
            if (_wrongWords != null && _wrongWords.Length > 0)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < _wrongWords.Length; i++)
                {
                    if (!list.Contains(_wrongWords[i])) list.Add(_wrongWords[i]);
                }
                Audio.Bgm.Pause();
                Audio.Sound.Pause();
                Audio.Voice.Pause();
                StopHide();
                // If the page already exists it opens at once; otherwise the studywindow catalog
                // is loaded first. Destroyed is checked after each await because the mediator may
                // be gone by then.
                if (AppCore.UI.Exists(UIs.WndSettlementStudyPage))
                {
                    AppCore.UI.Show(UIs.WndSettlementStudyPage, new object[] { list.ToArray() });
                    _view.Xiaodida_Anima.enabled = false;
                    _view.FinishEffect.SetActive(false);
                }
                else
                {
                    await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("studywindow").SuppressCancellationThrow();
                    if (Destroyed) return;
                    await AppCore.UI.ShowAsync(UIs.WndSettlementStudyPage, new object[] { list.ToArray() }).SuppressCancellationThrow();
                    if (Destroyed) return;
                    _view.Xiaodida_Anima.enabled = false;
                    _view.FinishEffect.SetActive(false);
                }
                SendSharjahEvent(false, "错字复习");
            }
            if (_showType == 1)
            {
                AppCore.Facade.SendNotification(HomelandHolidayCmds.CLOSE_ALL_SETTLEMENT_CHECK);
            }
        }

        /// <summary>
        /// Asks TrainingProxy to enter learning again, then closes through the normal back path.
        /// </summary>
        void OnClickPlayAgainButton()
        {
            Audio.Bgm.Pause();
            Audio.Sound.Pause();
            Audio.Voice.Pause();
            AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).EnterAgainLearn();
            OnClickBackButton();
        }

        void OnClickShareButton()
        {
            if (_isSendEnd)
            {
                return;
            }
            // Marking _isShared stops BeginHide from restarting the auto-close later.
            _isShared = true;
            StopHide();
            SendSharjahEvent(false, "分享");
        }

        /// <summary>
        /// async void, so the caller does not wait; _isLoadingPlayInfo is the only sign of
        /// completion. On destruction the flag is left set and nothing is created.
        /// </summary>
        async void LoadPlayerInfo()
        {
            _isLoadingPlayInfo = true;
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/playerinfo.prefab", Token);
            if (Destroyed) return;
            _isLoadingPlayInfo = false;
            if (res != null)
            {
                // Spawned hidden at PlayInfoPos; ShowStep activates it for the flower flight.
                var playerInfoObj = Object.Instantiate(res.Result, _view.PlayInfoPos);
                playerInfoObj.transform.localPosition = Vector3.zero;
                playerInfoObj.SetActive(false);
                _playerInfoWidget = AddWidget<PlayerInfoWidget>(playerInfoObj.transform);
            }
        }

        /// <summary>
        /// Starts a four second countdown to Hide only when nothing was shared, no countdown is
        /// running and the lesson is free; otherwise the panel stays until it is closed.
        /// </summary>
        void BeginHide()
        {
            if (_isShared)
            {
                return;
            }
            if (_isBeginHide)
            {
                return;
            }
            bool isFreeLesson = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CheckIsFreeLesson();
            if (!isFreeLesson)
            {
                return;
            }
            // Removes any stale countdown before adding a new one.
            if (_hideCoroutineID != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCoroutineID);
            }
            _isBeginHide = true;
            _hideCoroutineID = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, BeginHideStep());
        }

        IEnumerator BeginHideStep()
        {
            yield return Coro.Wait(4f);
            Hide();
        }

        /// <summary>
        /// Cancels the countdown and clears the flag so that a later BeginHide can start a new one.
        /// </summary>
        void StopHide()
        {
            if (_hideCoroutineID != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCoroutineID);
            }
            _isBeginHide = false;
        }

        /// <summary>
        /// The single exit point. It sends ALL_SETTLEMENT_END once, also gives up sharing when the
        /// score is perfect and a baby is logged in, then cancels the share button.
        /// </summary>
        void Hide()
        {
            if (_isSendEnd)
            {
                return;
            }
            _isSendEnd = true;
            SendNotification(SegmentSettlementCmds.ALL_SETTLEMENT_END);
            if (_rightCount != 0 && _rightCount == _sum && AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginBaby())
            {
                SendNotification(ShareInformationCmds.GIVE_UP_SHARE, _shareType);
            }
            _view.ShareButtonWidget.Cancel();
        }

        /// <summary>
        /// Maps the share type to an event label, with custom labels for two types and the enum
        /// name for the rest, then reports a show or a click for the given module.
        /// </summary>
        void SendSharjahEvent(bool isShow, string module)
        {
            string type = "";
            switch (_shareType)
            {
                case ShareType.新字测试:
                    type = "测试";
                    break;
                case ShareType.专项练习:
                    type = "专题练习";
                    break;
                default:
                    type = _shareType.ToString();
                    break;
            }
            if (isShow)
            {
                _sharjahEventProxy.SendEndingShow(type, module);
            }
            else
            {
                _sharjahEventProxy.SendEndingClick(type, module);
            }
        }

        void LoadShareButton()
        {
            // Types not listed below keep this default login source.
            LoginSource loginSource = LoginSource.新字测试结算;
            switch (_shareType)
            {
                case ShareType.旧字复习:
                    loginSource = LoginSource.旧字复习结算;
                    break;
                case ShareType.阶段复习:
                    loginSource = LoginSource.阶段复习结算;
                    break;
                case ShareType.自选复习:
                    loginSource = LoginSource.自选复习结算;
                    break;
                case ShareType.专项练习:
                    loginSource = LoginSource.专项练习结算;
                    break;
                case ShareType.AR字卡:
                    loginSource = LoginSource.AR字卡;
                    break;
            }
            _view.ShareButtonWidget.InitButton(loginSource, OnClickShareButton);
        }
    }
}
