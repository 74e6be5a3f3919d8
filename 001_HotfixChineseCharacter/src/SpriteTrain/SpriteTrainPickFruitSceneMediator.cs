/*
 * Runs the pick-fruit round of the sprite training. It builds one widget per child of the view's
 * fruit parent, and each widget's click reports its index through OnFruitClick to HasRespond.
 * UpdateExam waits for the opening voice and the spoken word, gives every fruit its word and the
 * current prefab, then enables clicks. SelectedRightStep and SelectedMistake play the outcome
 * while clicks stay off; they share _currentID, which OnFruitClick sets, and SelectedRightStep
 * waits on the _isEatting flag that PlaySpiritEatFruit raises. On TV builds the fruits are
 * registered with the remote controller each round and removed once a fruit is chosen or the scene
 * unbinds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainPickFruitSceneMediator : SpriteTrainWordGroupBaseSceneMediator
    {
        /// <summary>
        /// Hides the base NAME with new; this string is what the constructor passes to the base as
        /// the mediator name.
        /// </summary>
        public new const string NAME = "SpriteTrainPickFruitSceneMediator";
        private readonly SpriteTrainPickFruitSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// One widget per child of FruitParent_Transform; the array index is also the id handed
        /// back to OnFruitClick.
        /// </summary>
        private TPickFruitFruitWidget[] _fruitWidgets;
        /// <summary>
        /// Four slots filled in LoadFruit order; a slot whose load returns no result stays null.
        /// </summary>
        private GameObject[] _fruitPrefabs;
        /// <summary>
        /// Index of the fruit clicked last; set only by OnFruitClick and read by both outcome
        /// coroutines.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Chooses which prefab every fruit uses this round; it is advanced before use, so after
        /// OnInitData resets it to 0 the first round uses slot 1.
        /// </summary>
        private int _curFruitIndex;
        /// <summary>
        /// World units per second, but PlaySpiritEatFruit flies the fruit in half of distance /
        /// speed.
        /// </summary>
        private readonly float _fruitMoveSpeed = 2f;
        /// <summary>
        /// True while PlaySpiritEatFruit runs; SelectedRightStep does not finish until it is false
        /// again.
        /// </summary>
        private bool _isEatting;
        /// <summary>
        /// The fruit objects last given to the TV remote controller, kept so UnBindFruit removes
        /// that same set.
        /// </summary>
        private GameObject[] _buttons;
        public SpriteTrainPickFruitSceneMediator(object viewComponent, SScene scene) : base(NAME,viewComponent)
        {
            _view = viewComponent as SpriteTrainPickFruitSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.PickFruit;
            _isPlayAddEffectInProcess = false;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_PickFruit.transform, typeof(UI_Frm_PickFruitView),
                Main.UIs.FrmPickFruit);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            // Cleared here and set true only at the end of LoadFruit, so the flag reports that the
            // fruit prefabs have finished loading.
            _isLoadOtherDone = false;
            _curFruitIndex = 0;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // The fruit count comes from the scene hierarchy; UpdateFruitData reads
            // CurrentTestList by the same indices, so that list needs at least this many entries.
            _fruitWidgets = new TPickFruitFruitWidget[_view.FruitParent_Transform.childCount];
            for (int i = 0; i < _fruitWidgets.Length; i++)
            {
                _fruitWidgets[i] = AddWidget<TPickFruitFruitWidget>(_view.FruitParent_Transform.GetChild(i));
                _fruitWidgets[i].Init(i, OnFruitClick);
            }
        }

        public override void Init()
        {
            base.Init();
            SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg",
                BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            // Polls each frame until the begin voice has finished, so the word is not spoken over
            // it.
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            // The callback clears this local flag and the loop below polls it, so fruits become
            // clickable only after the word has been read.
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, false, ()=> { isForcePlayWord = false;});
            while (isForcePlayWord)
            {
                yield return null;
            }

            // Clicks are enabled only at the end of UpdateFruitData.
            yield return UpdateFruitData();
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            Audio.Sound.PlayAsync("spritetrainpickfruit.seg/audio/sound/sfxcgszb01040.ogg", Token);
            // Every fruit except the chosen one fades out over 0.5 s.
            for (int i = 0; i < _fruitWidgets.Length; i++)
            {
                if (i != _currentID)
                {
                    _fruitWidgets[i].HideFruit(0.5f);
                }
            }

            // The word's world position is projected to the screen by the scene camera and back
            // into the world by the UI camera; z is zeroed so the flying panel lies on the UI
            // plane.
            Vector3 wordPos = _view.MainCamera_Camera.WorldToScreenPoint(_fruitWidgets[_currentID].wordTran.position);
            Vector3 worldPosition = AppCore.UI.uiCamera.ScreenToWorldPoint(wordPos);
            worldPosition.z = 0;
            SendNotification(SpriteTrainCommonCmds.FLY_WORD_GROUP_PANEL, _fruitWidgets[_currentID].GetCurrentWord(), worldPosition);
            // The original word is hidden so that only the flying copy is seen.
            _fruitWidgets[_currentID].wordTran.gameObject.SetActive(false);
            // Eating runs as a separate coroutine; this method waits on _isEatting further down.
            StartCor("PlaySpiritEatFruit", PlaySpiritEatFruit());
            yield return Coro.Wait(0.5f);
            yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, false, false, true);
            yield return base.SelectedRightStep(isRight);
            string path = _audioWidget.PlayAnswerSuccessAudio();
            yield return Coro.Wait(1.0f);
            // The step ends only when both the eating animation and the success voice have
            // finished; the voice is polled every 0.1 s until Audio.Voice.GetInfo returns null.
            while (_isEatting)
            {
                yield return null;
            }
            while (Audio.Voice.GetInfo(path) != null)
            {
                yield return Coro.Wait(0.1f);
            }
        }

        protected override IEnumerator SelectedMistake()
        {
            // While IsWrong3Times is false, the tip is suppressed and the wrong mark shown; the
            // else branch below clears the mark and turns the tip back on.
            if (!_spriteTrainCommonProxy.IsWrong3Times)
            {
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _fruitWidgets[_currentID].wrongObj.SetActive(true);
            }
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
            // The chosen fruit shakes on every wrong answer, and the tween is linked to the
            // fruit's GameObject.
            _fruitWidgets[_currentID].transform.DOShakePosition(0.8f, new Vector3(0.2f, 0, 0), 10, 90, false, true)
                .SetEase(Ease.OutBounce).SetLink(_fruitWidgets[_currentID].gameObject);

            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                // Third mistake: the error feedback points at the right answer's word, and its
                // callback makes only that fruit clickable.
                yield return PlayErrorAudioFeedback(_fruitWidgets[_spriteTrainCommonProxy.RightAnswerID].wordTran.position, delegate
                {
                    _fruitWidgets[_spriteTrainCommonProxy.RightAnswerID].SetFruitCanClick(true);
                });
                // In the GuideComplete link the round goes on through SelectedRightStep with
                // isRight false; otherwise the sprite despairs and every fruit is hidden.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return base.SelectedMistake();
                    StartCor("PlaySpriteDespair", PlaySpriteDespair());
                    for (int i = 0; i < _fruitWidgets.Length; i++)
                    {
                        _fruitWidgets[i].HideFruit(0.5f);
                    }
                    yield return Coro.Wait(0.5f);
                }
            }
            else
            {
                // Earlier mistakes: the wrong mark stays for 0.8 s, then only the right fruit
                // stays visible and marked while the voice and the word play, and progress is
                // raised with false.
                yield return base.SelectedMistake();
                yield return Coro.Wait(0.8f);
                _fruitWidgets[_currentID].wrongObj.SetActive(false);
                for (int i = 0; i < _fruitWidgets.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                    {
                        _fruitWidgets[i].HideFruit(0.5f);
                    }
                }
                _fruitWidgets[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(true);
                StartCor("PlaySpriteDespair",PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, false, false, true);
                yield return Coro.Wait(1f);
                _fruitWidgets[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(false);
                _fruitWidgets[_spriteTrainCommonProxy.RightAnswerID].HideFruit(0.5f);
                SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            // Moves the camera to a fixed local point while keeping its z, and in parallel shrinks
            // the orthographic size to 63.3 % over 0.8 s; for example, size 5 becomes 3.165.
            _view.MainCamera_Camera.transform
                .DOLocalMove(new Vector3(0.19f, 0.38f, _view.MainCamera_Camera.transform.localPosition.z), 0.8f)
                .SetLink(_view.MainCamera_Camera.gameObject);
            // The screen adapter component is destroyed before the zoom tween starts;
            // Object.Destroy removes it at the end of the frame.
            var cameraScreenAdapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
            if (cameraScreenAdapter != null)
            {
                Object.Destroy(cameraScreenAdapter);
            }
            
            _view.MainCamera_Camera.DOOrthoSize(_view.MainCamera_Camera.orthographicSize * 0.633f, 0.8f)
                .SetLink(_view.MainCamera_Camera.gameObject);
            // 0.81 s is just over the 0.8 s tweens, so the zoom has finished before the happy
            // animation starts.
            yield return Coro.Wait(0.81f);
            yield return PlaySpriteFinishHappy();
        }

        private IEnumerator PlaySpiritEatFruit()
        {
            _isEatting = true;
            _view.Tree_Animator.SetTrigger("Shake");
            _fruitWidgets[_currentID].HideWord();
            Transform fruit = _fruitWidgets[_currentID].fruitTran;
            Audio.Sound.PlayAsync("spritetrainpickfruit.seg/audio/sound/sfxcgszb01041.ogg", Token);
            // The target is the sprite's mouth, moved 2 units toward the camera on z.
            Vector3 pos = _spriteWidget.GetSpriteMouthPos() + new Vector3(0, 0, -2f);
            // For example, a distance of 4 units gives moveTime 4 / 2 = 2, and the fruit flies for
            // moveTime / 2 = 1 s.
            float dis = Vector3.Magnitude(pos - fruit.position);
            float moveTime = dis / _fruitMoveSpeed;
            yield return Coro.Wait(0.2f);
            fruit.DOMove(pos, moveTime/2f).SetLink(fruit.gameObject);
            fruit.DOScale(0.8f, moveTime/2f).SetLink(fruit.gameObject);
            yield return Coro.Wait(moveTime/2f);
            // The eat effect plays only when the sprite has a mouth transform; it is reparented
            // there with its local transform reset so it sits exactly on the mouth.
            if (_spriteWidget.MouthTransform != null)
            {
                _view.EatEffect.transform.SetParent(_spriteWidget.MouthTransform);
                _view.EatEffect.transform.localPosition = Vector3.zero;
                _view.EatEffect.transform.localEulerAngles = Vector3.zero;
                _view.EatEffect.transform.localScale = Vector3.one;
                App.Main.EffectManager.PlayHolders(_view.EatEffect.name, _view.EatEffect);
            }
            // PlaySpriteEat returns the eating duration; the fruit shrinks to zero in the first
            // half of it, and the effect is hidden once the full duration has passed.
            float eatTime = PlaySpriteEat();
            fruit.DOScale(0, eatTime * 0.5f).SetLink(fruit.gameObject);
            StartCor("PlayAddEffect", PlayAddEffect());
            yield return Coro.Wait(eatTime);
            App.Main.EffectManager.HideHolders(_view.EatEffect.name, _view.EatEffect);
            _isEatting = false;
        }
        
        private IEnumerator UpdateFruitData()
        {
            // With four slots the index cycles 1, 2, 3, 0, …; every fruit in a round shares the
            // same prefab.
            _curFruitIndex = (_curFruitIndex + 1) % _fruitPrefabs.Length;
            for (int i = 0; i < _fruitWidgets.Length; i++)
            {
                // Widget i shows word i of the current test list.
                _fruitWidgets[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD, _fruitPrefabs[_curFruitIndex]);
            }
            // TV buttons are bound first, then clicks wait 0.5 s.
            BindFruit();
            yield return Coro.Wait(0.5f);
            SetAllFruitCanClick(true);
        }

        /// <summary>
        /// Toggles clicking on every fruit and shows or hides the cursor to match.
        /// </summary>
        private void SetAllFruitCanClick(bool or)
        {
            for (int i = 0; i < _fruitWidgets.Length; i++)
            {
                _fruitWidgets[i].SetFruitCanClick(or);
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
        /// <summary>
        /// Entry point for a fruit click. Clicking is disabled at once, so each round accepts only
        /// one answer; the TV buttons are removed, and the index is passed to HasRespond.
        /// </summary>
        public void OnFruitClick(int id)
        {
            _currentID = id;
            SetAllFruitCanClick(false);
            UnBindFruit();
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
            HasRespond(id);
        }

        protected override void LoadOther()
        {
            base.LoadOther();
            LoadFruit();
        }

        /// <summary>
        /// The four prefabs load one after another. After each await, a destroyed mediator stops
        /// the load, and then _isLoadOtherDone stays false. As an async void method, its caller
        /// cannot await it.
        /// </summary>
        private async void LoadFruit()
        {
            _fruitPrefabs = new GameObject[4];
            var perObj = await AppCore.Res.LoadAsync<GameObject>("spritetrainpickfruit.seg/prefab/mangosteen.prefab",
                Token);
            if (Destroyed) return;
            if ((perObj?.Result) !=null)
            {
                _fruitPrefabs[0] = perObj.Result;
            }
            perObj = await AppCore.Res.LoadAsync<GameObject>("spritetrainpickfruit.seg/prefab/orange.prefab",
                Token);
            if (Destroyed) return;
            if ((perObj?.Result) !=null)
            {
                _fruitPrefabs[1] = perObj.Result;
            }   
            perObj = await AppCore.Res.LoadAsync<GameObject>("spritetrainpickfruit.seg/prefab/peach.prefab",
                Token);
            if (Destroyed) return;
            if ((perObj?.Result) !=null)
            {
                _fruitPrefabs[2] = perObj.Result;
            }
            perObj = await AppCore.Res.LoadAsync<GameObject>("spritetrainpickfruit.seg/prefab/apple.prefab",
                Token);
            if (Destroyed) return;
            if ((perObj?.Result) !=null)
            {
                _fruitPrefabs[3] = perObj.Result;
            }
            _isLoadOtherDone = true;
        }
        
        /// <summary>
        /// Only on TV: registers the manifest after the base binding.
        /// </summary>
        protected override void BindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }
            base.BindTVButton();
            SendNotification("tvremotecontrollercmds_add_manifest", _spriteTrainCommonProxy.tvName);
        }

        /// <summary>
        /// Rebuilds _buttons from the current fruits every round, then adds them and sets explicit
        /// navigation and wrap-around with the arguments shown.
        /// </summary>
        private void BindFruit()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }

            _buttons = new GameObject[_fruitWidgets.Length];
            for (int i = 0; i < _fruitWidgets.Length; i++)
            {
                _buttons[i] = _fruitWidgets[i].fruitTran.gameObject;
            }
            SendNotification("tvremotecontrollercmds_add_buttons", _spriteTrainCommonProxy.tvName, _buttons);
            SendNotification("tvremotecontrollercmds_set_navigation_mode", _spriteTrainCommonProxy.tvName, 0, RemoteControlNavigation.Mode.Explicit);
            SendNotification("tvremotecontrollercmds_set_warp_around", _spriteTrainCommonProxy.tvName, 0, true);
        }

        /// <summary>
        /// Removes the set registered last; _buttons is null until BindFruit has run once.
        /// </summary>
        private void UnBindFruit()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }

            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, _buttons);
            }
        }

        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            // Picks a random fruit as the TV default focus.
            var button = _fruitWidgets[Random.Range(0, _fruitWidgets.Length)].fruitTran.gameObject;
            if (button != null)
            {
                ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName, button);
            }
        }

        /// <summary>
        /// Only on TV. The order is: base unbinding, then the fruit buttons, then the manifest
        /// last.
        /// </summary>
        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }
            base.UnBindTVButton();
            UnBindFruit();
            SendNotification("tvremotecontrollercmds_remove_manifest", _spriteTrainCommonProxy.tvName);
        }
    }
}
