/*
 * Controls one pooled obstacle with several child variants, of which SetType shows one.
 * InitObstacle must run first: it attaches the pass-through widget and hooks its hide and recycle
 * callbacks. It also collects the children as variants and stores the owner's pass callback.
 * StartMove begins updates and enables the collider. When the widget starts hiding, the owner is
 * notified and the collider is turned off. When it finishes, the obstacle goes back to the pool,
 * and ResetItem returns it to its original parent.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class ObstacleOnTheWay : ItemInPoolBaseWidget
    {
        public Transform Obstacle { get; private set; }
        public Collider Coll { get; private set; }
        /// <summary>
        /// Captured in InitFinder so ResetItem can return the obstacle to this parent.
        /// </summary>
        public Transform OriParent { get; private set; }
        
        public GameObject[] objects;
        /// <summary>
        /// Set to false in InitObstacle and to true in PlayHit; ResetItem here does not clear it.
        /// </summary>
        public bool isGetHit = false;
        public PassThroughItemControl_Widget pass;
        public GameObject hitEffect;
        private int _currentType;
        private Action<ObstacleOnTheWay> _pass;

        protected ObstacleOnTheWay(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Obstacle = transform;
            Coll = gameObject.GetComponent<Collider>();
            OriParent = transform.parent;
        }

        protected override void Initialize()
        {
            base.Initialize();
            hitEffect = BaseView.FindObject("HitEffect",transform);
        }

        public void InitObstacle(Action<ObstacleOnTheWay> onPass)
        {
            pass = AddWidget<PassThroughItemControl_Widget>(transform);
            pass.Init();
            pass.SetCallbacks(OnRecycle, OnStartHide);
            // Every direct child becomes a variant, indexed in child order.
            objects = new GameObject[transform.childCount];
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i] = transform.GetChild(i).gameObject;
            }

            isGetHit = false;
            _pass = onPass;
        }

        public void SetType(int type)
        {
            _currentType = type;
            for (int i = 0; i < objects.Length; i++)
            {
                // Only the child at index type stays active; a type outside 0 to childCount-1
                // hides all of them.
                objects[i].SetActive(i == type);
            }
        }
        #region Pool

        public override void ResetItem()
        {
            // Reparents and zeroes the local position before the base reset runs.
            SetParent(OriParent);
            base.ResetItem();
            // Stops the pass-through updates so a pooled obstacle stays still until StartMove.
            pass.isUpdate = false;
        }

        public void SetParent(Transform p,bool resetPos = true)
        {
            Obstacle.SetParent(p);
            if (resetPos)
            {
                Obstacle.localPosition = Vector3.zero;
            }
        }
        #endregion

        public void SetPos(Vector3 pos)
        {
            Obstacle.position = pos;
        }

        public void StartMove()
        {
            pass.isUpdate = true;
            SetColliderEnable(true);
        }

        private void OnStartHide(PassThroughItemControl_Widget obj)
        {
            // Notifies the owner first, then disables the collider so an obstacle that is leaving
            // can no longer hit the boy.
            _pass?.Invoke(this);
            SetColliderEnable(false);
        }

        private void OnRecycle(PassThroughItemControl_Widget obj)
        {
            Recycle();
        }

        public void PlayHit()
        {
            // Hides the variant chosen by the last SetType, then restarts the hit effect by
            // turning it off and on.
            objects[_currentType].SetActive(false);
            isGetHit = true;
            hitEffect.SetActive(false);
            hitEffect.SetActive(true);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg", false);
        }

        public void SetColliderEnable(bool isEnable)
        {
            Coll.enabled = isEnable;
        }
    }
}
