/*
 * Runs the lantern-lighting question loop for this scene. The UI mediator sends the option widgets
 * through SET_ITEM. UpdateExam fills them with the current test words and enables clicks,
 * OnConfirmItem debounces a click and passes the widget index to HasRespond, and the right or
 * wrong coroutine then plays feedback. A right answer turns the sprite toward lantern _lightIndex,
 * flies a light ball into it, switches on its glow child and rotates back, while the ordinary
 * wrong branch only reveals the right option. Each of those two paths advances _lightIndex by one,
 * so lanterns are used in child order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.UnitTesting;
using Object = System.Object;
using System.Threading;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainLightLanternSceneMediator : SpriteTrainLookBaseSceneMediator
    {
        public new const string NAME = "SpriteTrainLightLanternSceneMediator"; 
        private readonly SpriteTrainLightLanternSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Option widgets supplied by SET_ITEM; the field is null until that notice arrives, so
        /// most uses guard against null first.
        /// </summary>
        private TLightLanternItemWidget[] _items;
        
        /// <summary>
        /// Lantern transforms in child order, and at the same index each lantern's first child,
        /// which is switched on as its lit glow.
        /// </summary>
        private Transform[] _lights;
        private GameObject[] _lightEffects;
        
        //灯的下标
        private int _lightIndex;
        /// <summary>
        /// Index of the last accepted option; it equals the widget's position in _items because
        /// UpdateExam gives each widget its loop index as id.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Real time of the last accepted click, used by OnConfirmItem to drop clicks less than 0.5
        /// s apart.
        /// </summary>
        private float _timeing;
        
        // 浮灵位置
        private Vector3 _spiritOldEuler;
        /// <summary>
        /// Seconds per full 360-degree turn: turn durations are angle / 360 * _rotateSpeed, so a
        /// 90-degree turn takes 0.25 s.
        /// </summary>
        private readonly float _rotateSpeed = 1f;

        /// <summary>
        /// Supplies the cancellation token that ReturnBack waits on, and is disposed in OnRemoved.
        /// </summary>
        private TokenRing _tokenRing;
        
        public SpriteTrainLightLanternSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            this._view = viewComponent as SpriteTrainLightLanternSceneView;
            this._sscene = scene;
            _trainingType = TrainingItemType.LightLantern;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(SpriteTrainLightLanternCmds.SET_ITEM);
            notices.AddRange(base.ListenNotices());
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            
            switch (name)
            {
                case SpriteTrainLightLanternCmds.SET_ITEM:
                    // The sender wraps the array as the first argument; each widget reports its id
                    // to OnConfirmItem when it is clicked while enabled.
                    _items = args[0] as TLightLanternItemWidget[];
                    for (int i = 0; i < _items.Length; i++)
                    {
                        _items[i].SetClickCallback(OnConfirmItem);
                    }
                    break;
            }
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_LightLantern.transform, typeof(UI_Frm_LightLanternView), Main.UIs.FrmLightLantern);
        }
        
        public override void OnInitData()
        {
            base.OnInitData();
            
            _lightIndex = 0;
            // Resting yaw of the sprite: SpriteLight measures its turn from it and ReturnBack
            // rotates back to it.
            _spiritOldEuler = _view.SpriteParent_Transform.eulerAngles;
            _isPlayAddEffectInProcess = false;
            _lights = new Transform[_view.LanternParent_Transform.childCount];
            _lightEffects = new GameObject[_view.LanternParent_Transform.childCount];

            for (int i = 0; i < _lights.Length; i++)
            {
                _lights[i] = _view.LanternParent_Transform.GetChild(i);
                // Each lantern must have at least one child, or GetChild(0) throws here.
                _lightEffects[i] = _lights[i].GetChild(0).gameObject;
            }

            _tokenRing = TokenRing.Create();
        }

        public override void Init()
        {
            base.Init();
            
            _view.BallTailEffect.SetActive(true);
            _view.BallTailEndEffect.SetActive(true);
            _view.LanternWrongEffect.SetActive(true);
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01025.ogg", BgmAudioType.Training);
        }

        protected override IEnumerator UpdateExam()
        {
            yield return base.UpdateExam();
            
            SetAllItemCanClick(false);
            
            // Options stay hidden and unclickable until the opening voice has ended and then the
            // forced word playback has ended.
            while (_isPlayingBeginVoice)
                yield return null;
            
            bool isForcePlayWord = true;
            _audioWidget.ForcePlayWord(_currentWord, true, false,
                (() =>
                {
                    isForcePlayWord = false;
                }));

            while (isForcePlayWord)
                yield return null;

            if (_items != null)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    // Widget i gets id i and word i of CurrentTestList, so the list needs at least
                    // as many entries as there are widgets; the yield spaces the pop-in animations
                    // one frame apart.
                    _items[i].UpdateData(i, _spriteTrainCommonProxy.CurrentTestList[i].WORD);
                    yield return null;
                    _items[i].ShowOrHide(true);
                }
            }

            // Clicks open only 0.5 s after the last option starts its 0.5 s scale-in.
            yield return Coro.Wait(0.5f);
            SetAllItemCanClick(true);
            
        }

        protected override IEnumerator SelectedMistake()
        {
            SetAllItemCanClick(false);

            if (_items != null)
            {
                _items[_currentID].DoShakeItem(null);
            }
            
            // Third-strike branch: after the error feedback, if CurLink has reached GuideComplete
            // the question is finished through SelectedRightStep; otherwise the sprite despairs,
            // all options vanish and the base mistake handling runs.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                yield return PlayErrorAudioFeedback();

                if (CurLink == TrainingLinkType.GuideComplete)
                {
                    yield return SelectedRightStep(false);
                    yield break;
                }
                
                yield return PlaySpriteDespair();
                
                if (_items != null)
                {
                    for (int i = 0; i < _items.Length; i++)
                    {
                        _items[i].transform.localScale = Vector3.zero;
                    }
                }

                yield return base.SelectedMistake();
            }
            else
            {
                // Tip audio is paused for the whole reveal and is allowed again only after the
                // final 0.5 s wait.
                _isAllowPlayTip = false;
                _audioWidget.StopTipAudio();
                    
                if (_items != null)
                {
                    // The chosen option shows the wrong colour for 0.8 s, and then every option
                    // except the right one shrinks away.
                    _items[_currentID].SetWrong();
                    
                    yield return Coro.Wait(0.8f);
                    _items[_currentID].SetNormal();
                    
                    for (int i = 0; i < _items.Length; i++)
                    {
                        if (i != _spriteTrainCommonProxy.RightAnswerID)
                        {
                            _items[i].ShowOrHide(false);
                        }
                    }
                }

                // A wrong answer still uses up lantern _lightIndex without lighting it.
                _lightIndex++;
                
                if (_items != null)
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetRight();
                
                // Despair plays alongside the voice and word below instead of being awaited.
                StartCor("PlaySpriteDespair", PlaySpriteDespair());
                
                yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.GetThisVoicePath());
                yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);
                
                yield return Coro.Wait(1f);

                if (_items != null)
                {
                    _items[_spriteTrainCommonProxy.RightAnswerID].SetNormal();
                    _items[_spriteTrainCommonProxy.RightAnswerID].transform.localScale = Vector3.zero;
                }

                yield return base.SelectedMistake();
                
                SendNotification(SpriteTrainCommonCmds.PROGRESS_UP, false);
                
                yield return Coro.Wait(0.5f);
                _isAllowPlayTip = true;
            }
        }

        protected override IEnumerator SelectedRightStep(bool isRight)
        {
            SetAllItemCanClick(false);

            if (_items != null)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    if (i == _currentID)
                    {
                        // The chosen option pops to 1.3x and back over 0.2 s each while the others
                        // vanish at once; SetLink ties each tween's life to the widget object.
                        _items[_currentID].transform.DOScale(Vector3.one * 1.3f, 0.2f).SetLink(_items[_currentID].gameObject)
                            .OnComplete(() =>
                            {
                                _items[_currentID].transform.DOScale(Vector3.one, 0.2f).SetLink(_items[_currentID].gameObject);
                            });
                    }
                    else
                    {
                        _items[i].transform.localScale = Vector3.zero;
                    }
                }
            }
            
            yield return _audioWidget.ForcePlayWordCoroutineID(_currentWord, true, false, true);
            
            if (_items != null)
            {
                // Kill any pop tween still running before hiding the option, so its OnComplete
                // cannot scale the option back to full size.
                _items[_currentID].transform.DOKill();
                _items[_currentID].transform.localScale = Vector3.zero;
            }
            
            // The success clip's path is kept so the end of this coroutine can wait until that
            // voice stops.
            string path = _audioWidget.PlayAnswerSuccessAudio();
            yield return SpriteLight();

            Audio.Sound.PlayAsync("spritetrainlightlantern.seg/audio/sound/sfxcgszb01026.ogg",
                Token, false);
            // Glow of the lantern the light ball just reached; _lightIndex is advanced only after
            // the add effect ends.
            _lightEffects[_lightIndex].SetActive(true);
            
            StartCor("PlayAddEffect", PlayAddEffect());
            while (_isInMagic)
                yield return null;
            
            // The next question targets the next lantern; lit and missed questions together must
            // not exceed the lantern count, or _lights[_lightIndex] goes out of range.
            _lightIndex++;

            // Fire-and-forget: the turn back runs while the base right step continues.
            ReturnBack().Forget();

            yield return base.SelectedRightStep(isRight);
            
            // Poll every 0.1 s until the voice system no longer has info for the success clip.
            while (Audio.Voice.GetInfo(path) != null)
            {
                yield return Coro.Wait(0.1f);
            }
        }

        protected override IEnumerator FinishProcess()
        {
            yield return base.FinishProcess();
            yield return PlaySpriteFinishHappy();
        }

        private IEnumerator SpriteLight()
        {
            // Yaw from the sprite to a point offset 5 units along z from the lantern; with a
            // resting yaw of 30 and a target of 120, the turn lasts 90 / 360 * 1 = 0.25 s.
            float eua = _spriteTrainCommonProxy.CalculateAnglesBetweenTwoPoint(_view.SpriteParent_Transform.position, 
                _lights[_lightIndex].position + new Vector3(0, 0, 5f));
            float tween = Mathf.Abs(eua - _spiritOldEuler.y) / 360f * _rotateSpeed;
            _view.SpriteParent_Transform.DORotate(new Vector3(0, eua, 0), tween).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            
            yield return Coro.Wait(tween);

            // The ball starts 1 unit above the sprite's head, then after 0.8 s of magic flies in
            // 0.4 s to 0.5 units toward -z from the lantern, where the end effect replaces it.
            _view.BallTailEffect.transform.position = _spriteWidget.HeadTran.position + new Vector3(0f, 1f, 0f);
            App.Main.EffectManager.PlayHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01004.ogg", Token, false);
            PlaySpriteMagic();

            yield return Coro.Wait(0.8f);

            _view.BallTailEffect.transform.DOMove(_lights[_lightIndex].position + new Vector3(0,0,-0.5f), 0.4f).SetLink(_view.BallTailEffect);
            yield return Coro.Wait(0.4f);
            _view.BallTailEndEffect.transform.position = _lights[_lightIndex].position;
            App.Main.EffectManager.HideHolders(_view.BallTailEffect.name, _view.BallTailEffect);
            App.Main.EffectManager.PlayHolders(_view.BallTailEndEffect.name, _view.BallTailEndEffect);
        }

        public void SetAllItemCanClick(bool or)
        {
            // With no widgets, the cursor is left as it is.
            if (_items == null)
                return;
            
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetCanClick(or);
            }
            
            if(or) ShowCursor();
            else HideCursor();
        }
        
        private void OnConfirmItem(int id)
        {
            // Debounce: a click within 0.5 s of the last accepted one is ignored, and ignored
            // clicks do not reset the timer.
            if (UnityEngine.Time.realtimeSinceStartup - _timeing < 0.5f)
                return;
            _timeing = UnityEngine.Time.realtimeSinceStartup;
            
            _currentID = id;
            _audioWidget.ResetPlayTipAudioLoopTime();
            HasRespond(id);
        }

        private IEnumerator PlayErrorAudioFeedback()
        {
            yield return null;
            
            _audioWidget.isPlayTipAudio = true;
            switch (_currentWrongCount)
            {
                case 1:
                case 2:
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);
                    
                    _audioWidget.isPlayTipAudio = false;
                    break;
                case 3:
                    // Third error: only the right option becomes clickable, a click guide points
                    // at it, and the coroutine waits until CurLink leaves WaitGuideComplete.
                    CurLink = TrainingLinkType.WaitGuideComplete;
                    
                    yield return _audioWidget.PlayLookErrorAudioFeedback(_currentWrongCount);

                    _items[_spriteTrainCommonProxy.RightAnswerID].SetCanClick(true);
                    ShowCursor();
                    SendNotification("appcmd_show_click_guide", _items[_spriteTrainCommonProxy.RightAnswerID].transform.position);
                    
                    while (CurLink == TrainingLinkType.WaitGuideComplete)
                        yield return null;
                    
                    SendNotification("appcmd_hide_click_guide");
                    _audioWidget.isPlayTipAudio = false;
                    break;
            }
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            _tokenRing?.Dispose();
        }

        private async UniTaskVoid ReturnBack()
        {
            CancellationToken token = _tokenRing.GetToken("ReturnBack", true);
            // Duration uses the same angle / 360 * _rotateSpeed rule, measured from the current
            // local yaw back to the resting yaw.
            float tween = Mathf.Abs(_spiritOldEuler.y - _view.SpriteParent_Transform.localEulerAngles.y) /360f * _rotateSpeed;
            
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Walk);
            _view.SpriteParent_Transform.DORotate(_spiritOldEuler, tween).SetEase(Ease.Linear)
                .SetLink(_view.SpriteParent_Transform.gameObject);
            await UniTask.DelaySeconds(tween, false, PlayerLoopTiming.Update, token);
            // Idle is set only when the sprite is not playing Happy2, so that animation is not cut
            // off by the return.
            if(_spriteWidget.CurrentSpiritAnimation != AnimationTrigger.Happy2)
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
        }
    }
}
