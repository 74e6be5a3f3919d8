/*
 * Drives a success panel that shows a three-slot, two-bar progress display keyed on a finish
 * count. ShowSuccessPanel builds node references once through FirstInit and fetches the count from
 * GameProxy. SetToolImage and SetProgress then paint the state before this finish, and the async
 * ShowProgress starts. On counts 1, 4 and 8 ShowProgress fills a slot and shows the new tool full
 * screen with voices; when two proxy flags hold, it also flies the tool to a button passed in
 * through SetSpriteButtonTrans. On counts 2, 3, 5, 6 and 7 it only advances a bar and plays hint
 * voices; finished paths end in ShowEnd's notification, while cancellation or disposal returns
 * early, and HideSuccessPanel restores the layout for the next show.
 */
using App.Main;
using App.Main.Effects;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Only FirstInit fills the node fields, so ShowProgress, SetToolImage, SetProgress and
    /// PlayToolEffect assume ShowSuccessPanel has run at least once; HideSuccessPanel checks
    /// _bgRect to tell whether it has.
    /// </summary>
    public class HlBoatSuccessPanelWidget : BaseWidget
    {
        /// <summary>
        /// Sprite of the tool earned on this finish, copied from a slot's 奖励 image by SetToolImage
        /// at counts 1, 4 and 8; null means no new tool. It selects ShowProgress's branch and gates
        /// the tracking call, and only HideSuccessPanel resets it.
        /// </summary>
        private Sprite _showToolSprite;
        /// <summary>
        /// Count returned by GameProxy.UpdateDragonBoatFinishCount on each show; every branch in
        /// SetToolImage, SetProgress and ShowProgress keys off it, with counts 1 to 4 on the first
        /// bar and 5 to 8 on the second.
        /// </summary>
        private int _finishCount;
        private HlNormalClickBaseWidget _backClick;
        /// <summary>
        /// Target of the fly animation, set only through SetSpriteButtonTrans; ShowProgress polls
        /// until it is non-null, and nothing here resets it, so after the first set later shows do
        /// not wait for it.
        /// </summary>
        private Transform _spriteButtonTrans;
        /// <summary>
        /// Kept so OnDispose can destroy a flight that is still running.
        /// </summary>
        private CurveMover _curveMover;
        /// <summary>
        /// Supplied by each ShowSuccessPanel call; plays and hides the 奖励展示特效 and 获得奖励特效 effects.
        /// </summary>
        private EffectPlayer _effectPlayer;
        private HlHolidayRewardBroadcastWidget _rewardBroadcastWidget;
        private RectTransform _bgRect;
        private RectTransform _toolRect;
        private RectTransform _topWinRect;
        private RectTransform _showToolRect;

        /// <summary>
        /// Four 底部 images per tool slot; each array is always painted as a unit with one of the
        /// three sprites below, so a slot looks got, current or empty.
        /// </summary>
        private Image[] _firstToolImage;
        private Image[] _secondToolImage;
        private Image[] _thirdToolImage;
        /// <summary>
        /// The three sprites are read once in FirstInit from index 0 of the first, second and third
        /// slot, before SetToolImage repaints anything, and are then reused as the got, current
        /// (earned now) and empty states.
        /// </summary>
        private Sprite _gotSprite;
        private Sprite _currentSprite;
        private Sprite _emptySprite;
        /// <summary>
        /// Fill images of the two progress bars; SetProgress sets their starting fillAmount and
        /// ShowProgress tweens them one step further.
        /// </summary>
        private Image _firstProgressImage;
        private Image _secondProgressImage;

        protected override void OnDispose()
        {
            base.OnDispose();
            // _curveMover is only set once FlyGameObject has run, hence the null check.
            if (_curveMover != null) _curveMover.DestroySelf();
        }

        /// <summary>
        /// Runs its body once per widget: _bgRect stays null until the first call, so later shows
        /// reuse the found nodes and keep the sprites captured from the untouched prefab.
        /// </summary>
        private void FirstInit()
        {
            if (_bgRect == null)
            {
                // Paths are relative to this widget's transform; the slot loops below need each
                // slot to have nodes 底部0 to 底部3.
                _bgRect = BaseView.FindObject("背景节点", transform).GetComponent<RectTransform>();
                _toolRect = BaseView.FindObject("进度节点", transform).GetComponent<RectTransform>();
                _topWinRect = BaseView.FindObject("顶部", transform).GetComponent<RectTransform>();
                _showToolRect = BaseView.FindObject("展示道具", transform).GetComponent<RectTransform>();

                _firstToolImage = new Image[4];
                for (int i = 0; i < _firstToolImage.Length; i++)
                {
                    _firstToolImage[i] = BaseView.FindObject($"进度节点/第一个道具/底部{i}", transform).GetComponent<Image>();
                }

                _secondToolImage = new Image[4];
                for (int i = 0; i < _secondToolImage.Length; i++)
                {
                    _secondToolImage[i] = BaseView.FindObject($"进度节点/第二个道具/底部{i}", transform).GetComponent<Image>();
                }

                _thirdToolImage = new Image[4];
                for (int i = 0; i < _thirdToolImage.Length; i++)
                {
                    _thirdToolImage[i] = BaseView.FindObject($"进度节点/第三个道具/底部{i}", transform).GetComponent<Image>();
                }

                // Must run before any repaint: the first, second and third slots start with
                // distinct art, which becomes the got, current and empty sprites.
                _gotSprite = _firstToolImage[0].sprite;
                _currentSprite = _secondToolImage[0].sprite;
                _emptySprite = _thirdToolImage[0].sprite;
                _firstProgressImage = BaseView.FindObject("进度节点/进度条1/进度条填充", transform).GetComponent<Image>();
                _secondProgressImage = BaseView.FindObject("进度节点/进度条2/进度条填充", transform).GetComponent<Image>();

                // The back button only posts a notification; whatever listens for it decides what
                // follows.
                _backClick = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("SafeArea/Back", transform).transform);
                _backClick.SetClickCallback(() =>
                {
                    AppCore.Facade.SendNotification("homelanddragonboatcmds_show_cheat_back_panel");
                });

                // The broadcast prefab is instantiated under 展示道具/道具名展示节点 once, and its widget is
                // reused for every later show.
                var rewardbroadcastPrefab =
                    AppCore.Res.Load<GameObject>("homelandholiday.seg/prefab/game/rewardbroadcast.prefab");


                _rewardBroadcastWidget = AddWidget<HlHolidayRewardBroadcastWidget>(Object
                    .Instantiate(rewardbroadcastPrefab.Result,
                        BaseView.FindObject("展示道具/道具名展示节点", transform).transform).transform);
            }
        }

        /// <summary>
        /// 显示成功弹窗
        /// </summary>
        public void ShowSuccessPanel(EffectPlayer effectPlayer)
        {
            // FirstInit must come first, since every following step reads the fields it fills.
            FirstInit();
            _effectPlayer = effectPlayer;
            _finishCount = AppCore.Facade.GetProxy<GameProxy>("GameProxy").UpdateDragonBoatFinishCount();
            Log.Info($"当前完成次数：{_finishCount}");
            // SetToolImage runs before the tracking check below because it is what sets
            // _showToolSprite; SetProgress paints the bars as they were before this finish so
            // ShowProgress can animate the step.
            SetToolImage();
            SetProgress();
            // The panel is activated before UpdateAdap posts the SafeArea container for
            // adaptation.
            gameObject.SetActive(true);
            UpdateAdap();
            //展示预埋打点
            if (_showToolSprite != null)
            {
                // Reached only when this finish earned a tool (counts 1, 4 and 8); the tool type
                // for the count becomes its display name, which is sent with the enter count and
                // the 端午节 holiday name.
                var type = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTargetDragonBoatTool(_finishCount);
                var shoName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").HolidayToolGeShowName(type.ToString());
                var enterCount = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetEnterDragonBoatCount();
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendFestivalPropGet(HolidayType.端午节.ToString(), shoName, enterCount);
            }

            // Fire-and-forget: ShowProgress suppresses cancellation itself and returns early
            // instead of throwing.
            ShowProgress().Forget();
        }


        /// <summary>
        /// Async sequence for one show, split on _showToolSprite. After each await it checks the
        /// cancel flag and IsDisposed and returns without ShowEnd, so the restart notification is
        /// posted only when a sequence runs to its end. Waits on tweens use isChecking: a tween's
        /// OnComplete clears it and a 0.1-second poll loop resumes afterward.
        /// </summary>
        private async UniTaskVoid ShowProgress()
        {
            var isChecking = false;
            var isCanceled = false;
            if (_showToolSprite == null)
            {
                // Without a new tool, a count of 8 or more can only be above 8, since SetToolImage
                // sets a sprite at exactly 8; every slot is already painted as got, so the panel
                // just waits 2 seconds and ends.
                if (_finishCount >= 8)
                {
                    Log.Info("道具全部获得 语音展示后退出");
                    isCanceled = await UniTask.DelaySeconds(2f, cancellationToken: Token).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }

                    ShowEnd();
                    return;
                }

                // Waits 0.5 seconds, bound to Token, before the bar step.
                isCanceled = await UniTask.DelaySeconds(0.5f, cancellationToken: Token).SuppressCancellationThrow();

                if (isCanceled || IsDisposed)
                {
                    return;
                }

                Log.Info("没有新获得道具 进度条表现一下");


                // Defaults: an empty tipVoice selects the plain 2-second wait below, and counts
                // outside 2, 3, 5, 6 and 7 (such as 0) match no case and keep these values.
                var tipVoice = string.Empty;
                var currentToolVoice = string.Empty;
                Transform tipTrans = null;

                // Each case tweens one bar over 0.5 seconds from the fill SetProgress set to the
                // next mark, then swaps the matching 节点 for its 打钩 and plays a sound. Example:
                // count 3 starts bar one at 0.45 and tweens it to 0.85, turning 节点2 into 打钩2.
                // tipTrans is the 奖励 node of the next slot to be earned.
                switch (_finishCount)
                {
                    case 2:
                        //播放进度条提示语音 提示再获得一个端午道具
                        isChecking = true;
                        _firstProgressImage.DOFillAmount(0.45f, 0.5f).SetLink(_firstProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                BaseView.FindObject("进度节点/进度条1/打钩1", transform).SetActive(true);
                                BaseView.FindObject("进度节点/进度条1/节点1", transform).SetActive(false);
                                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg");
                            });
                        tipVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09021.ogg";
                        // _finishCount + 2 is 4 here and case 3 uses + 1, so both name the tool
                        // earned at count 4; cases 5 to 7 pass 8 for the third tool.
                        currentToolVoice = GetDragonBoatToolTypeVoice(_finishCount + 2);
                        tipTrans = BaseView.FindObject("进度节点/第二个道具/奖励", transform).transform;
                        break;
                    case 3:
                        isChecking = true;
                        _firstProgressImage.DOFillAmount(0.85f, 0.5f).SetLink(_firstProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                BaseView.FindObject("进度节点/进度条1/打钩2", transform).SetActive(true);
                                BaseView.FindObject("进度节点/进度条1/节点2", transform).SetActive(false);
                                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg");
                            });
                        tipVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                        currentToolVoice = GetDragonBoatToolTypeVoice(_finishCount + 1);
                        tipTrans = BaseView.FindObject("进度节点/第二个道具/奖励", transform).transform;
                        break;
                    case 5:
                        isChecking = true;
                        _secondProgressImage.DOFillAmount(0.35f, 0.5f).SetLink(_secondProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(true);
                                BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(false);
                                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg");
                            });
                        tipVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09022.ogg";
                        currentToolVoice = GetDragonBoatToolTypeVoice(8);
                        tipTrans = BaseView.FindObject("进度节点/第三个道具/奖励", transform).transform;
                        break;
                    case 6:
                        isChecking = true;
                        _secondProgressImage.DOFillAmount(0.65f, 0.5f).SetLink(_secondProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(true);
                                BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(false);
                                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg");
                            });
                        tipVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09021.ogg";
                        currentToolVoice = GetDragonBoatToolTypeVoice(8);
                        tipTrans = BaseView.FindObject("进度节点/第三个道具/奖励", transform).transform;
                        break;
                    case 7:
                        isChecking = true;
                        _secondProgressImage.DOFillAmount(0.95f, 0.5f).SetLink(_secondProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(true);
                                BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(false);
                                Audio.Sound.Play("homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg");
                            });
                        tipVoice = "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09020.ogg";
                        currentToolVoice = GetDragonBoatToolTypeVoice(8);
                        tipTrans = BaseView.FindObject("进度节点/第三个道具/奖励", transform).transform;
                        break;
                }

                // Polls every 0.1 seconds until OnComplete clears isChecking, returning if the
                // widget is disposed meanwhile.
                while (isChecking)
                {
                    isCanceled = await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();

                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }
                }

                if (tipVoice != string.Empty)
                {
                    // The Length returned by Voice.Play is used as the wait, so the next step
                    // starts when the hint voice ends.
                    isCanceled = await UniTask.DelaySeconds(Audio.Voice.Play(tipVoice).Length).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }

                    // Pulses the next slot's 奖励 node to 1.35 and back to 1 over 0.3 seconds each
                    // while that tool's own voice plays; the wait is the voice length plus 0.5
                    // seconds.
                    tipTrans.DOScale(1.35f, 0.3f).OnComplete(() =>
                    {
                        tipTrans.DOScale(1f, 0.3f).SetLink(tipTrans.gameObject);
                    }).SetLink(tipTrans.gameObject);
                    isCanceled = await UniTask
                        .DelaySeconds(Audio.Voice.Play(currentToolVoice).Length + 0.5f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }
                }
                else
                {
                    // No hint for this count, so the bar step is followed by a fixed 2-second
                    // pause.
                    isCanceled = await UniTask.DelaySeconds(2f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }
                }

                ShowEnd();
            }
            else
            {
                // New-tool path: the slot SetToolImage left empty is switched to _currentSprite
                // and PlayToolEffect marks it. Count 1 does this at once; counts 4 and 8 first
                // finish their bar (0.85 to 1, or 0.95 to 1) and do it in OnComplete.
                switch (_finishCount)
                {
                    case 1:
                        for (int i = 0; i < _firstToolImage.Length; i++)
                        {
                            _firstToolImage[i].sprite = _currentSprite;
                        }

                        PlayToolEffect(BaseView.FindObject("进度节点/第一个道具", transform).transform);
                        break;
                    case 4:
                        isChecking = true;
                        _firstProgressImage.DOFillAmount(1f, 0.5f).SetLink(_firstProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                for (int i = 0; i < _secondToolImage.Length; i++)
                                {
                                    _secondToolImage[i].sprite = _currentSprite;
                                }

                                PlayToolEffect(BaseView.FindObject("进度节点/第二个道具", transform).transform);
                            });
                        break;
                    case 8:
                        isChecking = true;
                        _secondProgressImage.DOFillAmount(1f, 0.5f).SetLink(_secondProgressImage.gameObject)
                            .OnComplete(() =>
                            {
                                isChecking = false;
                                for (int i = 0; i < _thirdToolImage.Length; i++)
                                {
                                    _thirdToolImage[i].sprite = _currentSprite;
                                }

                                PlayToolEffect(BaseView.FindObject("进度节点/第三个道具", transform).transform);
                            });
                        break;
                }

                // Same completion poll as above; for count 1 isChecking is never set, so the loop
                // is skipped.
                while (isChecking)
                {
                    isCanceled = await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }
                }

                // A 1-second pause bound to Token runs between the slot effect and the full-screen
                // reward.
                isCanceled = await UniTask.DelaySeconds(1f, cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || IsDisposed)
                {
                    return;
                }

                Log.Info("展示新获得道具");
                // The tool type for this count picks both the broadcast's display name and the
                // second voice below.
                var type = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTargetDragonBoatTool(_finishCount);
                Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08006.ogg");
                _effectPlayer.Play("奖励展示特效");
                BaseView.FindObject("展示道具/道具", transform).GetComponent<Image>().sprite = _showToolSprite;

                // Switches to the reward layout: background, progress and top nodes are hidden and
                // only 展示道具 stays, now showing _showToolSprite; HideSuccessPanel reverses this.
                _bgRect.gameObject.SetActive(false);
                _toolRect.gameObject.SetActive(false);
                _topWinRect.gameObject.SetActive(false);
                _showToolRect.gameObject.SetActive(true);

                _rewardBroadcastWidget.Init(AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").HolidayToolGeShowName(type.ToString()));
                _rewardBroadcastWidget.ShowBroadcast(true);
                // The first voice's Length becomes the wait before the tool-specific voice.
                float voiceTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09016.ogg").Length;

                isCanceled = await UniTask.DelaySeconds(voiceTime,
                    cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || IsDisposed)
                {
                    return;
                }

                // If type matches none of the three cases, voiceTime keeps the first voice's
                // length, so the broadcast and the next wait still get a value.
                switch (type)
                {
                    case HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子:
                        voiceTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09017.ogg").Length;
                        break;
                    case HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环:
                        voiceTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09018.ogg").Length;
                        break;
                    case HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸:
                        voiceTime = Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09019.ogg").Length;
                        break;
                }

                // The broadcast widget gets the same duration; its task is not awaited, and the
                // wait below covers it plus 1 second.
                _rewardBroadcastWidget.PlayPropVoice(voiceTime).Forget();

                isCanceled = await UniTask.DelaySeconds(voiceTime + 1f,
                    cancellationToken: Token).SuppressCancellationThrow();
                if (isCanceled || IsDisposed)
                {
                    return;
                }

                // Both proxy flags must be true to take the fly-to-button path; otherwise the
                // panel waits 1 second and ends.
                if (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetTempIsFormMapToHomeland() && AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
                {
                    _effectPlayer.Hide("奖励展示特效");
                    Log.Info("从大地图进入 表现反馈到大地图");
                    // IsDisposed is checked after the entry menu await because the widget can be
                    // disposed while it runs; the notifications then set up the entry menu and
                    // pass the bridge command with 4 and 0.
                    await AppCore.UI.ShowAsync(UIs.FrmEntryMenu);

                    if (IsDisposed)
                    {
                        return;
                    }

                    AppCore.Facade.SendNotification("entrycmds_change_windows");
                    AppCore.Facade.SendNotification("entrycmds_set_right_down_button", false);
                    AppCore.Facade.SendNotification("entrycmds_move_in");
                    AppCore.Facade.SendNotification("entrycmds_bridge_entry_button",
                        "homelanddragonboatcmds_send_sprite_ui", 4, 0);


                    // Waits until SetSpriteButtonTrans supplies the target; nothing in this class
                    // sets it, so this path relies on an outside caller.
                    while (_spriteButtonTrans == null)
                    {
                        isCanceled = await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                        if (isCanceled || IsDisposed)
                        {
                            return;
                        }
                    }

                    isCanceled = await UniTask.DelaySeconds(0.6f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }

                    // Hides the name broadcast over 0.4 seconds, the same length as the flight
                    // started below.
                    _rewardBroadcastWidget.ShowBroadcast(false, 0.4f);

                    // 计算飞行到精灵岛按钮的轨迹
                    Vector3 targetPos = _spriteButtonTrans.position;
                    //飞行中不要小地图组件的深度信息
                    
                    targetPos.z = -500;
                    // isChecking is reused as the flight flag; FlyGameObject's callback clears it
                    // once the tool has been put back under 展示道具 and hidden.
                    isChecking = true;

                    FlyGameObject(targetPos, 0.4f, () =>
                    {
                        isChecking = false;

                    });

                    while (isChecking)
                    {
                        isCanceled = await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                        if (isCanceled || IsDisposed)
                        {
                            return;
                        }
                    }
                    
                    // The feedback effect is looked up beside the button, not under this widget,
                    // and is optional: when absent the 2-second wait still runs.
                    var effect = BaseView.FindObject("SpriteFlyOutFeedBackEffect", _spriteButtonTrans.parent);
                    if (effect != null)
                    {
                        effect.transform.position = _spriteButtonTrans.position;
                        EffectManager.ShowHolders(effect.name, effect);
                    }
                    
                    isCanceled = await UniTask.DelaySeconds(2f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }

                    if (effect != null)
                    {
                        EffectManager.HideHolders(effect.name, effect);
                    }

                    AppCore.Facade.SendNotification("entrycmds_move_out");
                    ShowEnd();
                    effect = null;
                }
                else
                {
                    Log.Info("从精灵岛进入 反馈表现到精灵岛");
                    isCanceled = await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
                    if (isCanceled || IsDisposed)
                    {
                        return;
                    }

                    ShowEnd();
                }
            }
        }


        /// <summary>
        /// Maps the tool earned at the given count to its voice path; a type outside the three
        /// listed tools returns null.
        /// </summary>
        private string GetDragonBoatToolTypeVoice(int finishCount)
        {
            var type = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTargetDragonBoatTool(finishCount);
            switch (type)
            {
                case HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09023.ogg";
                case HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09024.ogg";
                case HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸:
                    return "homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09025.ogg";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each ShowProgress path that completes ends here with true; early returns on cancellation
        /// or disposal never post it.
        /// </summary>
        private void ShowEnd()
        {
            AppCore.Facade.SendNotification("homelanddragonboatcmds_re_start_game_boat", true);
        }

        /// <summary>
        /// Stores the fly target that ShowProgress's fly path waits for.
        /// </summary>
        public void SetSpriteButtonTrans(Transform trans)
        {
            _spriteButtonTrans = trans;
        }

        /// <summary>
        /// 飞行特效
        /// </summary>
        private void FlyGameObject(Vector3 targetPos,float duration,System.Action completeCallback)
        {
            // The tool image is moved under the popup layer for the flight; SetParent keeps its
            // world position, so it starts where it sat, and it shrinks linearly to 0.5 scale over
            // the same duration as the curve.
            Transform moveTool = BaseView.FindObject("展示道具/道具", transform).transform;

            moveTool.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.PopupLayer));

            Sound.Play("_com/audio/sound/sfxcgty01039.ogg");
            moveTool.DOScale(0.5f, duration).SetEase(Ease.Linear).SetLink(moveTool.gameObject);

            // The mover is kept in _curveMover for OnDispose. On completion the tool returns under
            // 展示道具 and is hidden, leaving its moved position and 0.5 scale for HideSuccessPanel to
            // reset, and then the caller's callback runs.
            _curveMover = CurveMover.Move(moveTool.gameObject, targetPos, Vector3.up, duration,
                onComplete: () =>
                {
                    moveTool.SetParent(BaseView.FindObject("展示道具", transform).transform);
                    moveTool.gameObject.SetActive(false);
                    Sound.Play("_com/audio/sound/sfxcgty01040.ogg");
                    completeCallback?.Invoke();
                });
        }

        /// <summary>
        /// Hands the SafeArea container to the screen adaptive command each time the panel is
        /// shown.
        /// </summary>
        private void UpdateAdap()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui",
                BaseView.FindObject("SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// Paints all three slots for the state before this finish and picks _showToolSprite.
        /// Counts below 4 belong to slot one, 4 to 7 to slot two, 8 and above to slot three; a
        /// count of exactly 1, 4 or 8 leaves that slot empty and copies its 奖励 sprite as the new
        /// tool, earlier slots are got and later ones empty. Example: count 4 paints slot one got
        /// and slots two and three empty, taking the sprite from 第二个道具/奖励; count 5 paints slots one
        /// and two got.
        /// </summary>
        private void SetToolImage()
        {
            if (_finishCount < 4)
            {
                if (_finishCount == 1)
                {
                    for (int i = 0; i < _firstToolImage.Length; i++)
                    {
                        _firstToolImage[i].sprite = _emptySprite;
                    }

                    _showToolSprite = BaseView.FindObject("进度节点/第一个道具/奖励", transform).GetComponent<Image>().sprite;
                }
                else
                {
                    for (int i = 0; i < _firstToolImage.Length; i++)
                    {
                        _firstToolImage[i].sprite = _gotSprite;
                    }
                }

                for (int i = 0; i < _secondToolImage.Length; i++)
                {
                    _secondToolImage[i].sprite = _emptySprite;
                }

                for (int i = 0; i < _thirdToolImage.Length; i++)
                {
                    _thirdToolImage[i].sprite = _emptySprite;
                }
            }
            else if (_finishCount < 8)
            {
                for (int i = 0; i < _firstToolImage.Length; i++)
                {
                    _firstToolImage[i].sprite = _gotSprite;
                }

                if (_finishCount == 4)
                {
                    for (int i = 0; i < _secondToolImage.Length; i++)
                    {
                        _secondToolImage[i].sprite = _emptySprite;
                    }

                    _showToolSprite = BaseView.FindObject("进度节点/第二个道具/奖励", transform).GetComponent<Image>().sprite;
                }
                else
                {
                    for (int i = 0; i < _secondToolImage.Length; i++)
                    {
                        _secondToolImage[i].sprite = _gotSprite;
                    }
                }

                for (int i = 0; i < _thirdToolImage.Length; i++)
                {
                    _thirdToolImage[i].sprite = _emptySprite;
                }
            }
            else
            {
                for (int i = 0; i < _firstToolImage.Length; i++)
                {
                    _firstToolImage[i].sprite = _gotSprite;
                }

                for (int i = 0; i < _secondToolImage.Length; i++)
                {
                    _secondToolImage[i].sprite = _gotSprite;
                }

                if (_finishCount == 8)
                {
                    for (int i = 0; i < _thirdToolImage.Length; i++)
                    {
                        _thirdToolImage[i].sprite = _emptySprite;
                    }

                    _showToolSprite = BaseView.FindObject("进度节点/第三个道具/奖励", transform).GetComponent<Image>().sprite;
                }
                else
                {
                    for (int i = 0; i < _thirdToolImage.Length; i++)
                    {
                        _thirdToolImage[i].sprite = _gotSprite;
                    }
                }
            }
        }

        /// <summary>
        /// 播放道具获得特效
        /// </summary>
        /// <param name="trans"></param>
        private void PlayToolEffect(Transform trans)
        {
            // Parents 获得奖励特效节点 under the given slot and calls LocalIdentity there; the later
            // SetParent to 进度节点 keeps world position, so the placement gained under the slot is
            // kept.
            Audio.Sound.Play("homelandaudio.seg/homelandholiday/dagonboat/sound/sfxcgjld08005.ogg");
            _effectPlayer.Play("获得奖励特效");
            var eff = BaseView.FindObject("进度节点/获得奖励特效节点", transform);
            eff.transform.SetParent(trans);
            eff.transform.LocalIdentity();
            eff.transform.SetParent(BaseView.FindObject("进度节点", transform).transform);
            eff.SetActive(true);
        }

        /// <summary>
        /// 初始化进度条
        /// </summary>
        private void SetProgress()
        {
            // Sets each bar's fill and its 打钩/节点 pairs to the state before this finish, which
            // ShowProgress then animates one step. Bar one uses 0 for counts 1 and 2, 0.45 for 3
            // and 0.85 for 4; bar two uses 0, 0.35, 0.65 and 0.95 for counts 5 to 8 and 1 above 8.
            // Example: count 6 shows bar one full with both ticks and bar two at 0.35 with only
            // 打钩1, which ShowProgress tweens to 0.65.
            if (_finishCount <= 4)
            {
                if (_finishCount == 1 || _finishCount == 2)
                {
                    _firstProgressImage.fillAmount = 0;
                    BaseView.FindObject("进度节点/进度条1/打钩1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条1/打钩2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条1/节点1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条1/节点2", transform).SetActive(true);
                }
                else if (_finishCount == 3)
                {
                    _firstProgressImage.fillAmount = 0.45f;
                    BaseView.FindObject("进度节点/进度条1/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条1/打钩2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条1/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条1/节点2", transform).SetActive(true);
                }
                else
                {
                    _firstProgressImage.fillAmount = 0.85f;
                    BaseView.FindObject("进度节点/进度条1/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条1/打钩2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条1/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条1/节点2", transform).SetActive(false);
                }

                _secondProgressImage.fillAmount = 0;
                BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(false);
                BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(false);
                BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(false);
                BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(true);
                BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(true);
                BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(true);
            }
            else
            {
                _firstProgressImage.fillAmount = 1;
                BaseView.FindObject("进度节点/进度条1/打钩1", transform).SetActive(true);
                BaseView.FindObject("进度节点/进度条1/打钩2", transform).SetActive(true);
                BaseView.FindObject("进度节点/进度条1/节点1", transform).SetActive(false);
                BaseView.FindObject("进度节点/进度条1/节点2", transform).SetActive(false);

                if (_finishCount == 5)
                {
                    _secondProgressImage.fillAmount = 0;
                    BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(true);
                }
                else if (_finishCount == 6)
                {
                    _secondProgressImage.fillAmount = 0.35f;
                    BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(true);
                }
                else if (_finishCount == 7)
                {
                    _secondProgressImage.fillAmount = 0.65f;
                    BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(true);
                }
                else if (_finishCount == 8)
                {
                    _secondProgressImage.fillAmount = 0.95f;
                    BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(false);
                }
                else
                {
                    _secondProgressImage.fillAmount = 1;
                    BaseView.FindObject("进度节点/进度条2/打钩1", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩2", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/打钩3", transform).SetActive(true);
                    BaseView.FindObject("进度节点/进度条2/节点1", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点2", transform).SetActive(false);
                    BaseView.FindObject("进度节点/进度条2/节点3", transform).SetActive(false);
                }
            }
        }

        public void HideSuccessPanel()
        {
            gameObject.SetActive(false);
            // If the panel was never shown, FirstInit has not run and only deactivation is done.
            if (_bgRect == null)
            {
                return;
            }
            // Restores the layout the new-tool path switched, hides the slot effect and returns
            // the flown tool to local origin, scale 2 and active, undoing FlyGameObject's changes.
            _bgRect.gameObject.SetActive(true);
            _toolRect.gameObject.SetActive(true);
            _topWinRect.gameObject.SetActive(true);
            _showToolRect.gameObject.SetActive(false);
            _effectPlayer.Hide("获得奖励特效");

            Transform toolTrans = BaseView.FindObject("展示道具/道具", transform).transform;
            toolTrans.localPosition = Vector3.zero;
            toolTrans.localScale = Vector3.one * 2;
            toolTrans.gameObject.SetActive(true);

            // Clearing _showToolSprite here is what lets the next show without a new tool take the
            // bar-only path.
            _showToolSprite = null;
        }
        #region 自动生成 请勿修改下列代码

        /// <summary>
        /// Only forwards the root transform; node lookups happen lazily in FirstInit.
        /// </summary>
        protected HlBoatSuccessPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        #endregion
    }
}
