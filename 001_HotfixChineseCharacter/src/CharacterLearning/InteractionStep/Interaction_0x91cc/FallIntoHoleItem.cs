/*
 * Wraps one physics object that can fall into the hole. Initialize registers a per-frame Update,
 * which OnDispose removes. InitFallItem stores the fall callback and gives the renderer its own
 * material instances, and StartWork turns physics on. Once the object drops below -fallDis, Update
 * reports it once, stops physics and hides it. ChangeTo fades the stored material instances by
 * writing the alpha of "_Color".
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class FallIntoHoleItem : BaseWidgetWithSObject
    {
        public Transform ItemTrans { get; private set; }
        public Rigidbody Rb { get; private set; }
        public Transform CenterOfMassPoint { get; private set; }
        public Renderer Renderer { get; private set; }
        public Collider MainColl { get; private set; }

        /// <summary>
        /// Default depth only; DragHoleSwallowAllControlBase overwrites it for each item.
        /// </summary>
        public float fallDis = 4;
        public bool isWork;

        private Action<FallIntoHoleItem> _onFall;

        private Material[] _mats = new Material[0];

        protected FallIntoHoleItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ItemTrans = transform;
            Rb = gameObject.GetComponent<Rigidbody>();
            Renderer = gameObject.GetComponent<Renderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleUpdateEvent(Update);

            MeshRenderer meshrenderers = gameObject.GetComponent<MeshRenderer>();
            var mats = meshrenderers.materials;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
        }

        public void FindOutside(Transform outParent)
        {

        }

        public void InitFallItem(Action<FallIntoHoleItem> onFall)
        {
            // Applied only when a center of mass point has been assigned.
            if (CenterOfMassPoint)
            {
                Rb.centerOfMass = CenterOfMassPoint.position;
            }
            _onFall = onFall;
            if (Renderer != null)
            {
                // Reading Renderer.materials returns instances owned by this renderer, so ChangeTo
                // affects only this object. Until this line runs, _mats is empty and ChangeTo does
                // nothing.
                _mats = Renderer.materials;
                Renderer.materials = _mats;
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Physics starts only if the object is still active when the 0.3 s scale-in completes,
            // so an item hidden during the tween stays inert.
            ItemTrans.DOScale(1, 0.3f).OnComplete(() =>
            {
                if (gameObject && gameObject.activeSelf)
                {
                    StartWork();
                }
            });
        }

        public void StartWork()
        {
            isWork = true;
            Rb.isKinematic = false;
            // After a 0.017 delay, clears any linear and angular velocity gained since the body
            // stopped being kinematic.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Rb.velocity = Vector3.zero;
                Rb.angularVelocity = Vector3.zero;
            }, 0.017f);
        }

        public void StopWork()
        {
            isWork = false;
            Rb.isKinematic = true;
        }

        private void Update()
        {
            // With fallDis 1.2, the fall fires on the first frame the y position is below -1.2.
            // Clearing _onFall and stopping work keep it from firing twice.
            if (isWork && ItemTrans.transform.position.y < -fallDis)
            {
                _onFall?.Invoke(this);
                _onFall = null;
                StopWork();
                gameObject.SetActive(false);
            }
        }

        public void ChangeTo(float alpha, bool checkUp = true)
        {
            for (int i = 0; i < _mats.Length; i++)
            {
                _mats[i].SetColor("_Color", new Color(1, 1, 1, alpha));
            }
        }
    }
}
