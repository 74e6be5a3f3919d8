/*
 * Runs a river-crossing word training scene in which each question has a row of up to four leaves,
 * and the sprite jumps across rows until it reaches a bridge. OnInitData shifts the scene back for
 * longer tests, and OnInitWidget groups the scene's existing leaves into rows. CheckLeafObject
 * keeps the next three rows built. UpdateExam plays the target word, writes the choices onto the
 * current row and then enables clicks. A click goes through OnItemClick to HasRespond. The right
 * and mistake steps then jump the sprite with Complete, destroy the unchosen leaves and build
 * further rows. All steps share _lineLeafList, indexed by the proxy's FinishExamCount, and the
 * _canClick gate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using PureMVC.Interfaces;
using DG.Tweening;
using static XPI.Res;
using App.Main;
using UnityEngine.Events;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainRiverCrossingSceneMediator : SpriteTrainWordGroupBaseSceneMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this mediator's name.
        /// </summary>
        public new const string NAME = "SpriteTrainRiverCrossingSceneMediator";
        readonly SpriteTrainRiverCrossingSceneView _view;
        readonly SScene _sscene;
        GameObject _leafPrefab;
        
        /// <summary>
        /// One row step along z, the same as _lineSpacing. It moves the scene back for extra
        /// questions in OnInitData and moves the camera forward one row in Complete.
        /// </summary>
        readonly Vector3 _spaceingDis = new Vector3(0f, 0f, 2.09f);
        /// <summary>
        /// Local position of leaf 0 in row 0 under LeafParent. Row r, column c sits at this plus r
        /// * _lineSpacing plus c * _spaceBetween, so row 2, column 1 is (0.143, -0.054, -7.70).
        /// </summary>
        readonly Vector3 _firstLeafPosition = new Vector3(-0.707f, -0.054f, -11.88f);
        readonly Vector3 _lineSpacing = new Vector3(0, 0, 2.09f);
        readonly Vector3 _spaceBetween = new Vector3(0.85f, 0, 0);
        /// <summary>
        /// How many rows CheckLeafObject keeps built from the current row onward.
        /// </summary>
        readonly int _leafLineNumber = 3;
        /// <summary>
        /// One list per question row, each filled with at most four leaves. The current row is
        /// FinishExamCount, and the right and mistake steps treat FinishExamCount - 1 as the row
        /// just answered.
        /// </summary>
        List<List<TRiverCrossingLeafWidget>> _lineLeafList;
        /// <summary>
        /// Easing used by SpiritJumpToNext. The fallback AnimationCurve.Constant(0, 1, 0) always
        /// evaluates to 0, so with it the sprite stays at its start until the loop ends, then snaps
        /// to the leaf, and JumpOver never fires.
        /// </summary>
        AnimationCurve _curve;
        /// <summary>
        /// Gates OnItemClick. It is set true after a row's words are shown and false as soon as an
        /// answer is handled.
        /// </summary>
        bool _canClick;
        /// <summary>
        /// Realtime of the last click that passed the 0.8 s debounce.
        /// </summary>
        float _timer;
        /// <summary>
        /// True while WordFly runs; SelectedRightStep waits on it before handing over to the base.
        /// </summary>
        bool _isFlying;
        
        TrainingProxy _trainingProxy;
        /// <summary>
        /// Leaf objects of the current row as registered with the TV remote. SetDefaultButton picks
        /// from this array, and UnBindItemButton removes it.
        /// </summary>
        GameObject[] _buttons;
        
        public SpriteTrainRiverCrossingSceneMediator(object viewComponent, SScene scene)
            : base(SpriteTrainRiverCrossingSceneMediator.NAME, viewComponent)
        {
            // The as cast yields null if the view component is another type, and every later _view
            // access would then fail.
            _view = viewComponent as SpriteTrainRiverCrossingSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.RiverCrossing;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_RiverCrossing.transform, typeof(UI_Frm_RiverCrossingView),
                Main.UIs.FrmRiverCrossing);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            _isLoadOtherDone = false;
            // The curve is looked up only once per mediator, so calling OnInitData again keeps the
            // first curve.
            if (_curve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _curve = AppCore.ComplexData.GetCurve("moveOutSine");
                }
                else
                {
                    _curve = AnimationCurve.Constant(0, 1, 0);
                }
            }

            // Beyond three questions, the origin leaf, sprite, leaf parent and camera all move
            // back one row per extra question. For 5 questions that is 2 * 2.09 = 4.18 along -z.
            if (QuestionCount > 3)
            {
                _view.OrigionLeaf_Transform.position += -_spaceingDis * (QuestionCount - 3);
                _view.SpriteParent_Transform.position += -_spaceingDis * (QuestionCount - 3);
                _view.LeafParent_Transform.position += -_spaceingDis * (QuestionCount - 3);
                var tfPosition = _view.MainCamera_Camera.transform.position - _spaceingDis * (QuestionCount - 3);
                _view.MainCamera_Camera.transform.position = tfPosition;
            }

            _isPlayAddEffectInProcess = false;
        }
        
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // One empty row per question, so the row index equals the question index.
            _lineLeafList = new List<List<TRiverCrossingLeafWidget>>();
            for (int i = 0; i < QuestionCount; i++)
            {
                _lineLeafList.Add(new List<TRiverCrossingLeafWidget>());
            }

            if (_lineLeafList.Count > 0)
            {
                int index = 0;
                // Assigns the scene's existing leaf children in child order, four per row.
                // Children 0-3 go to row 0 and 4-7 to row 1. The row only advances when a fifth
                // leaf arrives, because the count check runs before the add.
                for (int i = 0; i < _view.LeafParent_Transform.childCount; i++)
                {
                    if (_lineLeafList[index].Count >= 4)
                    {
                        index++;
                    }
                    // Stops once every question row has four leaves, so extra children are left
                    // without widgets.
                    if (index >= _lineLeafList.Count)
                    {
                        break;
                    }

                    var leaf = AddWidget<TRiverCrossingLeafWidget>(_view.LeafParent_Transform.GetChild(i));
                    _lineLeafList[index].Add(leaf);
                    leaf.Init(OnItemClick);
                }
            }
        }

        public override void Init()
        {
            base.Init();
            // Builds any of the first three rows (capped at 12) that OnInitWidget left empty. If
            // LoadLeaf has not finished, InitLeafObject falls back to the scene's template leaf.
            CheckLeafObject();
            _view.DropEffect.SetActive(true);
            
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01042.ogg",
                BgmAudioType.Training);
            Audio.Sound.PlayAsync("spritetrainrivercrossing.seg/audio/sound/sfxcgszb01042.ogg", Token, true);
            
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
        }
        
        async void LoadLeaf()
        {
            // Started from LoadOther without being awaited, so the result may arrive after rows
            // are already built from the template.
            var res = await AppCore.Res.LoadAsync<GameObject>("spritetrainrivercrossing.seg/prefab/leaf.prefab",
                Token);
            // The mediator may be destroyed while loading; returning avoids writing to its fields
            // afterwards.
            if (Destroyed)
                return;
            if (res?.Result != null)
            {
                
                if (res?.Result != null)
                {
                    _leafPrefab = res.Result;
                }
            }

            // Set even when the load fails, so loading is marked done and the template leaf stays
            // the prefab.
            _isLoadOtherDone = true;
        }


        protected override IEnumerator UpdateExam()
        {
            // Order matters: base exam update, then the opening voice, then the forced word
            // playback, and only then the leaf words and clicks.
            yield return base.UpdateExam();
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            // Cleared by the playback callback; the loop below polls it once per frame.
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, false, () =>
            {
                isForcePlayWord = false;
            });
            
            while (isForcePlayWord)
            {
                yield return null;
            }

            yield return UpdateLeafWordObejct();
            _canClick = true;
        }

        IEnumerator UpdateLeafWordObejct()
        {
            yield return null;
            // Leaf i of the current row gets CurrentTestList[i].WORD, so the test list needs at
            // least as many entries as the row has leaves.
            for (int i = 0; i < _lineLeafList[_spriteTrainCommonProxy.FinishExamCount].Count; i++)
            {
                int index = i;
                _lineLeafList[_spriteTrainCommonProxy.FinishExamCount][index]
                    .UpdateData(_spriteTrainCommonProxy.CurrentTestList[index].WORD, index);
            }
            
            // TV bindings and the cursor are refreshed only after the words are on the leaves.
            BindTVLeaf();
            
            ShowCursor();
        }

        IEnumerator WordFly(int lineIndex)
        {
            _isFlying = true;
            HideWords(lineIndex);

            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg", Token, false);
            TRiverCrossingLeafWidget leafWidget = _lineLeafList[lineIndex][_spriteTrainCommonProxy.RightAnswerID];
            // Projects the leaf through the 3D camera to the screen, then back through the UI
            // camera with z zeroed. The word panel then starts flying from where the leaf appears
            // on screen.
            Vector3 wordScreenPosition = _view.MainCamera_Camera.WorldToScreenPoint(leafWidget.transform.position);
            Vector3 worldPosition = AppCore.UI.uiCamera.ScreenToWorldPoint(wordScreenPosition);
            worldPosition.z = 0;
            SendNotification("spritetraincommoncmds_fly_word_group_panel", leafWidget.GetCurrentWord(), worldPosition);

            // Only the right leaf stays visible on the answered row.
            for (int i = 0; i < _lineLeafList[lineIndex].Count; i++)
            {
                if (i != _spriteTrainCommonProxy.RightAnswerID)
                {
                    _lineLeafList[lineIndex][i].gameObject.SetActive(false);
                }
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence);
            _audioWidget.PlayAnswerSuccessAudio();

            // The 1.6 s pause is skipped when continueLikesNum is exactly 3 or 6.
            if (_trainingProxy.continueLikesNum != 3 && _trainingProxy.continueLikesNum != 6)
            {
                yield return Coro.Wait(1.6f);
            }

            _isFlying = false;
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            _canClick = false;
            // The row just answered is FinishExamCount - 1; its leaves are locked before anything
            // moves.
            SetLeafCanClick(_spriteTrainCommonProxy.FinishExamCount - 1,false);
            int count = _spriteTrainCommonProxy.FinishExamCount - 1;
            // The word flight and add effect run alongside the jump, and the loop below waits for
            // the flight before the base step runs.
            StartCor(nameof(WordFly), WordFly(count));
            StartCor(nameof(PlayAddEffect), PlayAddEffect());
            yield return Complete(count, _spriteTrainCommonProxy.RightAnswerID);
            while (_isFlying)
            {
                yield return null;
            }

            yield return base.SelectedRightStep(isRight);
        }

        protected override IEnumerator SelectedMistake()
        {
            _canClick = false;
            // The current row is used unless the wrong count has reached _errorValue or
            // IsWrong3Times is false. In those cases the row is FinishExamCount - 1, so with
            // FinishExamCount 2 and IsWrong3Times false, row 1 is used.
            var count = _spriteTrainCommonProxy.FinishExamCount;
            if (_currentWrongCount >= _errorValue || !_spriteTrainCommonProxy.IsWrong3Times)
            {
                count -= 1;
            }

            SetLeafCanClick(count, false);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token, false);
            Transform tf = _lineLeafList[count][_currentAnswerID].transform;
            // A 0.5 s horizontal shake of 0.15 with 20 vibrato and 90 randomness, fading out.
            // SetLink kills it if the leaf is destroyed.
            tf.DOShakePosition(0.5f, new Vector3(0.15f, 0, 0), 20, 90, false, true)
                .SetLink(tf.gameObject);
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                // Points feedback at the right leaf. Its callback reopens clicking on that leaf
                // only.
                yield return PlayErrorAudioFeedback(
                    _lineLeafList[count][_spriteTrainCommonProxy.RightAnswerID].transform.position, () =>
                    {
                        _canClick = true;
                        _lineLeafList[count][_spriteTrainCommonProxy.RightAnswerID].SetLeafCanClick(true);
                    }, false);
                // In the guide-complete link, a mistake continues as a right answer followed by
                // the add effect.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                    yield return PlayAddEffect();
                }
                else
                {
                    HideWords(count);
                    yield return base.SelectedMistake();
                    yield return PlaySpriteDespair();
                }
            }
            else
            {
                // This path reveals the answer, jumps to it and advances progress without a retry.
                yield return SelectedMistakeInRoomState();
            }
        }

        IEnumerator SelectedMistakeInRoomState()
        {
            // Tips stay off for the whole reveal and are allowed again only after the final 0.5 s
            // wait.
            _isAllowPlayTip = false;
            _audioWidget.StopTipAudio();
            
            int count = _spriteTrainCommonProxy.FinishExamCount;
            // Both markers come from row FinishExamCount - 1, matching the row SelectedMistake
            // uses on this path.
            GameObject wrongLeaf = _lineLeafList[count - 1][_currentAnswerID].wrongObj;
            GameObject rightLeaf = _lineLeafList[count - 1][_spriteTrainCommonProxy.RightAnswerID].rightObj;
            wrongLeaf.SetActive(true);
            yield return Coro.Wait(0.5f);
            wrongLeaf.SetActive(false);
            for (int i = 0; i < _lineLeafList[count - 1].Count; i++)
            {
                if (i != _spriteTrainCommonProxy.RightAnswerID)
                {
                    _lineLeafList[count - 1][i].HideLeaf();
                }
            }

            rightLeaf.SetActive(true);
            // Despair plays alongside the voice and word playback.
            StartCor(nameof(PlaySpriteDespair), PlaySpriteDespair());
            yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence);
            yield return Coro.Wait(1);
            rightLeaf.SetActive(false);
            HideWords(count - 1);
            SendNotification("spritetraincommoncmds_close_panel");
            // Jumps to the right leaf and rebuilds rows before the base mistake step and the
            // progress notification with false.
            yield return Complete(count - 1, _spriteTrainCommonProxy.RightAnswerID);
            yield return base.SelectedMistake();
            SendNotification("spritetraincommoncmds_progress_up", false);
            yield return Coro.Wait(0.5f);
            _isAllowPlayTip = true;
        }

        protected override IEnumerator FinishProcess()
        {
            // Jump speed is 2.5 units per second, so a bridge 5 units away takes 2 s.
            float tweenTime = Vector3.Magnitude(
                                  _view.Bridge_Transform.position - _view.SpriteParent_Transform.position) / 2.5f;
            yield return SpiritJumpToBridge(tweenTime);
            // Camera move and rotation both take 0.5 s, and the wait below lets them finish before
            // the base finish step.
            _view.MainCamera_Camera.transform.DOMove(_view.EndCamera_Transform.position, 0.5f)
                .SetLink(_view.MainCamera_Camera.gameObject);
            _view.MainCamera_Camera.transform.DORotate(_view.EndCamera_Transform.eulerAngles, 0.5f)
                .SetLink(_view.MainCamera_Camera.gameObject);
            yield return Coro.Wait(0.5f);
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        IEnumerator SpiritJumpToNext(TRiverCrossingLeafWidget leaf, float tweenTime)
        {
            // Waits one frame before reading the sprite's start position.
            yield return null;
            Vector3 startP = _view.SpriteParent_Transform.position;
            // Lands slightly above and in front of the leaf centre.
            Vector3 endP = leaf.transform.position + new Vector3(0, 0.1f, -0.1f);
            float angle =
                _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position,
                    leaf.transform.position);
            // A full turn takes 4 s, so a 90 degree angle turns in 1 s.
            float rotateTime = Mathf.Abs(angle) / 360 * 4;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, angle, 0), rotateTime)
                .SetLink(_view.SpriteParent_Transform.gameObject);
            
            Audio.Sound.PlayAsync("spritetrainrivercrossing.seg/audio/sound/sfxcgszb01043.ogg", Token, false);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Jump);
            bool isDown = false;
            // Takeoff starts at 80% of the jump preparation clip.
            yield return Coro.Wait(_spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_1预备) * 0.8f);
            HideSpriteShadow();
            // Each frame maps the eased progress onto a curved path with a 0.5 lift. JumpOver is
            // triggered once, the first frame the eased value passes 0.5.
            for (float time = 0; time < tweenTime; time += Time.deltaTime)
            {
                float curveValue = _curve.Evaluate(time / tweenTime);
                _view.SpriteParent_Transform.position =
                    _spriteTrainCommonProxy.DoCurve(startP, endP, new Vector3(0f, 0.5f, 0f), 0.5f, curveValue);
                
                if (!isDown && curveValue > 0.5f)
                {
                    _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);
                    isDown = true;
                }
                
                yield return null;
            }

            // The loop can end short of 1, so the sprite is snapped onto the landing point.
            _view.SpriteParent_Transform.position = endP;
            ShowSpriteShadow();
            leaf.leafAnimator.SetTrigger("Jump");
            // Reparenting makes the splash effect sit on and follow the landing leaf.
            _view.DropEffect.transform.SetParent(leaf.transform);
            _view.DropEffect.transform.localPosition = Vector3.zero;
            _view.DropEffect.transform.localScale = Vector3.one;
            App.Main.EffectManager.PlayHolders(_view.DropEffect.name, _view.DropEffect);
            Audio.Sound.PlayAsync("spritetrainrivercrossing.seg/audio/sound/sfxcgszb01044.ogg", Token, false);
            yield return Coro.Wait(1);
            // rotateTime is 0 only when the angle is 0; only a turned sprite walks back to facing
            // 0.
            if (rotateTime != 0)
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
                _view.SpriteParent_Transform.DORotate(new Vector3(0, 0, 0), rotateTime)
                    .SetEase(Ease.Linear)
                    .SetLink(_view.SpriteParent_Transform.gameObject)
                    .OnComplete(() => { _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle); });
            }
        }

        IEnumerator SpiritJumpToBridge(float tweenTime)
        {
            yield return null;
            Vector3 startP = _view.SpriteParent_Transform.position;
            Vector3 endP = _view.Bridge_Transform.position;
            var dis = endP - startP;
            // The yaw comes from atan(dx / dz). With dx = 1 and dz = 1 that gives 45 degrees,
            // turned in 0.5 s.
            float xzH = dis.x / dis.z;
            float euler = Mathf.Atan(xzH) / Mathf.PI * 180;
            float eulerTime = Mathf.Abs(euler) / 360 * 4;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, euler, 0), eulerTime).SetLink(_view.SpriteParent_Transform.gameObject);
            
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Jump);
            HideSpriteShadow();
            // Unlike SpiritJumpToNext, progress here is linear and uses a higher 0.6 lift.
            for (float time = 0; time < tweenTime; time += Time.deltaTime)
            {
                _view.SpriteParent_Transform.position =
                    _spriteTrainCommonProxy.DoCurve(startP, endP, new Vector3(0f, 0.6f, 0f), 0.5f, time / tweenTime);
                yield return null;
            }
            ShowSpriteShadow();
            _view.SpriteParent_Transform.position = endP;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);
            
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01038.ogg", Token, false);
            yield return Coro.Wait(_spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳跃_3降落));
            // Turns the rest of the way to face 180 with the sign of the jump yaw. For 45 degrees
            // that is 135 more, taking 1.5 s while walking.
            float walkAngle = 180 - Mathf.Abs(euler);
            float walkTime = walkAngle / 360 * 4;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, 180 * (euler / Mathf.Abs(euler)), 0), walkTime)
                .SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(walkTime);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
        }

        /// <summary>
        /// Jumps to the chosen leaf, advances the camera, destroys the other leaves of that row and
        /// builds any rows now missing ahead.
        /// </summary>
        IEnumerator Complete(int lineIndex, int answerId)
        {
            // move to next line
            float tweenTime = Vector3.Magnitude(
                                  _lineLeafList[lineIndex][answerId].transform.position -
                                  _view.SpriteParent_Transform.position) / 5;
            // Jump speed here is 5 units per second, twice that of the bridge jump.
            yield return SpiritJumpToNext(_lineLeafList[lineIndex][answerId], tweenTime);
            // camera move
            Vector3 pos = _view.MainCamera_Camera.transform.position + _spaceingDis;
            // Not awaited: the camera moves one row forward over 0.8 s after 0.1 s, while the leaf
            // cleanup runs.
            _view.MainCamera_Camera.transform.DOMove(pos, 0.8f).SetLink(_view.MainCamera_Camera.gameObject).SetDelay(0.1f);
            // remove
            List<TRiverCrossingLeafWidget> removeList = new List<TRiverCrossingLeafWidget>();
            for (int i = 0; i < _lineLeafList[lineIndex].Count; i++)
            {
                if (i != answerId)
                {
                    removeList.Add(_lineLeafList[lineIndex][i]);
                }
            }

            // Each leaf is removed from the widget set before its object is destroyed. The
            // destroyed widgets stay in _lineLeafList[lineIndex].
            while (removeList.Count > 0)
            {
                GameObject obj = removeList[0].gameObject;
                RemoveWidget(removeList[0]);
                removeList.RemoveAt(0);
                UnityEngine.Object.Destroy(obj);
            }

            // add
            CheckLeafObject();
        }

        void CheckLeafObject()
        {
            // Covers rows FinishExamCount up to FinishExamCount + 3, never past 12. At 2 that is
            // rows 2, 3 and 4; at 10 it is rows 10 and 11.
            int finishTimerCount = _spriteTrainCommonProxy.FinishExamCount;
            int count = finishTimerCount + _leafLineNumber;
            count = Mathf.Min(count, 12);
            for (int i = finishTimerCount; i < count; i++)
            {
                // A row is built if it is not in the list yet or has no leaves.
                if (_lineLeafList.Count <= i || _lineLeafList[i].Count == 0)
                {
                    InitLeafObject(i);
                }
            }
        }
        
        void InitLeafObject(int index)
        {
            // No more rows are built once the sprite's local z passes 5.
            if (_view.SpriteParent_Transform.localPosition.z > 5f)
            {
                return;
            }
            // Appends a single row at the end, so index is expected to equal the list count when
            // the row is new.
            if (_lineLeafList.Count <= index)
            {
                _lineLeafList.Add(new List<TRiverCrossingLeafWidget>());
            }
            
            if (_leafPrefab == null)
            {
                // Falls back to the template leaf under the origin object when the prefab has not
                // loaded.
                _leafPrefab = _view.OrigionLeaf_Transform.Find("Leaf").gameObject;
            }

            for (int i = 0; i < 4; i++)
            {
                GameObject item = GameObject.Instantiate<GameObject>(_leafPrefab);
                // Name is the row followed by the column, so row 3, column 1 is "31".
                item.name = index + i.ToString();
                item.transform.SetParent(_view.LeafParent_Transform);
                item.transform.localPosition = _firstLeafPosition + index * _lineSpacing + i * _spaceBetween;
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                var temp = AddWidget<TRiverCrossingLeafWidget>(item.transform);
                temp.Init(OnItemClick);
                _lineLeafList[index].Add(temp);
            }
        }

        void OnItemClick(int answerID)
        {
            // The debounce is checked and updated before _canClick, so a click while clicks are
            // disabled still restarts the 0.8 s window.
            if (Time.realtimeSinceStartup - _timer < 0.8f) return;
            _timer = Time.realtimeSinceStartup;
            if (!_canClick) return;
            
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token, false);
            if (CurLink == TrainingLinkType.GuideComplete)
            {
                // Clamped to row 0 for a guide click before any exam is finished.
                var index = _spriteTrainCommonProxy.FinishExamCount - 1;
                if(index < 0) index = 0;
                _lineLeafList[index][_spriteTrainCommonProxy.RightAnswerID].SetLeafCanClick(false);
                HideCursor();
            }

            HasRespond(answerID);
        }

        void SetLeafCanClick(int lineIndex, bool or)
        {
            if (_lineLeafList[lineIndex].Count > 0)
            {
                for (int i = 0; i < _lineLeafList[lineIndex].Count; i++)
                {
                    _lineLeafList[lineIndex][i].SetLeafCanClick(or);
                }
            }

            // The cursor is shown or hidden together with the row's clickability.
            if (or)
            {
                ShowCursor();
            }
            else
            {
                HideCursor();
            }
        }

        void HideWords(int lineIndex)
        {
            if (_lineLeafList[lineIndex].Count > 0)
            {
                for (int i = 0; i < _lineLeafList[lineIndex].Count; i++)
                {
                    _lineLeafList[lineIndex][i].HideWord();
                }
            }
        }

        protected override void LoadOther()
        {
            base.LoadOther();
            LoadLeaf();
        }

        protected override void BindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
                return;

            base.BindTVButton();
            SendNotification("tvremotecontrollercmds_add_manifest", _spriteTrainCommonProxy.tvName);
        }

        void BindTVLeaf()
        {
            if (!_spriteTrainCommonProxy.isTV)
                return;

            List<GameObject> list = new List<GameObject>();
            // Before the current row is registered, the previous row's leaves are unregistered
            // from the remote.
            if(_spriteTrainCommonProxy.FinishExamCount > 0)
            {
                for (var i = 0; i < _lineLeafList[_spriteTrainCommonProxy.FinishExamCount - 1].Count; i++)
                {
                    list.Add(_lineLeafList[_spriteTrainCommonProxy.FinishExamCount - 1][i].gameObject);
                }

                SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, list.ToArray());
            }           

            // Reads the current row, so the row must already exist in _lineLeafList.
            _buttons = new GameObject[_lineLeafList[_spriteTrainCommonProxy.FinishExamCount].Count];
            for (var i = 0; i < _lineLeafList[_spriteTrainCommonProxy.FinishExamCount].Count; i++)
            {
                _buttons[i] = _lineLeafList[_spriteTrainCommonProxy.FinishExamCount][i].gameObject;
            }

            SendNotification("tvremotecontrollercmds_add_buttons", _spriteTrainCommonProxy.tvName, _buttons);
        }

        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            // Picks a random leaf of the current row as the default focus; _buttons must already
            // be set by BindTVLeaf.
            ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName, _buttons[UnityEngine.Random.Range(0, _buttons.Length)]);
        }

        protected override void UnBindItemButton()
        {
            base.UnBindItemButton();
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, _buttons);
            }
        }
        
        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
                return;
            
            base.UnBindTVButton();
            
            List<GameObject> list = new List<GameObject>();
            // Collects every leaf in all rows, including earlier rows, so all are removed from the
            // remote before its item config and manifest.
            for (int i = 0; i < _lineLeafList.Count; i++)
            {
                for (int j = 0; j < _lineLeafList[i].Count; j++)
                {
                    list.Add(_lineLeafList[i][j].gameObject);
                }
            }

            SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, list.ToArray());
            SendNotification("tvremotecontrollercmds_remove_item_config", _spriteTrainCommonProxy.tvName);
            SendNotification("tvremotecontrollercmds_remove_manifest", _spriteTrainCommonProxy.tvName);
        }
        
    }
}
