/*
 * Runs a gift-map round. It picks one of three map prefabs and links the operating floor, map,
 * gift box and tip widgets through callbacks. It then steps through the question words one panel
 * at a time. Each accepted drop on the floor calls AddCount, which hides the answered panel,
 * lights and animates the matching pillar and advances the proxy's count. It then loads the next
 * word through SetLevelInfo, or starts the FinishGame coroutine after the last one.
 * InitGiftCharacter must run first, because it builds the cameras, widgets, word list and panels
 * that every later step reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftMapSceneMediator : OpenGiftBaseSceneMediator
    {
        public new const string NAME = "OpenGiftSquareSceneMediator";
        private readonly OpenGiftMapSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Cleared when FinishGame starts, so ShowGuide no longer shows the tip once the round is
        /// ending.
        /// </summary>
        private bool _isNeedGuide = true;

        private Camera _sceneCamera;
        private Camera _propCamera;
        private Camera _highestCamera;
        
        private Animator _giftBoxAni;
        private Animator _duoBaoHeadAni;
        private Animator _duoBaoAni;
        
        private OperatingFloorWidget _operatingFloorCtrl;
        private MapBaseWidget _mapControllerCtrl;
        private GiftBoxCommonShowWidget _boxCommonBase;
        /// <summary>
        /// _wordArray holds one question word per step, indexed by the proxy's current count.
        /// _controlPanelArray holds the six panel objects, and _controlPanelIndex holds the
        /// Mian_ban child indices they came from; GetLevelInfo fills both.
        /// </summary>
        private string[] _wordArray;
        private GameObject[] _controlPanelArray;
        private int[] _controlPanelIndex;

        /// <summary>
        /// Holds the delay before the speaker animation in the audio tip. It is killed when the tip
        /// is hidden, so a stale callback cannot fire.
        /// </summary>
        private Tween _tipsVoiceTween;
        
        private int _oriAntiAliasing;

        public OpenGiftMapSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OpenGiftMapSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            _registerProxy.Add(new OpenGiftMapProxy());
            return _registerProxy;
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            return _listenNotices;
        }

        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            SendNotification("audioplaymanagercmds_play_bgm", new object[]{"opengiftmap.seg/audio/bgmcggg01043.ogg",BgmAudioType.None});
            _giftBoxAni = _view.Han_zi__tun_tun_guai_NOani_0_Animator;
            _duoBaoAni = _view.Han_zi__xin_duo_bao__ri_chang_fu_NOani_0.GetComponent<Animator>();
            _duoBaoHeadAni = _view.Han_zi__xin_duo_bao_NOani_0.GetComponent<Animator>();
            
            _sceneCamera = _sceneCameraWidget.SelfCamera;
            _propCamera = _sceneCameraWidget.PropCamera;
            // An aspect below 1.05 counts as near-square or portrait and gets a 45 degree prop
            // field of view. For example, 1024x1024 gives 1.0 - 0.05 = 0.95 < 1, while 1920x1080
            // gives 1.78 and keeps the default.
            if ((float) Screen.width / Screen.height - 0.05f < 1)
            {
                _propCamera.fieldOfView = 45;
            }
            _highestCamera = _sceneCameraWidget.UpUICamera;
            _operatingFloorCtrl = AddWidget<OperatingFloorWidget>(_view.OperatingFloor.transform);
            
            // AddCount is the floor's handler for an accepted drop, and ShowGuide and StopGuide
            // let the floor control the tips.
            _operatingFloorCtrl.Init(_propCamera, AddCount, ShowGuide, StopGuide);
            
            int ran = Random.Range(0, 3);
            // The name of Di_tu_xuan_ze's first child overrides the random pick. Only a name that
            // parses to -1 keeps the random choice, and a name that fails to parse leaves sta at
            // 0, which selects map 0.
            int.TryParse(_view.Di_tu_xuan_ze.transform.GetChild(0).name, out var sta);
            if (sta != -1)
            {
                ran = sta;
            }
            string mapUrl = null;
            // Only indices 0, 1 and 2 have a prefab path. The same index is passed on to the map
            // widget's Init.
            switch (ran)
            {
                case 0:
                    mapUrl = "opengiftmap.seg/prefab/mapone.prefab";
                    break;
                case 1:
                    mapUrl = "opengiftmap.seg/prefab/maptwo.prefab";
                    break;
                case 2:
                    mapUrl = "opengiftmap.seg/prefab/mapthree.prefab";
                    break;
            }

            var mapPrefab = AppCore.Res.Load<GameObject>(mapUrl).Result;
            var mapObject = Object.Instantiate(mapPrefab, _view.transform);
            mapObject.SetActive(true);
            _mapControllerCtrl = AddWidget<MapBaseWidget>(mapObject.transform);
            _mapControllerCtrl.Init(_sceneCamera, _propCamera, _highestCamera, ran, _duoBaoAni, _duoBaoHeadAni, _giftBoxAni);
            
            _boxCommonBase =  AddWidget<GiftBoxCommonShowWidget>(_view.CommonPartRef.transform);
            // ShowGiftOver is the gift box widget's completion callback.
            _boxCommonBase.InitGiftBox(_proxy, _highestCamera, ShowGiftOver);
            _boxCommonBase.SetCommonUI(playerRt, spriteRt);

            // The four tip callbacks are, in order: show the drag guide, hide it, play the audio
            // tip, and stop the audio tip.
            _tipControlWidget.InitTip(() =>
                {
                    // Guide path points are in prop-camera world space, so each one is projected
                    // into UI-camera space before being sent. On TV, no drag-guide notice goes
                    // out.
                    Vector3[] speakPathArray = _operatingFloorCtrl.GetGuidePath(-1);
                    int posNum = speakPathArray.Length;
                    var positions = new Vector3[posNum];
                    for (int i = 0; i < posNum; i++)
                    {
                        positions[i] = PropWordToUIPosition(speakPathArray[i]);
                    }

                    if (ChineseCharacterUtility.IsTV())
                    {
                        return;
                    }
                    AppCore.Facade?.SendNotification("appcmd_show_drag_guide", new object[]{positions});
                },
                () =>
                {
                    if (_tipsVoiceTween != null)
                    {
                        _tipsVoiceTween.Kill();
                    }

                    if (ChineseCharacterUtility.IsTV())
                    {
                        return;
                    }
                    AppCore.Facade?.SendNotification("appcmd_hide_drag_guide");
                }, () =>
                {
                    float time = 0;
                    // The tip voice depends on the question type. Any other type leaves time at 0,
                    // so the speaker animation starts at once.
                    switch (_proxy.GetCurrentQuestionType())
                    {
                        case AnswerQuestionType.听音辨字:
                        case AnswerQuestionType.听音组词:
                        case AnswerQuestionType.听音填词:
                            time = Audio.Voice.Play("opengiftcommon.seg/audio/voice/vgg04006.ogg", false).Length;
                            break;
                        case AnswerQuestionType.看图识字:
                        case AnswerQuestionType.象形字:
                        case AnswerQuestionType.看图填词:
                            time = Audio.Voice.Play("opengiftmap.seg/audio/voice/vgg08003.ogg", false).Length;
                            break;
                    }
                    _tipsVoiceTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() =>
                    {
                        _operatingFloorCtrl.PlaySpeakerAnimation();
                    }).SetLink(_view.gameObject);
                }, () =>
                {
                    // Stops both tip voices, because the play callback may have started either
                    // one.
                    IAudioPlaybackInfo au = Audio.Voice.GetInfo("opengiftmap.seg/audio/voice/vgg08003.ogg");
                    au?.Stop();
                    au = Audio.Voice.GetInfo("opengiftcommon.seg/audio/voice/vgg04006.ogg");
                    au?.Stop();
                });
            
            // The word list and panels must exist before the start animation ends, because its
            // callback reads them through SetLevelInfo.
            GetLevelInfo();
            StartGameAni();
        }

        private Vector3 PropWordToUIPosition(Vector3 wordPos)
        {
            // Projects a prop-camera world point to screen space, then back out at depth 1 in
            // front of the UI camera. This lines the drag guide up with the 3D object on screen.
            wordPos = _sceneCameraWidget.PropCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            return wordPos;
        }

        private void StartGameAni()
        {
            // Only after the map's intro animation ends does the progress bar appear, the first
            // word load and the tips get scheduled.
            _mapControllerCtrl.PlayStartAnimation(() =>
            {
                SendNotification("opengiftcommoncmds_show_progress_bar", true);
                SetLevelInfo();
                _tipControlWidget.GestureTipInvoke(5); // 倒计时5s播放手势指引
                _tipControlWidget.AudioTipInvoke(5, 10);
            });
        }

        private IEnumerator FinishGame()
        {
            // Zooms to the gift box talk point. The size of 2.5 becomes 4.5 on narrow screens
            // inside CameraMove.
            CameraMove(_mapControllerCtrl.GiftBoxTalkCamPoint.transform.position, 2.5f);
            yield return Coro.Wait(0.5f);
            _duoBaoAni.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetLink(_duoBaoAni.gameObject);
            _duoBaoAni.SetTrigger("Happy");
            _duoBaoHeadAni.SetTrigger("Happy");
            // The interval is the clip length plus 0.445 s. SetLoops(-1) repeats it without end
            // and replays the sound each cycle until tween.Kill below.
            float mTime = Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01054.ogg", false).Length + 0.445f;
            Tween tween = DOTween.Sequence().AppendInterval(mTime).AppendCallback(() =>
            {
                Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01054.ogg", false);
            }).SetLoops( -1).SetLink( _view.gameObject);
            // The guide is disabled before StopGuide, so no later drop or timer can show it again.
            _isNeedGuide = false;
            StopGuide();
            _giftBoxAni.SetTrigger("Open");
            yield return Coro.Wait(0.5f);
            _boxCommonBase.PrepareAndShowGiftBox(0.5f);
            // When CheckProp is false, the coroutine also waits for the voice line's length minus
            // 0.5 s before ending the loop.
            if (!_boxCommonBase.CheckProp())
            {
                yield return Coro.Wait(Audio.Voice.Play("opengiftmap.seg/audio/voice/vgg08005.ogg", false).Length - 0.5f);
            }
            
            
            tween.Kill();
            // Unity's overloaded null check also catches an animator that has already been
            // destroyed.
            if (_duoBaoAni != null)
            {
                _duoBaoAni.SetTrigger("Idle");
                _duoBaoHeadAni.SetTrigger("Idle");
            }

            IAudioPlaybackInfo au = Audio.Sound.GetInfo("opengiftmap.seg/audio/sound/sfxcggg01054.ogg");
            au?.Stop();
        }

        private void CameraMove(Vector3 position, float orthographicSize = 3.5f)
        {
            // Narrow screens (aspect under 1.05) get 2 more units of orthographic size, so the
            // default of 3.5 becomes 5.5.
            if ((float) Screen.width / Screen.height - 0.05f < 1)
            {
                orthographicSize += 2;
            }
            
            // All three cameras share the same size and duration so their layers stay aligned.
            // Only the scene camera moves.
            _sceneCamera.transform.DOMove(position, 0.5f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(_sceneCamera.gameObject);
            _propCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(_propCamera.gameObject);
            _highestCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(_highestCamera.gameObject);
        }

        public override List<string> GetAllAudioClip()
        {
            List<string> mMusicClip = base.GetAllAudioClip();
            mMusicClip.Add("opengiftmap.seg/audio/bgmcggg01043.ogg");
            mMusicClip.AddRange(R.Main.OpenGift.opengiftmap_seg.audio.sound.all);
            mMusicClip.AddRange(R.Main.OpenGift.opengiftmap_seg.audio.voice.all);
            return mMusicClip;
        }

        private IEnumerator ShowGiftOverCor()
        {
            yield return Coro.Wait(0.2f);
            FinishGameMethod();
        }

        private void ShowGiftOver()
        {
            // Runs on the current scene's coroutine runner, keyed by _refSObject, and waits 0.2 s
            // before the base FinishGameMethod. If there is no current scene, nothing runs.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowGiftOverCor());
        }
        
        public void ShowGuide()
        {
            if (_isNeedGuide)
            {
                _tipControlWidget.InvokeTip(5);
            }
        }

        public void StopGuide()
        {
            _tipControlWidget.CancelTip();
        }

        private void AddCount()
        {
            StopGuide();
            // nowCount is captured before the count advances, so the delayed callback still refers
            // to the panel and pillar just answered.
            int nowCount = _proxy.GetCurrentCount();
            _controlPanelArray[nowCount].SetActive(false);
            const float PROP_MOVE_TIME = 1.2f;
            float animWaitTime = PROP_MOVE_TIME;
            // Pillars of type 绳子 skip the 1.2 s prop-move wait. Other pillar types start their
            // animation after it.
            if (_mapControllerCtrl.CheckType(nowCount) == PillarType.绳子)
            {
                animWaitTime = 0;
            }
            _mapControllerCtrl.SetLight(nowCount);
            DOTween.Sequence().AppendInterval(animWaitTime).AppendCallback(() =>
            {
                _mapControllerCtrl.PlayAnimation(nowCount, () =>
                {
                    if (_proxy.CheckFinish())
                    {
                        ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, FinishGame());
                    }
                    else
                    {
                        SetLevelInfo();
                    }
                });
                // The count advances right after the pillar animation starts, so SetLevelInfo in
                // its callback loads the next word. For example, answering word 0 loads word 1.
                _proxy.AddCurrentCount();
            }).SetLink(_mapControllerCtrl.gameObject);
        }

        private async void SetLevelInfo()
        {
            // The index is read before the await, so a later AddCount cannot shift it during the
            // load.
            int count = _proxy.GetCurrentCount();
            (bool, Texture) mTuple = await GetWordTexture(_wordArray[count]).SuppressCancellationThrow();
            // Because this is async void, the mediator can be removed while the texture loads, so
            // Destroyed is checked before touching any widget. A cancelled load gives a null
            // texture.
            if (Destroyed)
            {
                return;
            }
            var tex = mTuple.Item2;
            // The last argument is true only for the first word.
            _operatingFloorCtrl.SetPath(_wordArray[count], GetErrorWord(), _controlPanelArray[count].transform, tex, count == 0);
        }
        
        private async Cysharp.Threading.Tasks.UniTask<Texture> GetWordTexture(string word)
        {
            // SuppressCancellationThrow returns an (isCanceled, result) tuple, so Item2 is the
            // texture, or null if the load was cancelled.
            return (await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadWordHintTexture(word, null).SuppressCancellationThrow()).Item2;
        }

        private string[] GetErrorWord()
        {
            string[] wordList = _proxy.GetErrorOptionWords(_wordArray[_proxy.GetCurrentCount()]).ToArray();
            App.Main.ListExtension.OutOfOrder(wordList);
            return wordList;
        }
        
        private void GetLevelInfo()
        {
            _wordArray = _proxy.GetQuestionWords();
            Transform mianBan = _operatingFloorCtrl.Mian_ban.transform;
            _controlPanelArray =  new GameObject[6];
            List<int> indexList = new List<int>();
            // Sets the panel order. Indices 0..2 go through OutOfOrder and are appended again,
            // then slot 0 is forced to 3. For example, [2,0,1] becomes [2,0,1,2,0,1] and then
            // [3,0,1,2,0,1], so step 0 always uses child 3.
            for (int i = 0; i < 3; i++)
            {
                indexList.Add(i);
            }
            App.Main.ListExtension.OutOfOrder(indexList);
            for (int i = 0; i < 3; i++)
            {
                indexList.Add(indexList[i]);
            }
            _controlPanelIndex = indexList.ToArray();
            _controlPanelIndex[0] = 3;

            for (int i = 0; i < _controlPanelArray.Length; i++)
            {
                _controlPanelArray[i] = mianBan.GetChild(_controlPanelIndex[i]).gameObject;
                _controlPanelArray[i].SetActive(false);
            }
        }

        protected override void HideCharacter()
        {
            _duoBaoAni.gameObject.SetActive(false);
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // On TV, antialiasing is raised while this mediator is registered and restored when it
            // is removed.
            if (ChineseCharacterUtility.IsTV())
            {
                UseAntiAliasing();
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            if (ChineseCharacterUtility.IsTV())
            {
                ResetAntiAliasing();
            }
        }

        private void UseAntiAliasing()
        {
            // Only screens under 250 dpi are changed, and the same test guards the restore, so the
            // saved value is written back only when it was actually saved.
            if (Screen.dpi < 250)
            {
                _oriAntiAliasing = QualitySettings.antiAliasing;
                QualitySettings.antiAliasing = 4;
            }
        }

        private void ResetAntiAliasing()
        {
            if (Screen.dpi < 250)
            {
                QualitySettings.antiAliasing = _oriAntiAliasing;
            }
        }
    }
}
