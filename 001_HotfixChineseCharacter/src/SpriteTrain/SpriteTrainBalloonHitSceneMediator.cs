/*
 * Runs the balloon-hit writing round as one coroutine. Balloons are spawned in rows of three and
 * tweened down one row at a time, and the first three entries of _balloonList carry the target
 * word for each question. Process loops through these steps: set a question, wait for the writing,
 * play the complete effect, then take the right or wrong branch. It stops once FinishExamCount
 * reaches QuestionCount. The balloon prefab is loaded through LoadOther/LoadBalloon, and
 * CreateBalloon instantiates from it, so the load must finish before any row is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Res;
using DG.Tweening;
using App.Main;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Mediator for the balloon-hit scene; it takes the shared writing flow from the base class and
    /// adds the balloon rows on top of it.
    /// </summary>
    public class SpriteTrainBalloonHitSceneMediator : SpriteTrainWriteBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainBalloonHitSceneMediator";
        private readonly SpriteTrainBalloonHitSceneView _view;
        private readonly SScene _sscene;
        private GameObject _balloonPrefab;

        //生成的气球队列
        private List<TBalloonHitBalloonWidget> _balloonList;

        //每个气球之间的距离
        private readonly float _line = 0.36f;
        /// <summary>
        /// _line spaces a row's balloons along x. _row is both the height above StartPoint where a
        /// new row appears and the distance every balloon falls in BalloonMoveDown, so a fresh row
        /// lands on StartPoint's height after one drop.
        /// </summary>
        private readonly float _row = 0.36f;
        

        public SpriteTrainBalloonHitSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainBalloonHitSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.BalloonHit;
        }

        public override void ManualBindUI()
        {
            // Binds the balloon-hit frame found by the view under the registered FrmBalloonHit UI
            // key.
            UIManager.BindUI(_view.UI_Frm_BalloonHit.transform, typeof(UI_Frm_BalloonHitView), Main.UIs.FrmBalloonHit);
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // Besides the base handling, this notice replays the word-appear effect held by the
            // view.
            if (name == "spritetraincommoncmds_play_word_appear_effect")
            {
                EffectManager.PlayHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
            }
        }
        
        public override void OnInitData()
        {
            base.OnInitData();
            _isShadowParentNull = true;
            // Stays false until LoadBalloon's async load returns and sets it.
            _isLoadOtherDone = false;
            _balloonList = new List<TBalloonHitBalloonWidget>();
        }

        public override void Init()
        {
            base.Init();

            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }

        /// <summary>
        /// Builds three rows before the first question. Each row is created 0.36 above StartPoint
        /// and drops 0.3 s per step, so the rows end at StartPoint−0.72, −0.36 and 0, with nine
        /// balloons in all.
        /// </summary>
        public override IEnumerator Process()
        {
            //游戏开始前生成三排气球
            for (int i = 0; i < 3; i++)
            {
                CreateBalloon();
                yield return null;
                //出现后先向下移动一行
                yield return BalloonMoveDown(0.3f);
            }

            _spriteTrainCommonProxy.FinishExamCount = 0;
            
            // A question counts toward the end only through FinishExamCount, so a wrong answer
            // repeats the loop without ending the round.
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                //出题
                yield return UpdateExam();
                
                //等待回答
                _isWaitingAnswer = true;

                // Yields every frame until writing finishes. After that, each pass replays the
                // word audio and calls HasRespond; the loop leaves only when _isWaitingAnswer is
                // cleared.
                while (_isWaitingAnswer)
                {
                    yield return null;

                    //如果写字结束就播放音频
                    if (!_isFinishWriteProcess)
                        continue;

                    yield return PlayWordsAudioCoroutineID(_currentWord, true, false);
                    //写字结束后判断是否回答正确
                    HasRespond(_spriteTrainCommonProxy.RightAnswerID);
                }
                
                //回复状态
                SendNotification("spritetraincommoncmds_set_is_writing_complete", true);

                CurLink = TrainingLinkType.PauseTraining;
                
                //写完后播关闭特效
                App.Main.EffectManager.HideHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
                
                //写完后特效
                SendNotification("spritetraincommoncmds_play_write_complete_effect", _view.MainCamera_Camera.WorldToScreenPoint(_spriteWidget.GetSpriteHeadPos().position),
                    _isCorrect);
                
                // Set here and cleared elsewhere when the complete effect ends; the branch below
                // waits for that.
                _isPlayingCompleteEffect = true;
                while (_isPlayingCompleteEffect)
                {
                    yield return null;
                }
                
                //写正确执行
                if (_isCorrect)
                {
                    yield return SelectedRight();
                }
                //不正确执行
                else
                {
                    yield return SelectedMistake();
                    
                    //3次错后再生成新题
                    if (_spriteTrainCommonProxy.IsWrong3Times)
                    {
                        // In three-strikes mode, the add effect plays only once the wrong count
                        // reaches _errorValue. Otherwise tips are muted for 0.5 s while the
                        // progress notice is sent with false.
                        if (_currentWrongCount >= _errorValue)
                        {
                            yield return PlayAddEffect();
                        }
                    }
                    else
                    {
                        _isAllowPlayTip = false;
                        _audioWidget.StopTipAudio();
                        SendNotification("spritetraincommoncmds_progress_up", false);
                        yield return Coro.Wait(0.5f);
                        _isAllowPlayTip = true;
                    }
                }
            }

            // Marks completion before the finish animation so CurLink already reads complete while
            // FinishProcess runs.
            CurLink = TrainingLinkType.CompleteTraining;

            yield return FinishProcess();
            FinishCurrentItem();
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            //清除掉当前笔画面板上的字
            SendNotification("spritetraincommoncmds_delete_word");

            //获取目标字
            string word = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD.ToString();

            //检查当前气球数量为0则生成新气球，否则使之向下移动一行
            if (_balloonList.Count == 0)
            {
                CreateBalloon();
                yield return BalloonMoveDown(0.7f);
            }
            else
            {
                //必要的等待
                yield return Coro.Wait(0.2f);
            }

            //播放目标字的音频
            yield return PlayWriteAudioVoice();
            //为写字板生成目标字
            SendNotification("spritetraincommoncmds_create_word", _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD);

            // Cleared elsewhere once the writing board has built the word; the balloons are
            // labelled only after that.
            _isWaitingCreateWord = true;
            //等待生成完毕后继续执行
            while (_isWaitingCreateWord)
            {
                yield return null;
            }

            //本题没有目标字的气球消失
            for (var i = 3; i < _balloonList.Count; i++)
            {
                _balloonList[i].Init(null);
            }

            //本题有目标字的气球会显示目标字
            for (var i = 0; i < 3; i++)
            {
                _balloonList[i].Init(word);

                //依次生成，中间间隔不明显
                if (i < 2)
                    yield return Coro.Wait(0.1f);
            }

            // Reset last, so Process's wait loop does not see the previous question's finished
            // writing.
            _isFinishWriteProcess = false;
        }

        protected override IEnumerator SelectedRight()
        {
            _audioWidget.PlayWriteSuccessAudio();

            //父类代码
            yield return base.SelectedRight();

            //播放精灵变身魔法动画
            PlaySpriteMagic();

            yield return Coro.Wait(0.5f);

            Audio.Sound.PlayAsync("spritetrainballoonhit.seg/audio/sound/sfxcgszb01074.ogg", Token);

            //依次播放气球爆炸特效并使气球消失
            for (int i = 0; i < 3; i++)
            {
                // The burst effect is detached first so it keeps playing after the balloon is
                // scaled to zero; DestroyThreeBalloon later destroys it with the balloon.
                _balloonList[i].brokenEffect.transform.SetParent(null);
                App.Main.EffectManager.PlayHolders(_balloonList[i].brokenEffect.name, _balloonList[i].brokenEffect);
                _balloonList[i].transform.localScale = Vector3.zero;


                if (i < 2)
                    yield return Coro.Wait(0.1f);

                
            }

            yield return Coro.Wait(0.5f);

            //销毁气球并等待魔法动画执行完毕
            DestroyThreeBalloon();
            // Waits for the magic animation started by PlaySpriteMagic, which clears _isInMagic.
            while (_isInMagic)
            {
                yield return null;
            }


            //如果为本关的最后一题则不再生成气球
            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                // Destroying three and creating three keeps the count steady on a right answer. On
                // the last question nothing is added, so the list shrinks by a row.
                CreateBalloon();
            }
            
            yield return PlayAddEffect();
            
            yield return Coro.Wait(0.2f);


            //如果为本关的最后一题，则不再执行气球下落操作
            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return BalloonMoveDown(0.7f);
            }
            
            // Holds the branch until the success audio started at its top has finished.
            while (_audioWidget.isPlayWriteSuccessAudio)
                yield return null;
        }

        protected override IEnumerator SelectedMistake()
        {
            
            // Each mistake adds a row, pushing the stack down by one.
            CreateBalloon();

            yield return null;

            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return BalloonMoveDown(0.7f);
            }

            yield return base.SelectedMistake();

            //如果气球过多则销毁3个并播放沮丧等待状态动画，否则只播放沮丧等待状态动画（这里的数值是根据气球高度计算的）
            if (_balloonList.Count >= 12)
            {
                DestroyThreeBalloon();
                yield return PlaySpriteDespair();
                //这里还需要播放沮丧idle的动画
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            }
            else
            {
                yield return PlaySpriteDespair();
            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();

            SendNotification("spritetraincommoncmds_close_panel");

            _view.Panel.SetActive(false);

            // Moves the camera to a fixed local x/y over 0.8 s while keeping its z; SetLink ties
            // the tween's life to the camera object.
            _view.MainCamera_Camera.transform.DOLocalMove(new Vector3(-0.632f, 0.59f, _view.MainCamera_Camera.transform.localPosition.z), 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            CameraScreenAdapter adapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
            // The screen adapter is removed from the camera before the zoom tween starts.
            if (adapter != null)
                UnityEngine.Object.Destroy(adapter);

            // Zooms to 60% of the current orthographic size, e.g. 5 → 3, over the same 0.8 s.
            _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize * 0.6f, 0.8f).SetLink(_view.MainCamera_Camera.gameObject);
            _view.BalloonParent.gameObject.SetActive(false);

            yield return PlaySpriteFinishHappy();
        }
        
        protected override void LoadOther()
        {
            base.LoadOther();
            LoadBalloon();
        }

        /// <summary>
        /// Loads with Persist policy. The Destroyed check after the await stops a mediator torn
        /// down mid-load from touching its fields. _isLoadOtherDone is set whether or not a prefab
        /// came back.
        /// </summary>
        private async void LoadBalloon()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("spritetrainballoonhit.seg/prefab/balloon.prefab",
                Token, ReleasePolicy.Persist);
            
            if (Destroyed) return;

            if (res?.Result != null)
                _balloonPrefab = res.Result;

            _isLoadOtherDone = true;
        }

        /// <summary>
        /// Appends three widgets per call at x offsets 0, 0.36 and 0.72 from StartPoint, all 0.36
        /// above it.
        /// </summary>
        private void CreateBalloon()
        {
            //一次生成3个气球
            for (var i = 0; i < 3; i++)
            {
                var balloon = UnityEngine.Object.Instantiate(_balloonPrefab, _view.BalloonParent);
                //气球位置计算
                balloon.transform.localPosition = _view.BalloonStartPoint.localPosition + new Vector3(_line * i, _row, 0f);
                //因为截图的时候为了使比例一致缩放了气球，所以这里注意下
                balloon.transform.localScale = _balloonPrefab.transform.localScale;
                // Registering through AddWidget is what DestroyThreeBalloon undoes with
                // RemoveWidget.
                _balloonList.Add(AddWidget<TBalloonHitBalloonWidget>(balloon.transform));
            }
        }

        //销毁气球的函数，这里注意播放完爆炸特效后销毁
        private void DestroyThreeBalloon()
        {
            List<TBalloonHitBalloonWidget> tempList = new List<TBalloonHitBalloonWidget>();
            for (int i = 0; i < 3; i++)
            {
                tempList.Add(_balloonList[i]);
            }

            while (tempList.Count > 0)
            {
                RemoveWidget(tempList[0], false);

                if (_balloonList.Contains(tempList[0]))
                {
                    _balloonList.Remove(tempList[0]);
                }

                GameObject go = tempList[0].gameObject;
                UnityEngine.Object.Destroy(tempList[0].brokenEffect);
                tempList.RemoveAt(0);
                UnityEngine.Object.Destroy(go);
            }
        }

        //气球下落的函数(包括音效)
        private IEnumerator BalloonMoveDown(float tweenTime)
        {
            Audio.Sound.PlayAsync("spritetrainballoonhit.seg/audio/sound/sfxcgszb01072.ogg", Token);
            yield return null;

            List<Vector3> targerPosList = new List<Vector3>();
            for (int i = 0; i < _balloonList.Count; i++)
            {
                Vector3 targetPos = _balloonList[i].transform.localPosition + new Vector3(0f, _row * (-1), 0f);
                targerPosList.Add(targetPos);
                _balloonList[i].transform.DOLocalMove(targetPos, tweenTime).SetLink
                    (_balloonList[i].gameObject);
            }

            yield return Coro.Wait(tweenTime);
        }
    }
}
