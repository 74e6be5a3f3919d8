/*
 * Drives one draggable seed. On grab, it records where the seed sat and reparents it under
 * MoveTrans at a larger scale. Trigger contacts record the touched transform and raise _isHit when
 * that hole's CheckSeedState is false, and a trigger exit clears it. On release, a seed over a
 * registered hole whose Box is enabled and with _isHit still set is parented into the hole,
 * reported through base.HitAction, tweened into place and hidden. Otherwise it returns to its
 * recorded parent, position and rotation. AutoMoveToTarget plays the same grab, move and release
 * without touch input.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class SeedController_034 : DragController_034
    {
        public Transform MoveTrans{ get; private set; }
        

        private Transform _oriTrans;
        private Vector3 _oriPos;
        private Vector3 _oriEuler;
        private bool _isHit = false;

        private Transform _tempTrans;
        private string _tempHitName;

        private Interaction_0x6625_Proxy _interactionProxy;
        public override void Init(Action<int> hitCallBack,Action downCallBack, Action upCallBack)
        {
            base.Init(hitCallBack,downCallBack,upCallBack);
            // Uses the same proxy key as Spring_GameTick, so the holes it registers are visible
            // here.
            _interactionProxy = AppCore.Facade.GetProxy<Interaction_0x6625_Proxy>("Interaction_0x4e5d_Proxy");
            // These are set after base.Init, so they replace whatever the base assigned.
            heightPercent = new Vector2(0.15f, 0.85f);
            widPercent = new Vector2(0.15f, 0.85f);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }
        
        public override void OnDown(DragEvent3D data)
        {
            // Parent, local position and rotation are captured before base.OnDown and the
            // reparenting, because these are exactly what a missed drop restores.
            _oriTrans = _thisTrans.parent;
            _oriPos = _thisTrans.localPosition;
            _oriEuler = _thisTrans.localEulerAngles;
            base.OnDown(data);
            _thisTrans.SetParent(MoveTrans);
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            // The seed is enlarged to 2.3 while held. A failed drop sets it to 1.35, not back to
            // its earlier scale.
            _thisTrans.localScale = Vector3.one * 2.3f;
        }
        
        public override void OnUp(DragEvent3D data)
        {
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            // _tempTrans is the last transform the trigger reported, and trigger exit does not
            // clear it. Only _isHit tells whether the seed still touches that hole.
            var hitController = _tempTrans == null ? null : _interactionProxy.GetHoleControllerWidget(_tempTrans);
            if (hitController == null)
            {
                _thisTrans.SetParent(_oriTrans);
                _thisTrans.localPosition = _oriPos;
                _thisTrans.localEulerAngles = _oriEuler;
                _thisTrans.localScale = Vector3.one * 1.35f;
                base.OnUp(data);
                return;
            }
            
            // A hole whose Box is disabled rejects the seed even when a hit was flagged.
            if (hitController.Box.enabled == false)
            {
                _isHit = false;
            }
            if (_isHit)
            {
                // Disabling the drag component keeps the placed seed from being picked up again.
                if (null != dragEvent) 
                    dragEvent.enabled = false;
                _thisTrans.SetParent(_tempTrans);
                base.HitAction(_tempTrans, _tempHitName);
                // The 0.2 tween runs in the hole's local space, after which the seed is hidden.
                // SetLink ties the tween to the seed's GameObject.
                _thisTrans.DOLocalMove(new Vector3(0, 0.35f, -0.04f), 0.2f).SetLink(_thisTrans.gameObject)
                    .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    });
            }
            else
            {
                _thisTrans.SetParent(_oriTrans);
                _thisTrans.localPosition = _oriPos;
                _thisTrans.localEulerAngles = _oriEuler;
                _thisTrans.localScale = Vector3.one * 1.35f;
            }
            // Both the placed and the returned paths reach base.OnUp once. The unregistered case
            // above calls it before returning.
            base.OnUp(data);
        }

        public override void OnDrag(DragEvent3D data)
        {
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            base.OnDrag(data);
        }

        /// <summary>
        /// Only records the contact; placement is decided in OnUp. _isHit is raised only when
        /// CheckSeedState is false, and a true result leaves _isHit as it already was.
        /// </summary>
        public override void HitAction(Transform hitTrans, string hitGoName)
        {
            _tempTrans = hitTrans;
            _tempHitName = hitGoName;
            var hitController =_interactionProxy.GetHoleControllerWidget(_tempTrans);
            if (hitController == null)
            {
                return;
            }
            if (!hitController.CheckSeedState())
            {
                _isHit = true;
            }
        }
        /// <summary>
        /// Any trigger exit clears _isHit, whichever collider was left.
        /// </summary>
        void OnTriggerExit(object other)
        {
            _isHit = false;
        }
        /// <summary>
        /// Simulates a drag. OnDown(null) records the start state, a linear 0.3 tween moves to pos,
        /// and OnUp(null) then decides placement from the trigger contacts made on the way.
        /// </summary>
        public override void AutoMoveToTarget(Vector3 pos)
        {
            OnDown(null);
            base.AutoMoveToTarget(pos);
            transform.DOMove(pos, 0.3f).SetEase(Ease.Linear)
            .SetLink(gameObject)
            .OnComplete(()=>
            {
                OnUp(null);
            });
        }

        protected SeedController_034(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            box = gameObject.GetComponent<BoxCollider>();
            if (ChineseCharacterUtility.IsTV())
            {
                // On TV the seed's own BoxCollider is switched off.
                box.enabled = false;
            }
        }
    }
}
