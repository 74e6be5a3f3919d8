/*
 * Drives a pause-or-back button overlay for a course scene. Notices slide the button in and out. A
 * click either leaves the course at once or, when the first data item asks for it, pauses the game
 * with Time.timeScale 0 behind a mask, voice prompt and continue button. OnInitData reads the data
 * array and starts the sprite load that finally shows the view. OnRegistered hooks click, escape
 * and TV remote input, and OnShowed records the button's resting height used by later slides.
 * Pause, ContinueClick and Back share the _isPause and _isBack flags, and ResetProperty restores
 * time and audio for both exits.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
  public class UI_Frm_ConnectingCoursesBackMediator : ViewMediator
  {
    /// <summary>
    /// Used as the mediator name and as the TV remote manifest key.
    /// </summary>
    public const string NAME = "UI_Frm_ConnectingCoursesBackMediator";
    private readonly UI_Frm_ConnectingCoursesBackView _view;
    /// <summary>
    /// From data[0]: when true a click pauses and a click while paused goes back; when false a
    /// click goes straight back.
    /// </summary>
    private bool _isChangeToPause = false;
    private bool _isGuide = false;
    private bool _isPause = false;

    private AudioSource _audioSource;
    private IAudioPlaybackInfo _pauseVoiceInfo;

    private bool _isTV = false;

    private ButtonGestureEvent _pauseWidget;
    private ButtonGestureEvent _continueWidget;

    /// <summary>
    /// UI camera depth before Pause raises it to 99; ContinueClick and Back put it back.
    /// </summary>
    private float _oriUICameraDepth;

    private Image _pauseButtonImg;
    private Sprite _pauseSprite;
    private Sprite _backSprite;

    private PauseShowProgressWidget _pauseShowProgressWidget;

    private bool _isShowFlowerInfo = false;
    private bool _isShowCardInfo = false;

    private GameProxy _gameProxy;

    private Animator _flowerAnim;

    /// <summary>
    /// True while the button sits at its resting position and is clickable; CheckIsClick ignores
    /// clicks otherwise.
    /// </summary>
    private bool _isShowingButton = false;
    /// <summary>
    /// Resting y captured in OnShowed; the hidden position is this plus 180.
    /// </summary>
    private float _oriAnchoredPosY;
    /// <summary>
    /// From data[3]; while true, clicks are ignored until ShowButton clears it.
    /// </summary>
    private bool _isWait = false;
    private bool _isShowFlower = false;
    /// <summary>
    /// Keeps a snap-hide requested before OnShowed so OnShowed can apply it once the resting y is
    /// known.
    /// </summary>
    private bool _isHidePauseButton = false;
    private bool _isShowed = false;

    private Sequence _cardAnim;
    private Tween _delayTween;

    public UI_Frm_ConnectingCoursesBackMediator(object viewComponent) : base(NAME, viewComponent)
    {
      _view = viewComponent as UI_Frm_ConnectingCoursesBackView;
    }

    public override List<string> ListenNotices()
    {
      List<string> notices = new List<string>();
      notices.Add("appcmd_show_back");
      notices.Add("appcmd_hide_back");
      notices.Add("appcmd_show_back_button");
      notices.Add("appcmd_hide_back_button");
      return notices;
    }

    public override void HandleNotices(string name, object[] args)
    {
      switch (name)
      {
        case "appcmd_show_back":
          _view.Pause.SetActive(true);
          return;
        case "appcmd_hide_back":
          _view.Pause.SetActive(false);
          return;
        case "appcmd_show_back_button":
          ShowButton();
          break;
        case "appcmd_hide_back_button":
          // args[0] chooses a snap jump out of view instead of a slide.
          HideButton((bool)args[0]);
          break;
      }
    }

    private void ShowButton()
    {
      _isWait = false;
      _isHidePauseButton = false;
      // Still flagged as shown, so only the position is reset, with no tween.
      if (_isShowingButton)
      {
        IsHidePauseButton(false);
        return;
      }
      // Slides back over 0.3 s; the button is re-enabled and flagged shown only on completion, so
      // clicks during the slide are refused. SetLink kills the tween if the Pause object is
      // destroyed.
      _view.Pause.GetComponent<RectTransform>().DOAnchorPosY(_oriAnchoredPosY, 0.3f).SetLink(_view.Pause).OnComplete(() =>
      {
        _view.Pause_Button.enabled = true;
        _isShowingButton = true;
      });
    }

    private void HideButton(bool isSnap)
    {
      if (_isShowingButton)
      {
        _view.Pause_Button.enabled = false;
        _isShowingButton = false;
        // A snap before OnShowed has no resting y yet, so only the flag is kept for OnShowed to
        // apply.
        if (isSnap)
        {
          _isHidePauseButton = true;
          if (_isShowed)
          {
            IsHidePauseButton(true);
          }
          return;
        }
        // Otherwise slides 180 units up over 0.3 s.
        _view.Pause.GetComponent<RectTransform>().DOAnchorPosY(_oriAnchoredPosY + 180f, 0.3f).SetLink(_view.Pause);
      }
    }

    public override void OnInitData()
    {
      // Stays inactive until LoadSprite activates it after the sprite loads.
      _view.gameObject.SetActive(false);
      if (_view.data != null && _view.data.Length > 0)
      {
        // Data layout: [0] pause mode, [1] flower instead of card, [2] read by Sendsharjah, [3]
        // wait flag; each unbox throws if the stored type differs.
        _isChangeToPause = (bool)_view.data[0];
        if (_view.data.Length > 1)
        {
          _isShowFlower = (bool)_view.data[1];
          if (_isShowFlower)
          {
            _view.Card.SetActive(false);
            _view.Flower.SetActive(true);
            _flowerAnim = _view.Flower.transform.GetChild(0).GetComponent<Animator>();
            // Unscaled time keeps the flower animating while Time.timeScale is 0 during a pause.
            _flowerAnim.updateMode = AnimatorUpdateMode.UnscaledTime;
          }
        }
        if (_view.data.Length > 3)
        {
          _isWait = (bool)_view.data[3];
        }
      }
      else
      {
        _isChangeToPause = false;
      }

      _pauseButtonImg = _view.Pause.GetComponent<Image>();
      
      LoadSprite(_isChangeToPause);
      // Captured before any Pause can raise the depth.
      _oriUICameraDepth = AppCore.UI.UICamera.depth;
    }

    public override void OnInitWidget()
    {
      _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
      _audioSource = _view.Mask.GetComponent<AudioSource>();
      _pauseWidget = AddWidget<ButtonGestureEvent>(_view.Pause.transform);
      _pauseWidget.Init();
      _continueWidget = AddWidget<ButtonGestureEvent>(_view.Continue.transform);
      _continueWidget.Init();
    }

    public override void OnShowed()
    {
      base.OnShowed();
      SendNotification("screenadaptivecmds_adapt_ui",
        _view.Pause.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
      // Read after the safe-area adaptation so later slides start from the adapted position.
      _oriAnchoredPosY = _view.Pause.GetComponent<RectTransform>().anchoredPosition.y;
      _isShowed = true;
      if (_isHidePauseButton)
      {
        IsHidePauseButton(true);
      }
    }

    private async void LoadSprite(bool isToPause)
    {
      // The prefab's own sprite is kept as the pause sprite before anything replaces it.
      _pauseSprite = _pauseButtonImg.sprite;
      var isPause = isToPause;
      var handle = AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/back.png", Token);
      var res =  await handle;
      // The load runs with the mediator's Token; if the mediator is destroyed meanwhile, the view
      // is left untouched.
      if (Destroyed)
      {
        return;
      }
      if (res.IsLoaded)
      {
        _backSprite = res.Result;
        // In back-only mode the button shows the back sprite from the start.
        if (!isPause)
        {
          SetPauseButtonSprite(_backSprite);
        }
        // If the load fails, the view stays inactive.
        _view.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Moves instantly, without a tween; e.g. a resting y of -60 gives a hidden y of 120.
    /// </summary>
    private void IsHidePauseButton(bool isHide)
    {
      var rectTransform = _view.Pause.GetComponent<RectTransform>();
      var a = rectTransform.anchoredPosition;
      if (isHide)
      {
        a.y = _oriAnchoredPosY + 180f;
      }
      else
      {
        a.y = _oriAnchoredPosY;
      }
      rectTransform.anchoredPosition = a;
    }

    protected override void OnRegistered()
    {
      _isShowingButton = true;
      _view.Pause_Button.onClick.AddListener(CheckIsClick);
      _view.Continue_Button.onClick.AddListener(ContinueClick);
      
      _isTV = ChineseCharacterUtility.IsTV();
      if (_isTV)
      {
        // On TV the on-screen button stays hidden until a pause; remote input arrives through the
        // caster handlers.
        _view.Pause.SetActive(false);
        RemoteControlManager.Caster.Add("HandlePress", new Action<object>(OnPressTVButton));
        RemoteControlManager.Caster.Add("HandleRelease", new Action<object>(OnReleaseTVButton));
      }

      // OnRemoved unregisters under the same condition.
      if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
      {
        App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
      }
    }

    private bool OnPressEscape()
    {
      // On TV, escape is consumed without acting; true is returned in both cases.
      if (!_isTV)
      {
        CheckIsClick();
      }
      return true;
    }

    /// <summary>
    /// Single entry for pointer clicks, escape and the TV OK button; each guard logs and refuses in
    /// turn.
    /// </summary>
    private void CheckIsClick()
    {
      if (!_isShowingButton)
      {
        XPI.Log.Info("按钮未展示, 无效");
        return;
      }
      if (AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").CheckIsInLoadong())
      {
        XPI.Log.Info("正在loading场景, 无效");
        return;
      }
      if (!SGlobal.CurrentScene.IsReady)
      {
        XPI.Log.Info("当前场景未准备完成, 无效");
        return;
      }
      if (_isWait)
      {
        XPI.Log.Info("需要等待则不响应");
        return;
      }
      if (_isChangeToPause)
      {
        ClickPause();
        return;
      }
      Back();
    }

    private void ClickPause()
    {
      // A second click while paused leaves the course.
      if (_isPause)
      {
        Back();
        return;
      }
      Pause();
    }

    private void Pause()
    {
      if (_isBack)
      {
        return;
      }
      XPI.Log.Info("点击暂停", Color.magenta);
      // Zero freezes scaled time; the animators switched to unscaled time keep running.
      Time.timeScale = 0;
      _isPause = true;
      SendNotification("audioplaymanagercmds_pause_audio");
      SendNotification("appcmd_click_pause_button");
      if (_isShowFlower)
      {
        _pauseVoiceInfo = Audio.Voice.Play("_com/audio/voice/vhzty00013.ogg", new PlayOptions()
        {
          PlayPolicy = PlayPolicy.StopCurrentAndPlay,
        });
      }
      else
      {
        _pauseVoiceInfo = Audio.Voice.Play("connectingcourses.seg/audio/voice/vyxxj01009.ogg", new PlayOptions()
        {
          PlayPolicy = PlayPolicy.StopCurrentAndPlay,
        });
      }

      if (null != AppCore.UI.UICamera)
      {
        // Depth 99 puts the overlay's camera above the others until it is restored from
        // _oriUICameraDepth.
        AppCore.UI.UICamera.depth = 99f;
      }

      if (_view != null)
      {
        _view.Mask.SetActive(true);
        _view.Continue.SetActive(true);
        _view.Panel.SetActive(true);
        _view.CardAnimation_Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        // Last sibling draws above the other children of the same parent.
        _view.transform.SetAsLastSibling();
        if (_isTV)
        {
          _view.Pause.SetActive(true);
        }
        _delayTween?.Kill();
      }
      _continueWidget?.BreathScaleSelf();
      _pauseShowProgressWidget?.Show();
      if (!_isChangeToPause)
      {
        SetPauseButtonSprite(_backSprite);
      }
      else
      {
        SetPauseButtonSprite(_backSprite);
      }
      // On TV, registers Continue and Pause with the remote and focuses Continue.
      BindTVButton();
    }

    private bool _isBack;

    private void Back()
    {
      if (_isBack)
      {
        return;
      }
      // The flag is set after the session check, so a Back refused during a scene transition
      // can be pressed again later.
      XPI.Log.Info("点击返回", Color.magenta);
      if (Scene.HasSession)
      {
        Log.Info("当前场景跳转未结束,忽略Back请求");
        return;
      }
      // Once set, repeat clicks, Pause and ContinueClick all return early.
      _isBack = true;
      Sendsharjah();
      _delayTween?.Kill();
      AppCore.UI.UICamera.depth = _oriUICameraDepth;
      _audioSource.enabled = false;
      _view.Mask.SetActive(false);
      UnBindTVButton();
      _view.Continue.SetActive(false);
      _view.gameObject.SetActive(false);
      ResetProperty();
      // Marked cross-scene so the sound survives the scene load started below.
      Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false).MarkAsCrossSceneAudio();
      if (_isGuide)
      {
        AppCore.Facade.SendNotification("appcmd_hide_guide");
        _isGuide = false;
      }
      // The scene load comes last, after ResetProperty has restored time scale and audio.
      AppCore.Facade.GetProxy<GameProxy>("GameProxy").LoadConnectingCourseScene();
    }

    private void Sendsharjah()
    {
      SharjahEventProxy sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
      sharjahEventProxy.SendSchoolLevelOver(_gameProxy.curEntryCourseId, _gameProxy.curCourseType,
        SharjahEventProxy.FinishInfo.退出);
      // Only 识字课 courses send the extra module event from data[2], adding the current character
      // for 字 when CharacterLearningProxy exists; word flower data is cleared even without
      // data[2].
      if (_gameProxy.curCourseType == SchoolLevelModule.识字课)
      {
        if (_view.data != null && _view.data.Length > 2)
        {
          SharjahEventProxy.SchoolChineseModule schoolChineseModule = (SharjahEventProxy.SchoolChineseModule)_view.data[2];
          if (schoolChineseModule == SharjahEventProxy.SchoolChineseModule.字)
          {
            var characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
            if (characterLearningProxy != null)
            {
              sharjahEventProxy.SendSchoolChineseOver(_gameProxy.curEntryCourseId, schoolChineseModule,
                SharjahEventProxy.FinishInfo.退出, characterLearningProxy.GetCurrentCharacter());
            }
          }
          else
          {
            sharjahEventProxy.SendSchoolChineseOver(_gameProxy.curEntryCourseId, schoolChineseModule,
              SharjahEventProxy.FinishInfo.退出);
          }
        }
        _gameProxy.ClearWordFlowerData();
      }
    }

    private void ContinueClick()
    {
      if (_isBack)
      {
        return;
      }
      _delayTween?.Kill();
      AppCore.UI.UICamera.depth = _oriUICameraDepth;
      _view.Mask.SetActive(false);
      UnBindTVButton();
      _view.Continue.SetActive(false);
      _view.Panel.SetActive(false);
      SendNotification("appcmd_click_continue_button");
      ResetProperty();
      // Pause mode restores the prefab's original sprite; back-only mode keeps the back sprite.
      if (!_isChangeToPause)
      {
        SetPauseButtonSprite(_backSprite);
      }
      else
      {
        SetPauseButtonSprite(_pauseSprite);
      }

      if (_isTV)
      {
        // Hidden again on TV, matching the state before Pause.
        _view.Pause.SetActive(false);
      }
    }

    private void ResetProperty()
    {
      // Shared by Back and ContinueClick to undo what Pause changed.
      Time.timeScale = 1;
      SendNotification("audioplaymanagercmds_unpause_audio");
      _isPause = false;
      if (_pauseVoiceInfo != null && _pauseVoiceInfo.IsPlaying)
      {
        _pauseVoiceInfo.Stop(false);
      }
      _pauseShowProgressWidget?.Hide();
    }

    protected override void OnRemoved()
    {
      // Restores time even if the mediator is removed while paused.
      Time.timeScale = 1;
      if (_isTV)
      {
        // A new delegate for the same method and instance compares equal to the one added.
        RemoteControlManager.Caster.Remove("HandlePress", new Action<object>(OnPressTVButton));
        RemoteControlManager.Caster.Remove("HandleRelease", new Action<object>(OnReleaseTVButton));
      }
      if (_isTV || ChineseCharacterUtility.IsOpenBackButton())
      {
        App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
      }
    }
    
    /// <summary>
    /// Stops the manifest and buttons from being added twice.
    /// </summary>
    private bool _isBindTVButton;
    /// <summary>
    /// Manifest key captured on press and checked on release.
    /// </summary>
    private string _currentManifestKey;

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

    private void OnReleaseTVButton(object buttonObject)
    {
      // A release counts only if the manifest active at press time was this one or the default;
      // the key is cleared on both paths so each release needs a fresh press.
      if (_currentManifestKey != NAME && _currentManifestKey != TVRemoteProxy.DefaultManifestName)
      {
        _currentManifestKey = null;
        return;
      }
      _currentManifestKey = null;
      var button = (RemoteControlButton)buttonObject;
      if (button == RemoteControlButton.Ok)
      {
        CheckIsClick();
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
      // The remote cursor is hidden before the buttons and manifest are removed.
      RemoteControlManager.IsShowCursor = false;
      SendNotification("tvremotecontrollercmds_remove_button", NAME, _view.Continue, _view.Pause);
      SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
      _isBindTVButton = false;
    }
    
    private void SetPauseButtonSprite(Sprite s)
    {
      _pauseButtonImg.sprite = s;
      // The button's size follows whichever sprite is shown.
      _pauseButtonImg.SetNativeSize();
    }
  }
}
