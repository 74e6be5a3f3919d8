/*
 * Runs one pooled prop from launch to removal. GenerateToFallGround resets it, flies it along a
 * three-point curve from a shoot point to a landing transform, and then hands it to physics. Each
 * frame Update checks the height, and the first time the prop drops below 0.25 it plays the
 * landing effect. Collisions either stop the tweens and leave it to physics, or recycle it and
 * report it through addSelectPosAction. EatedMoveToBag takes it into a bag, shrinking it as it
 * goes, and recycles it once the shrink completes.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class BaoPropItem : ItemInPoolBaseWidget
    {
        public Transform FallPos { get; private set; }
        public GameObject FallFlyEF { get; private set; }
        public GameObject FallEF { get; private set; }
        public BagPropType propType;
        private bool _isEated = false;
        public bool IsEated
        {
            get { return _isEated; }
            set { _isEated = value; }
        }
        public float weight = 0.1f;
        private Transform _rotateTrans;
        private Rigidbody _rigidbody;
        private Collider _collider;
        /// <summary>
        /// Makes the landing effect fire once per launch; InitProp clears it again.
        /// </summary>
        public bool isFallDown = false;
        // 添加选取点
        public Action<BaoPropItem> addSelectPosAction;

        protected BaoPropItem(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _rigidbody = transform.GetComponent<Rigidbody>();
            _collider = transform.GetComponent<Collider>();
            // Update and OnCollisionEnter are driven by these game-object event hooks rather than
            // by Unity messages.
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
        }


        private void Update()
        {
            if (!isFallDown)
            {
                // FallEF comes from the landing transform given to GenerateToFallGround, so this
                // effect plays at the landing point, not at the prop.
                if (transform.position.y < 0.25f)
                {
                    isFallDown = true;
                    App.Main.EffectManager.PlayHolders("通用变身效果", FallEF);
                    App.Main.GameObjectExtension.GetOrAddComponent<SortingGroup>(
                        FallEF.transform.GetChild(0)).sortingOrder = 1;
                    FallFlyEF.SetActive(false);
                    // Puts the landing effect on layer 8, the same layer InitProp gives the trail
                    // effect.
                    ChineseCharacterUtility.ChangeLayer(FallEF.transform, 8);
                }
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FallFlyEF = transform.Find("道具拖尾效果").gameObject;
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Makes a reused pool item start clean. The rigidbody is kinematic so the tweens alone
        /// move it, scale is zero so the grow tween starts from nothing, and the last launch's
        /// target and callback are cleared.
        /// </summary>
        private void InitProp()
        {
            _rotateTrans = transform.GetChild(0);
            FallFlyEF.SetActive(true);
            App.Main.EffectManager.PlayHolders("道具拖尾效果", FallFlyEF);
            ChineseCharacterUtility.ChangeLayer(FallFlyEF.transform, 8);
            _collider.enabled = true;
            _rigidbody.isKinematic = true;
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            IsEated = false;
            FallPos = null;
            addSelectPosAction = null;
            isFallDown = false;
        }
        /// <summary>
        /// Before the curve runs, the prop waits 0.1 s, then grows over 0.2 s to 0.65 if it is ink
        /// and to 1 otherwise. It then follows the curve for 0.5 s. At the end physics takes over
        /// and fallEFAC is invoked.
        /// </summary>
        public void GenerateToFallGround(Transform endTF, Transform shootPosTF, Action<BaoPropItem> action,
            Action fallEFAC)
        {
            InitProp();
            addSelectPosAction = action;
            transform.SetParent(endTF);
            FallPos = endTF;
            FallEF = endTF.Find("通用变身效果").gameObject;
            transform.position = shootPosTF.position;
            Vector3[] wps = new Vector3[3];
            wps[0] = shootPosTF.position;
            wps[2] = endTF.position;
            // The middle point sits 40% of the way along, raised 2 units. For example, from
            // (0,0,0) to (5,0,0) it is (2,2,0).
            wps[1] = (wps[2] - wps[0]) * 0.4f + Vector3.up * 2f + wps[0];
            float scaleSize = 1f;
            if (propType == BagPropType.Ink)
            {
                scaleSize = 0.65f;
            }

            transform.DOScale(scaleSize, 0.2f).SetDelay(0.1f).SetLink(transform.gameObject).OnComplete(() =>
            {
                transform.DOScale(scaleSize, 0.5f).SetLink(transform.gameObject);
                // Random.Range with int arguments leaves out the maximum, so the yaw is a whole
                // number from 0 to 179 degrees.
                _rotateTrans.DORotate(new Vector3(0, UnityEngine.Random.Range(0, 180), 0), 0.5f)
                    .SetLink(transform.gameObject);
                transform.DOPath(wps, 0.5f, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase(Ease.Linear)
                    .SetLink(transform.gameObject).OnComplete(() =>
                    {
                        _rigidbody.isKinematic = false;
                        fallEFAC?.Invoke();
                    });
            });
        }


        /// <summary>
        /// Physics and the collider are turned off, and DOKill stops any running tweens, so nothing
        /// fights the flight into the bag. The scale and path tweens both last time, and the scale
        /// tween's completion recycles the prop and then invokes the callback.
        /// </summary>
        public void EatedMoveToBag(Transform bagMouth, float time, TweenCallback callback)
        {
            _rigidbody.isKinematic = true;
            _collider.enabled = false;
            transform.DOKill();
            transform.SetParent(bagMouth);
            transform.DOScale(0, time).SetLink(transform.gameObject).OnComplete(() =>
            {
                Recycle();
                gameObject.SetActive(false);
                callback?.Invoke();
            });
            Vector3[] wps = new Vector3[3];
            wps[0] = transform.position;
            wps[2] = bagMouth.position;
            // The peak sits 70% of the way along and 0.7 units up. For example, from (0,0,0) to
            // (1,0,0) it is (0.7,0.7,0).
            wps[1] = (wps[2] - wps[0]) * 0.7f + wps[0] + new Vector3(0f, 0.7f, 0f);
            transform.DOPath(wps, time, PathType.CatmullRom, PathMode.Sidescroller2D).SetLink(transform.gameObject);
        }

        /// <summary>
        /// The two name checks are independent, so a contact is tested against both. Contact with
        /// an object named "书包" stops the tweens and turns physics on. Contact with a "Cube" whose
        /// position is above y 1 recycles the prop and first reports it through addSelectPosAction.
        /// </summary>
        public void OnCollisionEnter(object obj)
        {
            Collision collision = (Collision)obj;
            if (collision.transform.name.Contains("书包"))
            {
                transform.DOKill();
                _rigidbody.isKinematic = false;
            }

            if (collision.transform.name.Contains("Cube"))
            {
                if (collision.transform.position.y > 1f)
                {
                    transform.DOKill();
                    _rigidbody.isKinematic = true;
                    addSelectPosAction?.Invoke(this);
                    Recycle();
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
