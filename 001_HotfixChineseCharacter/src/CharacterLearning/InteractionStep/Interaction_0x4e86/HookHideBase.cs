/*
 * Represents one hiding place for a hook, driven by the collecting control. Init registers the
 * press handler. For a hide that still holds a hook, Init also stores the control's callbacks and
 * the hook's local pose and parent, so HookFrom can put the hook back after its fly-in. A press
 * reaches the control only when both isWork and the SetInteractable flag allow it and the hook is
 * unfound. FindHook hands the hook over through the second callback. The empty virtual methods do
 * nothing here and are meant to be overridden.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    //鱼钩
    public class HookHideBase : BaseWidgetWithSObject
    {
        public Transform Hook{get; set;}
        public Transform GuidePoint{get; set;}
        public Transform HookFlyToPoint{get; set;}

        public bool isWork;      //是否已经可以操作了
        public bool isHookBeenFound;    //是否已经被找到过了,初始化用
        /// <summary>
        /// Pool that HookFrom takes the trail effect from; the control assigns it.
        /// </summary>
        public ItemPoolWidget hookFlyEffectPool;
        
        private Vector3 _oriHookPosition;
        private Vector3 _oriHookRotation;
        private Vector3 _oriHookScale;
        private Transform _oriHookParent;
        private System.Action<HookHideBase> _onDown;
        private System.Action<HookHideBase, Transform> _onGetHook;
        /// <summary>
        /// Second press gate, set by Init and SetInteractable and kept separate from isWork, which
        /// the control toggles.
        /// </summary>
        private bool _isEvntWork;

        protected HookHideBase(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
           
        }

        public virtual void FindOutside(Transform outParent)
        {
            
        }

        public virtual void Init(System.Action<HookHideBase> onDown, System.Action<HookHideBase, Transform> onGetHook)
        {
            gameObject.OnDown(OnDownHide);
            _isEvntWork = true;
            // Found hides keep no callbacks and hide their hook; OnDown and FindHook skip them
            // because of the same flag.
            if (!isHookBeenFound)
            {
                _onDown = onDown;
                _onGetHook = onGetHook;
                _oriHookPosition = Hook.localPosition;
                _oriHookRotation = Hook.localEulerAngles;
                _oriHookScale = Hook.localScale;
                _oriHookParent = Hook.parent;
            }
            else
            {
                Hook.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Flies the hook from p into its hide. The hook is placed under parent at p, turned 180
        /// degrees about Y at scale 0.4, and given a pooled trail. It is then tweened to
        /// HookFlyToPoint and to scale 0.6 over 0.6 s after a 0.1 s delay. At 0.8 s, after the 0.7
        /// s tweens have ended, the stored parent and local pose are restored and the trail
        /// instance is destroyed.
        /// </summary>
        public void HookFrom(Transform parent,Vector3 p)
        {
            Hook.ChangeLayer(12);
            Hook.SetParent(parent);
            Hook.position = p;
            Hook.eulerAngles = new Vector3(0, 180, 0);
            Hook.localScale = Vector3.one*0.4f;
            var effect = hookFlyEffectPool.GetItem().gameObject;
            effect.transform.SetParent(Hook);
            effect.transform.localPosition = Vector3.zero;
            effect.SetActive(true);
            effect.GetComponentInChildren<EffectHolder>().Show();
            Hook.DOMove(HookFlyToPoint.position, 0.6f).SetDelay(0.1f).SetLink(Hook.gameObject);
            Hook.DOScale(Vector3.one * 0.6f, 0.6f).SetDelay(0.1f).SetLink(Hook.gameObject);
            RefSObject.Invoke(0.8f, () =>
            {
                Hook.ChangeLayer(0);
                Hook.SetParent(_oriHookParent);
                Hook.localPosition = _oriHookPosition;
                Hook.localEulerAngles = _oriHookRotation;
                Hook.localScale = _oriHookScale;
                effect.SetActive(false);
                GameObject.Destroy(effect);
            });
        }

        /// <summary>
        /// Both gates must be open for a press to count.
        /// </summary>
        public virtual void OnDownHide(DownEvent de)
        {
            if (isWork && _isEvntWork)
            {
                OnDown(de.PointerEventData);
            }
        }

        /// <summary>
        /// Presses on hides whose hook is already found go no further.
        /// </summary>
        public virtual void OnDown(PointerEventData ed)
        {
            if (!isHookBeenFound)
            {
                _onDown(this);
            }
        }

        public void SetInteractable(bool isInteractable)
        {
            _isEvntWork = isInteractable;
        }

        /// <summary>
        /// Passes this hide and its hook to the control's OnGetHook; a found hide does nothing.
        /// </summary>
        public virtual void FindHook()
        {
            if (!isHookBeenFound)
            {
                _onGetHook(this,Hook);
            }
        }

        /// <summary>
        /// Moves, scales and turns the hook to 180 degrees about Y together, linearly, over d
        /// seconds. FindHook's waits are timed against these durations.
        /// </summary>
        public void MoveHookTo(Vector3 pos,Vector3 scale,float d)
        {
            Hook.DOMove(pos, d).SetEase(Ease.Linear).SetLink(Hook.gameObject);
            Hook.DOScale(scale, d).SetEase(Ease.Linear).SetLink(Hook.gameObject);
            Hook.DORotate(Vector3.up*180, d).SetEase(Ease.Linear).SetLink(Hook.gameObject);
        }

        public virtual void Hint()
        {
            
        }

        public virtual void StopHint()
        {
            
        }
        
        public virtual void StopFeedback()
        {
            
        }

        public virtual void StopAnimation()
        {
            
        }
    }
}
