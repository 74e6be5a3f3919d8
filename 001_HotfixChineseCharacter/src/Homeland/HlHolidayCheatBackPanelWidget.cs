/*
 * Shows a pause panel when the player tries to leave a holiday scene, giving either a flower
 * message or a tool picture as the reason to stay. ShowCheatPanel sets up the content, freezes
 * game time, pauses Sound while leaving Voice running, and starts three loops: a button pulse, a
 * repeating spoken prompt and a per-frame coroutine that re-applies the audio pause. Both exits
 * share the _hasClick guard, so only the first press acts. ContinueCallback restores time and
 * audio, hides the panel and may send a retry notification. CloseCallback restores time scale and
 * sends a close notification chosen by holiday type.
 */
using App.Main;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using TMPro;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayCheatBackPanelWidget : BaseWidget
    {
        /// <summary>
        /// Holiday the panel was last opened for; CloseCallback switches on it to pick the close
        /// notification.
        /// </summary>
        private HolidayType _holidayType;
        
        /// <summary>
        /// Sent by ContinueCallback with a false argument and then cleared, so one ShowCheatPanel
        /// call leads to at most one retry.
        /// </summary>
        private string _retryCmd = string.Empty;
        
        private AudioSource _audioSource;

        private HlNormalClickBaseWidget _continueButton;

        private Transform _tipContinueTrans;

        private HlNormalClickBaseWidget _closeButton;
        
        /// <summary>
        /// Handle to whichever delayed call in the voice chain is pending. Each step overwrites it,
        /// so killing this one handle stops the whole loop.
        /// </summary>
        private Tween _tipVoice;

        /// <summary>
        /// Tool whose sprite and voice key are currently loaded. ShowCheatPanel reloads both only
        /// when a different tool is requested.
        /// </summary>
        private HlToolDes _nextToolType;

        /// <summary>
        /// Asset key of the second spoken prompt: the fixed flower line in flower mode, otherwise
        /// the tool's name voice from TableDataProxy.
        /// </summary>
        private string _tipVoiceKey;

        /// <summary>
        /// Intro clip, loaded on its first play and reused on every later opening.
        /// </summary>
        private AudioClip _firstClip;

        /// <summary>
        /// Clip for _tipVoiceKey. It is nulled whenever the key changes, so PlayTipVoice lazily
        /// loads the new one.
        /// </summary>
        private AudioClip _toolClip;

        /// <summary>
        /// Set by the first Continue, Close or escape press so later presses do nothing; it also
        /// ends the AudioCheck loop.
        /// </summary>
        private bool _hasClick;

        private GameProxy _gameProxy;

        /// <summary>
        /// True while the panel shows the flower content, so repeated flower openings skip setting
        /// it up again.
        /// </summary>
        private bool _isPlayFlower;

        private CoroutineID _audioCheck;

        private Image _toolImage;

        private GameObject _flowerObj;

        private TMP_Text _tipText;

        protected override void Initialize()
        {
            base.Initialize();

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            
            _audioSource = gameObject.GetComponent<AudioSource>();

            _continueButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("底板/继续按钮节点/继续按钮", transform).transform);
            _continueButton.SetClickCallback(ContinueCallback);
            _continueButton.SetIsIgnoreTimeCheck(true);
            _continueButton.SetIsIgnoreSound(true);
            // This parent node, not the button itself, is what TipButton scales and StopTip
            // resets.
            _tipContinueTrans = BaseView.FindObject("底板/继续按钮节点", transform).transform;
            
            _closeButton = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("SafeArea/Back", transform).transform);
            _closeButton.SetClickCallback(CloseCallback);
            _closeButton.SetIsIgnoreTimeCheck(true);
          
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Matches the conditional registration in ShowCheatPanel, so the handler is removed if
            // the widget is disposed while the panel is open.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        private bool OnPressEscape()
        {
            CloseCallback();
            return true;
        }

        private void UpdateAdap()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", BaseView.FindObject("SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }

        public void ShowCheatPanel(HolidayType holidayType, HlToolDes toolType, bool isShowFlower, string retryCmd = "")
        {
            // Later siblings draw on top in Unity UI, so the panel covers the other UI under the
            // same parent.
            transform.SetAsLastSibling();
            _holidayType = holidayType;
            _retryCmd = retryCmd;
            // Content is set only on the switch into flower mode. Repeated flower calls keep the
            // text, voice key and cached clip.
            if (isShowFlower)
            {
                Log.Info("达到上限or获得全部道具 不触发道具挽留");
                if (!_isPlayFlower)
                {
                    _isPlayFlower = true;
                    _toolClip = null;
                    _toolImage.gameObject.SetActive(false);
                    _flowerObj.SetActive(true);
                    _tipText.text = "退出无法获得小红花哦~";
                    _tipVoiceKey = "homelandaudio.seg/homelandchallengetower/audio/voice/vjld00356.ogg";
                }
            }
            else
            {
                // Leaving flower mode resets _nextToolType to 空位, so the check below always
                // reloads, even for the tool shown before flower mode.
                if (_isPlayFlower)
                {
                    _isPlayFlower = false;
                    _toolClip = null;
                    _flowerObj.SetActive(false);
                    _nextToolType = HlToolDes.空位;
                }
                
                Log.Info("触发道具挽留");
                // Example: opening twice for the same tool loads the sprite once, and the second
                // opening reuses the image and the cached _toolClip.
                if (_nextToolType != toolType)
                {
                    _toolImage.gameObject.SetActive(false);
                    _nextToolType = toolType;
                    _toolClip = null;
                    var imagePath = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetToolLoadPath(toolType.ToString());
                    _tipVoiceKey = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetToolShowNameVoicePath(toolType.ToString());
                    IRes<Sprite> sprite = AppCore.Res.Load<Sprite>(imagePath);
                    _toolImage.sprite = sprite.Result;
                    // Resizes the Image to the new sprite's own size, because tool sprites can
                    // differ in size.
                    _toolImage.SetNativeSize();
                    _toolImage.gameObject.SetActive(true);
                }
            }
            TipButton();
            gameObject.SetActive(true);
            UpdateAdap();
            // With time scale at 0 gameplay stops. The pulse tween uses SetUpdate(true) and the
            // delayed calls pass ignoreTimeScale true, so both still run.
            Time.timeScale = 0;
            // Sound is paused and Voice is explicitly resumed so the prompt can play. AudioCheck
            // re-applies this every frame.
            Sound.Pause(true);
            Voice.Pause(false);
            PlayTipVoice();
            // Reset before StartCheck so the coroutine's loop condition is false again and the
            // buttons respond on a reopened panel.
            _hasClick = false;
            StartCheck();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Scales the node up to 1.25 over 0.5s, back to 1 over 0.5s, then calls itself, giving an
        /// endless 1s pulse on unscaled time. SetLink ties the tweens to the node's lifetime, and
        /// StopTip ends the loop.
        /// </summary>
        private void TipButton()
        {
            _tipContinueTrans.DOScale(1.25f, 0.5f).SetLink(_tipContinueTrans.gameObject).SetUpdate(true).OnComplete(() =>
            {
                _tipContinueTrans.DOScale(1, 0.5f).SetLink(_tipContinueTrans.gameObject).SetUpdate(true).OnComplete(() =>
                {
                    TipButton();
                });
            });
        }
        
        /// <summary>
        /// In flower mode each cycle plays only _toolClip. Otherwise it plays the intro and then
        /// the tool clip. After that it calls itself with a 5s delay. Example: 0.5s wait, intro,
        /// tool name, 5s wait, intro again.
        /// </summary>
        private void PlayTipVoice(float delayTime = 0.5f)
        {
            if (_isPlayFlower)
            {
                _tipVoice = DOVirtual.DelayedCall(delayTime, () =>
                {
                    if (_toolClip == null)
                    {
                        _toolClip = AppCore.Res.Load<AudioClip>(_tipVoiceKey).Result;
                    }
                    // The next step waits exactly the clip length, so the next clip starts only
                    // when this one has finished.
                    var time = _toolClip.length;
                    _audioSource.clip = _toolClip;
                    _audioSource.Play();
                    _tipVoice = DOVirtual.DelayedCall(time, () =>
                    {
                        PlayTipVoice(5f);
                    }, true).SetLink(gameObject);
                }, true).SetLink(gameObject);
            }
            else
            {
                _tipVoice = DOVirtual.DelayedCall(delayTime, () =>
                {
                    if (_firstClip == null)
                    {
                        _firstClip = AppCore.Res.Load<AudioClip>("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00301.ogg").Result;
                    }
                    var time = _firstClip.length;
                    _audioSource.clip = _firstClip;
                    _audioSource.Play();
                    _tipVoice = DOVirtual.DelayedCall(time, () =>
                    {
                        if (_toolClip == null)
                        {
                            _toolClip = AppCore.Res.Load<AudioClip>(_tipVoiceKey).Result;
                        }
                        var toolTime = _toolClip.length;
                        _audioSource.clip = _toolClip;
                        _audioSource.Play();
                        _tipVoice = DOVirtual.DelayedCall(toolTime, () =>
                        {
                            PlayTipVoice(5f);
                        }, true).SetLink(gameObject);
                    }, true).SetLink(gameObject);
                }, true).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Kills every tween on the node and restores scale 1, so a later pulse starts from rest.
        /// </summary>
        private void StopTip()
        {
            _tipContinueTrans.DOKill();
            _tipContinueTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// Stops the pulse, the voice loop and the audio check, and restores time scale. Unlike
        /// ContinueCallback, it leaves the panel active and the audio pause unchanged, then sends
        /// the scene-close notification.
        /// </summary>
        private void CloseCallback()
        {
            if (_hasClick)
            {
                return;
            }

            _hasClick = true;
            StopCheck();
            StopTip();
            Time.timeScale = 1;
            if (_tipVoice != null)
            {
                _tipVoice.Kill();
                _tipVoice = null;
            }

            switch (_holidayType)
            {
                case HolidayType.端午节:
                {
                    AppCore.Facade.SendNotification("homelanddragonboatcmds_close_dragon_boat_scene");
                    break;
                }
                case HolidayType.游泳比赛:
                {
                    AppCore.Facade.SendNotification("homelandswimminggamecmds_close_scene");
                    break;
                }
                // Any holiday other than the two listed also sends the swimming-game close
                // notification.
                default:
                {
                    AppCore.Facade.SendNotification("homelandswimminggamecmds_close_scene");
                    break;
                }
            }
            
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        private void StartCheck()
        {
            // Stopping first ensures that reopening never runs two checks at once.
            StopCheck();
            _audioCheck = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AudioCheck());
        }
        
        private void StopCheck()
        {
            if (_audioCheck != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_audioCheck);
                _audioCheck = null;
            }
        }
        
        /// <summary>
        /// Re-applies the Sound pause and Voice resume once per frame until a press sets _hasClick,
        /// so a Sound resume made elsewhere is undone on the next frame.
        /// </summary>
        private IEnumerator AudioCheck()
        {
            while (!_hasClick)
            {
                Sound.Pause(true);
                Voice.Pause(false);
                yield return null;
            }
        }

        private void ContinueCallback()
        {
            if (_hasClick)
            {
                return;
            }
            _hasClick = true;
            // Must come before Sound.UnPause. If it ran later, AudioCheck would pause Sound again
            // on the next frame.
            StopCheck();
            StopTip();
            gameObject.SetActive(false);
            AppCore.Facade.SendNotification("appcmd_show_back");
            Time.timeScale = 1;
            Sound.UnPause();
            Voice.UnPause();
            
            if (_tipVoice != null)
            {
                _tipVoice.Kill();
                _tipVoice = null;
            }
            // Killing the tween only cancels future steps, so the clip that is playing is stopped
            // here and cleared.
            _audioSource.Stop();
            _audioSource.clip = null;
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            if (!_retryCmd.IsNullOrEmpty())
            {
                AppCore.Facade.SendNotification(_retryCmd, false);
                _retryCmd = string.Empty;
            }
        }

        protected HlHolidayCheatBackPanelWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// Finds the tool image, the flower object and the tip text that ShowCheatPanel switches
        /// between.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _toolImage = BaseView.FindObject("底板/道具节点/道具Image", transform).GetComponent<Image>();
            _flowerObj = BaseView.FindObject("底板/道具节点/小红花", transform);
            _tipText = BaseView.FindObject("底板/Text (TMP)", transform).GetComponent<TMP_Text>();
        }
    }
}
