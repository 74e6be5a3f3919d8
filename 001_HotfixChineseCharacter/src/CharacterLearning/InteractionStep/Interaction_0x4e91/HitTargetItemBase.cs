/*
 * Base for a pooled target that rises out of a spawn point, becomes clickable once up, and hides
 * after a countdown. ShowFromPoint parents the item under the point, scales it in while moving it
 * up by upDistance, then enables the collider and starts WaitToHide. That timer only advances
 * while isCountToHide is true, so callers can pause it. A click or the timer leads to the onClick
 * or onHide callback. Hide shrinks and lowers the item, and after waitToRecycleDuration it is
 * returned to the pool and reparented, which frees the point.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class HitTargetItemBase : ItemInPoolBaseWidget
    {
        public Transform itemTrans;
        public GameObject itemPointObj;
        public Collider coll;
        public GameObject showItemObj;
        public GameObject hitEffectObj;
        /// <summary>
        /// Set to 2.5 s in Initialize. Hide waits this long before recycling the item.
        /// </summary>
        public float waitToRecycleDuration;
        /// <summary>
        /// Turned on when the rise finishes and off by Hide and ResetItem. While it is off,
        /// WaitToHide does not count time.
        /// </summary>
        public bool isCountToHide;
        protected GameObject _characterEffect;
        protected DragEvent3D _dragEvent3D;
        protected Action<HitTargetItemBase> _onClick;
        protected Action<HitTargetItemBase> _onHide;
        protected Vector3 _oriPos;
        protected Transform _oriParent;
        protected CoroutineID _waitToHideCor;
        protected CoroutineID _waitToRecycleCor;
        protected bool _isShow;
        public float upDistance=1.2f;
        private float _showDuration=0f;

        protected HitTargetItemBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// The fixed values are set here, before InitOriParams records the starting parent and
        /// position used by ResetItem and ResetParent.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            upDistance = 1.2f;
            waitToRecycleDuration = 2.5f;
            gameObject.HandleOnDestroyEvent(OnDestroy);
            InitOriParams();
        }

        public virtual void LoadCharacter(string character)
        {

        }
        protected void InitOriParams()
        {
            _oriParent = itemTrans.parent;
            _oriPos = itemTrans.position;
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // A press on the item through the main camera routes to OnPointerDown. Position
            // updates from dragging are turned off, so the item does not follow the pointer.
            _dragEvent3D=this.AddWidget<DragEvent3DWidget>(transform).SetDrag(sceneCameraProxy.mainCameraWidget.Self_Camera, OnPointerDown, null, null);
            _dragEvent3D.SetUpdatePositionState(false);
        }

        /// <summary>
        /// Sets the callbacks for this use of the pooled item and lets subclasses load the
        /// character through LoadCharacter.
        /// </summary>
        public virtual void InitItem(string character, Action<HitTargetItemBase> onClick, Action<HitTargetItemBase> onHide = null)
        {
            _onClick = onClick;
            _onHide = onHide;
            LoadCharacter(character);
        }

        /// <summary>
        /// Restores the recorded parent and position, cancels the hide timer and leaves the item
        /// hidden, unclickable and not counting.
        /// </summary>
        public override void ResetItem()
        {
            base.ResetItem();
            ResetParent();
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            coll.enabled = false;
            showItemObj.SetActive(true);
            itemTrans.position = _oriPos;
            _isShow = false;
            isCountToHide = false;
        }
        public void ResetParent()
        {
            itemTrans.SetParent(_oriParent);
        }

        /// <summary>
        /// Stops the hide timer and raises the click callback once. Clearing _onClick makes
        /// repeated presses on the same item do nothing until InitItem sets a new one.
        /// </summary>
        public virtual void OnPointerDown(DragEvent3D eventData)
        {
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            _onClick?.Invoke(this);
            _onClick = null;
        }
        public void ShowFromPoint(Transform point,float duration,Action onShow)
        {
            if(_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            _isShow = true;
            // DOKill(true) completes any running tween first, so a leftover hide tween cannot
            // fight the new show tweens.
            itemTrans.DOKill(true);
            itemTrans.SetParent(point);
            itemTrans.localScale = Vector3.zero;
            itemTrans.position = point.position;
            Audio.Sound.Play("z_0x4e91.seg/audio/sound/sfxcgxzyun02001.ogg", new XPI.Aud.PlayOptions
            {
                MaxNumAllowed = 2
            });
            itemTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            // The rise lasts 0.3 s, the same as the scale-in. On completion, the collider turns on
            // and counting starts. The IsDisposed check stops this callback from touching a
            // disposed item. onShow is called without a null check, so callers must pass an
            // action.
            itemTrans.DOBlendableMoveBy(Vector3.up * upDistance, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                if (IsDisposed)
                {
                    return;
                }
                OnShowEnd();
                isCountToHide = true;
                onShow.Invoke();
            }).SetLink(itemTrans.gameObject);
            // Stored after the tweens are created. OnShowEnd reads it only when the rise ends 0.3
            // s later, so a duration of 0 or less means no hide timer.
            _showDuration = duration;
        }

        protected virtual void OnShowEnd()
        {
            coll.enabled = true;
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            if (_showDuration > 0)
            {
                _waitToHideCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToHide());
            }
        }
        protected IEnumerator WaitToHide()
        {
         
            float time = 0;
            // Time is added only on frames where isCountToHide is true. For example, with showTime
            // 1.5, Hide runs after 1.5 s of counted frames, however long the count was paused.
            while (time < _showDuration)
            {
                yield return null;
                    if(isCountToHide)
                {
                    time += Time.deltaTime;
                }
            }
            Hide();
        }

        public virtual void Hide()
        {
            if (_waitToHideCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHideCor);
            }
            isCountToHide = false;
            // The shrink, drop and recycle happen only for a shown item, so a second Hide does not
            // start another recycle. _onHide is still called on every Hide.
            if (_isShow)
            {
                _isShow = false;
                itemTrans.DOKill(true);
                coll.enabled = false;
                itemTrans.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
                itemTrans.DOBlendableMoveBy(-Vector3.up * upDistance, 0.3f).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
                if (_waitToRecycleCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToRecycleCor);
                }
                _waitToRecycleCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToRecycle());
            }
            _onHide?.Invoke(this);
        }
        /// <summary>
        /// Returning the item to the pool and restoring its original parent after the delay is what
        /// makes its spawn point count as free again.
        /// </summary>
        protected IEnumerator WaitToRecycle()
        {
            yield return Coro.Wait(waitToRecycleDuration);
            Recycle();
            ResetParent();
        }

        private void OnDestroy()
        {
            itemTrans.DOKill();
        }

        protected override void OnDispose()
        {
            // The item transform's object is destroyed here, since it may be parented outside this
            // widget under a spawn point.
            if (itemTrans != null)
            {
                UnityEngine.Object.Destroy(itemTrans.gameObject);
            }
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
