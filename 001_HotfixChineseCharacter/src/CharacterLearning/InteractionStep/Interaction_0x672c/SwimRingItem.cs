/*
 * Handles one swimming ring. InitRing hooks its drag events and path, Show slides it into place
 * and spins it, and an upward swipe reports it to the owner through onDragUp. PlayPath then flies
 * the ring along the path points and puts it back at its local origin. The drag flags make the
 * report fire at most once per press, either during the drag or on release.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using UnityEngine;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using UnityEngine.UI;
using TMPro;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class SwimRingItem : BaseWidgetWithSObject
    {
        public int type;
        public Transform Ring { get;private set; }
        public Transform PathParent { get; private set; }
        public DragEvent3D drag;
        public float pathDuration = 0.4f;
     
        public bool isIgnoreDis;
        private float _lastPointY;
        private float _curDelta;
        private bool _isDraging;
        private bool _isFinishOnce;
        System.Action _onFinishPath;
        System.Action<SwimRingItem> _onDragUp;
        public void InitRing(int index,Camera cam, System.Action<SwimRingItem> onDragUp, System.Action onFinishPath)
        {
            // Resolves the path through the great-grandparent, so the ring must sit three levels
            // below the object that holds the path.
            FindOutside(transform.parent.parent.parent);
            type = index;
            drag = AddWidget<DragEvent3DWidget>(transform).SetDrag(cam, OnDown, OnDrag, OnUp);
            drag.SetUpdatePositionState(false);
            _onDragUp = onDragUp;
            _onFinishPath = onFinishPath;
        }

        /// <summary>
        /// Tweens from 3 units toward -z back to pos. The drag is enabled and the callback runs
        /// only if the object is still active when the tween ends, and callback must not be null.
        /// </summary>
        public void Show(Vector3 pos, System.Action callback)
        {
            Ring.position = pos;
            Ring.DOBlendableMoveBy(Vector3.forward * -3, 0.3f).SetLink(Ring.gameObject).From().OnComplete(() =>
            {
                if (gameObject.activeSelf == true)
                {
                    SetInteractable(true);
                    callback.Invoke();
                }
            });
            Ring.gameObject.SetActive(true);
            Rotate();
        }
        public void SetInteractable(bool isInteractable) => drag.enabled = isInteractable;

        private void OnDown(DragEvent3D dragEvent3D)
        {
            if (_isDraging)
            {
                return;
            }
            _isDraging = true;
            _lastPointY = dragEvent3D.PointerEventData.position.y;
            _curDelta = 0;
            _isFinishOnce = false;
        }

        /// <summary>
        /// Compares against the height at the press, not the previous frame: a rise of more than
        /// 0.1 pixels counts as upward (1), and anything else counts as -1. The first upward
        /// reading reports the ring and marks it, so later frames and the release do not report
        /// again.
        /// </summary>
        private void OnDrag(DragEvent3D dragEvent3D)
        {
            if (!_isDraging)
            {
                return;
            }
            _curDelta = (dragEvent3D.PointerEventData.position.y - _lastPointY > 0.1f) ? 1 : -1;
            if (_isFinishOnce == false)
            {
                if (_curDelta >= 1)
                {
                    _onDragUp?.Invoke(this);
                    _isFinishOnce = true;
                }
            }
        }

        /// <summary>
        /// Public so the TV Update handler can call it without a drag. With isIgnoreDis set it
        /// reports the ring on any release; otherwise it reports only if the last reading was
        /// upward.
        /// </summary>
        public void OnUp(DragEvent3D dragEvent3D)
        {
            _isDraging = false;

            if (_isFinishOnce)
            {
                return;
            }
            if (isIgnoreDis)
            {
                _onDragUp?.Invoke(this);
            }
            else if (_curDelta >= 1)
            {
                _onDragUp?.Invoke(this);
            }
            _isFinishOnce = false;
        }
        /// <summary>
        /// An endless linear turn of 360° per second around local y, tied to the ring's lifetime;
        /// PlayPath, HitSprite and Hide call DOKill to end it.
        /// </summary>
        public void Rotate()
        {
            Ring.DOBlendableLocalRotateBy(Vector3.up * 360, 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetLink(Ring.gameObject);
        }

        /// <summary>
        /// Stops the spin and locks dragging, then follows the path children's current world
        /// positions along a Catmull-Rom curve over pathDuration. On completion the ring returns to
        /// local zero, ready for the next Show.
        /// </summary>
        public void PlayPath()
        {
            Ring.DOKill();
            SetInteractable(false);
            var arry = new Vector3[PathParent.childCount];
            for (int i = 0; i < PathParent.childCount; i++)
            {
                arry[i] = PathParent.GetChild(i).position;
            }
            Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05203.ogg");
            Ring.DOPath(arry, pathDuration, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(Ring.gameObject).OnComplete(()=> {
                _onFinishPath?.Invoke();
                Ring.localPosition = Vector3.zero;
            });
        }
        public void HitSprite()
        {
            Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05204.ogg");
            Ring.DOKill();
            Ring.gameObject.SetActive(false);
        }

        public void Hide()
        {
            Ring.DOKill();
            this.gameObject.SetActive(false);
        }

        protected SwimRingItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Ring is the widget's own transform, so hiding Ring hides the whole item.
            Ring = transform;
        }

        public void FindOutside(Transform outParent)
        {
            PathParent = BaseView.FindObject(@"[套游泳圈]/游泳圈路径", outParent).transform;
        }

    }
}
