/*
 * Drives the square-jump gift-opening level. On character init it caches cameras and scene
 * objects, moves the end platform for 6 or 8 targets, wires plot, gift-box and tip widgets to
 * callbacks defined here, and then starts an intro coroutine. The plot widget calls back into
 * SetLevelInfo, TipsBoxSwitch, ShowGuide, StopGuide and CameraMove. SetLevelInfo either hands the
 * plot widget the next word with three wrong options or, once the proxy reports completion, runs
 * FinishGame; the gift-box widget later calls ShowGiftOver to end the game. The question board is
 * a separate UI panel driven only by notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Aud;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftSquareJumpSceneMediator : OpenGiftBaseSceneMediator
    {
        public new const string NAME = "OpenGiftSquareJumpSceneMediator";

        private readonly OpenGiftSquareJumpSceneView _view;
        private readonly SScene _sscene;

        private Camera _sceneCamera;
        private Camera _propCamera;
        private Camera _highestCamera;
        
        private Transform _tipsBoxTf;
        private Transform _cameraPoint;

        private Transform _speakerParent;
        /// <summary>
        /// Slot 0 holds the small speaker and slot 1 the large one; the blink sequence relies on
        /// this order.
        /// </summary>
        private GameObject[] _speakerObjs;

        private GameObject _termObj;
        private TextMeshPro _pinyinText;
        private TextMeshPro _termText;
        
        /// <summary>
        /// Holds children 1 to 3 of the plot start transform, so child 0 is skipped.
        /// </summary>
        private Transform[] _tipsBoxPoints;

        private GiftBoxCommonShowWidget _boxCommonBase; //礼物盒公共行为组件

        /// <summary>
        /// Question words from the proxy, indexed by the proxy's current count; null until
        /// GetLevelInfo runs near the end of InitGiftCharacter.
        /// </summary>
        private string[] _wordArray;

        private PlotCtrlWidget _plotCtrl; // 剧情管理组件
        
        private Transform _duoBao;

        /// <summary>
        /// Offset from the character to the question board; it stays zero until the panel in
        /// LoadQuestBorad has finished showing.
        /// </summary>
        private Vector3 _questBoxPos; // 脑袋上气泡框的固定位置

        /// <summary>
        /// Cleared by FinishGame so ShowGuide stops scheduling tips after the last question.
        /// </summary>
        private bool _isNeedGuide = true;
        /// <summary>
        /// Set by StopGuide and read by the replay tip's delayed callback, so the question voice is
        /// skipped once guidance has stopped.
        /// </summary>
        private bool _isStopTips = false;
        private bool _isFirstShow = true;

        /// <summary>
        /// The running speaker blink; it is killed before a new one starts and when the tips box
        /// hides.
        /// </summary>
        private Tween _speakerTween;
        
        /// <summary>
        /// Saved by UseAntiAliasing and written back by ResetAntiAliasing.
        /// </summary>
        private int _oriAntiAliasing;

        public OpenGiftSquareJumpSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OpenGiftSquareJumpSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }
        
        /// <summary>
        /// InitGiftCharacter does not await this, so the panel load and the _questBoxPos assignment
        /// finish later, before the intro coroutine places the board.
        /// </summary>
        async void LoadQuestBorad()
        {
            await AppCore.UI.ShowAsync(UIs.WndSquareJumpAnswerPanel);
            _questBoxPos = new Vector3(-1.35f, 2f, 0);
        }

        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            LoadQuestBorad();
            
            // 播放背景乐
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "opengiftsquarejump.seg/audio/bgmcggg01055.ogg", BgmAudioType.None);
            
            _tipsBoxTf = _view.TipsBox.transform;
            _cameraPoint = _view.CameraPoint.transform;
            _sceneCamera = _sceneCameraWidget.SelfCamera;
            _propCamera = _sceneCameraWidget.PropCamera;
            _highestCamera = _sceneCameraWidget.UpUICamera;
            // The small and large speakers are looked up by name under the 喇叭 child of the tips
            // box.
            _speakerObjs = new GameObject[2];

            _speakerParent = _tipsBoxTf.Find("喇叭");
            _speakerObjs[0] = _speakerParent.Find("剧情喇叭小").gameObject;
            _speakerObjs[1] = _speakerParent.Find("剧情喇叭大png").gameObject;

            // The character is a sibling under the common part's grandparent; its position anchors
            // both the tips box and the question board.
            _duoBao = _view.CommonPartRef.transform.parent.parent.Find("汉字@新多宝_日常服_NOani_0");
            
            _termObj = _tipsBoxTf.Find("组词").gameObject;
            _pinyinText = _termObj.transform.Find("Pinyin").GetComponent<TextMeshPro>();
            _termText = _termObj.transform.Find("Term").GetComponent<TextMeshPro>();
            
            _plotCtrl = AddWidget<PlotCtrlWidget>(_view.Di_kuai_kong_zhi.transform);
            // Passes this mediator's methods as callbacks, so the plot widget drives level
            // progress, the board, guidance and camera moves.
            _plotCtrl.Init(SetLevelInfo, TipsBoxSwitch, _sceneCamera, ShowGuide, StopGuide,CameraMove);
            
            //题目数量
            if (_proxy.GetTargetCount() > 4)
            {
                Vector3 offset1 = Vector3.zero;
                Vector3 offset2 = Vector3.zero;
                if (_proxy.GetTargetCount() == 6)
                {
                    offset1 = new Vector3(13.54f, 6.91f, 16.8f);
                    offset2 = new Vector3(13.85f, 9.64f, 16.44f);
                    
                }else if (_proxy.GetTargetCount() == 8)
                {
                    offset1 = new Vector3(19.08f, 10.25f, 17.82f);
                    offset2 = new Vector3(19.42f, 11.9f, 19.12f);
                }
                _view.Di_kuai_kong_zhi.transform.Find("悬浮草地/汉字主版本-开礼物9-终点方块").localPosition = offset1;
                _view.CommonPartRef.transform.parent.localPosition = offset2;
            }
            
            // The camera starts at the end platform's push-in point; StartGameCor then pans it to
            // the camera point.
            var camPos = _view.Di_kuai_kong_zhi.transform.Find("悬浮草地/汉字主版本-开礼物9-终点方块/推近镜头点 (4)").transform.position;;
            _sceneCamera.transform.position = camPos;
            
            //出口位置
            _tipsBoxPoints = new Transform[3];
            for (int i = 0; i < _tipsBoxPoints.Length;i++)
            {
                _tipsBoxPoints[i] = _plotCtrl.StartPlotTf.GetChild(i+1);
            }
            
            _boxCommonBase = AddWidget<GiftBoxCommonShowWidget>(_view.CommonPartRef.transform);
            _boxCommonBase.InitGiftBox(_proxy,_highestCamera,ShowGiftOver);
            _boxCommonBase.SetCommonUI(playerRt,spriteRt);
            // Only the third and fourth callbacks do work. The third plays the replay prompt and,
            // after its length, requests the current question voice unless StopGuide has run. The
            // fourth stops that prompt.
            _tipControlWidget.InitTip(
                () =>
                {
                },
                () =>
                {
                },
                () =>
                {
                    var auInfo = Audio.Voice.Play("opengiftsquarejump.seg/audio/voice/vgg09003.ogg"); //播放重听
                    DOTween.Sequence()
                        .AppendInterval(auInfo.Length)
                        .AppendCallback(()=>
                        {
                            if(!_isStopTips)
                                SendNotification(OpenGiftSquareJumpCmds.PLAY_CURRENT_QUEST_VOICE);
                        })
                        .SetLink(_speakerObjs[0])
                        .SetLink(_speakerObjs[1]);
                },
                () =>
                {
                    IAudioPlaybackInfo info = Audio.Voice.GetInfo("opengiftsquarejump.seg/audio/voice/vgg09003.ogg");
                    info?.Stop(false);
                });
            
            _tipsBoxTf.gameObject.OnClick(OnPointerClick);
            // A zero duration hides the box at once.
            HideTipsBox(0);
            // Fills _wordArray before the coroutine reaches SetLevelInfo.
            GetLevelInfo();
            
            // The coroutine is owned by _refSObject; with no current scene, nothing starts.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject,StartGameCor());
        }

        public void OnPointerClick()
        {
            PlaySpeakerAnimation();
        }

        /// <summary>
        /// Intro: the gift box plays its naughty animation for the length of the sound, the camera
        /// pans to the character, and the character talks and looks. The board, progress bar,
        /// guidance and first word then follow.
        /// </summary>
        IEnumerator StartGameCor()
        {
            _plotCtrl.GiftBoxAni.SetTrigger("Naughty");
            yield return Coro.Wait(Audio.Sound.Play("opengiftsquarejump.seg/audio/sound/sfxcggg01056.ogg").Length);
            _plotCtrl.GiftBoxAni.SetTrigger("Idle");
            
            int mapIndex = _plotCtrl.MapIndex;  //知道这是什么地图
            //计算多宝调整摄像机
            float orthoSize = 4f;  
            // A width-to-height ratio below 1.05 gets size 5.5, for example 1000x1000 gives 1.0 -
            // 0.05 < 1; wider screens keep 4.
            if ((float)Screen.width / Screen.height - 0.05f < 1)
                orthoSize = 4.6f + 0.9f;
            // Map 1 shifts the camera point by (-0.8, 0.3, 0); other maps use it as is.
            if (mapIndex != 1)
                CameraMove(_cameraPoint.position, orthoSize);
            else
            {
                var offset = new Vector3(-2.5f, 1f, 0);
                if(mapIndex == 1)
                    offset = new Vector3(-0.8f, 0.3f, 0);
                CameraMove(_cameraPoint.position + offset, orthoSize);
            }
            
            _plotCtrl.DuoBaoTalk();
            var voicePath = "opengiftsquarejump.seg/audio/voice/vgg09005.ogg";
            // Waits 0.2 s less than the voice so the idle pose starts just before the voice ends.
            yield return Coro.Wait(Audio.Voice.Play(voicePath).Length - 0.2f);
            _plotCtrl.DuoBaoIdle();
            yield return Coro.Wait(0.25f);
            _plotCtrl.LookPlot();
            yield return Coro.Wait(0.75f);
            _plotCtrl.DuoBaoIdle();
            yield return Coro.Wait(0.2f);
            
            //显示题目框
            var pos = _sceneCamera.WorldToScreenPoint(_duoBao.position + _questBoxPos);
            SendNotification(OpenGiftSquareJumpCmds.SET_QUEST_BOARD_POS, pos);
            SendNotification(OpenGiftSquareJumpCmds.SHOW_QUEST_BOARD, _proxy.GetCurrentWord());
            SendNotification(OpenGiftCommonCmds.SHOW_PROGRESS_BAR);
            
            yield return Coro.Wait(1);
            // Tips begin after 5 s and repeat every 10 s; SetLevelInfo then passes the first word
            // to the plot widget.
            ShowGuide();
            SetLevelInfo();
        }

        /// <summary>
        /// Closes the likes window, hides the board and disables guidance before opening the gift
        /// box. After 0.5 s it hands over to the gift-box widget.
        /// </summary>
        IEnumerator FinishGame()
        {
            AppCore.UI.Close(UIs.WndContinuousLikes);
            
            TipsBoxSwitch(false, Vector3.zero);
            _isNeedGuide = false;
            
            _plotCtrl.GiftBoxAni.SetTrigger("Open");
            yield return Coro.Wait(0.5f);
            _boxCommonBase.PrepareAndShowGiftBox(0.5f, 0, null, null);
            _plotCtrl.DuoBaoIdle();
            yield break;
        }

        IEnumerator ShowGiftOverCor()
        {
            yield return Coro.Wait(0.2f);
            FinishGameMethod();
        }
        /// <summary>
        /// Callback given to the gift-box widget; it calls FinishGameMethod 0.2 s later through a
        /// scene coroutine.
        /// </summary>
        void ShowGiftOver()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject,ShowGiftOverCor());
        }
        
        /// <summary>
        /// Clears the stop flag even when guidance is off, so after FinishGame only the flag
        /// changes and no tip is scheduled.
        /// </summary>
        public void ShowGuide(float delay = 5,float interval = 10)
        {
            _isStopTips = false;
            if(_isNeedGuide)
                _tipControlWidget.InvokeTip(delay, interval);
        }

        public void ShowGuide()
        {
            ShowGuide(5, 10);
        }

        public void StopGuide()
        {
            _isStopTips = true;
            _tipControlWidget.CancelTip();
        }

        /// <summary>
        /// All three cameras zoom together over 0.5 s so the prop and top UI layers match the scene
        /// camera's scale. Only the scene camera is moved, and callers that pass no size get 3.5.
        /// </summary>
        void CameraMove(Vector3 position, float orthographicSize = 3.5f)
        {
            _sceneCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear)
                .SetLink(_sceneCamera.gameObject);
            _propCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear)
                .SetLink(_propCamera.gameObject);
            _highestCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear)
                .SetLink(_highestCamera.gameObject);
            _sceneCamera.transform.DOMove(position, 0.5f).SetLink(_sceneCamera.gameObject);
        }

        void SetLevelInfo()
        {
            // Completion is checked first, so a finished level goes to FinishGame instead of
            // reading another word.
            if (_proxy.CheckFinish())
            {
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject,FinishGame());
                return;
            }

            var word = _wordArray[_proxy.GetCurrentCount()];

            _plotCtrl.SetInfo(word,GetErrorWord());
        }

        /// <summary>
        /// For 听音组词 questions it blanks the target character inside its term and slides the pinyin
        /// over the blank. Other types hide the term and enlarge the speaker. The pos argument
        /// plays no part in placement.
        /// </summary>
        void ShowTipsBox(Vector3 pos)
        {
            if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.听音组词)
            {
                // Guard: once the count reaches the word count, there is no word to show.
                if(_proxy.GetCurrentCount() >= _wordArray.Length)
                    return;
                
                var word = _wordArray[_proxy.GetCurrentCount()];
                var term = _proxy.GetTerm(word);
                var termPinyins = _proxy.GetTermPinyins(word, term);

                // The character's position in the term selects both its pinyin and where the blank
                // goes.
                var index = term.IndexOf(word);
                _pinyinText.text = termPinyins[index];

                // Terms longer than two: index 0 blanks the front, 1 the middle, and any other
                // index the end. For example, the term ABCD with index 1 becomes A(   )CD, with
                // the pinyin at x 0.
                if (term.Length > 2)
                {
                    if (index == 0)
                    {
                        _termText.text = "(   )" + term.Remove(index, 1);
                        _pinyinText.transform.DOLocalMoveX(-0.5f, 0).SetLink(_pinyinText.gameObject);
                    }
                    else if (index == 1)
                    {
                        _termText.text = $"{term[0]}(   ){term.Substring(2)}";
                        _pinyinText.transform.DOLocalMoveX(0, 0).SetLink(_pinyinText.gameObject);
                    }
                    else
                    {
                        _termText.text = term.Remove(index, 1) + "(   )";
                        _pinyinText.transform.DOLocalMoveX(0.5f, 0).SetLink(_pinyinText.gameObject);
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        _termText.text = "(   )" + term.Remove(index, 1);
                        _pinyinText.transform.DOLocalMoveX(-0.23f, 0).SetLink(_pinyinText.gameObject);
                    }
                    else
                    {
                        _termText.text = term.Remove(index, 1) + "(   )";
                        _pinyinText.transform.DOLocalMoveX(0.25f, 0).SetLink(_pinyinText.gameObject);
                    }
                }
                
                // Shrinks the speaker to 0.7 and raises it to make room for the term; the other
                // branch restores 1.15 at y 0.
                _speakerParent.localScale = Vector3.one * 0.7f;
                _speakerParent.DOLocalMoveY(0.6f, 0).SetLink(_speakerParent.gameObject);
                
                _termObj.SetActive(true);
            }
            else
            {
                _termObj.SetActive(false);
                _speakerParent.localScale = Vector3.one * 1.15f;
                _speakerParent.DOLocalMoveY(0, 0).SetLink(_speakerParent.gameObject);
            }
            
            // The box is placed up and to the left of the character, then scaled to 0.5 with
            // overshoot before the speaker animation plays.
            var tempPos = _duoBao.position + new Vector3(-1.5f, 2, 0);
            _tipsBoxTf.position = tempPos;

            _tipsBoxTf.DOScale(0.5f, 0.3f).SetEase(Ease.OutBack).OnComplete(PlaySpeakerAnimation)
                .SetLink(_tipsBoxTf.gameObject);
        }
        
        /// <summary>
        /// Stops any blink and the replay prompt, plays the current word's audio by question type,
        /// and then blinks the speakers: one cycle for 听音辨字 and two for 听音组词. Any other type plays
        /// nothing and returns.
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            _speakerTween?.Kill();
            
            var bell = Audio.Voice.GetInfo("opengiftsquarejump.seg/audio/voice/vgg09003.ogg"); //播放重听
            bell?.Stop(false);
            
            int waitTime = 0;
            
            // A count past the last word means the level is done, so there is nothing to play.
            if (_proxy.GetCurrentCount() > _wordArray.Length - 1)
                return;
            
            switch (_proxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                    waitTime = 1;
                    _proxy.PlayWordAudio(_wordArray[_proxy.GetCurrentCount()]);
                    break;
                case AnswerQuestionType.听音组词:
                    waitTime = 2;
                    _proxy.PlayTermCombineAudio(_wordArray[_proxy.GetCurrentCount()]);
                    break; 
            }

            if(waitTime <= 0)
                return;
            
            // Each loop lasts 0.8 s: both speakers hidden, small shown, large shown, both hidden,
            // then both shown; the last step also clears _speakerTween.
            _speakerTween =
                DOTween.Sequence().AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(false);
                        _speakerObjs[1].SetActive(false);
                    }).AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(true);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        _speakerObjs[1].SetActive(true);
                    }).AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(false);
                        _speakerObjs[1].SetActive(false);
                    }).AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        _speakerObjs[0].SetActive(true);
                        _speakerObjs[1].SetActive(true);
                        _speakerTween = null;
                    })
                    .SetLoops(waitTime)
                    .SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);
        }
        
        /// <summary>
        /// 获取场景中需要预加载的音效
        /// </summary>
        /// <returns></returns>
        public override List<string> GetAllAudioClip()
        {
            var list = new List<string>();
            list.Add("opengiftsquarejump.seg/audio/bgmcggg01055.ogg");
            list.AddRange(R.Main.OpenGift.opengiftsquarejump_seg.audio.sound.all);
            list.AddRange(R.Main.OpenGift.opengiftsquarejump_seg.audio.voice.all);
            return list;
        }

        /// <summary>
        /// Kills the blink and any tween on the box without completing it, so a running scale-up
        /// cannot undo the shrink.
        /// </summary>
        void HideTipsBox(float duration = 0.3f)
        {
            _speakerTween?.Kill();
            _tipsBoxTf.DOKill(false);
            _tipsBoxTf.DOScale(0, duration).SetEase(Ease.InBack).SetLink(_tipsBoxTf.gameObject);
        }

        /// <summary>
        /// Recomputes the board's screen point from the current camera so it follows camera moves;
        /// false hides the board.
        /// </summary>
        void TipsBoxSwitch(bool active, Vector3 pos)
        {
            if(active)
            {
                var questionScreenPos = _sceneCamera.WorldToScreenPoint(_duoBao.position + _questBoxPos);
                SendNotification(OpenGiftSquareJumpCmds.SET_QUEST_BOARD_POS, questionScreenPos);
                SendNotification(OpenGiftSquareJumpCmds.SHOW_QUEST_BOARD, _proxy.GetCurrentWord());
            }
            else
                SendNotification(OpenGiftSquareJumpCmds.HIDE_QUEST_BOARD);
        }

        string[] GetErrorWord()
        {
            // Asks the proxy for three wrong options for the current word, then passes the array
            // through OutOfOrder before returning it.
            var array = _proxy.GetErrorOptionWords(_wordArray[_proxy.GetCurrentCount()], 3).ToArray();
            array.OutOfOrder();
            return array;
        }
        
        /// <summary>
        /// 获取关卡数据
        /// </summary>
        void GetLevelInfo()
        {
            _wordArray = _proxy.GetQuestionWords();
        }

        protected override void HideCharacter()
        {
            _plotCtrl.HideDuoBao();
        }
        
        protected override void OnRegistered()
        {
            base.OnRegistered();
            // On TV, with screen dpi below 250, antialiasing is raised to 4 while the mediator is
            // registered and restored on removal.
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
            if(Screen.dpi<250)
            {
                _oriAntiAliasing = QualitySettings.antiAliasing;
                QualitySettings.antiAliasing = 4;
            }
        }
        private void ResetAntiAliasing()
        {
            // Uses the same dpi test as UseAntiAliasing, so the restore happens only where a value
            // was saved.
            if(Screen.dpi < 250)
            {
                QualitySettings.antiAliasing = _oriAntiAliasing;
            }
        }
    }
}
