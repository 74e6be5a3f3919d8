/*
 * Runs the exam screen's corner button as either a direct "back" button or a pause toggle with a
 * pause panel. OnInitData reads up to four bool flags from the view data and keeps the view hidden
 * until LoadSprite has the back sprite. OnRegistered wires the button to ClickPause/ContinueClick
 * or to Back, and on TV or with the back button enabled routes Escape through the gate checks in
 * CheckIsClick. Pause freezes Time.timeScale, raises the UI camera, shows the panel and loops an
 * animation with sounds on unscaled time. ContinueClick and Back undo this through ResetProperty.
 * On TV, remote focus is bound only while paused, and a press/release pair decides whether Enter
 * belongs to this screen.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using System.Collections.Generic;
using UIs = Hotfix.ChineseCharacter.Main.UIs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using XPI;
using App.Main;
using ILRuntime.Redstone;
using static XPI.Aud;
using Babybus.Evo.ScreenAdapter;

/// <summary>
/// Mediator for UI_Frm_ExamBackView.
/// </summary>
namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Frm_ExamBackMediator : ViewMediator
    {
        /// <summary>
        /// Notification constants
        /// </summary>
        public new const string NAME = "UI_Frm_ExamBackMediator";

    private readonly UI_Frm_ExamBackView _view;
    /// <summary>
    /// Taken from data[0]; picks the click handler once in OnRegistered and the path in
    /// CheckIsClick, so it cannot change mode after registration.
    /// </summary>
    private bool _isChangeToPause;
    private bool _isGuide;
    /// <summary>
    /// True from Pause until ResetProperty; ClickPause reads it so that a second press while paused
    /// goes back instead of pausing again.
    /// </summary>
    private bool _isPause;
    private AudioSource _audioSource;
    
    private IAudioPlaybackInfo _pauseVoiceInfo;
    private bool _isTV;
    private ButtonGestureEvent _pauseWidget;
    private ButtonGestureEvent _continueWidget;
    /// <summary>
    /// Captured in OnInitData before Pause sets depth 99; Back and ContinueClick write it back.
    /// </summary>
    private float _oriUICameraDepth;

    private Image _pauseButtonImg;
    /// <summary>
    /// The sprite the prefab starts with, read before the first await in LoadSprite; ContinueClick
    /// restores it.
    /// </summary>
    private Sprite _pauseSprite;
    /// <summary>
    /// Null until the async load completes; Pause assigns it to the button.
    /// </summary>
    private Sprite _backSprite;
    private PauseShowProgressWidget _pauseShowProgressWidget;
    
    private bool _isShowFlowerInfo;
    private bool _isShowCardInfo;
    private Animator _flowerAnim;
    private Tween _spritePlayTween;
    
    private bool _isShowingButton;
    /// <summary>
    /// Baseline Y for the button; hiding moves it to this value plus 180.
    /// </summary>
    private float _oriAnchoredPosY;

    /// <summary>
    /// From data[1]; when true CheckIsClick ignores Escape and TV Enter, while direct button clicks
    /// still reach their listeners.
    /// </summary>
    private bool _isWait;
    private bool _isShowCard;
    private bool _isHidePauseButton;
    /// <summary>
    /// Killed before each restart and on Back/Continue, so repeated pauses never stack looping
    /// sequences.
    /// </summary>
    private Sequence _clothAnim;
    private Tween _delayTween;
    /// <summary>
    /// Guards BindTVButton and UnBindTVButton so the manifest is added and removed at most once per
    /// pause.
    /// </summary>
    private bool _isBindTVButton;
    /// <summary>
    /// Set on remote press and consumed on release, so a release acts only on the manifest that was
    /// active when the press began.
    /// </summary>
    private string _currentManifestKey;

    public UI_Frm_ExamBackMediator(object viewComponent) : base(NAME, viewComponent)
    {
        // The as cast leaves _view null if the component is another type; most methods then
        // dereference it.
        _view = viewComponent as UI_Frm_ExamBackView;
    }
        
    public override List<string> ListenNotices()
    {
        return null;
    }
        
    public override void HandleNotices(string name, object[] args)
    {
    }
        
    /// <summary>
    /// View data layout: index 0 pause mode, 1 wait, 2 show card, 3 hide pause button; absent
    /// indices keep false. Each present entry is unboxed to bool and throws if it holds another
    /// type. Example: data {true, false} gives pause mode without waiting.
    /// </summary>
    public override void OnInitData()
    {
        // The view becomes active only in LoadSprite, after the back sprite has loaded.
        _view.gameObject.SetActive(false);
        //其他视图传参
        if (_view.data != null && _view.data.Length > 0)
        {
            _isChangeToPause = (bool) _view.data[0];
            if (_view.data.Length > 1)
            {
                _isWait = (bool) _view.data[1];
            }
            if (_view.data.Length > 2)
            {
                _isShowCard = (bool) _view.data[2];
            }
            if (_view.data.Length > 3)
            {
                _isHidePauseButton = (bool) _view.data[3];
            }
        }
        else
        {
            _isChangeToPause = false;
        }

        // Must precede LoadSprite, which reads this image's sprite synchronously.
        _pauseButtonImg = _view.Pause.GetComponent<Image>();
        LoadSprite(_isChangeToPause);
        
        _oriUICameraDepth = AppCore.UI.UICamera.depth;
    }
                
    public override void OnInitWidget()
    {
        _audioSource = _view.Mask.GetComponent<AudioSource>();

        _pauseWidget = AddWidget<ButtonGestureEvent>(_view.Pause.transform);
        _pauseWidget.Init();
        _continueWidget = AddWidget<ButtonGestureEvent>(_view.Continue.transform);
        _continueWidget.Init();
    }
    
    public override void OnShowed()
    {
        base.OnShowed();
        SendNotification("screenadaptivecmds_adapt_ui", _view.Pause.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());

        _oriAnchoredPosY = _view.Pause.GetComponent<RectTransform>().anchoredPosition.y;
        if (_isHidePauseButton)
        {
            IsHidePauseButton(true);
        }
    }

    /// <summary>
    /// async void: the code before the await runs inside OnInitData, the rest later. The Destroyed
    /// check stops it from touching a view torn down during the load. In back mode the button shows
    /// the back sprite at once; in pause mode the original stays until Pause.
    /// </summary>
    private async void LoadSprite(bool isToPause)
    {
        _pauseSprite = _pauseButtonImg.sprite;
        var res = await AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/back.png", Token);
        if (Destroyed)
            return;
        if (res.IsLoaded)
        {
            _backSprite = res.Result;
            if (!isToPause)
            {
                SetPauseButtonSprite(_backSprite);
            }
            _view.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only while the button is shown. It disables the button and clears _isShowingButton so
    /// CheckIsClick rejects input, then either snaps or tweens over 0.3s to the hidden offset.
    /// </summary>
    private void HideButton(bool isSnap)
    {
        if (_isShowingButton)
        {
            _view.Pause_Button.enabled = false;
            _isShowingButton = false;
            if (isSnap)
            {
                IsHidePauseButton(true);
            }
            else
            {
                _view.Pause.GetComponent<RectTransform>().DOAnchorPosY(_oriAnchoredPosY + 180f, 0.3f).SetLink(_view.Pause);
            }
        }
    }
    
    /// <summary>
    /// Sets the position immediately, without a tween. Example: baseline Y -60 gives a hidden Y of
    /// 120, or -60 when shown.
    /// </summary>
    private void IsHidePauseButton(bool isHide)
    {
        var rectTransform = _view.Pause.GetComponent<RectTransform>();
        var anchoredPosition = rectTransform.anchoredPosition;
        if (isHide)
        {
            anchoredPosition.y = _oriAnchoredPosY + 180f;
        }
        else
        {
            anchoredPosition.y = _oriAnchoredPosY;
        }
        rectTransform.anchoredPosition = anchoredPosition;
    }

    /// <summary>
    /// The button counts as shown from registration. On TV the Pause object starts hidden and is
    /// only activated by Pause.
    /// </summary>
    protected override void OnRegistered()
    {
        _isShowingButton = true;
        if (_isChangeToPause)
        {
            _view.Pause_Button.onClick.AddListener(ClickPause);
            _view.Continue_Button.onClick.AddListener(ContinueClick);
        }
        else
        {
            _view.Pause_Button.onClick.AddListener(Back);
        }
        _isTV = ChineseCharacterUtility.IsTV();
        if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
        {
            EscapeHandler.RegisterHandler(OnPressEscape);
        }

        if (_isTV)
        {
            _view.Pause.SetActive(false);
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
        }
    }
    
    /// <summary>
    /// Returns true on every path. On TV it does nothing here, because TV input arrives through the
    /// remote press/release handlers instead.
    /// </summary>
    private bool OnPressEscape()
    {
        if (!_isTV)
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                CheckIsClick();
            }
        }
        return true;
    }

    /// <summary>
    /// Gates run in order: button shown, not loading, scene ready, not waiting. The first failing
    /// gate logs and returns, and only then is the mode-specific action called.
    /// </summary>
    private void CheckIsClick()
    {
        if (!_isShowingButton)
        {
            Log.Info("按钮未展示, 无效");
            return;
        }
        // 是否在loading场景
        var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
        var isInLoading = configProxy.CheckIsInLoadong();
        if (isInLoading)
        {
            Log.Info("正在loading场景, 无效");
            return;
        }
        
        // 当前场景是否已经准备
        var isReady = SGlobal.CurrentScene.IsReady;
        // 场景未准备
        if (!isReady)
        {
            Log.Info("当前场景未准备完成, 无效");
            return;
        }

        if (_isWait)
        {
            Log.Info("需要等待则不响应");
            return;
        }
        
        if (_isChangeToPause)
        {
            ClickPause();
        }
        else
        {
            Back();
        }
    }
        
    /// <summary>
    /// Toggle: the first press pauses; a press while already paused leaves through Back rather than
    /// resuming.
    /// </summary>
    private void ClickPause()
    {
        if (_isPause)
        {
            Back();
            return;
        }
        Pause();
    }
    
    /// <summary>
    /// With timeScale 0, scaled-time updates stop. The animator is switched to unscaled time and
    /// the sequence uses SetUpdate(true) so the panel keeps animating. Depth 99 and
    /// SetAsLastSibling draw this view above other UI.
    /// </summary>
    private void Pause()
    {
        Log.Info("点击暂停", Color.magenta);

        Time.timeScale = 0f;
        _isPause = true;

        SendNotification("audioplaymanagercmds_pause_audio");
        //收集特殊面板的打开
        SendNotification("appcmd_click_pause_button");

        //界面等级
        if (null != AppCore.UI.UICamera)
        {
            AppCore.UI.UICamera.depth = 99f;
        }

        if (_view != null)
        {
            _view.Mask.SetActive(true);
            _view.Continue.SetActive(true);
            _view.Panel.SetActive(true);
            _view.Zhan_yi_Image.color = Color.white;

            _view.transform.SetAsLastSibling();
            if (_isTV)
            {
                _view.Pause.SetActive(true);
            }

            _clothAnim?.Kill();
            _delayTween?.Kill();
            _view.Yi_fu_xiao_shi_te_xiao_Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            _view.Yi_fu_xiao_shi_te_xiao.SetActive(true);
            DelaySound();
            // Cycle: shown 2.8s, hidden 0.5s, then shown again with sounds, repeating every 3.3s
            // until killed or the Panel is destroyed.
            _clothAnim = DOTween.Sequence();
            _clothAnim.AppendInterval(2.8f)
                .AppendCallback(() =>
                {
                    _view.Yi_fu_xiao_shi_te_xiao.SetActive(false);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                { 
                    DelaySound();
                    _view.Yi_fu_xiao_shi_te_xiao.SetActive(true); 
                })
                .SetLink(_view.Panel)
                .SetLoops(-1)
                .SetUpdate(true);
        }

        _continueWidget?.BreathScaleSelf();

        _pauseShowProgressWidget?.Show();
        
        SetPauseButtonSprite(_backSprite);
        BindTVButton();
    }

    /// <summary>
    /// Plays the voice with interrupt policy, then the effect after 1.2s. DOVirtual.DelayedCall
    /// ignores time scale by default, so the delay still elapses while paused.
    /// </summary>
    private void DelaySound()
    {
        _pauseVoiceInfo = Audio.Voice.Play("unitexam.seg/audio/voice/vboss01074.ogg",
            new PlayOptions
            {
                PlayPolicy = PlayPolicy.Interrupt
            });
            
        _delayTween = DOVirtual.DelayedCall(1.2f, () =>
        {
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01115.ogg", false);
        }).SetLink(_view.gameObject);
    }

    /// <summary>
    /// Ignored while a scene session is active. Otherwise it undoes the pause state (camera depth,
    /// mask, panel, remote binding, time scale), plays a click sound and sends appcmd_back. In back
    /// mode without a prior pause, the depth reset just rewrites the captured value.
    /// </summary>
    private void Back()
    {
        Log.Info("点击返回", Color.magenta);

        if (Scene.HasSession)
        {
            Log.Info("当前场景跳转未结束,忽略Back请求");
            return;
        }

        _clothAnim?.Kill();
        _delayTween?.Kill();
        AppCore.UI.UICamera.depth = _oriUICameraDepth;
        _audioSource.enabled = false;
        _view.Mask.SetActive(false);
        UnBindTVButton();
        _view.Continue.SetActive(false);
        _view.Panel.SetActive(false);
        ResetProperty();
        Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false)
            .MarkAsCrossSceneAudio();
        
        if (_isGuide)
        {
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            _isGuide = false;
        }
        
        SendNotification("appcmd_back");
    }
    
    /// <summary>
    /// Resumes without leaving the screen. It also stops the looping effect started by DelaySound,
    /// which Back leaves to the scene change. The pause sprite is restored, and on TV the button is
    /// hidden again to match OnRegistered.
    /// </summary>
    private void ContinueClick()
    {
        _clothAnim?.Kill();
        _delayTween?.Kill();
        AppCore.UI.UICamera.depth = _oriUICameraDepth;
        _view.Mask.SetActive(false);
        UnBindTVButton();
        var info = Audio.Sound.GetInfo("unitexam.seg/audio/sound/sfxcgboss01115.ogg");
        info?.Stop(true, true);
        _view.Continue.SetActive(false);
        _view.Panel.SetActive(false);
        SendNotification("appcmd_click_continue_button");
        ResetProperty();
        
        SetPauseButtonSprite(_pauseSprite);
        if (_isTV)
        {
            _view.Pause.SetActive(false);
        }
    }

    /// <summary>
    /// Forces timeScale to 1 whatever it was before Pause, and stops the pause voice only if it is
    /// still playing.
    /// </summary>
    private void ResetProperty()
    {
        Time.timeScale = 1f;
        SendNotification("audioplaymanagercmds_unpause_audio");
        _isPause = false;
        if (_pauseVoiceInfo != null && _pauseVoiceInfo.IsPlaying)
        {
            _pauseVoiceInfo.Stop(false, true);
        }
        
        _pauseShowProgressWidget?.Hide();
    }

    /// <summary>
    /// Repeats the registration conditions; IsOpenBackButton is evaluated again, so it must return
    /// the same value as at registration for the Escape handler to be removed.
    /// </summary>
    protected override void OnRemoved()
    {
        if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
        {
            EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        if (_isTV)
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
        }
    }
    
    /// <summary>
    /// Registers a manifest under NAME with Continue and Pause as focusable items, with Continue
    /// focused by default; non-TV or already bound is a no-op.
    /// </summary>
    private void BindTVButton()
    {
        if (!_isTV)
        {
            return;
        }
        
        if (_isBindTVButton)
        {
            return;
        }
        
        SendNotification("tvremotecontrollercmds_add_manifest", NAME);
        SendNotification("tvremotecontrollercmds_add_button", NAME, _view.Continue, _view.Pause);
        SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.Continue);
        _isBindTVButton = true;
    }
    
    private void OnPressTVButton(object buttonObject)
    {
        _currentManifestKey = RemoteControlManager.CurrentManifest.key;
    }
    
    /// <summary>
    /// Acts only if the press happened under this mediator's manifest or the default one; the key
    /// is cleared on both paths. Only Enter is handled, and it goes through the same gates as
    /// Escape.
    /// </summary>
    private void OnReleaseTVButton(object buttonObject)
    {
        if (_currentManifestKey != NAME && _currentManifestKey != TVRemoteProxy.DefaultManifestName)
        {
            _currentManifestKey = null;
            return;
        }
        
        _currentManifestKey = null;
        // Unboxing cast; it throws if the payload is not a RemoteControlButton.
        var button = (RemoteControlButton)buttonObject;
        switch (button)
        {
            case RemoteControlButton.Enter:
                CheckIsClick();
                break;
        }
    }

    private void UnBindTVButton()
    {
        if (!_isTV)
        {
            return;
        }

        if (!_isBindTVButton)
        {
            return;
        }
        // Hides the remote cursor before the manifest is dropped.
        RemoteControlManager.IsShowCursor = false;
        SendNotification("tvremotecontrollercmds_remove_button", NAME, _view.Continue, _view.Pause);
        SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
        _isBindTVButton = false;
    }

    private void SetPauseButtonSprite(Sprite s)
    {
        _pauseButtonImg.sprite = s;
        // The two sprites can differ in size, so the rect is resized to the sprite each time it
        // changes.
        _pauseButtonImg.SetNativeSize();
    }
}
}
