/*
 * Drives one chicken on a NavMesh. After Init, the chicken becomes clickable once 5 seconds have
 * passed. StartLoopState and ChangeState then cycle it between idling, eating and walking to a
 * random free waypoint. NavMove hands movement from the NavMeshObstacle to the NavMeshAgent, and
 * Idle and Eat hand it back. The stored coroutine IDs let CloseAllCor cancel any pending state,
 * arrival or stuck-check coroutine before new movement starts. A click on the chicken flagged by
 * _isGong plays the effect and reports completion through the callbacks; a click on any other
 * chicken counts a wrong answer, freezes it for 1.5 seconds and restarts its loop.
 */
using Animancer;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using System;
using UnityEngine.AI;
using static XPI.Aud;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c
{
    public class Gong_Chicken : BaseWidgetWithSObject
    {

        private NavMeshAgent _navMeshAgent;
        private Animator _animator;
        private NavMeshObstacle _obstacle;
        /// <summary>
        /// Invoked on each click of a chicken whose _isGong is false.
        /// </summary>
        private Action _addWorngCountCallBack;
        private Action _playWalkEffectCallBack;
        private Action _doScaleToCloseCallBack;
        private Action _firstOverCallBack;

        private GameObject _characterEffect;

        /// <summary>
        /// Handles of the running coroutines, which CloseAllCor and NavMove cancel through
        /// RemoveCor.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _changeStateCor;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _arivePointCor;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _ariveTargetCor;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkWalkCor;
        /// <summary>
        /// Starts true, but Init always overwrites it with its argument, whose default is false.
        /// When true, ChangeState always walks instead of eating.
        /// </summary>
        private bool _isGong = true;
        /// <summary>
        /// Gates OnDown. It is set only after Init's 5-second delay and cleared on every click, so
        /// repeat taps are ignored until the wrong-click pause sets it again.
        /// </summary>
        private bool _isclick;
        private Transform[] _navPoints;
        private GameObject _painEffect;
        private IAudioPlaybackInfo _walkAudioInfo;
        private Tween _hintTween;
        /// <summary>
        /// Set by NavMove when a destination is issued, and cleared by Idle, Eat, Pick, Pull and
        /// Pain.
        /// </summary>
        public bool IsWalk { get; set; }

        protected override void Initialize()
        {
            base.Initialize();
            _animator = this.gameObject.GetComponent<Animator>();
            _navMeshAgent = this.gameObject.GetComponent<NavMeshAgent>();
            _obstacle = this.gameObject.GetComponent<NavMeshObstacle>();
        }

        public void Init(GameObject characterEffect, Action addWorngCountCallBack, Action playWalkEffectCallBack, Action firstOverCallBack, Action doScaleToCloseCallBack, Transform[] navPoints, bool isGong = false)
        {
            _isGong = isGong;
            _characterEffect = characterEffect;
            _doScaleToCloseCallBack = doScaleToCloseCallBack;
            _firstOverCallBack = firstOverCallBack;
            _navPoints = navPoints;
            _playWalkEffectCallBack = playWalkEffectCallBack;
            _addWorngCountCallBack = addWorngCountCallBack;

            // Clicks register only after 5 seconds. For the gong chicken, a click hint is also
            // queued 10 seconds later, which is 15 seconds after Init.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                this.gameObject.OnClick(OnDown);
                _isclick = true;
                if (_isGong)
                {
                    GuideToClick(10f);
                }
            }, 5f);  
        }

        private void OnDown()
        {
            if (!_isclick)
            {
                return;
            }
            // Cleared before anything else, so a second tap during the reactions below is ignored.
            _isclick = false;

            if (_isGong == true)
            {
                StopHint();
                AppCore.Facade.SendNotification("guidecmds_hide_guide");

                PlayCharacterEffect();
                _doScaleToCloseCallBack.Invoke();

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong003.ogg", false);
                }, 0.5f);

                // Speed 0 halts the agent at once. Idle disables the agent after 1 second, and the
                // first-over callback fires at 3 seconds.
                _navMeshAgent.speed = 0;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Idle();
                }, 1f);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _firstOverCallBack?.Invoke();
                }, 3f);

            }
            else
            {
                // Cancels the wander loop so the wrong chicken stays put. After 1.5 seconds, speed
                // 1 is restored, the loop restarts and clicks are accepted again.
                CloseAllCor();
                _navMeshAgent.speed = 0;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _navMeshAgent.speed = 1;
                    StartLoopState();
                    _isclick = true;
                }, 1.5f);
                _addWorngCountCallBack?.Invoke();
            }
            // Runs for both branches, so the pick animation and a branch-specific sound follow
            // either kind of click.
            Pick();


        }

        private void PlayCharacterEffect()
        {
            var pos = this.transform.position;
            // Places the effect 1.5 units above the chicken.
            pos.y += 1.5f;
            _characterEffect.transform.position = pos;

            // Toggling off and then on restarts the effect even if it is still active.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            Audio.CharacterVoice.Play("z_0x516c.seg/audio/voice/vxzgong007.ogg", false);
        }


        public void ChickenMove()
        {
            var tf = GetNavPoints();
            // Parenting to the point gives it a child, which GetNavPoints uses to skip occupied
            // points.
            transform.SetParent(tf);
            NavMove(tf.position);
            // ArivePoint polls each frame until the chicken is within 0.1 units of the point, then
            // restarts the state loop.
            _arivePointCor = ChineseCharacterUtility.StartCor(RefSObject, ArivePoint(tf.position));
        }

        public bool GetPath(Transform tf)
        {
            if (Vector3.Distance(tf.position, this.transform.position) < 0.1f)
            {
                return true;
            }
            return false;

        }

        public void MoveToTarget(Transform tf)
        {
            CloseAllCor();
            transform.SetParent(tf);

            // Twice the speed of 1 that a wrong click restores.
            _navMeshAgent.speed = 2;

            NavMove(tf.position);

            _ariveTargetCor = ChineseCharacterUtility.StartCor(RefSObject, AriveTarget(tf.position));
        }

        private void NavMove(Vector3 targetPos)
        {
            // Drops any earlier stuck check so it cannot call Idle on this new walk.
            ChineseCharacterUtility.RemoveCor(_checkWalkCor);
            // The obstacle goes off first and the agent comes on 0.05 seconds later, so on this
            // path the two are not enabled together.
            _obstacle.enabled = false;
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                     _navMeshAgent.enabled = true;
                     // If the agent is off the NavMesh, or no NavMesh point lies within 15 units
                     // of the target, nothing starts: no sound, no trigger and no destination.
                     if (_navMeshAgent.isOnNavMesh && NavMesh.SamplePosition(targetPos, out var navMeshHit, 15f, _navMeshAgent.areaMask))
                     {
                         WalkSoundSwitch(true);
                         IsWalk = true;
                         _animator.SetTrigger("Walk");

                         _navMeshAgent.SetDestination(navMeshHit.position);
                         _checkWalkCor = ChineseCharacterUtility.StartCor(RefSObject, CheckWalk(navMeshHit.position));
                     }
            }, 0.05f);
            
        }

        private IEnumerator CheckWalk(Vector3 targetPos)
        {
            var lastPos = transform.position;
            // Samples every 0.5 seconds. Moving less than about 0.22 units (squared 0.05) between
            // samples counts as stuck and calls Idle, which also removes this coroutine through
            // _checkWalkCor.
            while ((lastPos - targetPos).sqrMagnitude > 0.05f)
            {
                yield return Coro.Wait(0.5f);
                if ((lastPos - transform.position).sqrMagnitude < 0.05f)
                {
                    Idle();
                }
                lastPos = transform.position;
            }
        }

        public void StartLoopState()
        {
            // An inactive chicken does not start the loop.
            if (gameObject.activeSelf)
            {
                _changeStateCor = ChineseCharacterUtility.StartCor(RefSObject, ChangeState());
            }
        }

        private IEnumerator ArivePoint(Vector3 b)
        {
            while (Vector3.Distance(this.transform.position, b) > 0.1f)
            {
                yield return null;
            }
            StartLoopState();
        }

        private IEnumerator AriveTarget(Vector3 b)
        {
            while (Vector3.Distance(this.transform.position, b) > 0.1f)
            {
                yield return null;
            }
            
            // After arriving, the chicken turns to local Y 180 over 0.4 seconds and then idles.
            transform.DOLocalRotate(new Vector3(0, 180, 0), 0.4f).SetLink(gameObject).OnComplete(() =>
            {
                Idle();
            });
        }

        private IEnumerator ChangeState()
        {
            Idle();
            _playWalkEffectCallBack?.Invoke();
            // Integer Random.Range excludes the maximum, so the wait is 1 to 5 whole seconds.
            // Eating reuses the same wait.
            var index = UnityEngine.Random.Range(1, 6);
            yield return Coro.Wait(index);

            // Range(1, 4) yields 1, 2 or 3, so a normal chicken walks with chance 2/3 and eats
            // with chance 1/3.
            if (UnityEngine.Random.Range(1, 4) <= 2 || _isGong)
            {
                ChickenMove();
            }
            else
            {
                Eat();
                yield return Coro.Wait(index);
                StartLoopState();
            }
        }

        #region API


        //关闭所有协程
        public void CloseAllCor()
        {
            ChineseCharacterUtility.RemoveCor(_changeStateCor);
            ChineseCharacterUtility.RemoveCor(_arivePointCor);
            ChineseCharacterUtility.RemoveCor(_ariveTargetCor);
            ChineseCharacterUtility.RemoveCor(_checkWalkCor);

        }

        //关闭所有逻辑
        public void CloseAll()
        {
            CloseAllCor();
            _obstacle.enabled = false;
            _navMeshAgent.enabled = false;
            _isclick = false;

            transform.GetComponent<CapsuleCollider>().enabled = false;
        }

        //获取随机路点
        public Transform GetNavPoints()
        {
           // Redraws until it picks a point with no child transforms, such as a chicken parented
           // there by ChickenMove or MoveToTarget. The loop ends only once such a point is drawn.
           var tran = _navPoints.GetRandom();
            while(tran.childCount > 0)
            {
                tran = _navPoints.GetRandom();
            }
            return tran;
        }

        //待机
        public void Idle()
        {
            WalkSoundSwitch(false);
            ChineseCharacterUtility.RemoveCor(_checkWalkCor);
            IsWalk = false;
            _navMeshAgent.enabled = false;
            _obstacle.enabled = true;
            _animator.SetTrigger("Idle");
        }

        //吃饼干
        public void Eat()
        {
            IsWalk = false;
            _navMeshAgent.enabled = false;
            _obstacle.enabled = true;
            _animator.SetTrigger("Eat");
            WalkSoundSwitch(false);
        }


        //捡起
        public void Pick()
        {
            IsWalk = false;
            _animator.SetTrigger("Pick");
            if (_isGong == true)
            {
                Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02104.ogg", false);
            }
            else
            {
                Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02103.ogg", false);
            }
            WalkSoundSwitch(false);
        }

        //走路音效
        public void WalkSoundSwitch(bool enable)
        {
            // The looping walk sound is created on first use and afterwards only resumed or
            // paused. A first call with false still creates it and then pauses it.
            if (_walkAudioInfo == null)
            {
                _walkAudioInfo = Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02101.ogg",true);
            }
            if (enable == true)
            {
                _walkAudioInfo.Play(0f);
            }
            else
            {
                _walkAudioInfo.Pause(false);
            }
        }
        
        //拉玩偶
        public void Pull()
        {
            IsWalk = false;
            _animator.SetTrigger("Pull");
            WalkSoundSwitch(false);
        }

        //疼痛
        public void Pain()
        {
            IsWalk = false;
            if (_painEffect == null)
            {
                // Caches the chicken's last child as the pain effect on first use.
                _painEffect = transform.GetChild(transform.childCount - 1).gameObject;
            }
            // Hiding and then showing restarts the effect holders.
            EffectManager.HideHolders(_painEffect.name, _painEffect);
            EffectManager.ShowHolders(_painEffect.name, _painEffect);
            _animator.SetTrigger("Pain");
            Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02108.ogg", false);
        }

        public void PlayEatEffect()
        {
            Audio.Sound.Play("z_0x516c.seg/audio/sound/sfxcgxzgong02102.ogg", false);
        }

        //播放鸡提示
        public void GuideToClick(float delay = 0f)
        {
            StopHint();
            // After the delay, the chicken is halted, the click guide is shown 0.2 units left of
            // it and 0.6 units above it, and the repeating voice hint starts. The tween is kept so
            // StopHint can cancel it.
            _hintTween = DOTween.Sequence().AppendInterval(delay).AppendCallback(() => 
            {
                Idle();
                CloseAllCor();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", new Vector3(transform.position.x - 0.2f, transform.position.y + 0.6f, transform.position.z));
                StartHint();
            }).SetLink(gameObject);
           
        }

        void StartHint()
        {
            StopHint();
            // The clip plays once here. The looped sequence then replays it every clip length plus
            // 5 seconds, until StopHint kills it or the linked object is destroyed.
            var nextTime = Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong005.ogg", false).Length + 5f;
            _hintTween = DOTween.Sequence().AppendInterval(nextTime)
                                        .AppendCallback(()=> 
                                        {
                                            Audio.Voice.Play("z_0x516c.seg/audio/voice/vxzgong005.ogg", false);
                                        })
                                        .SetLoops(-1)
                                        .SetLink(gameObject);
        }
        void StopHint()
        {
            if (null != _hintTween)
            {
                _hintTween.Kill();
            }
        }

        #endregion


        protected override void OnDispose()
        {
            base.OnDispose();
            CloseAllCor();
            if (_walkAudioInfo != null)
            {
                _walkAudioInfo.Stop(false, true);
            }
        }

        protected Gong_Chicken(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

        }

        public void FindOutside(Transform outParent)
        {
  
        }

    }
}
