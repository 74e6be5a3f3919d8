/*
 * Runs the scarecrow-hit training round: four crow widgets under ScarecrowParent are each filled
 * with a word from the current test list, and the child may tap one only after the spoken prompt
 * ends. A tap disables every crow, stores the index in _currentID and passes it to HasRespond; the
 * SelectedRightStep and SelectedMistake coroutines then act on that index. On a right answer the
 * sprite parent turns toward the chosen crow, sends the ball-tail effect to it and turns back. A
 * wrong answer shakes the word and either reveals the right crow or, when IsWrong3Times is set,
 * falls into the error feedback. In TV mode the crows are also registered as remote-control items.
 */
using System;
using System.Collections;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.UnitTesting;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainScarecrowHitSceneMediator : SpriteTrainListenBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainScarecrowHitSceneMediator";

        private readonly SpriteTrainScarecrowHitSceneView _view;

        private readonly SScene _sscene;
        /// <summary>
        /// Index of the last tapped crow, set in OnScarecrowClick; the answer coroutines and
        /// SpiritAttackCrow index _crowScripts with it.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Seconds per full turn: a turn's time is its angle difference over 360 times this value,
        /// so 180 degrees takes 0.5 s.
        /// </summary>
        private readonly float _rotateSpeed = 1f;
        /// <summary>
        /// Starting rotation of the sprite parent, captured in OnInitData; attack turn times are
        /// measured from it and ReturnBack rotates back to it.
        /// </summary>
        private Vector3 _spiritOldEuler;
        private ITimeHandler _timeHandler;

        private TScarecrowHitCrowWidget[] _crowScripts;

        /// <summary>
        /// Created in OnInitData and disposed in OnRemoved; supplies the cancellation token that
        /// ReturnBack's tween and delay share.
        /// </summary>
        private TokenRing _tokenRing;

        /// <summary>
        /// Crow GameObjects given to the TV remote; it stays null unless BindTVButton ran in TV
        /// mode, hence the null checks in BindItemButton and UnBindItemButton.
        /// </summary>
        private GameObject[] _buttons;

        public SpriteTrainScarecrowHitSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The view component must be a SpriteTrainScarecrowHitSceneView, since the other
            // members use _view without a null check.
            _view = viewComponent as SpriteTrainScarecrowHitSceneView;
            _sscene = scene;
            _trainingType = TrainingItemType.ScarecrowHit;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScarecrowHit.transform, typeof(UI_Frm_ScarecrowHitView),
                UIs.FrmScarecrowHit);
        }

        public override void OnInitData()
        {
            base.OnInitData();
            // Taken before any turn, so every turn time and the return turn refer to the scene's
            // initial facing.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
            _isShadowParentNull = true;

            _tokenRing = TokenRing.Create();
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            _crowScripts = new TScarecrowHitCrowWidget[4];
            // Slot i is filled from child i and given i as its id, so the id sent back to
            // OnScarecrowClick is the same index used for _crowScripts and for CurrentTestList in
            // UpdateExam.
            for (var i = 0; i < _view.ScarecrowParent_Transform.childCount; i++)
            {
                _crowScripts[i] = AddWidget<TScarecrowHitCrowWidget>(_view.ScarecrowParent_Transform.GetChild(i));
                _crowScripts[i].Init(i, OnScarecrowClick);
            }
        }

        public override void Init()
        {
            base.Init();
            _isPlayAddEffectInProcess = false;
            // The effect and hit objects are switched on at every Init; later showing and hiding
            // goes through EffectManager holders.
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            for (var i = 0; i < _crowScripts.Length; i++)
            {
                _crowScripts[i].hitEffect.SetActive(true);
            }

            SendNotification("audioplaymanagercmds_play_bgm",
                "spritetraincommon.seg/audio/bgm/bgmcgszb01001.ogg",
                BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            // After the base setup, each crow is reset and given the word at the same index in
            // CurrentTestList, one crow per frame.
            for (var i = 0; i < _crowScripts.Length; i++)
            {
                _crowScripts[i].SetCrowDefaultState();
                _crowScripts[i].UpdateData(_spriteTrainCommonProxy.CurrentTestList[i].WORD);
                yield return null;
            }

            // Crows stay unclickable until the opening voice and the forced word prompt end; the
            // callback clears isForcePlayWord to end the second wait.
            while (_isPlayingBeginVoice)
            {
                yield return null;
            }

            var isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true,false, () => isForcePlayWord = false);
            while (isForcePlayWord)
            {
                yield return null;
            }

            // Only now are the crows scaled to full size, their shadows and words shown and
            // clicking enabled.
            for (var i = 0; i < _crowScripts.Length; i++)
            {
                _crowScripts[i].crowTran.localScale = Vector3.one;
                _crowScripts[i].shadowObject.SetActive(true);
                _crowScripts[i].SetCanClick(true);
                _crowScripts[i].wordTran.gameObject.SetActive(true);
            }

            ShowCursor();
        }
        


        protected override IEnumerator SelectedMistake()
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
            // Shakes the tapped word 0.1 units sideways for 0.5 s; SetLink ties the tween to the
            // word's GameObject.
            _crowScripts[_currentID].wordTran.DOShakePosition(0.5f, new Vector3(0.1f, 0f, 0f), 20).SetLink(_crowScripts[_currentID].wordTran.gameObject);
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                // After the error feedback, clicking is re-enabled on the correct crow only.
                yield return PlayErrorAudioFeedback(_crowScripts[_spriteTrainCommonProxy.RightAnswerID].wordTran.position, ()=>_crowScripts[_spriteTrainCommonProxy.RightAnswerID].SetCanClick(true));

                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                }
                else
                {
                    // Outside GuideComplete, all words are hidden and the despair animation
                    // finishes before the base mistake handling.
                    for (var i = 0; i < _crowScripts.Length; i++)
                    {
                        _crowScripts[i].HideWord();
                    }
                    yield return PlaySpriteDespair();
                    yield return base.SelectedMistake();
                }
            }
            else
            {
                // Tips are blocked and the tip audio stopped for the whole feedback sequence; they
                // are allowed again only half a second after the progress notification.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                _crowScripts[_currentID].wrongObj.SetActive(true);
                yield return Coro.Wait(0.5f);
                _crowScripts[_currentID].wrongObj.SetActive(false);
                for (var i = 0; i < _crowScripts.Length; i++)
                {
                    // Every crow but the right one is hidden, so the right crow is left showing
                    // its right mark.
                    if (i != _spriteTrainCommonProxy.RightAnswerID)
                        _crowScripts[i].Hide();
                }
                _crowScripts[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(true);
                // The despair animation runs as its own coroutine so the voice and word replay are
                // not held up by it.
                StartCor(nameof(PlaySpriteDespair), PlaySpriteDespair());
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord,true,false, true);
                yield return Coro.Wait(1f);
                _crowScripts[_spriteTrainCommonProxy.RightAnswerID].rightObj.SetActive(false);
                _crowScripts[_spriteTrainCommonProxy.RightAnswerID].Hide();
                yield return base.SelectedMistake();
                SendNotification("spritetraincommoncmds_progress_up", false);
                yield return Coro.Wait(0.5f);
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg",Token);

            // The pop reads origin first, scales to 1.3 times it (a scale of 1 goes to 1.3) over
            // 0.2 s, then back to origin over 0.2 s in the completion callback.
            var origin = _crowScripts[_currentID].wordTran.localScale;
            _crowScripts[_currentID].wordTran.DOScale(origin * 1.3f, 0.2f).OnComplete(() =>
                _crowScripts[_currentID].wordTran.DOScale(origin, 0.2f).SetLink(_crowScripts[_currentID].wordTran.gameObject)).SetLink(_crowScripts[_currentID].wordTran.gameObject);
            
            // Every crow except the chosen one is hidden, one per frame.
            for (var i = 0; i < _crowScripts.Length; i++)
            {
                if (i != _currentID)
                {
                    _crowScripts[i].Hide();
                }
                yield return null;
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true,false, true);
            _audioWidget.PlayAnswerSuccessAudio();

            // The sprite turns and throws the ball before the hit effect plays on the chosen crow.
            yield return SpiritAttackCrow(true);

            App.Main.EffectManager.PlayHolders(_crowScripts[_currentID].hitEffect.name,
                _crowScripts[_currentID].hitEffect);
            _crowScripts[_currentID].BeingAttack();
            StartCor(nameof(PlayAddEffect),PlayAddEffect());
            // The crow is hidden 0.64 s after the hit, and the return turn starts 1.3 s after
            // that.
            yield return Coro.Wait(0.64f);
            _crowScripts[_currentID].Hide();
            yield return Coro.Wait(1.3f);
            // ReturnBack is not awaited; the loop waits on _isInMagic, not on the turn, before the
            // base right-answer step.
            ReturnBack().Forget();
            while (_isInMagic)
            {
                yield return null;
            }
            yield return base.SelectedRightStep(isRight);
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        private void OnScarecrowClick(int id)
        {
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
            for (var i = 0; i < _crowScripts.Length; i++)
            {
                _crowScripts[i].SetCanClick(false);
            }

            _currentID = id;
            SendNotification("spritetraincommoncmds_close_panel");
            HasRespond(id);
            HideCursor();
        }

        private IEnumerator SpiritAttackCrow(bool isRight)
        {
            // Angle from the sprite parent to the chosen crow comes from the proxy; crows at index
            // 2 or 3 get 180 degrees added.
            var angles = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, _crowScripts[_currentID].transform.position);
            if (_currentID > 1)
                angles += 180;
            // With a start yaw of 0 and angles of 90, the time is 90 / 360 * 1 = 0.25 s, and the
            // walk animation plays for that turn.
            var time = Mathf.Abs(angles - _spiritOldEuler.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, angles, 0), time).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            yield return Coro.Wait(time);
            // The ball starts 0.8 units above the sprite's head.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0f, 0.8f, 0f);

            App.Main.EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            PlaySpriteMagic();
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token);
            yield return Coro.Wait(0.8f);
            // The ball flies to 0.4 units above the crow in 0.4 s and its holder is hidden on
            // arrival; the 0.4 s wait below lines the end effect up with that arrival.
            var target = _crowScripts[_currentID].transform.position + new Vector3(0, 0.4f, 0);
            _view.BallTailEffect.transform.DOMove(target, 0.4f).SetLink(_view.BallTailEffect).OnComplete(
                () => { App.Main.EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect); });
            // The end effect plays only for a right answer; SelectedRightStep passes true.
            if (isRight)
            {
                yield return Coro.Wait(0.4f);
                _view.BallTailEndEffect.transform.position = target;
                App.Main.EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
            }
        }

        private async UniTaskVoid ReturnBack()
        {
            var token = _tokenRing.GetToken("ReturnBack");
            // Time uses the current local yaw against the starting yaw: from 90 back to 0 it takes
            // 90 / 360 * 1 = 0.25 s.
            var time = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) / 360 * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, time).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject).SetToken(token).GetAwaiter();
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            // The rotation tween and this delay share one token, so cancelling it stops both.
            await UniTask.DelaySeconds(time, cancellationToken: token);
            // Idle is set after the turn unless the sprite was switched to Happy2 meanwhile, so
            // that animation is not cut off.
            if (_spriteWidget.CurrentSpiritAnimation != AnimationTrigger.Happy2)
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // The null-conditional covers removal before OnInitData created the ring.
            _tokenRing?.Dispose();
        }

        protected override void BindTVButton()
        {
            // All TV setup is skipped unless the proxy's isTV flag is set.
            if (!_spriteTrainCommonProxy.isTV)
                return;
            base.BindTVButton();
            SendNotification("tvremotecontrollercmds_add_manifest", _spriteTrainCommonProxy.tvName);
            _buttons = new GameObject[_crowScripts.Length];
            
            // A single RemoteControlItemConfig on ScarecrowParent holds one entry per crow, with
            // the crow transform as the item and its word transform as the anchor.
            var item = _view.ScarecrowParent_Transform.gameObject.AddComponent<RemoteControlItemConfig>();
            for (int i = 0; i < _crowScripts.Length; i++)
            {
                _buttons[i] = _crowScripts[i].crowTran.gameObject;
                var itemInfo = new RemoteControlItemConfigInfo();
                itemInfo.item = _buttons[i];
                itemInfo.anchor = _crowScripts[i].wordTran.gameObject;
                item.configs.Add(itemInfo);
            }
            SendNotification("tvremotecontrollercmds_add_item_config", _spriteTrainCommonProxy.tvName, item);
        }

        protected override void BindItemButton()
        {
            base.BindItemButton();
            if (_buttons != null)
                SendNotification("tvremotecontrollercmds_add_buttons", _spriteTrainCommonProxy.tvName, _buttons);
        }

        protected override void SetDefaultButton()
        {
            base.SetDefaultButton();
            // Int Random.Range excludes its upper bound, so the default focus is a random crow
            // from index 0 to Length - 1.
            ChineseCharacterUtility.SetTVDefault(_spriteTrainCommonProxy.tvName, _crowScripts[UnityEngine.Random.Range(0,_crowScripts.Length)].crowTran.gameObject);
        }

        protected override void UnBindItemButton()
        {
            base.UnBindItemButton();
            if (_buttons != null)
                SendNotification("tvremotecontrollercmds_remove_buttons", _spriteTrainCommonProxy.tvName, _buttons);
        }

        protected override void UnBindTVButton()
        {
            if (!_spriteTrainCommonProxy.isTV)
                return;
            base.UnBindTVButton();
            // Item buttons are unbound before the item config and manifest are removed, the
            // reverse of the binding order.
            UnBindItemButton();
            SendNotification("tvremotecontrollercmds_remove_item_config", _spriteTrainCommonProxy.tvName);
            SendNotification("tvremotecontrollercmds_remove_manifest", _spriteTrainCommonProxy.tvName);
        }
    }
}
