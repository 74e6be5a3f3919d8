#if !ILRuntime
using Animancer;
#endif
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.SpriteTrain;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainRepairWallSceneMediator : SpriteTrainWordSentenceBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainRepairWallSceneMediator";
        private readonly SpriteTrainRepairWallSceneView _view;
        private readonly SScene _sscene;

        private List<TRepairWallSitWidget> _stoneSitList;
        private List<TRepairWallSitWidget> _answerSitList;
        private List<TRepairWallStoneWidget> _stoneScriptList;
        private List<TRepairWallSitWidget> _curStoneSits;
        private List<TRepairWallSitWidget> _curAnswerSits;
        private int _sceneIndex;
        private int _currentClickID;
        private int _currentClickAnswerID;
        private string _currentClickStr;

        private int _currentAnswerIndex = 1;

        private bool _isDragStone;
        private readonly float _wallDis = 16.57f;
        private readonly float _sceneDis = 27.7f;
        private readonly float _moveTime = 3f;

        private Vector3 _oriSpriteRotate;

        private List<string> _splitContents = new List<string>();
        public SpriteTrainRepairWallSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainRepairWallSceneView;
            this._sscene = scene;
            this._trainingType = TrainingItemType.RepairWall;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_RepairWall.transform, typeof(UI_Frm_RepairWallView),
                UIs.FrmRepairWall);
        }

        public override List<string> ListenNotices()
        {
            List<string> ls = new List<string>();
            ls.Add("spritetrainrepairwallcmds_sit_add_stone");
            ls.Add("spritetrainrepairwallcmds_sit_delete_stone");
            ls.AddRange(base.ListenNotices());
            return ls;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetrainrepairwallcmds_sit_add_stone":
                    OnSitAddStone((Transform)args[0], (Transform)args[1]);
                    break;
                case "spritetrainrepairwallcmds_sit_delete_stone":
                    OnSitDeleteStone((Transform)args[0]);
                    break;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        {
            base.OnInitData();
            _stoneScriptList = new List<TRepairWallStoneWidget>();
            _answerSitList = new List<TRepairWallSitWidget>();
            _stoneSitList = new List<TRepairWallSitWidget>();
            _curStoneSits = new List<TRepairWallSitWidget>();
            _curAnswerSits = new List<TRepairWallSitWidget>();
            _oriSpriteRotate = _view.SpriteParent_Transform.localEulerAngles;
            _isPlayAddEffectInProcess = false;
        }

        /// <summary>
        /// 初始化挂件
        /// </summary>
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            for (int i = 0; i < _view.StoneParent_Transform.childCount; i++)
            {
                var localSitTran = _view.StoneParent_Transform.GetChild(i);
                _stoneSitList.Add(AddWidget<TRepairWallSitWidget>(localSitTran));
                localSitTran = localSitTran.Find("Stone");
                _stoneScriptList.Add(AddWidget<TRepairWallStoneWidget>(localSitTran));
                _stoneSitList[i].AddStone(_stoneScriptList[i].transform);
            }

            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                _stoneScriptList[i].Init(i, _view.DragParent_Transform, _view.DragCamera_Camera);
                _stoneScriptList[i].SetCallback(OnStoneClickUp, CheckCanChangeSit, OnStoneClickDown);
            }

            for (int j = 0; j < _view.AnswerAreaParents.Length; j++)
            {
                for (int i = 0; i < _view.AnswerAreaParents[j].childCount; i++)
                {
                    _answerSitList.Add(AddWidget<TRepairWallSitWidget>(_view.AnswerAreaParents[j].GetChild(i)));
                }
            }
        }
        public override void Init()
        {
            base.Init();
            InitCurList();
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01056.ogg", BgmAudioType.Training);
        }

        //然后开始出题
        private void InitCurList()
        {
            _curStoneSits.Clear();
            _curAnswerSits.Clear();
            //关闭庆祝相关特效的挂载器
            App.Main.EffectManager.HideHolders(_view.FinishEffectObjs[_currentAnswerIndex].name, _view.FinishEffectObjs[_currentAnswerIndex]);
            for (int i = 0; i < _stoneSitList.Count; i++)
            {
                _curStoneSits.Add(_stoneSitList[i]);
            }

            for (int i = _currentAnswerIndex * 4; i < _currentAnswerIndex * 4 + _curStoneSits.Count; i++)
            {
                _curAnswerSits.Add(_answerSitList[i]);
            }

            HideAllSitStone();
        }

        protected override IEnumerator UpdateExam()
        {
            if ((_isAnswerRight || _currentWrongCount >= _errorValue) && _spriteTrainCommonProxy.FinishExamCount > 0
                || (!_spriteTrainCommonProxy.IsWrong3Times && _spriteTrainCommonProxy.FinishExamCount > 0))
            {
                for (int i = 0; i < _stoneScriptList.Count; i++)
                {
                    _stoneScriptList[i].ClearText();
                }

                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
                _view.SpriteHappyEffect.SetActive(false);

                _view.SpriteParent_Transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).SetLink(_view.SpriteParent_Transform.gameObject);
                yield return Coro.Wait(0.5f);
                SceneMove();
                yield return Coro.Wait(_moveTime);
                _sceneIndex++;
                if (_sceneIndex == _view.SceneTrans.Length)
                {
                    _sceneIndex = 0;
                }
                _view.SpriteParent_Transform.DOLocalRotate(_oriSpriteRotate, 0.5f).SetLink(_view.SpriteParent_Transform.gameObject);
                yield return Coro.Wait(0.5f);
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                _currentAnswerIndex++;
            }

            if (_currentAnswerIndex == _view.AnswerAreaParents.Length)
            {
                _currentAnswerIndex = 0;
            }

            InitCurList();

            yield return base.UpdateExam();
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            if (_isAnswerRight || _currentWrongCount == 1)
            {
                bool isForcePlayWord = true;
                //重复题第三遍后会自动播放答案，无需手动控制
                _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });
                while (isForcePlayWord)
                {
                    yield return null;
                }

            }

            yield return UpdateStoneData();
        }

        private IEnumerator UpdateStoneData(bool isCanClick = true)
        {
            ResetAllStone();
            _splitContents.Clear();
            _splitContents = _spriteTrainCommonProxy.ConvertSentenceToTerms(_curWordGroupOrSentence);
#region 乱序代码
            List<int> indexList = new List<int>();
            for (int i = 0; i < _splitContents.Count; i++)
            {
                indexList.Add(i);
            }

			ChineseCharacterUtility.OutOfOrder(indexList);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01011.ogg", Token, false);
            
            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                if (_splitContents.Count > i)
                {
                    _stoneScriptList[i].UpdateData(indexList[i], _splitContents[indexList[i]].ToString(), true);
                    _curStoneSits[i].SetWord(_splitContents[indexList[i]].ToString());
                    _curAnswerSits[indexList[i]].SetWord(_splitContents[indexList[i]].ToString());
                    yield return null;
                }
                else
                {
                    _curStoneSits.RemoveAt(_curStoneSits.Count - 1);
                    _curAnswerSits.RemoveAt(_curAnswerSits.Count - 1);
                }
            }
#endregion
            
            ShowAllSit(0, 1f, 0.5f);
            yield return Coro.Wait(0.5f);
            SetAllStoneCanClick(isCanClick);
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                _curStoneSits[i].transform.localScale = Vector3.zero;
            }
            //播放答题正确时的音频
            //播放庆祝效果，但不执行下一步
            yield return PlayAddEffect();
            if (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                StartCor("PlaySpriteHappy", PlaySpriteHappy());
            }

            else
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            }


            App.Main.EffectManager.PlayHolders(_view.FinishEffectObjs[_currentAnswerIndex].name, _view.FinishEffectObjs[_currentAnswerIndex]);

            Audio.Sound.PlayAsync("spritetrainrepairwall.seg/audio/sound/sfxcgszb01059.ogg", Token, false);
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, true);
            _audioWidget.PlayAnswerSuccessAudio();

            yield return base.SelectedRightStep(isRight);
            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                _curAnswerSits[i].DeleteStone();
            }
        }



        protected override IEnumerator SelectedMistake()
        {
            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                _curStoneSits[i].transform.localScale = Vector3.zero;
            }
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (_currentAnswerIndex * 4 + i < _answerSitList.Count)
                    _answerSitList[_currentAnswerIndex * 4 + i].transform.DOScale(0, 0.5f).SetLink(_answerSitList[_currentAnswerIndex * 4 + i].gameObject);
                }

                //播放错误音频
                yield return PlayErrorAudioFeedback();
                if (CurLink == TrainingLinkType.WaitGuideComplete)
                {
                    InitCurList();
                    yield return UpdateStoneData(false);
                    yield return AutoCompleteTrain();
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return base.SelectedMistake();
                }

            }
            else
            {
                for (int i = 0; i < _splitContents.Count; i++)
                {
                    if (i < _stoneScriptList.Count)
                    {
                        _stoneScriptList[i].transform.DOScale(0, 0.5f).SetLink(_stoneScriptList[i].gameObject);
                    }

                }

                //禁止语句循环播放
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                SendNotification("spritetraincommoncmds_progress_up", false);

                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.PlaySentenceThirdErrorAudio());
                StartCor("AutoCompleteTrain", AutoCompleteTrain());
                bool isForcePlayWord = true;
                //判断强制播放
                _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });

                //第三次错误的时候停留gif展示时间再进行后续操作
                yield return Coro.Wait(3.2f);
                while (isForcePlayWord)
                {
                    yield return null;
                }

                yield return base.SelectedMistake();

                //解除语句循环播放
                _isAllowPlayTip = true;
            }
        }
        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }
        private IEnumerator AutoCompleteTrain()
        {
            yield return null;
            //里面再细分为：播放错误音频，自动完成两步
            int index = 0;
            while (index < _splitContents.Count)
            {
                for (int i = 0; i < _stoneScriptList.Count; i++)
                {
                    if (_stoneScriptList[i].GetAnswerID() == index)
                    {
                        TRepairWallSitWidget sit;
                        sit = _answerSitList[_currentAnswerIndex * 4 + index];
                        _stoneScriptList[i].transform.DOMove(sit.transform.position, 0.5f).SetLink(_stoneScriptList[i].gameObject);
                        sit.AddStone(_stoneScriptList[i].transform);
                        _stoneScriptList[i].DragSuccesss();
                        break;
                    }
                }
                index++;
                yield return Coro.Wait(0.8f);
            }
        }


        /// <summary>
        /// 显示石头坑位
        /// </summary>
        /// <param name="startScale">初始大小</param>
        /// <param name="endScale">最终大小</param>
        /// <param name="tweenTime">用时</param>
        private void ShowAllSit(float startScale, float endScale, float tweenTime = 0.5f)
        {
            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                if (_splitContents.Count > i)
                {
                    _stoneSitList[i].transform.localScale = Vector3.one * startScale;
                    _stoneSitList[i].transform.DOScale(endScale * 0.9f, tweenTime).SetLink(_stoneSitList[i].gameObject);
                    _answerSitList[_currentAnswerIndex * 4 + i].transform.localScale = Vector3.one * startScale;
                    _answerSitList[_currentAnswerIndex * 4 + i].transform.DOScale(endScale, tweenTime).SetLink(_answerSitList[_currentAnswerIndex * 4 + i].gameObject);
                    if (i < _curAnswerSits.Count)
                    {
                        _curAnswerSits[i].collider.enabled = true;
                    }
                }
                else
                {
                    var sit = _answerSitList[_currentAnswerIndex * 4 + i];
                    //添加石头
                    sit.AddStone(_stoneScriptList[i].transform);
                    sit.transform.localScale = Vector3.one * startScale;
                    sit.transform.DOScale(endScale, tweenTime).SetLink(sit.gameObject);
                    sit.collider.enabled = false;
                }
            }

            HideAllSitStone();
        }

        private void ShowAllSitStone()
        {
            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                _curAnswerSits[i].ShowShit(true);
            }
            _curStoneSits[_currentClickID].ShowShit(true);
        }

        private void SetAllStoneCanClick(bool or)
        {
            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                _stoneScriptList[i].SetStoneCanClick(or);
            }
        }

        private void ResetAllStone()
        {
            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                _curStoneSits[i].DeleteStone();
                _curAnswerSits[i].DeleteStone();
            }

            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                _curStoneSits[i].AddStone(_stoneScriptList[i].transform);
                _stoneScriptList[i].DragSuccesss();
                _stoneScriptList[i].ClearText();
                _stoneScriptList[i].SetNotCanDrag();
            }
        }


        private void HideAllSitStone()
        {
            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                _curStoneSits[i].ShowShit(false);
            }

            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                _curAnswerSits[i].ShowShit(false);
            }
        }
        protected override void OnClickSureButton()
        {
            if (_isDragStone)
            {
                return;
            }
            SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
            string currentWords = null;
            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                if (!_curAnswerSits[i].IsStoneEmpty())
                {
                    var script = GetStoen(_curAnswerSits[i].stone);
                    if (script != null)
                        currentWords += script.GetWordValue;
                }
            }
            SetAllStoneCanClick(false);

            if (currentWords == _curWordGroupOrSentence)
            {
                HasRespond(_spriteTrainCommonProxy.RightAnswerID);
            }
            else
            {
                HasRespond(-1);
            }

            SendNotification("spritetraincommoncmds_close_panel");

        }


        private void OnStoneClickUp()
        {
            _audioWidget.ResetPlayTipAudioLoopTime();
            _audioWidget.playAudioLoopTime = 0; 
            _view.DragCamera_Camera.gameObject.SetActive(false);
            _isDragStone = false;
            CheckCompleteTheAnswer();
            HideAllSitStone();
        }



        public void OnStoneClickDown(int id, int answerID, string str)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token, false);
            SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
            _audioWidget.ResetPlayTipAudioLoopTime();
            _isDragStone = true;
            _view.DragCamera_Camera.gameObject.SetActive(true);
            _currentClickID = id;
            _currentClickAnswerID = answerID;
            _currentClickStr = str;
            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                if (i != _currentClickID)
                {
                    _stoneScriptList[i].SetStoneCanClick(false);
                }
            }
            ShowAllSitStone();
        }

        /// <summary>
        /// 检查当前是否填满了石头
        /// </summary>
        public void CheckCompleteTheAnswer()
        {
            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                if (_curAnswerSits[i].IsStoneEmpty())
                {
                    SendNotification("spritetraincommoncmds_hide_sentence_sure_button");
                    SetAllStoneCanClick(true);
                    return;
                }
            }
            SetAllStoneCanClick(false);
            SendNotification("spritetraincommoncmds_show_sentence_sure_button");
        }

        public void CheckCanChangeSit(TRepairWallStoneWidget widget)
        {
            RaycastHit[] hits = Physics.RaycastAll(_view.DragCamera_Camera.ScreenPointToRay(Input.mousePosition), 100f);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    var obj = hits[i].transform.parent.parent;
                    var nowSit = GetSit(obj);
                    if (hits[i].transform.gameObject.layer == 10)
                    {
                        if (obj.parent == _view.StoneParent_Transform)
                        {
                            if (obj == widget.OrigionParent)
                            {
                                widget.BackToOrigion();
                                return;
                            }
                            else
                            {
                                widget.DragFailure();
                                return;
                            }
                        }
                        else if (_spriteTrainCommonProxy.IsWrong3Times)
                        {
                            if (!nowSit.IsStoneEmpty())
                            {
                                var answerStone = GetStoen(nowSit.stone);
                                if (answerStone != null)
                                {
                                    answerStone.BackToOrigion();
                                }

                                nowSit.DeleteStone();
                            }
                            if (nowSit.IsStoneEmpty())
                            {
                                nowSit.AddStone(widget.transform);
                                widget.DragSuccesss();
                                return;

                            }
                        }
                        else if (obj.IsChildOf(_view.AnswerAreaParents[_currentAnswerIndex]))
                        {
                            if (!nowSit.IsStoneEmpty())
                            {
                                widget.BackToOrigion();
                                return;
                            }
                            else
                            {
                                nowSit.AddStone(widget.transform);
                                widget.DragSuccesss();
                                int id = -1;
                                for (int j = 0; j < _view.AnswerAreaParents[_currentAnswerIndex].childCount; j++)
                                {
                                    if (obj == _view.AnswerAreaParents[_currentAnswerIndex].GetChild(j))
                                    {
                                        id = j;
                                        break;
                                    }
                                }

                                if (id != _currentClickAnswerID && nowSit.GetWordValue != _currentClickStr)
                                {
                                    nowSit.DeleteStone();
                                    StartCor("StoneBack", StoneBack(widget));
                                    return;
                                }
                            }
                            return;
                        }
                        else
                        {
                            widget.BackToOrigion();
                            return;
                        }
                    }
                }
            }
            widget.DragFailure();
        }

        private IEnumerator StoneBack(TRepairWallStoneWidget stone)
        {
            SetAllStoneCanClick(false);
            yield return Coro.Wait(0.5f);
            stone.BackToOrigion();
            SetAllStoneCanClick(true);
        }

        /// <summary>
        /// 移动场景和石子桥
        /// </summary>
        private void SceneMove()
        {
            var tran = _view.WallTrans;
            tran[_sceneIndex].localPosition += new Vector3(_wallDis * 3, 0, 0);
            for (int i = 0; i < tran.Length; i++)
            {
                tran[i].DOLocalMoveX(-_wallDis, _moveTime).SetRelative().SetEase(Ease.Linear).SetLink(tran[i].gameObject);
            }

            for (int i = 0; i < _view.SceneTrans.Length; i++)
            {
                var scene = _view.SceneTrans[i];
                var dis = scene.localPosition.x - -_sceneDis;
                if (dis > 0)
                {
                    if (dis >= _wallDis)
                    {
                        scene.DOLocalMoveX(-_wallDis, _moveTime).SetRelative().SetEase(Ease.Linear).SetLink(scene.gameObject);
                    }
                    else
                    {
                        int j = i;
                        scene.DOLocalMoveX(-dis, _moveTime * (dis / _wallDis)).SetRelative().SetEase(Ease.Linear).SetLink(_view.SceneTrans[j].gameObject).OnComplete(() =>
                        {
                            _view.SceneTrans[j].localPosition += new Vector3(_sceneDis * 3, 0, 0);
                            _view.SceneTrans[j].DOLocalMoveX(-(_wallDis - dis), _moveTime * (1 - dis / _wallDis)).SetRelative().SetEase(Ease.Linear).SetLink(_view.SceneTrans[j].gameObject);
                        });
                    }
                }
                else
                {
                    _view.SceneTrans[i].localPosition = _view.SceneTrans[i == 0 ? _view.SceneTrans.Length - 1 : i - 1].localPosition + new Vector3(_sceneDis, 0, 0);
                    _view.SceneTrans[i].DOLocalMoveX(-_wallDis, _moveTime).SetRelative().SetEase(Ease.Linear).SetLink(_view.SceneTrans[i].gameObject);
                }
            }
        }

        protected override void LoopPlaySentenceAudio()
        {
            if (_isDragStone)
            {
                return;
            }
            base.LoopPlaySentenceAudio();
        }

        protected override void AutoPlayTipAudio()
        {
            if (_isDragStone)
            {
                return;
            }
            base.AutoPlayTipAudio();
        }

        private void OnSitAddStone(Transform sitTran, Transform stone)
        {
            var sitWidget = GetSit(sitTran);
            if (sitWidget != null) sitWidget.AddStone(stone);
        }

        private void OnSitDeleteStone(Transform sitTran)
        {
            var sitWidget = GetSit(sitTran);
            if (sitWidget != null) sitWidget.DeleteStone();
        }

        private TRepairWallSitWidget GetSit(Transform sitTran)
        {
            for (int i = 0; i < _curAnswerSits.Count; i++)
            {
                if (_curAnswerSits[i].transform == sitTran)
                {
                    return _curAnswerSits[i];
                }
            }
            for (int i = 0; i < _curStoneSits.Count; i++)
            {
                if (_curStoneSits[i].transform == sitTran)
                {
                    return _curStoneSits[i];
                }
            }
            return null;
        }

        private TRepairWallStoneWidget GetStoen(Transform stone)
        {
            if (stone == null)
                return null;
            for (int i = 0; i < _stoneScriptList.Count; i++)
            {
                if (_stoneScriptList[i].transform == stone)
                    return _stoneScriptList[i];
            }
            return null;
        }
    }
}
