/*
 * Drives the running character widget in the rescue level. OnTriggerStay stops it at a prop
 * collider and stores that prop, and DoSuccessAnimation then plays a per-prop DOTween timeline:
 * the character and prop are joined, they sprint together, and DoSlowDown hides the prop and
 * resumes running. Movement is only along local X, toward fixed targets: -7.38 normal, -6.3 boost,
 * -2.4 sprint and -2.48 in RunToDiDa. Three tween handles and _isInHighSpeed record the active
 * move so StopHighSpeedRun can cancel it. Progress reaches other code only through AppCore.Facade
 * notifications.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public partial class Re_DuoBaoWidget : BaseWidget
    {
        /// <summary>
        /// Owner key for scene coroutines; created in Initialize and disposed in OnDispose after
        /// the scene drops every coroutine registered under it.
        /// </summary>
        private ISObject _refSObject;
        private GameObject _propObj;
        private GameObject _propShadow;
        /// <summary>
        /// Set when a prop stops the widget and cleared in DoSlowDown; while true, OnTriggerStay
        /// ignores every collider.
        /// </summary>
        private bool _isTrigger;
        /// <summary>
        /// _sprintTween holds the boost sequence, _highRunTween its forward move and _backRunTween
        /// the return move; StopHighSpeedRun kills all three.
        /// </summary>
        private Tween _sprintTween;
        private Tween _backRunTween;
        private Tween _highRunTween;
        /// <summary>
        /// True from DoHighRun until MoveBackNormal; DoHighSpeedRun does nothing while it is set.
        /// </summary>
        private bool _isInHighSpeed;
        /// <summary>
        /// Sent with the move_sprint notification; DoSuccessAnimation resets it to 8 before
        /// choosing the prop, and the car case raises it to 12.
        /// </summary>
        private float _sprintSpeed;
        /// <summary>
        /// Animator on child 0 of the current prop; SetAnimatorTrigger also fires it, so each
        /// per-prop method assigns it before its sequence starts.
        /// </summary>
        private Animator _propAnimator;
        /// <summary>
        /// Each sound is created on its first enable and kept, so later switches reuse one
        /// instance.
        /// </summary>
        private IAudioPlaybackInfo _runSpeedSound;
        private IAudioPlaybackInfo _highSpeedSound;
        private OldWordReviewProxy _oldWordReviewProxy;

        private Animator _bodyAnimator;
        //转换时消失的特效
        public GameObject disappearEffect;
        private Animator _headAnimator;
        private GameObject _normalRunEffect;
        private GameObject _highRunEffect;
        private Transform _shadowTf;

        protected override void Initialize()
        {
            // The base runs first, and the coroutine owner exists before Init registers the
            // trigger handler.
            base.Initialize();
            _refSObject = new SObjectInternal();
            Init();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_refSObject != null)
            {
                // Coroutines on the current scene that are tied to this owner are removed before
                // the owner is disposed.
                ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_refSObject);
                ((IDisposable)_refSObject).Dispose();
            }
            gameObject.UnHandleOnTriggerStayEvent(OnTriggerStay);
        }

        private void Init()
        {
            gameObject.HandleOnTriggerStayEvent(OnTriggerStay);
            // The proxy's CompleteCount and QuestionCount let the per-prop sequences detect the
            // last question.
            _oldWordReviewProxy = AppCore.Facade.GetProxy<OldWordReviewProxy>(nameof(OldWordReviewProxy));
        }

        /// <summary>
        /// Builds the auto-move widget on the disappear effect's transform with -22 and 61.2. It
        /// then reparents that effect under parent, so the effect no longer follows this widget.
        /// DoSlowDown still places it by world position.
        /// </summary>
        public BackgroundAutoMoveItemWidget AddAutoMove(Transform parent)
        {
            var trans = disappearEffect.transform;
            var auto = AddWidget<BackgroundAutoMoveItemWidget>(trans);
            auto.Init(-22f, 61.2f);
            trans.SetParent(parent);
            return auto;
        }

        #region 碰撞物体
    
        /// <summary>
        /// Called on each physics step while a collider overlaps. The x checks delay the reaction
        /// until the collider's local x reaches the threshold: a prop at -4.0 is ignored, and one
        /// at -4.28 or less stops the widget.
        /// </summary>
        private void OnTriggerStay(object obj)
        {
            if (_isTrigger) return;
            var col = (Collider)obj;
            switch (col.name)
            {
                case "恐龙":
                case "轮胎":
                case "敞篷车":
                case "弹簧木马":
                    if (col.transform.localPosition.x <= -4.28f)
                    {
                        StopHighSpeedRun();
                        _isTrigger = true;
                        DoIdle();
                        // Stored because DoSuccessAnimation later reads this prop's name and
                        // children.
                        _propObj = col.gameObject;
                        AppCore.Facade.SendNotification("oldWordreviewcmds_show_quest", _propObj.transform.position);
                    }
                    break;
                case "太一":
                    // This case neither sets _isTrigger nor enters idle, so it sends run_finish
                    // again on every later step while the collider stays at or below -5.1.
                    if (col.transform.localPosition.x <= -5.1f)
                    {
                        StopHighSpeedRun();
                        AppCore.Facade.SendNotification("oldWordreviewrescuecmds_run_finish");
                    }
                    break;
            }
        }
        #endregion
    
        /// <summary>
        /// Needs _propObj set by OnTriggerStay; a name outside the four cases plays nothing, and
        /// _isTrigger then stays set.
        /// </summary>
        public void DoSuccessAnimation()
        {
            //出现之前，保存初始速度
            _sprintSpeed = 8f;
            switch (_propObj.name)
            {
                case "恐龙":
                    DoDinosaurAnimation();
                    break;
                case "轮胎":
                    DoTyreAnimation();
                    break;
                case "敞篷车":
                    _sprintSpeed = 12f;
                    DoCarAnimation();
                    break;
                case "弹簧木马":
                    DoHorseAnimation();
                    break;
            }
        }

        /// <summary>
        /// Here the prop jumps to the character, unlike the other three paths. Child 0 holds the
        /// prop's Animator and child 1 its sprint effect. The prop's shadow is shrunk to zero and
        /// kept in _propShadow so DoSlowDown can restore it.
        /// </summary>
        private void DoDinosaurAnimation()
        {
            var propTf = _propObj.transform;
            var sprintEffect = propTf.GetChild(1).gameObject;
            _propAnimator = propTf.GetChild(0).GetComponent<Animator>();
            //给投影存值 用于恢复
            _propShadow = _propAnimator.transform.Find("恐龙投影").gameObject;
            _propShadow.transform.localScale = Vector3.zero;
        
            float keepTime = 3f;
            float slowTime = 2f;

            // Timeline: triggers at 0 s; at 0.47 s the prop jumps in 1/3 s to 1 unit above the
            // character, then drops in 1/6 s to its height; the sprint starts at 0.47 + 1.5 = 1.97
            // s and the slow-down at 1.97 + 3 = 4.97 s.
            DOTween.Sequence().AppendCallback(()=>
            {
                SetAnimatorTrigger("DinosaurJump");
            }).AppendInterval(0.47f).AppendCallback(() =>
            {
                DOTween.Sequence()
                    .Append(propTf.DOJump(transform.position + new Vector3(0f, 1f, 0f), 1f, 1, 0.33333334f)
                        .SetLink(_propObj).SetLink(gameObject))
                    .Append(propTf.DOMoveY(transform.position.y, 0.16666667f).SetLink(_propObj).SetLink(gameObject))
                    .AppendCallback(() =>
                    {
                        // True only on the last question, e.g. CompleteCount 4 with QuestionCount
                        // 5; the other props use the same check.
                        if (_oldWordReviewProxy.CompleteCount == _oldWordReviewProxy.QuestionCount - 1)
                        {
                            Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11002.ogg");
                        }
                        SetAnimatorTrigger("Cover");
                        Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01044.ogg");
                    }).AppendInterval(1f).AppendCallback(() =>
                    {
                        Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01015.ogg");
                    }).SetLink(_propObj).SetLink(gameObject);
            }).AppendInterval(1.5f).AppendCallback(() =>
            {
                DoSprint(propTf, sprintEffect, "DinosaurRun",1.5f, keepTime, slowTime);
            }).AppendInterval(keepTime).AppendCallback(()=>
            {
                DoSlowDown(propTf, sprintEffect);
            }).SetLink(_bodyAnimator.gameObject)
                .SetLink(_headAnimator.gameObject)
                .SetLink(_propObj);
        }
    
        /// <summary>
        /// The character jumps onto the prop's position in 0.5 s while its own shadow shrinks over
        /// 0.4 s. The sprint starts at 0.55 s, just after landing, and the slow-down at 3.55 s.
        /// </summary>
        private void DoTyreAnimation()
        {
            HideShadow(0.4f);
            var propTf = _propObj.transform;
            var sprintEffect = propTf.GetChild(1).gameObject;

            float keepTime = 3f;
            float slowTime = 2f;

            _propAnimator = propTf.GetChild(0).GetComponent<Animator>();
        
            DOTween.Sequence().AppendCallback(()=>
            {
                SetAnimatorTrigger("JumpTyre");
                transform.DOJump(propTf.position, 0.5f, 1, 0.5f).SetLink(gameObject).OnComplete(()=>
                {
                    if (_oldWordReviewProxy.CompleteCount == _oldWordReviewProxy.QuestionCount - 1)
                    {
                        Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11002.ogg");
                    }
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01016.ogg");
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01046_1.ogg");
                });
            }).AppendInterval(0.55f).AppendCallback(()=>
            {
                DoSprint(propTf, sprintEffect, "TireSprint",1.5f, keepTime, slowTime);
            }).AppendInterval(keepTime).AppendCallback(()=>
            {
                DoSlowDown(propTf, sprintEffect);
            }).SetLink(_bodyAnimator.gameObject)
                .SetLink(_headAnimator.gameObject)
                .SetLink(_propObj);
        }

        /// <summary>
        /// Same pattern with a 1 s jump of height 1. The sprint waits for 1.733 s, its move lasts 1
        /// s instead of 1.5 s, and its speed is 12, set by DoSuccessAnimation.
        /// </summary>
        private void DoCarAnimation()
        {
            HideShadow(0.5f);
            var propTf = _propObj.transform;
            var sprintEffect = propTf.GetChild(1).gameObject;
            float keepTime = 3f;
            float slowTime = 2f;
            _propAnimator = propTf.GetChild(0).GetComponent<Animator>();
        
            DOTween.Sequence().AppendCallback(()=>
            {
                SetAnimatorTrigger("JumpCar");
                Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01041.ogg");
                Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01042.ogg");
                transform.DOJump(propTf.position, 1f, 1, 1f).SetLink(gameObject).OnComplete(()=>
                {
                    if (_oldWordReviewProxy.CompleteCount == _oldWordReviewProxy.QuestionCount - 1)
                    {
                        Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11002.ogg");
                    }
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01011.ogg");
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01043.ogg");
                });
            }).AppendInterval(1.733f).AppendCallback(()=>
            {
                DoSprint(propTf, sprintEffect, "CarSprint",1f, keepTime, slowTime);
            }).AppendInterval(keepTime).AppendCallback(()=>
            {
                DoSlowDown(propTf, sprintEffect);
            }).SetLink(_bodyAnimator.gameObject)
                .SetLink(_headAnimator.gameObject)
                .SetLink(_propObj);
        }

        /// <summary>
        /// Same timing as DoTyreAnimation: a 0.5 s jump, the sprint at 0.55 s with a 1.5 s move,
        /// and the slow-down at 3.55 s. Only the triggers, sounds and shadow time differ.
        /// </summary>
        private void DoHorseAnimation()
        {
            HideShadow(0.37f);
            var propTf = _propObj.transform;
            var sprintEffect = propTf.GetChild(1).gameObject;
            float keepTime = 3f;
            float slowTime = 2f;
            _propAnimator = propTf.GetChild(0).GetComponent<Animator>();
        
            DOTween.Sequence().AppendCallback(()=>
            {
                SetAnimatorTrigger("JumpHorse");
                transform.DOJump(propTf.position, 0.5f, 1, 0.5f).SetLink(gameObject).OnComplete(()=>
                {
                    if (_oldWordReviewProxy.CompleteCount == _oldWordReviewProxy.QuestionCount - 1)
                    {
                        Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11002.ogg");
                    }
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01017.ogg");
                    Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01045.ogg");
                });
            }).AppendInterval(0.55f).AppendCallback(()=>
            {
                DoSprint(propTf, sprintEffect, "HorseSprint",1.5f, keepTime, slowTime);
            }).AppendInterval(keepTime).AppendCallback(()=>
            {
                DoSlowDown(propTf, sprintEffect);
            }).SetLink(_bodyAnimator.gameObject)
                .SetLink(_headAnimator.gameObject)
                .SetLink(_propObj);
        }

        //道具冒冲动画
        private void DoSprint(Transform propTf,GameObject sprintEffect,string sprintName,float sprintDuration, float keepTime, float slowTime)
        {
            //先将道具添加到自己身上
            propTf.SetParent(transform);
            // Other code receives the move duration, hold time, slow time and _sprintSpeed. The
            // prop is already parented here, so it rides along as DoSprintRun moves this
            // transform.
            AppCore.Facade.SendNotification("oldWordreviewrescuecmds_move_sprint", sprintDuration, keepTime, slowTime, _sprintSpeed);
            //播放道具冲动画
            SetAnimatorTrigger(sprintName);
            //播放不同道具的冲刺特效
            if(XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Low) App.Main.EffectManager.ShowHolders(sprintEffect.name,sprintEffect);
            // The sprint effect is skipped on the low performance level, but DoSlowDown still
            // hides it.
            DoSprintRun(sprintDuration);
        }

        //道具减速 消失
        private void DoSlowDown(Transform propTf,GameObject sprintEffect)
        {
            //播放变身特效
            disappearEffect.transform.position = transform.position;
            // The effect is hidden and then shown, in that order, each time a prop finishes, after
            // being moved to the character.
            App.Main.EffectManager.HideHolders(disappearEffect.name, disappearEffect);
            App.Main.EffectManager.ShowHolders(disappearEffect.name, disappearEffect);

            Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01012.ogg");
            App.Main.EffectManager.HideHolders(sprintEffect.name, sprintEffect);
            // The prop is deactivated, not destroyed. Clearing _isTrigger lets the next prop stop
            // the widget.
            propTf.gameObject.SetActive(false);
            _isTrigger = false;

            // Only the dinosaur path sets _propShadow; clearing it keeps a later prop from
            // restoring the wrong shadow.
            if (_propShadow != null)
            {
                _propShadow.transform.localScale = Vector3.one;
                _propShadow.SetActive(true);
                _propShadow = null;
            }
            //恢复多宝投影
            ShowShadow(0f);
        
            // Re-enables dragging, resumes the run, returns to x -7.38 over 2 s rather than the
            // default 1 s, then asks for the next prop.
            AppCore.Facade.SendNotification("oldWordreviewrescuecmds_drag_switch", true);
            DoRun();
            MoveBackNormal(2f);
            AppCore.Facade.SendNotification("oldWordreviewrescuecmds_spwan_prop");
        }

        private void HideShadow(float duration)
        {
            // SetLink ties the scale tween to the shadow object, so destroying that object kills
            // it.
            _shadowTf.DOScale(0f, duration).SetLink(_shadowTf.gameObject);
        }
        private void ShowShadow(float duration)
        {
            _shadowTf.DOScale(1f, duration).SetLink(_shadowTf.gameObject);
        }

        private void SetAnimatorTrigger(string key)
        {
            // All three animators must be assigned. _propAnimator is null until the first per-prop
            // method runs.
            _bodyAnimator.SetTrigger(key);
            _headAnimator.SetTrigger(key);
            _propAnimator.SetTrigger(key);
        }
    
        #region 冲刺时的高速

        /// <summary>
        /// Returns true only when a boost is already active and this call is ignored. The flag is
        /// read right after the sequence is created, not after its callbacks run. Otherwise, the
        /// boost runs forward for 1 s and then MoveBackNormal returns over 1 s.
        /// </summary>
        public bool DoHighSpeedRun()
        {
            if (_isInHighSpeed)
            {
                return _isInHighSpeed;
            }
            // Clears every earlier move so the boost does not compete with a return or sprint
            // tween on the same axis.
            StopHighSpeedRun();
            _sprintTween = DOTween.Sequence().AppendCallback(() =>
            {
                DoHighRun();
            }).AppendInterval(1f).AppendCallback(() =>
            {
                MoveBackNormal();
            }).SetLink(gameObject);
            return _isInHighSpeed;
        }

        private void DoHighRun()
        {
            // Swaps the normal run loop for the boost loop before moving.
            RunSoundSwitch(false);
            HighSpeedSoundSwitch(true);
            App.Main.EffectManager.ShowHolders(_highRunEffect.name, _highRunEffect);
            // -6.3 is greater than the normal position -7.38; MoveBackNormal later tweens back to
            // it.
            _highRunTween = transform.DOLocalMoveX(-6.3f, 1f).SetLink(gameObject);
            _isInHighSpeed = true;
        }
        
        private void DoSprintRun(float duration)
        {
            // This move is not stored in a field; only transform.DOKill in StopHighSpeedRun
            // cancels it.
            transform.DOLocalMoveX(-2.4f, duration).SetLink(gameObject);
        }

        /// <summary>
        /// 恢复到原本的速度
        /// </summary>
        private void MoveBackNormal(float duration = 1f)
        {
            // Undoes DoHighRun: the run loop resumes, the boost loop and effect stop, and the flag
            // clears before the return move.
            RunSoundSwitch(true);
            HighSpeedSoundSwitch(false);
            App.Main.EffectManager.HideHolders(_highRunEffect.name, _highRunEffect);
            _isInHighSpeed = false;
            _backRunTween = transform.DOLocalMoveX(-7.38f, duration).SetLink(gameObject);
        }

        private void StopHighSpeedRun()
        {
            _sprintTween?.Kill();
            _highRunTween?.Kill();
            StopMoveBackNormal();
            // Also kills untracked tweens on this transform, such as the sprint, LookCamera
            // rotation and RunToDiDa moves.
            transform.DOKill();
        }

        private void StopMoveBackNormal()
        {
            _backRunTween?.Kill();
        }

        #endregion

        #region 基本动画
    
        public void LookCamera()
        {
            transform.DOLocalRotate(new Vector3(-5f, 180f, 0f), 0.25f).SetLink(gameObject);
        }
        /// <summary>
        /// Leaves the boost sound and effect as they are; callers switch those off separately.
        /// </summary>
        public void DoRun()
        {
            //声音逻辑不要修改
            RunSoundSwitch(true);
            App.Main.EffectManager.ShowHolders(_normalRunEffect.name, _normalRunEffect);
            _bodyAnimator.SetTrigger("Run");
            _headAnimator.SetTrigger("Run");
        }
        public void DoIdle()
        {
            // Both loops and both run effects are stopped before the trigger; OnTriggerStay calls
            // this when a prop stops the widget.
            RunSoundSwitch(false);
            HighSpeedSoundSwitch(false);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            App.Main.EffectManager.HideHolders(_highRunEffect.name, _highRunEffect);
            _bodyAnimator.SetTrigger("Idle");
            _headAnimator.SetTrigger("Idle");
        }
        public void DoHappy()
        {
            _bodyAnimator.SetTrigger("Happy");
            _headAnimator.SetTrigger("Happy");
        }
        public void DoRescue()
        {
            // Same shutdown as DoIdle, then the Rescue trigger instead of Idle.
            RunSoundSwitch(false);
            HighSpeedSoundSwitch(false);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            App.Main.EffectManager.HideHolders(_highRunEffect.name, _highRunEffect);
            _bodyAnimator.SetTrigger("Rescue");
            _headAnimator.SetTrigger("Rescue");
        }


        public void RunToDiDa()
        {
            // Resumes the run loop, drops the boost loop, cancels every move and heads to x -2.48
            // in 0.5 s with an untracked tween.
            RunSoundSwitch(true);
            HighSpeedSoundSwitch(false);
            StopHighSpeedRun();
            transform.DOLocalMoveX(-2.48f, 0.5f).SetLink(gameObject);
        }

        private void RunSoundSwitch(bool enable)
        {
            // The first enable creates the sound with Audio.Sound.Play(path, true) and stores it.
            // Later enables call Play(0) on that instance, and a disable pauses it. A disable
            // before any enable does nothing.
            if (enable)
            {
                if (_runSpeedSound == null)
                {
                    _runSpeedSound = Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01005.ogg", true);
                }
                else
                {
                    _runSpeedSound.Play(0);
                }
            }
            else
            {
                _runSpeedSound?.Pause();
            }
        }
        private void HighSpeedSoundSwitch(bool enable)
        {
            // Same create-once, resume and pause pattern as RunSoundSwitch, for the boost sound.
            if (enable)
            {
                if (_highSpeedSound == null)
                {
                    _highSpeedSound = Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01006.ogg", true);
                }
                else
                {
                    _highSpeedSound.Play(0);
                }
            }
            else
            {
                _highSpeedSound?.Pause();
            }
        }
        #endregion
    }
}
