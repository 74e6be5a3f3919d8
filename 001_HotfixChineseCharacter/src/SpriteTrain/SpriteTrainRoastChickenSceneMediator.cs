/*
 * Runs the roast-chicken listening exercise on top of the shared listen-training base. After the
 * base flow and the spoken prompt, four chicken items are filled with the current test words and
 * made clickable. A click turns off every item, stores the chosen index in _currentID and passes
 * it to the base answer check, which then runs either SelectedRightStep or SelectedMistake; both
 * read _currentID, so the click must come first. A correct pick makes the sprite turn, throw a
 * fireball, roast the chicken, turn back and eat it. A wrong pick shakes the word and either
 * replays the answer or, on the third mistake, points the learner to it.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainRoastChickenSceneMediator : SpriteTrainListenBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainRoastChickenSceneMediator";

        private readonly SpriteTrainRoastChickenSceneView _view;
        private readonly SScene _sscene;

        private TRoastChickenItemWidget[] _chickenItems;

        /// <summary>
        /// Turn time is the angle divided by 360 times this value, so a full turn takes one second
        /// at 1.
        /// </summary>
        private readonly float _rotateSpeed = 1f;
        /// <summary>
        /// Captured once in OnInitData; after each ignite the sprite rotates back to this facing.
        /// </summary>
        private Vector3 _spiritOldEuler;

        private int _currentID;
        /// <summary>
        /// Reused control-point buffer for CreatePath: start, two bend points, end.
        /// </summary>
        private Vector3[] _path = new Vector3[4];
        private GameObject[] _buttons;

        public SpriteTrainRoastChickenSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as SpriteTrainRoastChickenSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.RoastChicken;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_RoastChicken.transform, typeof(UI_Frm_RoastChickenView), UIs.FrmRoastChicken);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            // Each child of the chicken parent becomes an item whose child index is its id;
            // UpdateExam matches that index to the same index of CurrentTestList.
            _chickenItems = new TRoastChickenItemWidget[4];
            for (int i = 0; i < _view.ChickenParent_Transform.childCount; i++)
            {
                _chickenItems[i] = AddWidget<TRoastChickenItemWidget>(_view.ChickenParent_Transform.GetChild(i));
                _chickenItems[i].Init(i, OnChickenItemClick);
            }
        }

        public override void Init()
        {
            base.Init();
            _isPlayAddEffectInProcess = false;
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            _view.EatEffect.SetActive(true);
            for (int i = 0; i < _chickenItems.Length; i++)
            {
                _chickenItems[i].fireEffect.SetActive(true);
                _chickenItems[i].failEffect.SetActive(true);
            }

            SendNotification(SpriteTrainRoastChickenCmds.SET_ITEM_WORD, new object[] { _chickenItems });
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01009.ogg", BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            // Chickens only appear after the intro voice and the forced word playback have both
            // finished, so the word is heard before the choices are shown.
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            var isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false, () => { isForcePlayWord = false; });
            while (isForcePlayWord)
            {
                yield return null;
            }

            Audio.Sound.PlayAsync("spritetrainroastchicken.seg/audio/sound/sfxcgszb01010.ogg", Token, false);

            for (int i = 0; i < _chickenItems.Length; i++)
            {
                // Item i shows entry i of CurrentTestList, so the list must have at least as many
                // entries as there are items.
                _chickenItems[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD);
                _chickenItems[i].Show(0.2f);
            }

            // Clicks are enabled only after the 0.2 second show animation has had time to run.
            yield return Coro.Wait(0.2f);

            for (int i = 0; i < _chickenItems.Length; i++)
            {
                _chickenItems[i].SetChickenCanClick(true);
            }

            ShowCursor();
        }

        protected override IEnumerator SelectedMistake()
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token, false);
            // Before the third mistake, the wrong word is shaken, marked wrong for half a second,
            // and then every item except the right answer is hidden. On the third mistake it is
            // only shaken, and the learner is led to the right answer instead.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                _chickenItems[_currentID].wordTran.DOShakePosition(0.3f, new Vector3(30f, 30f, 0f))
                    .SetLink(_chickenItems[_currentID].wordTran.gameObject);
            }
            else
            {
                // Tip audio stays off while the wrong-answer feedback runs and is turned back on
                // at the end of the earlier-mistake branch.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _chickenItems[_currentID].wordTran.DOShakePosition(0.3f, new Vector3(30f, 30f, 0f))
                    .SetLink(_chickenItems[_currentID].wordTran.gameObject);
                _chickenItems[_currentID].SetWrong();
                yield return Coro.Wait(0.5f);
                _chickenItems[_currentID].SetNormal();
                for (int i = 0; i < _chickenItems.Length; i++)
                {
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                    {
                        _chickenItems[i].Hide(0.2f);
                    }

                    // Yielding inside the loop spreads the hide calls one frame apart.
                    yield return null;
                }
            }

            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                // Despair runs on the scene coroutine list so it plays alongside the error
                // feedback. The feedback callback makes only the right chicken clickable again.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySpriteDespair());
                yield return PlayErrorAudioFeedback(_chickenItems[_spriteTrainCommonProxy.RightAnswerID].wordTran.position, () =>
                {
                    _chickenItems[_spriteTrainCommonProxy.RightAnswerID].SetChickenCanClick(true);
                    ShowCursor();
                }, true);

                // In the guide-complete link, the right answer is then played through the normal
                // success sequence with isRight false. Otherwise the base mistake handling runs,
                // and every word is collapsed to zero scale.
                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                    yield return SelectedRightStep(false);
                }
                else
                {
                    yield return base.SelectedMistake();

                    for (int i = 0; i < _chickenItems.Length; i++)
                    {
                        _chickenItems[i].wordTran.localScale = Vector3.zero;
                    }
                }
            }
            else
            {
                // On earlier mistakes the right answer is highlighted while the voice and word
                // play. After a one second pause it is hidden, and the base step runs before
                // progress is reported with false.
                _chickenItems[_spriteTrainCommonProxy.RightAnswerID].SetRight();
                StartCor("PlaySpriteDespair", PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);
                yield return Coro.Wait(1f);
                _chickenItems[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                _chickenItems[_spriteTrainCommonProxy.RightAnswerID].Hide(0.2f);
                yield return Coro.Wait(0.2f);
                yield return base.SelectedMistake();

                SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        private void OnChickenItemClick(int id)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token, false);
            //禁用点击
            for (int i = 0; i < _chickenItems.Length; i++)
            {
                _chickenItems[i].SetChickenCanClick(false);
            }

            _currentID = id;
            SendNotification(SpriteTrainCommonCmds.CLOSE_PANEL);
            HasRespond(id);
            HideCursor();
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            // Pulses the chosen word to 1.2 scale and back while the other chickens are hidden one
            // per frame.
            _chickenItems[_currentID].wordTran.DOScale(Vector3.one * 1.2f, 0.2f)
                .SetLink(_chickenItems[_currentID].wordTran.gameObject)
                .OnComplete(() =>
                {
                    _chickenItems[_currentID].wordTran
                        .DOScale(Vector3.one, 0.2f).SetLink(_chickenItems[_currentID].wordTran.gameObject);
                });
            for (int i = 0; i < _chickenItems.Length; i++)
            {
                if (i != _currentID)
                {
                    _chickenItems[i].Hide(0.2f);
                }

                yield return null;
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);

            // Killing the word's tweens first stops the pending scale-back tween from undoing the
            // zero scale set next.
            _chickenItems[_currentID].wordTran.DOKill();
            _chickenItems[_currentID].wordTran.localScale = Vector3.zero;


            _audioWidget.PlayAnswerSuccessAudio();
            yield return SpriteIgnite();
            _chickenItems[_currentID].Roast(1.5f);
            // The chicken is only moved once the magic animation flag clears.
            while (_isInMagic)
            {
                yield return null;
            }

            // Example: old y 0 and current y 90 gives 90 / 360 * 1 = 0.25 seconds of linear
            // turning, with the walk animation switching to idle when it ends.
            float rotateTime = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360f *
                               _rotateSpeed;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, rotateTime).SetEase(Ease.Linear)
                .SetLink(_view.SpriteParent_Transform.gameObject)
                .OnComplete(() => { _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle); });

            yield return Coro.Wait(1.5f);

            Vector3 offset = new Vector3(0, 0.1f, -0.3f);
            var newPos = _spriteWidget.GetSpriteMouthPos() + offset;
            // A chicken in front of the mouth on z moves straight to the mouth in 0.5 seconds. One
            // behind it follows a Catmull-Rom curve through CreatePath's points in 0.8 seconds, so
            // it arcs around.
            if (_chickenItems[_currentID].chickenTran.position.z < _spriteWidget.GetSpriteMouthPos().z)
            {
                //从前往后
                _chickenItems[_currentID].chickenTran.DOMove(newPos, 0.5f)
                    .SetLink(_chickenItems[_currentID].chickenTran.gameObject);
                yield return Coro.Wait(0.5f);
            }
            else
            {
                //从后往前
                CreatePath(_chickenItems[_currentID].chickenTran.position, newPos);
                _chickenItems[_currentID].chickenTran.DOPath(_path, 0.8f, PathType.CatmullRom, PathMode.Full3D)
                    .SetLink(_chickenItems[_currentID].chickenTran.gameObject);
                yield return Coro.Wait(0.8f);
            }
            
            _chickenItems[_currentID].chickenEffect.SetActive(false);
            StartCor("PlayAddEffect", PlayAddEffect());
            if (_spriteWidget.MouthTransform != null)
            {
                // The eat effect is reparented to the mouth with identity local transform so it
                // plays at and follows the mouth.
                _view.EatEffect.transform.SetParent(_spriteWidget.MouthTransform);
                _view.EatEffect.transform.localPosition = Vector3.zero;
                _view.EatEffect.transform.localEulerAngles = Vector3.zero;
                _view.EatEffect.transform.localScale = Vector3.one;
                EffectManager.PlayHolders(_view.EatEffect.name, _view.EatEffect);
            }

            // The chicken shrinks to nothing in the first fifth of the eat animation, for example
            // 0.4 seconds of a 2 second eat, and the effect is hidden when the full eat time has
            // passed.
            float eatTime = PlaySpriteEat();
            _chickenItems[_currentID].chickenTran.DOScale(0, eatTime * 0.2f)
                .SetLink(_chickenItems[_currentID].chickenTran.gameObject);
            yield return Coro.Wait(eatTime);
            EffectManager.HideHolders(_view.EatEffect.name, _view.EatEffect);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            yield return base.SelectedRightStep(isRight);
        }

        private IEnumerator SpriteIgnite()
        {
            // Chickens with id above 1 get 180 degrees added to the computed angle. Turn time is
            // measured from the stored original facing, so an angle of 270 from an old y of 90
            // takes 0.5 seconds.
            float angle = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(
                _view.SpriteParent_Transform.position,
                _view.ChickenParent_Transform.GetChild(_currentID).position);
            if (_currentID > 1)
            {
                angle += 180;
            }

            float rotateTime = Mathf.Abs(angle - _spiritOldEuler.y) / 360f * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, angle, 0), rotateTime).SetEase(Ease.Linear)
                .SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(rotateTime);
            // The fireball appears 1.5 units above the head and flies to the chicken's fire point
            // in 0.4 seconds after a 0.8 second cast. It is then swapped for the impact effect at
            // that point.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0, 1.5f, 0);
            EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            PlaySpriteMagic();
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token, false);
            yield return Coro.Wait(0.8f);
            _view.BallTailEffect.transform.DOMove(_chickenItems[_currentID].firePos.position, 0.4f)
                .SetLink(_view.BallTailEffect);
            yield return Coro.Wait(0.4f);
            _view.BallTailEndEffect.transform.position = _chickenItems[_currentID].firePos.position;
            EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
        }

        /// <summary>
        /// Example: pos1 (0,0,2) and pos4 (1,1,0) give bend points (0.1,0,0.5) and (0.3,1,-0.3).
        /// These move 10% and 30% of the way toward the end on x, and the second bend point sits at
        /// the end height, 0.3 in front of the target.
        /// </summary>
        private void CreatePath(Vector3 pos1, Vector3 pos4)
        {
            _path[0] = pos1;
            _path[3] = pos4;

            _path[1].x = pos1.x + (pos1.x - pos4.x) * -0.1f;
            _path[1].y = pos1.y;
            _path[1].z = 0.5f * (pos1.z + pos4.z - 1);

            _path[2].x = pos1.x + (pos1.x - pos4.x) * -0.3f;
            _path[2].y = pos4.y;
            _path[2].z = pos4.z - 0.3f;
        }

        protected override void BindTVButton()
        {
            // Outside TV mode _buttons stays null, so the item bind and unbind overrides send
            // nothing.
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }

            base.BindTVButton();
            SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, _spriteTrainCommonProxy.tvName);
            _buttons = new GameObject[_chickenItems.Length];
            for (int i = 0; i < _chickenItems.Length; i++)
            {
                // The chicken rack objects act as the remote-control focus targets, one per item
                // in item order.
                _buttons[i] = _chickenItems[i].chickenRackTran.gameObject;
            }
        }

        protected override void BindItemButton()
        {
            base.BindItemButton();

            if (_buttons != null)
                SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, _spriteTrainCommonProxy.tvName, _buttons);
        }

        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            // A random rack gets the initial remote focus.
            ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName,
                _chickenItems[Random.Range(0, _chickenItems.Length)]
                    .chickenRackTran.gameObject);
        }

        protected override void UnBindItemButton()
        {
            base.UnBindItemButton();
            if (_buttons != null)
                SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, _spriteTrainCommonProxy.tvName, _buttons);
        }

        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
            {
                return;
            }

            base.UnBindTVButton();
            // Item buttons are removed here before the manifest itself is removed.
            UnBindItemButton();
            SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, _spriteTrainCommonProxy.tvName);
        }
    }
}
