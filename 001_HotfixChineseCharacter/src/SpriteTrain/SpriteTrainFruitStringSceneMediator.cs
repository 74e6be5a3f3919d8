/*
 * Runs a training round in which a sentence is split into terms, each term is shown on a draggable
 * fruit, and the child drags the fruits onto answer slots in the right order. OnInitWidget wraps
 * the scene's child transforms as slot and fruit widgets and wires the fruit callbacks. LoadOther
 * then fills materials and fruit and branch prefabs in the background. Each round, UpdateExam
 * calls UpdateFruitData, which shuffles the terms onto fruits and trims the current slot lists to
 * the term count. Drops go through CheckFruitDragResult, CheckCompleteTheAnswer shows the confirm
 * button once every slot is filled, and OnClickSureButton compares the result, leading to
 * SelectedRightStep or SelectedMistake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XPI;
using static Hotfix.AppCore;

using PureMVC.Patterns;
using PureMVC.Interfaces;

using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainFruitStringSceneMediator : SpriteTrainWordSentenceBaseSceneMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's name.
        /// </summary>
        public const string NAME = "SpriteTrainFruitStringSceneMediator";
        private readonly SpriteTrainFruitStringSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Filled in load order by LoadMaterialAndFruit and indexed by _curFruitIndex;
        /// PlaySpiritEatFruit takes the branch at the same index, so the two lists pair up by load
        /// order.
        /// </summary>
        private List<GameObject> _fruitPrefabs;
        /// <summary>
        /// Used by GenerateSit to build the translucent placeholder shown in empty slots.
        /// </summary>
        private Material _fruitAlphaMaterial;
        /// <summary>
        /// Passed to every fruit in UpdateFruitData as the material of the real fruit.
        /// </summary>
        private Material _fruitMaterial;


        /// <summary>
        /// One slot per child of FruitParent; index i is the home slot of _fruitScriptList[i].
        /// </summary>
        private List<TFruitStringSitWidget> _fruitSitList;
        /// <summary>
        /// One slot per child of AnswerAreaParent; slot index is the position of a term in the
        /// sentence.
        /// </summary>
        private List<TFruitStringSitWidget> _answerSitList;
        /// <summary>
        /// Copies of the full slot lists, restored by InitCurList and then cut down from the end in
        /// UpdateFruitData, so they hold only the slots in use this round.
        /// </summary>
        private List<TFruitStringSitWidget> _curFruitSitList;
        private List<TFruitStringSitWidget> _curAnswerSitList;
        /// <summary>
        /// Fruit widgets, where index i equals the id passed to Init in OnInitWidget.
        /// </summary>
        private List<TFruitStringFruitWidget> _fruitScriptList;

        private List<GameObject> _branchPrefabs;

        /// <summary>
        /// Advanced before each round and wrapped by the prefab count; with four prefabs the rounds
        /// use 1, 2, 3, 0, and with one prefab always 0.
        /// </summary>
        private int _curFruitIndex;
        /// <summary>
        /// Id of the fruit last pressed; ShowAllSitFruit uses it to reveal that fruit's home slot.
        /// </summary>
        private int _currentClickID;
        /// <summary>
        /// Realtime of the last accepted drop check; another drop within one second is refused.
        /// </summary>
        float _timer;

        private string _currentClickStr;
        private SpriteTrainFruitStringProxy _fruitStringProxy;
        /// <summary>
        /// Drives the horizontal offset in FruitShake.
        /// </summary>
        private AnimationCurve _curve;

        /// <summary>
        /// Terms of the current sentence, in sentence order.
        /// </summary>
        private List<string> _splitContents = new List<string>();
        /// <summary>
        /// World units per second; PlaySpiritEatFruit divides the flight distance by this to get
        /// the flight time.
        /// </summary>
        private readonly float _fruitMoveSpeed = 2f; 
        /// <summary>
        /// Counts correct-answer steps; a new sprite is only created for the first five.
        /// </summary>
        private int _answerTimer = 0;
        public SpriteTrainFruitStringSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // Stays null if the view component is of another type.
            _view = viewComponent as SpriteTrainFruitStringSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.FruitString;
        }

        #region override
        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_FruitString.transform, typeof(UI_Frm_FruitStringView), UIs.FrmFruitString);
        }

        /// <summary>
        /// Puts the own proxy before the base proxies; OnInitData later fetches it by name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> list = new List<IProxy>();
            list.Add(new SpriteTrainFruitStringProxy());
            list.AddRange(base.RegisterProxies());
            return list;
        }

        /// <summary>
        /// Runs before the widgets are built, so the lists created here must exist before
        /// OnInitWidget adds to them.
        /// </summary>
        public override void OnInitData()
        {
            base.OnInitData();
            _curFruitIndex = 0;
            // Stays false until the first fruit and branch prefab pair has loaded in
            // LoadMaterialAndFruit.
            _isLoadOtherDone = false;
            _fruitStringProxy = AppCore.Facade.GetProxy<SpriteTrainFruitStringProxy>("SpriteTrainFruitStringProxy");
            // The curve is only fetched once and kept across later init calls.
            if (_curve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _curve = AppCore.ComplexData.GetCurve("fruitStringShake");
                }
                else
                {
                    // A curve of value 0 over 0 to 1, so FruitShake moves nothing when no curve
                    // data is available.
                    _curve = AnimationCurve.Constant(0, 1, 0);
                }
            }

            _fruitSitList = new List<TFruitStringSitWidget>();
            _answerSitList = new List<TFruitStringSitWidget>();
            _fruitScriptList = new List<TFruitStringFruitWidget>();
            _curFruitSitList = new List<TFruitStringSitWidget>();
            _curAnswerSitList = new List<TFruitStringSitWidget>();

            _isPlayAddEffectInProcess = false;
        }
        /// <summary>
        /// Each child of FruitParent must have a child named "Fruit", and the index i ties the
        /// slot, the fruit widget and the fruit's id together.
        /// </summary>
        public override void OnInitWidget()
        {
            base.OnInitWidget();
            for (int i = 0; i < _view.FruitParent_Transform.childCount; i++)
            {
                Transform fruitSit = _view.FruitParent_Transform.GetChild(i);
                _fruitSitList.Add(AddWidget<TFruitStringSitWidget>(fruitSit));
                fruitSit = fruitSit.Find("Fruit");
                _fruitScriptList.Add(AddWidget<TFruitStringFruitWidget>(fruitSit));
                // Each fruit starts parented in its own home slot.
                _fruitSitList[i].AddFruit(_fruitScriptList[i].transform);
            }
            for (int i = 0; i < _view.AnswerAreaParent_Transform.childCount; i++)
            {
                _answerSitList.Add(AddWidget<TFruitStringSitWidget>(_view.AnswerAreaParent_Transform.GetChild(i)));
            }
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                _fruitScriptList[i].Init(i, _view.DragParent_Transform, _view.MainCamera_Camera);
                // Press, release and drop events of every fruit lead back into this mediator.
                _fruitScriptList[i].SetCallback(OnFruitClickUp, CheckFruitDragResult, OnFruitClickDown);
            }
        }

        /// <summary>
        /// Restores the full slot lists and hides placeholders before the background music starts.
        /// </summary>
        public override void Init()
        {
            base.Init();
            InitCurList();
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
        }


        /// <summary>
        /// Undoes the trimming UpdateFruitData did in the last round, so every round starts from
        /// all slots.
        /// </summary>
        private void InitCurList()
        {
            _curFruitSitList.Clear();
            _curAnswerSitList.Clear();
            for (int i = 0; i < _fruitSitList.Count; i++)
            {
                _curFruitSitList.Add(_fruitSitList[i]);
            }
            for (int i = 0; i < _answerSitList.Count; i++)
            {
                _curAnswerSitList.Add(_answerSitList[i]);
            }

            HideAllSitFruit();
        }
        /// <summary>
        /// The lists are reset before the base step so the new round trims from the full set again.
        /// </summary>
        protected override IEnumerator UpdateExam()
        {
            InitCurList();
            yield return base.UpdateExam();
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            // Replays the word when _isAnswerRight is set or _currentWrongCount is exactly 1, and
            // waits for the replay callback before building the fruits.
            if (_isAnswerRight || _currentWrongCount == 1)
            {
                bool isForcePlayWord = true;
                _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });
                while (isForcePlayWord)
                {
                    yield return null;
                }
            }

            yield return UpdateFruitData();

        }

        /// <summary>
        /// Shuffled indices give each fruit a term and its answer id. Example with terms A, B, C
        /// and indexList 2, 0, 1: fruit 0 shows C with answer id 2, home slot 0 expects C, and
        /// answer slot 2 expects C. With five fruits and three terms, fruits 3 and 4 are cleared
        /// with id -1, and each one removes the last entry of both current lists, leaving three.
        /// Placeholders are generated before this trim, while the lists are still full.
        /// </summary>
        private IEnumerator UpdateFruitData(bool isCanClick = true)
        {
            // The prefab count can grow between rounds while loading is still going on, so the
            // modulo uses the current count.
            _curFruitIndex = (_curFruitIndex + 1) % _fruitPrefabs.Count;
            GenerateAlphaFruit(_fruitPrefabs[_curFruitIndex]);
            _splitContents.Clear();
            _splitContents = _spriteTrainCommonProxy.ConvertSentenceToTerms(_curWordGroupOrSentence);
            List<int> indexList = new List<int>();
            for (int i = 0; i < _splitContents.Count; i++)
            {
                indexList.Add(i);
            }
            indexList.OutOfOrder();
            //播放出字声音
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01011.ogg", Token);
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                if (_splitContents.Count > i)
                {
                    _fruitScriptList[i].UpdateData($"{_splitContents[indexList[i]]}", _fruitPrefabs[_curFruitIndex], _fruitMaterial, indexList[i], true);
                    _curFruitSitList[i].SetWord($"{_splitContents[indexList[i]]}");
                    _curAnswerSitList[indexList[i]].SetWord($"{_splitContents[indexList[i]]}");
                    // One frame per term, so the fruits appear one after another.
                    yield return null;
                }
                else
                {
                    _fruitScriptList[i].UpdateData("", _fruitPrefabs[_curFruitIndex], _fruitMaterial, -1, false);
                    _curFruitSitList.RemoveAt(_curFruitSitList.Count - 1);
                    _curAnswerSitList.RemoveAt(_curAnswerSitList.Count - 1);
                }
            }
            yield return Coro.Wait(0.5f);
            // ShowAllSit reads the full lists, so every slot index used here needs a matching
            // answer slot.
            ShowAllSit(0, 1);
            yield return Coro.Wait(0.6f);
            // Clicks stay off during the auto-complete replay, where UpdateFruitData is called
            // with false.
            SetAllFruitCanClick(isCanClick);
        }

        /// <summary>
        /// Locks every fruit and hides the confirm controls before the reward sequence plays.
        /// </summary>
        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            _answerTimer++;
            SendNotification("spritetraincommoncmds_close_panel");
            SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
            SendNotification("spritetraincommoncmds_hide_sentence_sure_button");
            SetAllFruitCanClick(false);
            for (int i = 0; i < _fruitSitList.Count; i++)
            {
                _fruitSitList[i].transform.DOScale(0, 0.5f).SetLink(_fruitSitList[i].gameObject);
            }
            yield return PlayAddEffect();
            yield return PlaySpiritEatFruit();
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
           
           
            if (_answerTimer < 6)
            {
                // Detaches the eat effect from the sprite's mouth before a new sprite is built.
                _view.EatEffect.transform.SetParent(null);
                var createNewSpriteTask = CreateNewSprite();
                // A coroutine cannot await a UniTask, so its status is polled every 0.1 seconds
                // until it leaves Pending.
                while (createNewSpriteTask.Status == Cysharp.Threading.Tasks.UniTaskStatus.Pending)
                {
                    yield return Coro.Wait(0.1f);
                }
            }

            yield return base.SelectedRightStep(isRight);
        }
        /// <summary>
        /// Two paths: after three wrong tries the round is closed, or replayed automatically under
        /// WaitGuideComplete; before that, the right order is shown by AutoCompleteTrain while the
        /// word plays.
        /// </summary>
        protected override IEnumerator SelectedMistake()
        {
            SendNotification("spritetraincommoncmds_close_panel");
            SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
            SendNotification("spritetraincommoncmds_hide_sentence_sure_button");
            for (int i = 0; i < _fruitSitList.Count; i++)
            {
                _fruitSitList[i].transform.DOScale(0, 0.5f).SetLink(_fruitSitList[i].gameObject);

            }
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                yield return FruitShake();
                for (int i = 0; i < _answerSitList.Count; i++)
                {
                    _answerSitList[i].transform.DOScale(0, 0.5f).SetLink(_answerSitList[i].gameObject);
                }
                yield return PlayErrorAudioFeedback();
                // In this link the round is rebuilt without clicks, solved automatically and then
                // passed through the correct-answer sequence.
                if (CurLink == TrainingLinkType.WaitGuideComplete)
                {
                    InitCurList();
                    yield return UpdateFruitData(false);
                    yield return AutoCompleteTrain();
                    yield return SelectedRightStep(false);
                    yield return PlayAddEffect();
                }
                else
                {
                    yield return base.SelectedMistake();
                }

            }
            else
            {
                // Tip audio is held off until the end of this branch so it cannot overlap the
                // error feedback.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                yield return FruitShake();
                // Fruit scale is taken before the shrink tweens so that unused fruits can be
                // restored to it later.
                Vector3 scale =  _fruitScriptList[0].transform.localScale;
                for (int i = 0; i < _fruitScriptList.Count; i++)
                {
                    if (i < _fruitScriptList.Count)
                    {
                        _fruitScriptList[i].transform.DOScale(0, 0.5f).SetLink(_fruitScriptList[i].gameObject);
                    }
                }
                SendNotification("spritetraincommoncmds_progress_up", false);

              
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.PlaySentenceThirdErrorAudio());

                // Fruits beyond the term count sit parked in spare answer slots and take no part
                // in the answer, so they get their size back right away.
                if (_splitContents.Count < _fruitScriptList.Count)
                {
                    for (int i = 0; i < _fruitScriptList.Count; i++)
                    {
                        if (i >= _splitContents.Count)
                        {
                            _fruitScriptList[i].transform.localScale = scale;
                        }
                    }
                }

                // Runs alongside the word audio below, not before it.
                StartCor("AutoCompleteTrain", AutoCompleteTrain());

                bool isForcePlayWord = true;
                _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });
                // Waits at least 3.2 seconds, then as long as the forced word is still playing.
                yield return Coro.Wait(3.2f);
                while (isForcePlayWord)
                {
                    yield return null;
                }

              


                for (int i = 0; i < _answerSitList.Count; i++)
                {
                    _answerSitList[i].transform.DOScale(0, 0.5f).SetLink(_answerSitList[i].gameObject);

                }
               
                yield return Coro.Wait(0.5f);
                yield return base.SelectedMistake();
                _isAllowPlayTip = true;
            }
        }

        /// <summary>
        /// Plays the word and the success audio, grows a branch, flies the answer area to the
        /// sprite's head, then shrinks it while the sprite eats, and finally puts every moved
        /// transform back.
        /// </summary>
        private IEnumerator PlaySpiritEatFruit()
        {
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, true);

            _audioWidget.PlayAnswerSuccessAudio();

            // Branch and fruit share _curFruitIndex, so the branch matches the fruit type of this
            // round.
            GameObject branch = GameObject.Instantiate(_branchPrefabs[_curFruitIndex]);
            branch.transform.SetParent(_view.BranchParent_Transform);
            branch.transform.localScale = Vector3.one;
            branch.transform.localPosition = Vector3.zero;
            branch.transform.localEulerAngles = Vector3.zero;
            branch.SetActive(true);
            //播放晃动果树的音效
            Audio.Sound.PlayAsync("spritetrainfruitstring.seg/audio/sound/sfxcgszb01056.ogg", Token);
            yield return Coro.Wait(1.52f);

            // The target is slightly above the sprite's head and one unit toward the camera on z.
            Vector3 pos = _spriteWidget.GetSpriteHeadPos().position + new Vector3(0, 0.2f, -1);
            // This measures from the world origin, not from the answer area. Example: a target of
            // (0, 1.5, -3) has length about 3.35, which gives a flight of about 1.68 seconds at a
            // speed of 2.
            float dis = Vector3.Magnitude(pos);
            float moveTime = dis / _fruitMoveSpeed;
            // Putting the branch under the answer area makes it fly along with the fruits.
            branch.transform.SetParent(_view.AnswerAreaParent_Transform);
            Vector3 oldAnswerPos = _view.AnswerAreaParent_Transform.localPosition;
            float time = 0;
            while (time <= moveTime)
            {
                time += Time.deltaTime;
                yield return null;
                // Time is advanced before the yield, so the last step can pass a progress slightly
                // above 1 to DoCurve.
                Vector3 curPos = _spriteTrainCommonProxy.DoCurve(oldAnswerPos, pos, new Vector3(0, 0.5f, 0), 0.5f, time / moveTime);
                _view.AnswerAreaParent_Transform.position = curPos;
            }
            yield return Coro.Wait(0.2f);
            // Without a mouth transform the eat effect is skipped, and the eating still goes on.
            if (_spriteWidget.MouthTransform != null)
            {
                _view.EatEffect.transform.SetParent(_spriteWidget.MouthTransform);
                _view.EatEffect.transform.localPosition = Vector3.zero;
                _view.EatEffect.transform.localEulerAngles = Vector3.zero;
                _view.EatEffect.transform.localScale = Vector3.one;
                EffectManager.PlayHolders(_view.EatEffect.name, _view.EatEffect);
            }
            float eatTime = PlaySpriteEat();
            _view.AnswerAreaParent_Transform.DOScale(0, 1.5f).SetLink(_view.AnswerAreaParent_Transform.gameObject);
            // Waits the eating animation's length, but never less than 2 seconds.
            if (eatTime > 2)
            {
                yield return Coro.Wait(eatTime);
            }
            else
            {
                yield return Coro.Wait(2);
            }
          
          
            GameObject.Destroy(branch);
            EffectManager.HideHolders(_view.EatEffect.name, _view.EatEffect);

            // Answer slots are left at zero scale, so the next round's ShowAllSit can scale them
            // in from nothing.
            for (int i = 0; i < _answerSitList.Count; i++)
            {
                _answerSitList[i].transform.localScale = Vector3.zero;
            }
            _view.AnswerAreaParent_Transform.localPosition = oldAnswerPos;
            _view.AnswerAreaParent_Transform.localScale = Vector3.one;
            _view.BranchParent_Transform.position = new Vector3(0, 0, -7);
            _view.BranchParent_Transform.localScale = Vector3.one;
            yield return null;
        }
        //正确答案自动完成
        private IEnumerator AutoCompleteTrain()
        {
            // Goes through the answer indices in sentence order and moves the fruit whose answer
            // id matches into that slot, 0.8 seconds apart. Unused fruits have id -1 and are never
            // picked. The first yield starts the moves one frame later.
            yield return null;
            var index = 0;
            while (index < _splitContents.Count)
            {
                for (int i = 0; i < _fruitScriptList.Count; i++)
                {
                    if (_fruitScriptList[i].GetAnswerID() == index)
                    {
                        _fruitScriptList[i].transform.DOMove(_answerSitList[index].transform.position, 0.5f).SetLink(_fruitScriptList[i].gameObject);
                        _answerSitList[index].AddFruit(_fruitScriptList[i].transform);
                        _fruitScriptList[i].DragSuccesss();
                        break;
                    }
                }

                index++;
                yield return Coro.Wait(0.8f);

            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        
        }

        #endregion
        #region sit

        /// <summary>
        /// Over 0.7 seconds each answer slot is pushed right by 0.2 times the curve value. The
        /// positions saved beforehand are then written back, so no offset is left behind.
        /// </summary>
        private IEnumerator FruitShake()
        {
            List<Vector3> oldPoss = new List<Vector3>();
            for (int i = 0; i < _answerSitList.Count; i++)
            {
                oldPoss.Add(_answerSitList[i].transform.localPosition);
            }
            float tweenTime = 0.7f;
            float time = 0;
            while (time < tweenTime)
            {
                time += Time.deltaTime;
                yield return null;
                float value = _curve.Evaluate(time / tweenTime);
                for (int i = 0; i < _answerSitList.Count; i++)
                {
                    _answerSitList[i].transform.localPosition = oldPoss[i] + new Vector3(0.2f * value, 0, 0);
                }
            }
            for (int i = 0; i < _answerSitList.Count; i++)
            {
                _answerSitList[i].transform.localPosition = oldPoss[i];
            }
        }

        #endregion

        /// <summary>
        /// Ignored while the proxy reports a drag. The answer is the concatenation of the fruit
        /// words in filled current slots, in slot order.
        /// </summary>
        protected override void OnClickSureButton()
        {
            if (_fruitStringProxy.isDragFruit)
                return;
            SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
            // Starts as null; C# treats null as empty in concatenation. If no slot is filled the
            // answer stays null and does not match.
            string answer = null;
            for (int i = 0; i < _curAnswerSitList.Count; i++)
            {
                if (!_curAnswerSitList[i].IsFruitEmpty())
                {
                    TFruitStringFruitWidget tfruit = GetFruit(_curAnswerSitList[i].fruit);
                    if (tfruit != null)
                        answer += tfruit.GetWordValue;
                }
            }
            SetAllFruitCanClick(false);
            // Example: for the sentence "AB", slots holding "B" then "A" give "BA", so -1 is
            // reported as the response.
            if (answer == _curWordGroupOrSentence)
            {
                HasRespond(_spriteTrainCommonProxy.RightAnswerID);
            }
            else
            {
                HasRespond(-1);
            }

        }

        /// <summary>
        /// Slots for indices that hold a term scale from startScale to endScale. For spare indices
        /// the answer slot jumps straight to endScale and takes in the unused fruit, parking it out
        /// of play.
        /// </summary>
        private void ShowAllSit(float startScale, float endScale, float tweenTime = 0.5f)
        {
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                if (_splitContents.Count > i)
                {
                    _fruitSitList[i].transform.localScale = Vector3.one * startScale;
                    _fruitSitList[i].transform.DOScale(endScale, tweenTime).SetLink(_fruitSitList[i].gameObject);
                    _answerSitList[i].transform.localScale = Vector3.one * startScale;
                    _answerSitList[i].transform.DOScale(endScale, tweenTime).SetLink(_answerSitList[i].gameObject);
                }
                else
                {
                    _answerSitList[i].transform.localScale = Vector3.one * endScale;
                    _answerSitList[i].AddFruit(_fruitScriptList[i].transform);

                }
            }

         
        }

        /// <summary>
        /// Shows the placeholders of all current answer slots plus the home slot of the pressed
        /// fruit, as drop hints during a drag.
        /// </summary>
        private void ShowAllSitFruit()
        {
          
            for (int i = 0; i < _curAnswerSitList.Count; i++)
            {
                
                _curAnswerSitList[i].sit.gameObject.SetActive(true);
            }
            _curFruitSitList[_currentClickID].sit.gameObject.SetActive(true);
        }
        /// <summary>
        /// Hides the placeholders of every slot still in the current lists.
        /// </summary>
        private void HideAllSitFruit()
        {
            for (int i = 0; i < _curAnswerSitList.Count; i++)
            {
                _curAnswerSitList[i].sit.gameObject.SetActive(false);
            }
            for (int i = 0; i < _curFruitSitList.Count; i++)
            {
                _curFruitSitList[i].sit.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Applies the same click state to every fruit, used ones and unused ones alike.
        /// </summary>
        private void SetAllFruitCanClick(bool or)
        {
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                _fruitScriptList[i].SetFruitCanClick(or);
            }
        }

        #region fruit

        /// <summary>
        /// Locks every other fruit so that only the pressed one can be dragged, and remembers its
        /// id and word for the drop check.
        /// </summary>
        public void OnFruitClickDown(int id, string str)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
            _audioWidget.ResetPlayTipAudioLoopTime();
            _fruitStringProxy.isDragFruit = false;
            _currentClickID = id;
            _currentClickStr = str;
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                if (i != _currentClickID)
                    _fruitScriptList[i].SetFruitCanClick(false);
            }
            ShowAllSitFruit();

        }
        /// <summary>
        /// The completion check runs before the hints are hidden; it re-enables clicks or shows the
        /// confirm button.
        /// </summary>
        public void OnFruitClickUp()
        {
            _audioWidget.ResetPlayTipAudioLoopTime();
            _audioWidget.playAudioLoopTime = 0;
            _fruitStringProxy.isDragFruit = false;
            CheckCompleteTheAnswer();
            HideAllSitFruit();
        }

        /// <summary>
        /// Keeps all fruits locked for the 0.5 seconds a refused fruit stays in the wrong slot,
        /// then sends it home and unlocks.
        /// </summary>
        private IEnumerator FruitBack(TFruitStringFruitWidget fruit)
        {
            SetAllFruitCanClick(false);
            yield return Coro.Wait(0.5f);
            fruit.BackToOrigion();
            SetAllFruitCanClick(true);
        }

        /// <summary>
        /// Any empty current answer slot hides the confirm button and unlocks the fruits. Only when
        /// every slot is filled are the fruits locked and the button shown. With no current slots,
        /// the loop is skipped and the button is shown.
        /// </summary>
        public void CheckCompleteTheAnswer()
        {
            for (int i = 0; i < _curAnswerSitList.Count; i++)
            {
                if (_curAnswerSitList[i].IsFruitEmpty())
                {
                    SendNotification("spritetraincommoncmds_hide_sentence_sure_button");
                    SetAllFruitCanClick(true);
                    return;
                }
            }
            SetAllFruitCanClick(false);
            SendNotification("spritetraincommoncmds_show_sentence_sure_button");

        }

        /// <summary>
        /// Uses the count of _curFruitSitList for both slot lists and the fruit list. It clears
        /// each slot, builds a translucent placeholder from the prefab, moves fruit i back to its
        /// home slot and blocks dragging until UpdateFruitData gives the fruit its data.
        /// </summary>
        public void GenerateAlphaFruit(GameObject go)
        {
            for (int i = 0; i < _curFruitSitList.Count; i++)
            {
                _curFruitSitList[i].DeleteFruit();
                _curAnswerSitList[i].DeleteFruit();
                _curFruitSitList[i].GenerateSit(go, _fruitAlphaMaterial);
                _curAnswerSitList[i].GenerateSit(go, _fruitAlphaMaterial);
                _curFruitSitList[i].AddFruit(_fruitScriptList[i].transform);
                _fruitScriptList[i].ClearText();
                _fruitScriptList[i].SetNotCanDrag();
            }
        }


        /// <summary>
        /// Raycasts from the mouse up to 100 units and acts on the first hit on the FruitDrag
        /// layer. The hit collider must sit three levels below its slot's transform.
        /// </summary>
        public void CheckFruitDragResult(TFruitStringFruitWidget fruit)
        {
            RaycastHit[] hits = Physics.RaycastAll(_view.MainCamera_Camera.ScreenPointToRay(Input.mousePosition), 100);
            // The timer is reset even when no FruitDrag hit follows, so any drop within a second
            // of the last one ends in DragFailure.
            if (hits != null && (Time.realtimeSinceStartup - _timer) > 1)
            {
                _timer = Time.realtimeSinceStartup;
                for (int i = 0; i < hits.Length; i++)
                {

                    if (hits[i].transform.gameObject.layer == (int)TransLayer.LayerType.FruitDrag)
                    {
                        Transform sit = hits[i].transform.parent.parent.parent;
                        TFruitStringSitWidget tsit = GetSit(sit);

                        //downfruit -> anwser sit
                        if (tsit.transform.parent == _view.FruitParent_Transform)
                        {
                            if (tsit.transform == fruit.OriginParnet)
                            {
                                fruit.BackToOrigion();
                                return;
                            }
                            else
                            {
                                fruit.DragFailure();
                            }
                            return;
                        }

                        // After three wrong tries any fruit is accepted, and a fruit already in
                        // the slot is sent home first.
                        if (_spriteTrainCommonProxy.IsWrong3Times)
                        {
                            if (!tsit.IsFruitEmpty())
                            {
                                GetFruit(tsit.fruit).BackToOrigion();
                                tsit.DeleteFruit();
                            }
                            if (tsit.IsFruitEmpty())
                            {
                                tsit.AddFruit(fruit.transform);
                                fruit.DragSuccesss();
                                return;
                            }
                        }
                        else
                        {
                            // Before that, an occupied slot refuses the drop, and an empty one
                            // takes the fruit and then checks it.
                            if (!tsit.IsFruitEmpty())
                            {
                                fruit.BackToOrigion();
                                return;
                            }
                            else
                            {
                                tsit.AddFruit(fruit.transform);
                                fruit.DragSuccesss();
                                int id = -1;
                                // The slot's index among the answer area children is its position
                                // in the sentence.
                                for (int j = 0; j < _view.AnswerAreaParent_Transform.childCount; j++)
                                {
                                    if (tsit.transform == _view.AnswerAreaParent_Transform.GetChild(j))
                                    {
                                        id = j;
                                        break;
                                    }
                                }
                                // A wrong position is still accepted when the slot expects the
                                // same word. Example: with terms A, B, A, the fruit with id 2
                                // dropped on slot 0 stays. Otherwise the fruit is pulled out and
                                // FruitBack returns it after 0.5 seconds.
                                if (id != fruit.GetAnswerID() && tsit.GetWordValue != _currentClickStr)
                                {
                                    tsit.DeleteFruit();
                                    StartCor("FruitBack", FruitBack(fruit));
                                }

                            }
                            return;
                        }
                    }
                }
            }
            // Reached on no FruitDrag hit or during the one-second lockout.
            fruit.DragFailure();
        }
        #endregion

        #region Audio

        /// <summary>
        /// Sentence audio is skipped while the proxy reports a drag.
        /// </summary>
        protected override void LoopPlaySentenceAudio()
        {
            if (_fruitStringProxy.isDragFruit)
                return;
            base.LoopPlaySentenceAudio();
        }
        /// <summary>
        /// Tip audio is skipped the same way while a fruit is being dragged.
        /// </summary>
        protected override void AutoPlayTipAudio()
        {
            if (_fruitStringProxy.isDragFruit)
                return;
            base.AutoPlayTipAudio();
        }
        #endregion
        protected override void LoadOther()
        {
            base.LoadOther();
            LoadMaterialAndFruit();
        }
        /// <summary>
        /// async void, started from LoadOther; after each await it stops if the mediator has been
        /// destroyed. A material is only kept when its load returns a result.
        /// </summary>
        private async void LoadMaterialAndFruit()
        {
            var resMaterial = await AppCore.Res.LoadAsync<Material>("spritetrainfruitstring.seg/material/透明水果.mat", Token);
            if (Destroyed)
                return;
            if (resMaterial?.Result != null)
            {
                _fruitAlphaMaterial = resMaterial.Result;
            }
            var resMaterial2 = await AppCore.Res.LoadAsync<Material>("spritetrainfruitstring.seg/material/透明通道水果.mat", Token);
            if (Destroyed)
                return;
            if (resMaterial2?.Result != null)
            {
                _fruitMaterial = resMaterial2.Result;
            }
            _fruitPrefabs = new List<GameObject>();
            _branchPrefabs = new List<GameObject>();

            // SuppressCancellationThrow keeps a cancelled Token from throwing out of this async
            // void method.
            await LoadFruit("spritetrainfruitstring.seg/prefab/fruit/apple.prefab").SuppressCancellationThrow();
            await LoadBranch("spritetrainfruitstring.seg/prefab/branch/apple.prefab").SuppressCancellationThrow();
            // Set after the first fruit and branch pair, so the round can start while the other
            // pairs go on loading.
            _isLoadOtherDone = true;

            await LoadFruit("spritetrainfruitstring.seg/prefab/fruit/mangosteen.prefab").SuppressCancellationThrow();
            await LoadBranch("spritetrainfruitstring.seg/prefab/branch/mangosteen.prefab").SuppressCancellationThrow();

            await LoadFruit("spritetrainfruitstring.seg/prefab/fruit/orange.prefab").SuppressCancellationThrow();
            await LoadBranch("spritetrainfruitstring.seg/prefab/branch/orange.prefab").SuppressCancellationThrow();

            await LoadFruit("spritetrainfruitstring.seg/prefab/fruit/peach.prefab").SuppressCancellationThrow();
            await LoadBranch("spritetrainfruitstring.seg/prefab/branch/peach.prefab").SuppressCancellationThrow();
        }

        /// <summary>
        /// Adds the prefab only on success, so a failed load leaves the list shorter.
        /// </summary>
        private async UniTask LoadFruit(string path)
        {
            var myResult = await AppCore.Res.LoadAsync<GameObject>(path, Token);

            if (Destroyed)
                return;
            if (myResult?.Result != null)
            {
                this._fruitPrefabs.Add(myResult.Result);
            }
        }

        /// <summary>
        /// Same as LoadFruit, for the branch list.
        /// </summary>
        private async UniTask LoadBranch(string path)
        {
            var myResult = await AppCore.Res.LoadAsync<GameObject>(path, Token);

            if (Destroyed)
                return;
            if (myResult?.Result != null)
            {
                this._branchPrefabs.Add(myResult.Result);
            }
        }


#region notice
        /// <summary>
        /// Adds the two slot notices to the base notices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("spritetrainfruitstringcmds_sit_add_fruit");
            list.Add("spritetrainfruitstringcmds_sit_delete_fruit");
            list.AddRange(base.ListenNotices());
            return list;
        }

        /// <summary>
        /// The base handler runs first. The add notice carries the slot transform and then the
        /// fruit transform; the delete notice carries only the slot.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "spritetrainfruitstringcmds_sit_add_fruit":
                    OnSitAddFruit((Transform)args[0], (Transform)args[1]);
                    break;
                case "spritetrainfruitstringcmds_sit_delete_fruit":
                    OnSitDeleteFruit((Transform)args[0]);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// A transform not in the current slot lists is ignored.
        /// </summary>
        private void OnSitAddFruit(Transform sitTran, Transform fruit)
        {
            TFruitStringSitWidget sit = GetSit(sitTran);
            if (sit != null)
            {
                sit.AddFruit(fruit);
            }
        }
        private void OnSitDeleteFruit(Transform sitTran)
        {
            TFruitStringSitWidget sit = GetSit(sitTran);
            if (sit != null)
            {
                sit.DeleteFruit();
            }
        }
        #endregion
        #region func
        /// <summary>
        /// Answer slots are searched first, then home slots. Only current, trimmed lists are
        /// searched, so spare slots return null.
        /// </summary>
        private TFruitStringSitWidget GetSit(Transform sitTran)
        {
           
            //anwser area
            for (int i = 0; i < _curAnswerSitList.Count; i++)
            {
                if (_curAnswerSitList[i].transform == sitTran)
                {
                    return _curAnswerSitList[i];
                }
            }
       
            //down fruit area
            for (int i = 0; i < _curFruitSitList.Count; i++)
            {
                if (_curFruitSitList[i].transform == sitTran)
                {
                    return _curFruitSitList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Linear match by transform; a null transform returns null at once.
        /// </summary>
        private TFruitStringFruitWidget GetFruit(Transform fruit)
        {
            if (fruit == null)
                return null;
            for (int i = 0; i < _fruitScriptList.Count; i++)
            {
                if (_fruitScriptList[i].transform == fruit)
                {
                    return _fruitScriptList[i];
                }
            }
            return null;
        }

        #endregion
    }
}
