/*
 * Base for the hiding places in the hide-and-seek round, where subclasses override Load to map
 * prefab children to points and override the animations. Init must run first: it stores the
 * owner's callbacks for the hideable pool, new children and tips, registers the tap and calls
 * Load. A child or rabbit is placed here with SetKakurenboChild or SetKakurenboRabbit.
 * OnPointerDown then routes a tap to the child, rabbit or empty path, and ActionOver or Reset
 * clears the state and reports back through the callbacks.
 */
using System;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class ShelterCtrl: BaseWidgetWithSObject
    {
        public ShelterType ShelterType { get; set; }
        public Transform HidingPoint { get; set; }
        public Transform TipsPoint { get; set; }
        public Transform OverShowTf { get; set; }
        public Transform RunAwayPoint { get; set; }
        public RoleCtrl CurrentKakurenboChild { get; set; }
        public bool IsWork { get; set; }
        /// <summary>
        /// Gates taps. It is cleared when a child is set or a tap starts. It is set again when a
        /// rabbit leaves, a reset runs, the empty-shelter animation ends or SetCanClick passes
        /// true.
        /// </summary>
        protected bool _isCanClick;
        protected RabbitCtrl _currentRabbit;
        protected Action<ShelterCtrl> _addCanHideShelter;
        protected Action<ShelterCtrl> _removeCanHideShelter;
        protected Action _addKakurenboChild;
        protected Action _doTips;
        protected Action _stopTips;
        protected bool _isTips;

        protected ShelterCtrl(Transform trans) : base(trans)
        {
        }


        /// <summary>
        /// Load runs last, so the points are not set until Init has run, and IsWork is turned on
        /// here.
        /// </summary>
        public void Init(Action<ShelterCtrl> addCanHideShelter, Action<ShelterCtrl> removeCanHideShelter,
            Action addKakurenboChild, Action stopTips, Action doTips)
        {
            _addCanHideShelter = addCanHideShelter;
            _removeCanHideShelter = removeCanHideShelter;
            _addKakurenboChild = addKakurenboChild;
            _stopTips = stopTips;
            _doTips = doTips;
            IsWork = true;
            gameObject.OnClick(OnPointerDown);
            Load();
        }

        protected virtual void Load()
        {
            ShelterType = ShelterType.大树;
            // Default layout is child 0 for tips, 1 for hiding and 2 for run-away; subclasses use
            // other indices.
            TipsPoint = transform.GetChild(0);
            HidingPoint = transform.GetChild(1);
            RunAwayPoint = transform.GetChild(2);
        }

        public bool CheckHindingChild(bool isLast = false)
        {
            // Example: a hidden, uncaught child with no tip playing and taps allowed gives true.
            // With isLast true it gives true even during a tip or when taps are blocked, but a
            // caught child still gives false.
            if (CurrentKakurenboChild != null)
            {
                if (CurrentKakurenboChild.CheckCatched())
                {
                    return false;
                }

                if (!_isTips && _isCanClick || isLast)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        public virtual void  SetKakurenboRabbit(RabbitCtrl rabbit)
        {
            // The shelter is taken out of the hideable pool while the rabbit is here.
            _removeCanHideShelter?.Invoke(this);
            _currentRabbit = rabbit;
            _currentRabbit.transform.position = HidingPoint.position;
        }

        public virtual void PlayTipsAnimation()
        {
            _isTips = true;
            CurrentKakurenboChild.DoTips(() => { _isTips = false; });
        }

        public void SetCanClick(bool click)
        {
            _isCanClick = click;
        }

        public virtual void DoChildAction()
        {
            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, null,
                RunAwayPoint.position, true, 1.5f);
        }

        public void DoRabbitAction()
        {
            _currentRabbit.PlayRunOut(() =>
            {
                _currentRabbit = null;
                _isCanClick = true;
                // The shelter may have been deactivated meanwhile, as the statue does, and an
                // inactive shelter is not put back into the pool.
                if (gameObject.activeSelf)
                {
                    _addCanHideShelter?.Invoke(this);
                }
            }, RunAwayPoint.position);
        }

        public void ActionOver(bool canHide = true)
        {
            // Reset runs first, so this shelter is empty and, when canHide is true, back in the
            // pool before the add-child and tips callbacks run.
            Reset(canHide);
            _addKakurenboChild?.Invoke();
            _doTips?.Invoke();
        }

        public void DoScaleHint()
        {
            // Waits 0.2 s, squashes to 1.25 by 0.9 over 0.15 s, then springs back to 1 over 0.2 s.
            DOTween.Sequence().AppendInterval(0.2f).SetLink(gameObject)
                .Append(transform.DOScale(new Vector3(1.25f, 0.9f, 1f), 0.15f).SetLink(gameObject).SetEase(Ease.OutCubic))
                .Append(transform.DOScale(new Vector3(1, 1f, 1), 0.2f).SetLink(gameObject).SetEase(Ease.OutBack));
        }

        public void Reset(bool canHide)
        {
            CurrentKakurenboChild = null;
            _currentRabbit = null;
            _isCanClick = true;
            if (canHide)
            {
                _addCanHideShelter?.Invoke(this);
            }
        }

        public void SetKakurenboChild(RoleCtrl child)
        {
            _isCanClick = false;
            CurrentKakurenboChild = child;
        }

        public virtual void PlayShelterAnimation(Action callback)
        {
            _removeCanHideShelter.Invoke(this);
            // Uses the same squash as DoScaleHint without the delay and recovers over 0.3 s, and
            // callback runs when the sequence completes.
            DOTween.Sequence().SetLink(gameObject).Append(transform.DOScale(new Vector3(1.25f, 0.9f, 1f), 0.15f)
                    .SetLink(gameObject).SetEase(Ease.OutCubic))
                .Append(transform.DOScale(new Vector3(1, 1f, 1), 0.3f).SetLink(gameObject).SetEase(Ease.OutBack))
                .OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }

        public void OnPointerDown()
        {
            if (!IsWork) return;
            if (!_isCanClick) return;

            // Cleared at once, so repeated taps are ignored until a branch below sets it again.
            _isCanClick = false;
            if (ShelterType == ShelterType.大树)
            {
                Audio.Sound.Play("z_0x4eba.seg/audio/sound/sfxcgxzren00123.ogg");
            }

            if (CurrentKakurenboChild != null)
            {
                if (ShelterType == ShelterType.滑滑梯)
                {
                    Audio.Sound.Play("z_0x4eba.seg/audio/sound/sfxcgxzren00124.ogg");
                }

                // The slide skips the shelter animation because its DoChildAction plays the door
                // animation itself.
                if (ShelterType != ShelterType.滑滑梯)
                {
                    PlayShelterAnimation(null);
                }

                _stopTips?.Invoke();
                DoChildAction();
            }
            else if (_currentRabbit != null)
            {
                PlayShelterAnimation(null);
                DoRabbitAction();
            }
            else
            {
                // Nothing is hiding, so after the animation the shelter accepts taps again and
                // returns to the pool.
                PlayShelterAnimation(() =>
                {
                    _isCanClick = true;
                    _addCanHideShelter?.Invoke(this);
                });
            }
        }
    }
}
