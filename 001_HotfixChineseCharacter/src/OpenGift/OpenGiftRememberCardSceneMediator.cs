/*
 * Runs one round-based word-matching game inside the gift-opening scene. Each round raises rocks
 * carrying word options, deals matching cards, and waits for the player to tap the card whose word
 * equals the round's key word. InitGiftCharacter wires up the cameras, widgets, tip callbacks and
 * the level's word list, and StartGame then calls SpawnWord, which builds the options and starts
 * DoSpawnCor. Taps come back through CheckKeyWord. A correct pick runs ChooseTheRightCardCor,
 * which animates the card into the gift box, advances the answer count, and either spawns the next
 * word or starts FinishGame. _curLevelNum selects the option count and the camera and orientation
 * values, and _isCanClick blocks input while animations play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static XPI.Aud;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.R.Main.OpenGift;
using App.Main;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftRememberCardSceneMediator : OpenGiftBaseSceneMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor, so this mediator is
        /// registered under its own name.
        /// </summary>
        public new const string NAME = "OpenGiftRememberCardSceneMediator";

        /// <summary>
        /// 获取界面资源
        /// </summary>
        readonly OpenGiftRememberCardSceneView _view;

        readonly SScene _sscene;

        Camera _sceneCamera;

        Camera _uiCamera;

        Camera _propCamera;

        Camera _highestCamera;

        Transform[] _cameraPoints;

        CardCtrlWidget _cardCtrl;

        RockCtrlWidget _rockCtrl;

        SpriteCtrlWidget _spriteCtrl;

        /// <summary>
        /// Correct word for the current round, set by SetKeyWord and compared by CheckKeyWord
        /// against the tapped card's word.
        /// </summary>
        string _keyWord;

        /// <summary>
        /// Screen-space-derived offset added to the think box position in SetThinkBoxPosition;
        /// SpiritLookCenterRock picks it per level and key rock index.
        /// </summary>
        Vector3 _originOff;

        /// <summary>
        /// Option words for the current round, shuffled in place by GetWord before they are handed
        /// to the rock and card widgets.
        /// </summary>
        string[] _allWords;

        /// <summary>
        /// Question words for the whole game, indexed by the proxy's current answer count.
        /// </summary>
        string[] _levelWords;

        /// <summary>
        /// Rises by one after every second correct answer, so counts 2 and 4 move it to 1 and 2; it
        /// selects option count, camera poses and gift rotations.
        /// </summary>
        int _curLevelNum;

        int _wordCount;

        /// <summary>
        /// True until the first DoSpawnCor runs, which plays the long intro only once.
        /// </summary>
        bool _isFirst;

        /// <summary>
        /// Gates CheckKeyWord; cleared on each tap and set again only when the next round is ready
        /// or after a wrong answer.
        /// </summary>
        bool _isCanClick;

        private Tween _soundTipsSeq;

        /// <summary>
        /// Delayed speaker animation that follows a tip voice prompt; one of the tip callbacks
        /// kills it.
        /// </summary>
        private Tween _tipsVoiceTween;

        /// <summary>
        /// Waits for the correction voice after a wrong answer; any new tap kills it so a stale
        /// guide does not reappear.
        /// </summary>
        Tween _errorSoundTween;

        /// <summary>
        /// Handle of the correct-answer coroutine, removed when the game finishes.
        /// </summary>
        ILRSCoroutine.CoroutineID _rightCardCor;

        /// <summary>
        /// Handle of the closing coroutine, removed in OnRemove.
        /// </summary>
        ILRSCoroutine.CoroutineID _showGiftCor;

        GiftBoxCommonShowWidget _boxCommonBase;

        /// <summary>
        /// Which side the gift box faces for the current key rock; chooses camera point 0 or 1 and
        /// the think box side.
        /// </summary>
        bool _isLeft;

        /// <summary>
        /// viewComponent must be an OpenGiftRememberCardSceneView; the as cast leaves _view null
        /// for any other type and later view access then throws.
        /// </summary>
        public OpenGiftRememberCardSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OpenGiftRememberCardSceneView;
            _sscene = scene;
        }

        protected override void InitGiftCharacter(Transform playerRt, Transform spriteRt)
        {
            // Makes the next DoSpawnCor take the intro branch.
            _isFirst = true;
            SendNotification("audioplaymanagercmds_play_bgm", "opengiftremembercard.seg/audio/bgmcggg01020.ogg", BgmAudioType.None);
            _uiCamera = AppCore.UI.UICamera;
            _sceneCamera = _sceneCameraWidget.SelfCamera;
            _propCamera = _sceneCameraWidget.PropCamera;
            _highestCamera = _sceneCameraWidget.UpUICamera;
            _boxCommonBase = AddWidget<GiftBoxCommonShowWidget>(_view.CommonPartRef.transform);
            // ShowGiftOver is handed to the gift box so the closing coroutine starts when the box
            // display ends.
            _boxCommonBase.InitGiftBox(_proxy, _highestCamera, ShowGiftOver);
            _boxCommonBase.waitOverTime = 0;
            _boxCommonBase.SetCommonUI(playerRt, spriteRt);

            // The third callback plays a voice prompt chosen by question type and schedules the
            // speaker animation 0.2 s after it ends; the fourth stops both prompt voices; the
            // second kills that pending animation.
            _tipControlWidget.InitTip(() => { }, () => {
                if (_tipsVoiceTween != null)
                    _tipsVoiceTween.Kill();
            }, () =>
            {
                // Stays 0 for question types not listed, so the speaker animation is scheduled
                // with no delay.
                float time = 0;
                switch (_proxy.GetCurrentQuestionType())
                {
                    case AnswerQuestionType.听音辨字:
                    case AnswerQuestionType.看图识字:
                    case AnswerQuestionType.象形字:
                        time = Audio.Voice.Play("opengiftcommon.seg/audio/voice/vgg04006.ogg").Length + 0.2f;
                        break;
                    case AnswerQuestionType.听音组词:
                    case AnswerQuestionType.看图填词:
                    case AnswerQuestionType.听音填词:
                        time = Audio.Voice.Play("opengiftremembercard.seg/audio/voice/vgg06004.ogg").Length + 0.2f;
                        break;
                }
                // SetLink ties the tween to the view object so it dies with the view.
                _tipsVoiceTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() => { 
                        PlaySpeakerAnimation();
                }).SetLink(_view.gameObject);
            }, () => {
                var voiceAudioControl = Audio.Voice.GetInfo("opengiftremembercard.seg/audio/voice/vgg06004.ogg");
                voiceAudioControl?.Stop();
                voiceAudioControl = Audio.Voice.GetInfo("opengiftcommon.seg/audio/voice/vgg04006.ogg");
                voiceAudioControl?.Stop();
            });

            _cardCtrl = AddWidget<CardCtrlWidget>(_view.CardCtrl.transform);
            _spriteCtrl = AddWidget<SpriteCtrlWidget>(_view.SpriteCtrl.transform);
            _rockCtrl = AddWidget<RockCtrlWidget>(_view.RockCtrl.transform);
            // CheckKeyWord becomes the card tap handler, receiving the card index and its word.
            _cardCtrl.Init(CheckKeyWord);

            // Children of the camera root become camera poses by index; the code reads indices 0,
            // 1 and 2, so at least three children are required.
            Transform cameraRootTf = _view.CameraPoint.transform;
            int pointsLength = cameraRootTf.childCount;
            _cameraPoints = new Transform[pointsLength];
            for (int i = 0; i < _cameraPoints.Length; i++)
            {
                _cameraPoints[i] = cameraRootTf.GetChild(i);
            }

            // Loads the words once; SpawnWord later indexes them by the proxy's count.
            GetLevelWordList();        
        }

        protected override void StartGame()
        {
            SpawnWord();
        }

        /// <summary>
        /// Adds the background music and every voice and sound clip of this scene's bundle to the
        /// base list, so all of them can be listed up front.
        /// </summary>
        public override List<string> GetAllAudioClip()
        {
            var list = base.GetAllAudioClip();
            list.Add("opengiftremembercard.seg/audio/bgmcggg01020.ogg");
            list.AddRange(opengiftremembercard_seg.audio.voice.all);
            list.AddRange(opengiftremembercard_seg.audio.sound.all);
            return list;
        }

        #region 相机控件部分

        /// <summary>
        /// 设置父物体为堆叠单词中心物体,然后切换摄像头位置
        /// </summary>
        public float CameraCenterMove(Vector3 position,Vector3 rotate,float duration = 1.85f,bool isNeedRest = false)
        {
            // Parenting the camera to the rock centre makes the centre's local move and rotation
            // carry the camera around the stack; with isNeedRest the camera returns to the view
            // and the centre is reset once the move completes. The duration is returned so callers
            // can wait on it.
            _sceneCamera.transform.SetParent(_rockCtrl.CenterTrans);
            Transform t = _rockCtrl.CenterTrans;
            t.DOLocalRotate(rotate, duration).SetLink(t.gameObject);
            t.DOLocalMove(position, duration).OnComplete(() =>
            {
                if (isNeedRest)
                {
                    _sceneCamera.transform.SetParent(_view.transform);
                    _rockCtrl.ReSetCenterTf();
                }
            }).SetLink(t.gameObject);
            return duration;
        }
        #endregion

        #region AB的逻辑部分
        /// <summary>
        /// A correct tap starts ChooseTheRightCardCor and leaves _isCanClick false until the next
        /// round is ready. A wrong tap resets the streak, reports the miss, shakes the card and
        /// plays a correction voice, then re-enables clicking at once so the player can retry while
        /// that voice plays.
        /// </summary>
        public void CheckKeyWord(int index, string word)
        {
            if (_isCanClick)
            {
                _cardCtrl.ClickSwitch(index, false);
                if(_errorSoundTween!=null)
                    _errorSoundTween.Kill();
                _isCanClick = false;
                StopGuide();

                //正确处理流程
                if (_keyWord == word)
                {
                    _proxy.TipsImageSwitch(false, null);
                    AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy").PlayWordAudio(_keyWord);
                    // The handle is kept so the coroutine can remove itself when the game ends.
                    _rightCardCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ChooseTheRightCardCor(index));

                    //关闭任何队形TipAudio
                    IAudioPlaybackInfo voiceAudioControl = Audio.Voice.GetInfo("opengiftcommon.seg/audio/voice/vgg06003.ogg");
                    voiceAudioControl?.Stop();
                    voiceAudioControl = Audio.Voice.GetInfo("opengiftremembercard.seg/audio/voice/vgg06002.ogg");
                    voiceAudioControl?.Stop();
                }
                //错误处理流程
                else
                {
                    _proxy.StreakOfCorrectAnswers = 0;
                    //调用答题接口
                    _proxy.OpenGiftAnswerData(AnswerResultType.答错);
                    _proxy.isAllRight = false;
                    _proxy.TipsImageSwitch(true, _keyWord);
                    _cardCtrl.ShakeCardDown(index);

                    //播报选择正确的音频
                    string path = "opengiftremembercard.seg/audio/voice/vgg06002.ogg";
                    
                    // Phrase-type questions use the common correction voice; all other types keep
                    // the default path.
                    if (_proxy.GetCurrentQuest() == AnswerQuestionType.听音组词 || _proxy.GetCurrentQuest() == AnswerQuestionType.听音填词 || _proxy.GetCurrentQuest() == AnswerQuestionType.看图填词)
                    {
                        path = "opengiftcommon.seg/audio/voice/vgg06003.ogg";
                    } 
                    // Guide and speaker animation wait for the full length of the correction
                    // voice.
                    _errorSoundTween = DOTween.Sequence().AppendInterval(Audio.Voice.Play(path).Length).AppendCallback(() => {
                        ShowGuide();
                        PlaySpeakerAnimation();
                    }).SetLink(_view.gameObject);                  
                    _isCanClick = true;
                }
            }
        }

        /// <summary>
        /// The returned 1 is used by DoSpawnCor as a one-second wait after the animation starts.
        /// </summary>
        float PlaySpeakerAnimation()
        {
            _spriteCtrl.PlaySpeakerAnimation();
            return 1;
        }

        /// <summary>
        /// Moves to a world position; localRotate picks local or world Euler rotation. The duration
        /// is returned for waiting.
        /// </summary>
        public float CameraMove(Vector3 position, Vector3 rotate,float duration =0.85f,bool localRotate=false)
        {
            var t = _sceneCamera.transform;
            t.DOMove(position, duration).SetLink(t.gameObject);
            if (localRotate)
                t.DOLocalRotate(rotate, duration).SetLink(t.gameObject);
            else
                t.DORotate(rotate, duration).SetLink(t.gameObject);
            return duration;
        }

        public void ShakeCamera(float strength = 0.15f)
        {
            // DOKill(true) completes, rather than drops, tweens targeting the Camera, such as an
            // earlier shake, before the new 0.5 s shake starts.
            _sceneCamera.DOKill(true);
            _sceneCamera.DOShakePosition(0.5f, strength, 10).SetLink(_sceneCamera.gameObject);
        }


        /// <summary>
        /// Updates the streak and reports the answer, then runs the hit sequence on the chosen
        /// card. After that it moves the count forward and either finishes the game or resets the
        /// camera, lowers the rocks and spawns the next word.
        /// </summary>
        IEnumerator ChooseTheRightCardCor(int index)
        {
            _proxy.StreakOfCorrectAnswers += 1;
            _proxy.OpenGiftAnswerData(AnswerResultType.答对);
            // Streak 3 sends a like notice with 3, and streak 6 sends one with 6 and resets to 0,
            // so the cycle repeats at 3 and 6.
            if (_proxy.StreakOfCorrectAnswers > 0 && _proxy.StreakOfCorrectAnswers % 3 == 0)
            {
                AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes", _proxy.StreakOfCorrectAnswers);
                if (_proxy.StreakOfCorrectAnswers >= 6)
                {
                    _proxy.StreakOfCorrectAnswers = 0;
                }
            }

            float otherFadeDelayTime = 0;

            // Phrase-type questions show the finished phrase first and hold the other cards for
            // 1.5 s; other types continue at once.
            if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.看图填词 ||
                _proxy.GetCurrentQuestionType() == AnswerQuestionType.听音填词 ||
                _proxy.GetCurrentQuestionType() == AnswerQuestionType.听音组词)
            {
                _spriteCtrl.ShowFinishPharse();
                otherFadeDelayTime = 1.5f;
            }

            yield return Coro.Wait(otherFadeDelayTime);
            _spriteCtrl.HideImagineBox();
            yield return Coro.Wait(_cardCtrl.HideOtherCard(index));

            // Not waited on; the camera turns toward the key rock while the card flies in.
            CameraLookRock(1.8f);
            _spriteCtrl.DiDa.transform.DOLookAt(_spriteCtrl.GiftBox.transform.position,0.2f).SetLink(_spriteCtrl.DiDa);
            yield return Coro.Wait(0.2f);
            _cardCtrl.SetCardRotate(index,Vector3.zero,_spriteCtrl.DiDa.transform);
            yield return Coro.Wait(_cardCtrl.DoFlyToSpirit(index,_spriteCtrl.LaunchPoint.transform.position));
            yield return Coro.Wait(1.35f);
            _spriteCtrl.DiDaAttack();
            yield return Coro.Wait(0.95f);
            _cardCtrl.SetCardRotate(index, new Vector3(90,0f,0f), _spriteCtrl.DiDa.transform, 0.1f);
            _cardCtrl.ChangeRightCardLayer(index);
            Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01135.ogg");
            // Waiting 0.2 s less than the flight lets the hit start just before the card arrives.
            yield return Coro.Wait(_cardCtrl.DoFlyToSpirit(index, _spriteCtrl.HitPoint.transform.position, 0.6f,
                duration: 0.45f) - 0.2f);
            _spriteCtrl.HitGiftBox();
            SendNotification("opengiftcommoncmds_up_progress_bar");
            ShakeCamera();

            //播报音效
            AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy").PlayWordAudio(_keyWord);

            _cardCtrl.HideCard(index);
            yield return Coro.Wait(1.5f);
            // The level rises at every even count, e.g. count 2 gives level 1 and count 4 gives
            // level 2, so each level holds two words.
            _proxy.AddCurrentCount();
            if (_proxy.GetCurrentCount() % 2 == 0)
            {
                _curLevelNum++;
            }
            if (_proxy.CheckFinish())
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_rightCardCor);
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, FinishGame());
            }
            else
            {
                _spriteCtrl.DiDa.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetLink(_spriteCtrl.DiDa);
                // A camera still parented to the rock centre came from CameraCenterMove in
                // CameraLookRock, so it is returned with isNeedRest to restore its parent.
                // Otherwise it moves straight to pose 2.
                if (_sceneCamera.transform.parent != _rockCtrl.CenterTrans)
                {
                    yield return Coro.Wait(CameraMove(_cameraPoints[2].position, _cameraPoints[2].rotation.eulerAngles));
                }
                else
                {
                    yield return Coro.Wait(CameraCenterMove(_rockCtrl.CenterLocalPos,Vector3.zero, isNeedRest: true));
                }
                // Uses the finished round's word count, before SpawnWord changes it.
                _rockCtrl.DownRock(_wordCount);
                yield return Coro.Wait(_spriteCtrl.DoJumpOut(new Vector3(0f, 5f, 3f)) + 0.3f);
                SpawnWord();
            }
        }

        /// <summary>
        /// 精灵朝向中心的单词堆
        /// </summary>
        public void SpiritLookCenterRock()
        {
            //Qua:=>(0,90,0),(0,-90,0),(0,135,0),(0,-135,0),(0,45,0),(0,-45,0)
            int index = _rockCtrl.KeyWorRockItem.Index;
            // Level 0 has two rocks, so any index other than 0 is treated as the right-hand rock.
            if (_curLevelNum == 0)
            {
                if (index == 0)
                {
                    _isLeft = true;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                }
                else
                {
                    _isLeft = false;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                }
                _originOff = new Vector3(30, 200, 0);
            }
            else if (_curLevelNum == 1)
            {
                if (index == 0)
                {
                    _isLeft = true;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, 135, 0));
                    _originOff = new Vector3(70, 120, 0);
                }
                else if (index == 1)
                {
                    _isLeft = true;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, 45, 0));
                    _originOff = new Vector3(20, 330, 0);
                }
                else
                {
                    _isLeft = false;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                    _originOff = new Vector3(70, 150, 0);
                }
            }
            else 
            {
                if (index == 0)
                {
                    _isLeft = true;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, 135, 0));
                    _originOff = new Vector3(90, 120, 0);
                }
                else if (index == 1)
                {
                    _isLeft = false;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, -135, 0));
                    _originOff = new Vector3(90, 120, 0);
                }
                else if (index == 2)
                {
                    _isLeft = true;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, 45, 0));
                    _originOff = new Vector3(20, 330, 0);
                }
                else
                {
                    _isLeft = false;
                    _spriteCtrl.GiftBox.transform.rotation = Quaternion.Euler(new Vector3(0, -45, 0));
                    _originOff = new Vector3(20, 330, 0);
                }
            }
        }

        /// <summary>
        /// Projects the gift box through the scene camera to screen space, then back through the UI
        /// camera. The screen z, a depth from the scene camera, becomes the distance in front of
        /// the UI camera. _originOff is then added.
        /// </summary>
        void SetThinkBoxPosition()
        {
            var screenPos = _sceneCamera.WorldToScreenPoint(_spriteCtrl.GiftBox.transform.position);
            _spriteCtrl.ImagineBox.transform.position = _uiCamera.ScreenToWorldPoint(screenPos)+_originOff;
        }
        /// <summary>
        /// 摄像机设置指向石头
        /// </summary>
        public void CameraLookRock(float duration = 1.85f)
        {
            // Uses the same level and key rock index cases as SpiritLookCenterRock. The
            // CameraCenterMove cases leave the camera parented to the rock centre, which
            // ChooseTheRightCardCor checks later.
            int index = _rockCtrl.KeyWorRockItem.Index;
            if (_curLevelNum == 0)
            {
                if (index == 0)
                {
                    CameraMove(new Vector3(5.5f, 2.7f, 2.65f), new Vector3(15, -90, 0), duration,true);
                }
                else
                {
                    CameraMove(new Vector3(-5.15f, 2.7f, 2.65f), new Vector3(15, 90, 0), duration,true);
                }
            }
            else if (_curLevelNum == 1)
            {
                if (index == 0)
                {
                    CameraMove(new Vector3(3.6f, 2.7f, -1.1f), new Vector3(15, -45, 0), duration, true);
                }
                else if (index == 1)
                {
                    CameraCenterMove(new Vector3(-3.6f, -0.55f, -1.05f), new Vector3(-10, -135, 0), duration);
                }
                else
                {
                    CameraMove(new Vector3(-5.15f, 2.7f, 2.65f), new Vector3(15, 90, 0), duration,true);
                }
            }
            else 
            {
                if (index == 0)
                {
                    CameraMove(new Vector3(3.6f, 2.7f, -1.1f), new Vector3(15, -45, 0), duration, true);
                }
                else if (index == 1)
                {
                    CameraMove(new Vector3(-3.9f, 2.7f, -0.6f), new Vector3(15, 50, 0), duration, true);
                }
                else if (index == 2)
                {
                    CameraCenterMove(new Vector3(-3.6f, -0.55f, -1.05f), new Vector3(-10, -135, 0), duration);
                }
                else
                {
                    CameraCenterMove(new Vector3(3.7f, -0.55f, -1.05f), new Vector3(-10, 135, 0), duration);
                }
            }  
        }
        #endregion
        #region 单词管理
        public void GetWord(int length)
        {
            // Option words come from the proxy, built around the current key word with the
            // requested total length, and are then shuffled in place.
            _allWords = _proxy.GetErrorOptionWords(_levelWords[_proxy.GetCurrentCount()], length, false).ToArray();
            _allWords.OutOfOrder();
        }

        public void SetKeyWord()
        {
            // Uses the same index as GetWord, so the key word is the word those options were built
            // around.
            _keyWord = _levelWords[_proxy.GetCurrentCount()];
            _spriteCtrl.SetKeyWord(_keyWord);
        }

        /// <summary>
        /// 获得该关卡单词组
        /// </summary>
        public void GetLevelWordList()
        {
            _levelWords =_proxy.GetQuestionWords(); 
        }

        /// <summary>
        /// 生成一个单词
        /// </summary>
        public void SpawnWord()
        {
            // Stops spawning once the level exceeds half the target count; with a target of 6,
            // levels 0 to 3 spawn.
            if (_curLevelNum > _proxy.GetTargetCount() / 2)
            {
                return;
            }
            // Levels 0, 1, 2 and 3 give 2, 3, 4 and 4 options; any higher level keeps the previous
            // value.
            switch (_curLevelNum)
            {
                case 0:
                    _wordCount = 2;
                    break;
                case 1:
                    _wordCount = 3;
                    break;
                case 2:
                case 3:
                    _wordCount = 4;
                    break;
            }
            GetWord(_wordCount);
            SetKeyWord();

            // Options are pushed to the rock and card widgets before layout and before the spawn
            // coroutine animates them.
            _rockCtrl.SetWord(_allWords);
            _cardCtrl.SetWord(_allWords);
            _rockCtrl.SetWordCard(_wordCount, _keyWord);
            _rockCtrl.SetRockPosition(_wordCount);
            _cardCtrl.SetWordCard(_wordCount);
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoSpawnCor(_wordCount));
        }

        /// <summary>
        /// The first call plays the intro: one rock rises, the gift box is turned and shown, a
        /// voice line plays, and two cards are dealt. Later calls fly and flip all cards, raise the
        /// rocks and jump to the key rock. Both branches show the think box, enable clicking, start
        /// the guide, then bind the TV buttons.
        /// </summary>
        IEnumerator DoSpawnCor(int length)
        {
            if (_isFirst)
            {
                SendNotification("opengiftcommoncmds_show_progress_bar");

                Transform giftTf = _spriteCtrl.GiftBox.transform;
                _isFirst = false;
                yield return Coro.Wait(_rockCtrl.UpOneRock());
                SpiritLookCenterRock();
                giftTf.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                yield return Coro.Wait(_spriteCtrl.DoJumpToRock(_rockCtrl.KeyWorRockItem.GetJumpPoint()));

                if (_isLeft)
                {
                    yield return Coro.Wait(CameraMove(_cameraPoints[0].position, _cameraPoints[0].rotation.eulerAngles));
                }
                else
                {
                    yield return Coro.Wait(CameraMove(_cameraPoints[1].position, _cameraPoints[1].rotation.eulerAngles));
                }
                _spriteCtrl.GiftBoxActing();
                //给予礼物动起来的时间
                yield return Coro.Wait(Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01023.ogg").Length-1.3f);
                _spriteCtrl.GiftBoxIdle();
                yield return Coro.Wait(CameraMove(_cameraPoints[2].position, _cameraPoints[2].rotation.eulerAngles));

                #region 对话音效
                _spriteCtrl.DiDaTalk();
                yield return Coro.Wait(Audio.Voice.Play("opengiftremembercard.seg/audio/voice/vgg06001.ogg").Length);
                _spriteCtrl.DiDaIdle();
                #endregion

                #region 地达面朝推出的礼物
                Vector3 vectorToRot = Vector3.zero;
                if (_isLeft)
                {
                    vectorToRot.y = 90;
                }
                else
                {
                    vectorToRot.y = -90;
                }
                giftTf.DORotate(vectorToRot, 0.5f).SetEase(Ease.Linear).SetLink(giftTf.gameObject);
                #endregion

                yield return Coro.Wait(0.5f);
                _spriteCtrl.ShowImagineBox(_keyWord, _isLeft);
                SetThinkBoxPosition();
                yield return Coro.Wait(0.3f);

                yield return Coro.Wait(PlaySpeakerAnimation());
                _cardCtrl.ShowCard(0);
                // Each card waits 0.5 * length / 2 seconds; the intro round has 2 words, giving
                // 0.5 s per card.
                yield return Coro.Wait(0.5f * length / 2);
                _cardCtrl.ShowCard(1);
                yield return Coro.Wait(0.5f * length / 2);
                _isCanClick = true;
                ShowGuide();
            }
            else
            {
                _cardCtrl.SetCardPos(length,true);
                // Cards are flipped to 180 instantly, then back to 360 over 0.45 s once the fly
                // finishes.
                _cardCtrl.DoFlipSideAll(180,0);
                yield return Coro.Wait(_cardCtrl.DoCardFly(0.44f,0.45f));
                _cardCtrl.DoFlipSideAll(360, 0.45f);
                _spriteCtrl.DiDaIdle();
                yield return Coro.Wait(_rockCtrl.UpRock(length));
                SpiritLookCenterRock();
                yield return Coro.Wait(_spriteCtrl.DoJumpToRock(_rockCtrl.KeyWorRockItem.GetJumpPoint()) + 0.3f);

                _spriteCtrl.ShowImagineBox(_keyWord, _isLeft);
                SetThinkBoxPosition();
                yield return Coro.Wait(0.3f);

                yield return Coro.Wait(PlaySpeakerAnimation());
                _isCanClick = true;
                ShowGuide();
            }
            _cardCtrl.BindTVButton(length);
        }

        /// <summary>
        /// Moves DiDa and the gift body to layer 12 and starts the gift box display, with a delay
        /// chosen by the last key rock index. It then turns DiDa to the camera, raises the gift
        /// body to layer 13, plays the box-opening voice and sets the happy state.
        /// </summary>
        IEnumerator FinishGame()
        {
            Transform didaTf = _spriteCtrl.DiDa.transform;
            GameObject giftBody = _spriteCtrl.GiftBoxBody;

            ChineseCharacterUtility.ChangeLayer(didaTf, 12);
            giftBody.SetLayer(12);

            // Indexes 1 and 3 use 0.2, index 2 uses 0.4, and any other index uses 0.5.
            switch (_rockCtrl.KeyWorRockItem.Index)
            {
                case 1:
                case 3:
                    _boxCommonBase.PrepareAndShowGiftBox(0.2f);
                    break;
                case 2:
                    _boxCommonBase.PrepareAndShowGiftBox(0.4f);
                    break;
                default:
                    _boxCommonBase.PrepareAndShowGiftBox(0.5f);
                    break;
            }
            // Puts the shadow under DiDa's parent, so the look-at turn on DiDa does not rotate it
            // as a child.
            _spriteCtrl.DiDaShadowObj.transform.SetParent(didaTf.parent);

            Vector3 vectorToLook = _sceneCamera.transform.position;
            didaTf.DOLookAt(vectorToLook,0.3f).SetLink(didaTf.gameObject);

            //礼物子物体设置到最高层
            yield return Coro.Wait(0.3f);
            _spriteCtrl.DiDaTalk("Talk2");
            giftBody.SetLayer(13);
            //打开盒子播报音频
            yield return Coro.Wait(Audio.Voice.Play("opengiftremembercard.seg/audio/voice/vgg04004.ogg").Length);
            _spriteCtrl.DiDaHappy(true);
        }


        /// <summary>
        /// Puts DiDa and its shadow on layer 13 before the base finishing logic runs.
        /// </summary>
        protected override void FinishGameMethod()
        {
            ChineseCharacterUtility.ChangeLayer(_spriteCtrl.DiDa.transform, 13);
            ChineseCharacterUtility.ChangeLayer(_spriteCtrl.DiDaShadowObj.transform, 13);
            base.FinishGameMethod();
        }
        #endregion
        #region 引导

        void ShowGuide()
        {
            _tipControlWidget.InvokeTip(6,12);
        }

        void StopGuide()
        {
            _tipControlWidget.CancelTip();
        }
        #endregion

        /// <summary>
        /// Started by ShowGiftOver when the gift box display ends; it clears the happy state and
        /// waits 0.8 s before finishing.
        /// </summary>
        IEnumerator ShowGiftOverCor()
        {
            _spriteCtrl.DiDaHappy(false);
            yield return Coro.Wait(0.8f);
            FinishGameMethod();
        }

        void ShowGiftOver()
        {
            _showGiftCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowGiftOverCor());
        }

        /// <summary>
        /// Removes the closing coroutine after base cleanup so it cannot run on a removed mediator.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_showGiftCor);
        }

        protected override void HideCharacter()
        {
            _spriteCtrl.HideDiDa();
        }

    }
}
