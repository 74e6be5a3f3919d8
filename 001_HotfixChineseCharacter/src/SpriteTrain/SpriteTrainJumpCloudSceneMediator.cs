/*
 * Runs a word quiz in which each question is a row of four 3D clouds, and picking a cloud makes
 * the sprite jump onto it while the camera moves forward one row. Initialization pushes the scene
 * back for each question beyond three, wraps the existing cloud children in widgets, and
 * CheckCloud creates further rows from a prefab that LoadCloud fetches asynchronously. For each
 * question, UpdateExam waits for the voice lines, writes four words into the current row and then
 * enables clicks. OnItemClick passes the pick to HasRespond, and the overridden SelectedRightStep
 * and SelectedMistake coroutines play out the result. Clouds are always addressed as row * 4 +
 * column, with the row taken from FinishExamCount, and on TV builds the current row is registered
 * for remote-control navigation.
 */
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Main;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static XPI.Res;
using System;
using XPI;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainJumpCloudSceneMediator : SpriteTrainWordGroupBaseSceneMediator
    {
        /// <summary>
        /// 跳跃云朵界面的名称
        /// </summary>
        public new const string NAME = "SpriteTrainJumpCloudSceneMediator";
        /// <summary>
        /// Cast with as, so a view component of another type leaves this null.
        /// </summary>
        private readonly SpriteTrainJumpCloudSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Parallel to _cloudItemList: entry i in both lists is the same cloud, in row i / 4 and
        /// column i % 4.
        /// </summary>
        private List<Transform> _cloudsList;
        private List<TJumpCloudItemWidget> _cloudItemList;
        /// <summary>
        /// Easing curve for the hop to the next cloud, assigned once in OnInitData.
        /// </summary>
        private AnimationCurve _curve;
        /// <summary>
        /// Time of the last accepted click in realtimeSinceStartup, used for the 0.8 s debounce in
        /// OnItemClick.
        /// </summary>
        private float _timer;
        private bool _canClick = false;
        /// <summary>
        /// Assigned by LoadCloud and instantiated by InitCloudObj, so new rows can only be built
        /// after loading finishes.
        /// </summary>
        private GameObject _cloudPrefab;
        /// <summary>
        /// The four clouds of the current row that BindTVCloud registered, later used by
        /// SetDefaultButton and UnBindItemButton.
        /// </summary>
        private GameObject[] _buttons;

        /// <summary>
        /// Local position, under CloudParent, of row 0 column 0; other clouds are offset from it by
        /// rows and columns.
        /// </summary>
        private readonly Vector3 _firstCloudPos = new Vector3(-2.164f, 0.080f, -6f);
        /// <summary>
        /// Depth step between rows; the camera advances by _spaceingDis, which is slightly smaller.
        /// </summary>
        private readonly Vector3 _lineSpaceing = new Vector3(0, 0, 4);
        private readonly Vector3 _spaceBetween = new Vector3(1.33f, 0, 0f);
        private readonly Vector3 _spaceingDis = new Vector3(0, 0, 3.9f);

        public SpriteTrainJumpCloudSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainJumpCloudSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.JumpCloud;
            _isPlayAddEffectInProcess = false;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_JumpCloud.transform, typeof(UI_Frm_JumpCloudView),
                UIs.FrmJumpCloud);
        }

        /// <summary>
        /// Resets the load flag so LoadCloud must finish again, then prepares the jump curve and
        /// the scene depth.
        /// </summary>
        public override void OnInitData()
        {
            base.OnInitData();
            _isLoadOtherDone = false;
            if (_curve == null)
            {
                if(AppCore.ComplexData != null)
                {
                    _curve = AppCore.ComplexData.GetCurve("moveOutSine");
                }
                else
                {
                    // Fallback curve that returns 0 at every time in the range 0 to 1.
                    _curve = AnimationCurve.Constant(0,1,0);
                }
            }
            // Shifts the clouds, sprite and camera back by one row per question beyond three, so
            // the last row lands at the same world depth. Example: 5 questions put row 4 at local
            // z -6 + 16 = 10, and the parent moves by -8, giving 2, which is the depth of row 2
            // with three questions.
            if (QuestionCount > 3)
            {
                _view.OriCloud_Transform.position += -_lineSpaceing * (QuestionCount - 3);
                _view.SpriteParent_Transform.position += -_lineSpaceing * (QuestionCount - 3);
                _view.CloudParent_Transform.position += -_lineSpaceing * (QuestionCount - 3);
                Vector3 mainCamPos = _view.MainCamera_Camera.transform.position - _spaceingDis * (QuestionCount - 3);
                _view.MainCamera_Camera.transform.position = mainCamPos;
            }
        }

        /// <summary>
        /// Clouds already placed under CloudParent become the first list entries, and each widget
        /// reports clicks to OnItemClick.
        /// </summary>
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            _cloudsList = new List<Transform>();
            _cloudItemList = new List<TJumpCloudItemWidget>();
            for (int i = 0; i < _view.CloudParent_Transform.childCount; i++)
            {
                _cloudsList.Add(_view.CloudParent_Transform.GetChild(i));
                _cloudItemList.Add(AddWidget<TJumpCloudItemWidget>(_view.CloudParent_Transform.GetChild(i)));
            }
            for (int i = 0; i < _cloudItemList.Count; i++)
            {
                _cloudItemList[i].Init(OnItemClick);
            }
        }

        /// <summary>
        /// CheckCloud relies on the lists filled in OnInitWidget, and on _cloudPrefab when it has
        /// to create clouds.
        /// </summary>
        public override void Init()
        {
            base.Init();
            CheckCloud();
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01028.ogg", BgmAudioType.Training);
        }

        /// <summary>
        /// Runs in a fixed order: base step, wait for the opening voice, play the word, fill the
        /// current row, and only then allow clicks.
        /// </summary>
        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }
            // Cleared by the ForcePlayWord callback; the loop below polls it once per frame.
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, false, () =>
            {
                isForcePlayWord = false;
            });
            while (isForcePlayWord)
            {
                yield return null;
            }
            yield return UpdateCloudWordObejct();
            _canClick = true;
        }

        private void CheckCloud()
        {
            // Stops once every question has its four clouds.
            if(_cloudsList.Count >= QuestionCount * 4)
            {
                return;
            }
            // Stops when more than three clouds exist past the finished rows, meaning the next row
            // is already built. Example: 8 clouds with FinishExamCount 1 leaves 8 - 4 = 4, so
            // nothing is added.
            if (_cloudsList.Count - Mathf.Min(_spriteTrainCommonProxy.FinishExamCount * 4,QuestionCount * 4) > 3)
            {
                return;
            }
            // Builds the missing clouds up to and including the row after the finished ones,
            // starting at the current list length. Example: 8 clouds, FinishExamCount 2,
            // QuestionCount 5 gives i from 8 to 11, so InitCloudObj receives indices 8 to 11 and
            // 4 new clouds are appended.
            for (int i = _cloudsList.Count; i < Mathf.Min(_spriteTrainCommonProxy.FinishExamCount * 4, QuestionCount * 4) + 4; i++)
            {
                InitCloudObj(i);
            }
        }

        /// <summary>
        /// Creates one cloud at a flat index. Example: index 9 is row 2, column 1, named "21", at
        /// local position (-2.164 + 1.33, 0.08, -6 + 8) = (-0.834, 0.08, 2).
        /// </summary>
        private void InitCloudObj(int index)
        {
            int lineIndex = index / 4;
            int rightIndex = index % 4;
            GameObject cloud = GameObject.Instantiate(_cloudPrefab);
            cloud.name = lineIndex.ToString() + rightIndex.ToString();
            cloud.transform.SetParent(_view.CloudParent_Transform);
            cloud.transform.localPosition = _firstCloudPos + lineIndex * _lineSpaceing + rightIndex * _spaceBetween;
            cloud.transform.localScale = Vector3.one;
            cloud.SetActive(true);
            _cloudsList.Add(cloud.transform);
            _cloudItemList.Add(AddWidget<TJumpCloudItemWidget>(cloud.transform));
            // Indexing by index only works if the clouds are created in order, so that index
            // equals the list length before the Add.
            _cloudItemList[index].Init(OnItemClick);
        }
        /// <summary>
        /// Writes the first four entries of CurrentTestList into row FinishExamCount, one per
        /// frame, with column i as each word's position. TV binding and the cursor follow only
        /// after all four are set.
        /// </summary>
        private IEnumerator UpdateCloudWordObejct()
        {
            yield return null;
            for (int i = 0; i < 4; i++)
            {
                _cloudItemList[_spriteTrainCommonProxy.FinishExamCount * 4 + i]
                 .UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD, i);
                yield return null;
            }
            BindTVCloud();
            ShowCursor();
        }
        /// <summary>
        /// Clicks are blocked while the mistake plays out.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            _canClick = false;
            int index = _spriteTrainCommonProxy.FinishExamCount;
            // Steps back one row when the wrong count has reached _errorValue or when
            // IsWrong3Times is false.
            if (_currentWrongCount >= _errorValue || !_spriteTrainCommonProxy.IsWrong3Times)
            {
                index -= 1;
            }
            SetCloudCanClick(index, false);
            Audio.Sound.PlayAsync(R.Main._com.audio.sound.sfxcgty01010_ogg, Token);
            // Shakes the picked cloud sideways by 0.3 for 0.5 s; SetLink kills the tween if that
            // cloud is destroyed.
            _cloudsList[index * 4 + _currentAnswerID].DOShakePosition(0.5f, new Vector3(0.3f, 0, 0), 20, 90)
               .SetLink(_cloudsList[index * 4 + _currentAnswerID].gameObject);
            // In this branch only the correct cloud is made clickable again, when the error
            // feedback callback runs.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                yield return PlayErrorAudioFeedback(_cloudItemList[index * 4 + _spriteTrainCommonProxy.RightAnswerID].wordTran.position, () =>
                {
                    _canClick = true;
                    _cloudItemList[index * 4 + _spriteTrainCommonProxy.RightAnswerID].SetCloudCanClick(true);
                    ShowCursor();
                }, false);
                HideWords(index);
                // In the guide stage a mistake is resolved as a right step with isRight false, so
                // the sprite still advances.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return base.SelectedMistake();
                    yield return PlaySpriteDespair();
                }
            }
            else
            {
                yield return SelectedMistakeInRoomState(index);
            }
        }
        /// <summary>
        /// Reads the answered row as FinishExamCount - 1, the row the words were written into.
        /// </summary>
        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            _canClick = false;
            int rightIndex = _spriteTrainCommonProxy.RightAnswerID;
            Audio.Sound.PlayAsync(R.Main._com.audio.sound.sfxcgty01002_ogg, Token);
            int lineIndex = _spriteTrainCommonProxy.FinishExamCount - 1;
            SetCloudCanClick(lineIndex, false);
            HideWords(lineIndex);
            Transform cloudTran = _cloudsList[lineIndex * 4 + rightIndex];
            // Pulses the chosen cloud up to 1.2 and back over 0.1 s each; the 0.2 s wait covers
            // both halves.
            cloudTran.DOScale(1.2f, 0.1f).SetLink(cloudTran.gameObject).OnComplete(() =>
            {
                cloudTran.DOScale(1, 0.1f).SetLink(cloudTran.gameObject);
            });
            yield return Coro.Wait(0.2f);
            TJumpCloudItemWidget cloudItem = _cloudItemList[lineIndex * 4 + rightIndex];

            // Maps the word from main-camera space through screen space into UI-camera world
            // space, with z set to 0, as the start point of the flying word.
            Vector3 pos = _view.MainCamera_Camera.WorldToScreenPoint(cloudItem.wordTran.position);
            pos = AppCore.UI.uiCamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            SendNotification(SpriteTrainCommonCmds.FLY_WORD_GROUP_PANEL, cloudItem.GetCurrentWord(), pos);

            // Only the chosen cloud stays visible in its row.
            for (int i = 0; i < 4; i++)
            {
                if (i != rightIndex)
                {
                    _cloudsList[lineIndex * 4 + i].gameObject.SetActive(false);
                }
            }
            // Complete runs as a separate coroutine, so the jump overlaps the word audio and the
            // add effect started 0.5 s later.
            StartCor("Complete", Complete(lineIndex, rightIndex));
            yield return Coro.Wait(0.5f);
            StartCor("PlayAddEffect", PlayAddEffect());
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence);

            string path = _audioWidget.PlayAnswerSuccessAudio();

            yield return base.SelectedRightStep(isRight);
            // Builds the next row ahead of time once the base step has run.
            CheckCloud();
            yield return Coro.Wait(1f);

            // Waits, checking every 0.1 s, until the success voice is no longer reported by
            // Audio.Voice.
            while (Audio.Voice.GetInfo(path) != null)
            {
                yield return Coro.Wait(0.1f);
            }
        }

        /// <summary>
        /// Shows the wrong mark on the picked cloud for 0.5 s, keeps only the correct cloud and
        /// marks it, then plays the voice and the word. After that, the sprite jumps as if the
        /// answer had been right.
        /// </summary>
        private IEnumerator SelectedMistakeInRoomState(int index)
        {
            int rightIndex = _spriteTrainCommonProxy.RightAnswerID;
            _isAllowPlayTip = false;
            _audioWidget.StopTipAudio();

            _cloudItemList[index * 4 + _currentAnswerID].wrongObj.SetActive(true);
            yield return Coro.Wait(0.5f);
            _cloudItemList[index * 4 + _currentAnswerID].wrongObj.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                if (i != rightIndex)
                {
                    _cloudsList[index * 4 + i].gameObject.SetActive(false);
                }
            }
            _cloudItemList[index * 4 + rightIndex].rightObj.SetActive(true);
            StartCor("PlaySpriteDespair",PlaySpriteDespair());
            yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence);
            yield return Coro.Wait(1f);
            _cloudItemList[index * 4 + rightIndex].rightObj.SetActive(false);

            // The jump uses FinishExamCount - 1, which can differ from the index row passed in.
            int fillIndex = _spriteTrainCommonProxy.FinishExamCount - 1;
            HideWords(fillIndex);
            SendNotification(SpriteTrainCommonCmds.CLOSE_PANEL);
            yield return Complete(fillIndex, rightIndex);
            yield return base.SelectedMistake();
            // Advances the progress display, with false for a failed answer.
            SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
            yield return Coro.Wait(0.5f);
            _isAllowPlayTip = true;
        }

        /// <summary>
        /// Turns the sprite toward the target cloud, plays the jump start, moves the sprite along
        /// DoCurve with eased progress, then lands and turns back to face forward.
        /// </summary>
        private IEnumerator SpiritJumpToNext(TJumpCloudItemWidget cloudItem, float tweenTime, bool isLastLine)
        {
            yield return null;
            Vector3 startP = _view.SpriteParent_Transform.position;
            Vector3 endP = cloudItem.spritePos.position;
            float euler = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(
                _view.SpriteParent_Transform.position, cloudItem.spritePos.position);
            // Turning takes 4 s per full turn: a 90° turn takes 1 s.
            float rotateTime = Mathf.Abs(euler) / 360f * 4;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, euler, 0), rotateTime).SetEase(Ease.Linear)
                .SetLink(_view.SpriteParent_Transform.gameObject);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(rotateTime);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Jump);
            Audio.Sound.PlayAsync("spritetrainjumpcloud.seg/audio/sound/sfxcgszb01036.ogg", Token);
            float length = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_1预备);
            // Lift-off starts at 80% of the preparation animation's length.
            yield return Coro.Wait(length * 0.8f);
            HideSpriteShadow();
            _view.SpriteParent_Transform.DORotate(cloudItem.spritePos.eulerAngles, 0.5f)
                .SetLink(_view.SpriteParent_Transform.gameObject);
            // Progress is advanced each frame, with time divided by tweenTime and passed through
            // _curve.
            for (float time = 0; time < tweenTime; time += Time.deltaTime)
            {
                float a = _curve.Evaluate(time / tweenTime);
                _view.SpriteParent_Transform.position = _spriteTrainCommonProxy.DoCurve(
                    startP, endP, new Vector3(0, 0.5f, 0), 0.5f, a);
                yield return null;
            }
            // Sets the exact end point, because the loop stops before time reaches tweenTime.
            _view.SpriteParent_Transform.position = endP;
            ShowSpriteShadow();
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);
            Audio.Sound.PlayAsync("spritetrainjumpcloud.seg/audio/sound/sfxcgszb01037.ogg", Token);
            cloudItem.cloudAnima.SetTrigger("Duang");
            if (isLastLine)
            {
                // On the last row the turn back is cut to 3%: for example, 1 s becomes 0.03 s.
                rotateTime *= 0.03f;
            }
            _view.SpriteParent_Transform.DORotate(new Vector3(0, 0, 0), rotateTime)
                        .SetLink(_view.SpriteParent_Transform.gameObject);
            length = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_3降落);

            // Waits for whichever is longer: the landing animation or the turn back.
            yield return Coro.Wait(length > rotateTime ? length : rotateTime);
        }

        /// <summary>
        /// Jump time is the distance divided by 10, then halved: a 4-unit jump takes 0.2 s.
        /// </summary>
        private IEnumerator Complete(int lineIndex, int answerId)
        {
            TJumpCloudItemWidget cloudItem = _cloudItemList[lineIndex * 4 + answerId];
            float tweenTime = Vector3.Magnitude(cloudItem.spritePos.position - _view.SpriteParent_Transform.position) / 10;
            tweenTime *= 0.5f;
            // The last row (at least row index 2) is treated as the final one: instead of stepping
            // the camera forward, the sprite jumps on to the mountain and the camera moves to the end view.
            if (lineIndex != Mathf.Max(QuestionCount - 1, 2))
            {
                yield return SpiritJumpToNext(cloudItem, tweenTime, false);
                // Moves the camera forward one row over 0.8 s, and the coroutine waits out the
                // move.
                Vector3 mainCamPos = _view.MainCamera_Camera.transform.position + _spaceingDis;
                _view.MainCamera_Camera.transform.DOMove(mainCamPos, 0.8f)
                    .SetLink(_view.MainCamera_Camera.transform.gameObject);
                yield return Coro.Wait(0.8f);
            }
            else
            {
                yield return SpiritJumpToNext(cloudItem, tweenTime, true);
                // The jump to the mountain uses distance divided by 8, then halved: 8 units take
                // 0.5 s.
                float mountainTime = Vector3.Magnitude(_view.Mountain_Transform.position - _view.SpriteParent_Transform.position) / 8;
                mountainTime *= 0.5f;
                yield return SpiritJumpToMountain(mountainTime);
                // All clouds are hidden before the camera turns to the end view.
                for (int i = 0; i < _cloudsList.Count; i++)
                {
                    if (_cloudsList[i].gameObject.activeSelf)
                    {
                        _cloudsList[i].gameObject.SetActive(false);
                    }
                }
                _view.MainCamera_Camera.transform.DOMove(_view.EndCamera_Transform.position, 1)
                    .SetLink(_view.MainCamera_Camera.transform.gameObject);
                _view.MainCamera_Camera.transform.DORotate(_view.EndCamera_Transform.eulerAngles, 1)
                    .SetLink(_view.MainCamera_Camera.transform.gameObject);
                // The screen adapter component is removed before the zoom, which shrinks the
                // orthographic size to 0.625 of its current value, for example 8 to 5.
                CameraScreenAdapter cameraScreenAdapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
                if (cameraScreenAdapter != null)
                {
                    UnityEngine.Object.Destroy(cameraScreenAdapter);
                }
                _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize * 0.625f, 1)
                    .SetLink(_view.MainCamera_Camera.gameObject);
                yield return Coro.Wait(1);
            }

        }

        /// <summary>
        /// Turns the sprite toward the mountain, jumps along DoCurve with linear progress, lands,
        /// then turns around to face 180° on the side of the first turn.
        /// </summary>
        private IEnumerator SpiritJumpToMountain(float tweenTime)
        {
            yield return null;
            Vector3 startP = _view.SpriteParent_Transform.position;
            Vector3 endP = _view.Mountain_Transform.position;
            Vector3 dis = endP - startP;
            float xdisDivdeZ = dis.x / dis.z;
            // Yaw in degrees from atan(dx / dz): equal dx and dz give 45°, which at 4 s per turn
            // cut to 3% is 0.015 s.
            float euler = Mathf.Atan(xdisDivdeZ) / 3.1415926f * 180f;
            float rotateTime = Mathf.Abs(euler) / 360f * 4f;
            rotateTime *= 0.03f;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, euler, 0), rotateTime).SetEase(Ease.Linear)
            .SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(rotateTime);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Jump);
            Audio.Sound.PlayAsync("spritetrainjumpcloud.seg/audio/sound/sfxcgszb01036.ogg", Token);
            HideSpriteShadow();

            for (float time = 0; time < tweenTime; time += Time.deltaTime)
            {
                _view.SpriteParent_Transform.position = _spriteTrainCommonProxy.DoCurve(
                                    startP, endP, new Vector3(0, 0.6f, 0), 0.5f, time / tweenTime);
                yield return null;
            }
            // Resets the shadow's angle and offset for the mountain before showing it again.
            _shadowOriAngle = Vector3.zero;
            _view.Shadow_Transform.localPosition = new Vector3(0, -0.03f, 0);
            ShowSpriteShadow();
            _view.SpriteParent_Transform.position = endP;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01038.ogg", Token);
            yield return Coro.Wait(_spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_3降落));
            // Turns through the rest of the way to 180° at 1 s per full turn, then cut to 3%: from
            // 45°, this is 135 / 360 × 0.03 ≈ 0.011 s.
            float gambleTime = (180 - Mathf.Abs(euler)) / 360f * 1f;
            gambleTime *= 0.03f;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, 180f * (euler / Mathf.Abs(euler)), 0), gambleTime)
                    .SetLink(_view.SpriteParent_Transform.gameObject).SetEase(Ease.Linear);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(gambleTime);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
        }
        /// <summary>
        /// The happy sprite animation plays only after the base finish sequence completes.
        /// </summary>
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }
        /// <summary>
        /// Clicks within 0.8 s of the last accepted one are ignored. The timer is updated before
        /// the _canClick check, so a click rejected because clicks are off still restarts the
        /// window.
        /// </summary>
        private void OnItemClick(int answerID)
        {
            if (Time.realtimeSinceStartup - _timer < 0.8f)
            {
                return;
            }
            _timer = Time.realtimeSinceStartup;
            if (!_canClick)
            {
                return;
            }
            // In the guide stage, the correct cloud of row FinishExamCount - 1 (held at 0 or more)
            // is disabled before the answer is handled.
            if (CurLink == TrainingLinkType.GuideComplete)
            {
                int index = _spriteTrainCommonProxy.FinishExamCount - 1;
                if (index < 0)
                {
                    index = 0;
                }
                _cloudItemList[index * 4 + _spriteTrainCommonProxy.RightAnswerID].SetCloudCanClick(false);
                HideCursor();
            }
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
            HasRespond(answerID);
        }
        /// <summary>
        /// 设置指定云中文字点击属性
        /// </summary>
        private void SetCloudCanClick(int index, bool or)
        {
            // Acts only when the row is fully built: row 2 needs at least 12 clouds. The cursor is
            // switched either way.
            if (_cloudItemList.Count >= (index + 1) * 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    _cloudItemList[index * 4 + i].SetCloudCanClick(or);
                }
            }
            else
            {
                Log.Error("Error : 云朵不足 !");
            }
            if (or)
            {
                ShowCursor();
            }
            else
            {
                HideCursor();
            }
        }

        private void HideWords(int index)
        {
            // Same rule as SetCloudCanClick: row index needs (index + 1) * 4 clouds.
            if (_cloudItemList.Count >= (index + 1) * 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    _cloudItemList[index * 4 + i].HideWord();
                }
            }
            else
            {
                Log.Error("Error : 云朵不足 !");
            }
        }

        /// <summary>
        /// Adds loading of the cloud prefab to the base loading; OnInitData reset _isLoadOtherDone,
        /// and LoadCloud sets it.
        /// </summary>
        protected override void LoadOther()
        {
            base.LoadOther();
            LoadCloud();
        }

        /// <summary>
        /// async void: callers cannot await this, and track completion only through
        /// _isLoadOtherDone. If the mediator is destroyed during the load, nothing is set. A null
        /// result still marks loading as done, leaving _cloudPrefab unset.
        /// </summary>
        private async void LoadCloud()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("spritetrainjumpcloud.seg/prefab/cloud.prefab", Token);
            if (!Destroyed)
            {
                if (res?.Result != null)
                {
                    _cloudPrefab = res.Result;
                }
                _isLoadOtherDone = true;
            }
        }

        /// <summary>
        /// Remote-control binding is done only on TV builds, and registers the manifest under
        /// tvName.
        /// </summary>
        protected override void BindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }
            base.BindTVButton();
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, _spriteTrainCommonProxy.tvName);
        }

        /// <summary>
        /// Unregisters the previous row's four clouds and item config (when there is a previous
        /// row), then registers the current row. Each cloud is registered with a screen offset of
        /// 30 and linear, wrapping navigation.
        /// </summary>
        private void BindTVCloud()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }
            if (_spriteTrainCommonProxy.FinishExamCount > 0)
            {
                GameObject[] objs = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    objs[i] = _cloudsList[(_spriteTrainCommonProxy.FinishExamCount - 1) * 4 + i].gameObject;
                }
                SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _spriteTrainCommonProxy.tvName, objs.ToArray());
                SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, _spriteTrainCommonProxy.tvName);
            }
            // Reuses the config component on CloudParent, and adds one only the first time.
            RemoteControlItemConfig config = _view.CloudParent_Transform.gameObject.GetComponent<RemoteControlItemConfig>();
            if (config == null)
            {
                config = _view.CloudParent_Transform.gameObject.AddComponent<RemoteControlItemConfig>();
            }

            _buttons = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                _buttons[i] = _cloudsList[_spriteTrainCommonProxy.FinishExamCount * 4 + i].gameObject;
                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                info.item = _buttons[i];
                info.screenOffset = new Vector2(0, 30);
                config.configs.Add(info);
            }
            SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, _spriteTrainCommonProxy.tvName, _buttons.ToArray());
            SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, _spriteTrainCommonProxy.tvName, config);
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,
                _spriteTrainCommonProxy.tvName, 0, RemoteControlNavigation.Mode.Linear);
            SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND,
                _spriteTrainCommonProxy.tvName, 0, true);
        }

        /// <summary>
        /// Picks one of the four current-row clouds at random as the default focus; this needs
        /// _buttons from BindTVCloud.
        /// </summary>
        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName, _buttons[UnityEngine.Random.Range(0, _buttons.Length)]);
        }

        /// <summary>
        /// _buttons is null until BindTVCloud has run on a TV build.
        /// </summary>
        protected override void UnBindItemButton()
        {
            base.UnBindItemButton();
            if (_buttons != null)
            {
                SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _spriteTrainCommonProxy.tvName, _buttons.ToArray());
            }
        }

        /// <summary>
        /// Removes every cloud in the list, not only the current row, then the item config and the
        /// manifest.
        /// </summary>
        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }
            base.UnBindTVButton();
            List<GameObject> buttons = new List<GameObject>();
            for (int i = 0; i < _cloudsList.Count; i++)
            {
                buttons.Add(_cloudsList[i].gameObject);
            }
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _spriteTrainCommonProxy.tvName, buttons.ToArray());
            SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, _spriteTrainCommonProxy.tvName);
            SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, _spriteTrainCommonProxy.tvName);
        }
    }
}
