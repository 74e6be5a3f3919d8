/*
 * A sugar piece that starts at zero scale and becomes a live physics body once Show or
 * ChangeSmallSugarShow has run. When it hits an object whose name contains "Wall", it reports the
 * collision to the owner through the callback given to Init. The owner may then call
 * MoveToWallPointAndFall, which slides the piece along x and re-arms physics; the next OnUpdate
 * then raycasts downward once, and either rests the piece on what it hit or marks it for direct
 * hide. CheckIsHide combines that mark with a camera-frustum test, and SetGet or Hide end the
 * piece's active life. Init must run before the other public methods, since it supplies the ground
 * parent, the callbacks and the camera.
 */
using System;
using System.Linq;
using UnityEngine;
using XPI;
using static Hotfix.AppCore;
using App;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Babybus.Evo.AssetToolkit;
using DG.Tweening;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetSugarItemWidget : BaseWidgetWithSObject
    {

        private GetSugarSizeType _sizeType;

        /// <summary>
        /// 糖块尺寸
        /// </summary>
        public GetSugarSizeType SizeType
        {
            get => _sizeType; private set => _sizeType = value;
        }

        /// <summary>
        /// 糖块生成后的执行事件
        /// </summary>
        private Action<GetSugarPocketWidget> _generateAction;

        /// <summary>
        /// Called with this piece and the collision on every contact with a "Wall" object; the
        /// owner decides what happens next.
        /// </summary>
        private Action<GetSugarItemWidget, Collision> _checkSugarPos;

        /// <summary>
        /// Captured in Initialize as the parent's parent; SetGet and Hide move the piece back here,
        /// out of the ground parent.
        /// </summary>
        private Transform _grandfatherNode;

        /// <summary>
        /// True only from Show, or from the end of the ChangeSmallSugarShow path, until SetGet or
        /// Hide; OnUpdate does nothing while it is false.
        /// </summary>
        private bool _isCheck = false;

        private Transform _targetTf;

        private Vector3 _lastPos = Vector3.positiveInfinity;

        protected override void Initialize()
        {
            base.Initialize();
            // Zero scale keeps the piece invisible until Show or ChangeSmallSugarShow scales it
            // up.
            this.transform.localScale = Vector3.zero;
            this.gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
            this.gameObject.HandleUpdateEvent(OnUpdate);
            // Requires the piece to sit two levels deep at initialization, or this access fails.
            this._grandfatherNode = this.transform.parent.parent;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            this.gameObject.UnHandleUpdateEvent(OnUpdate);
            this.gameObject.UnHandleOnTriggerEnterEvent(OnCollisionEnter);
        }

        private Transform _inGroundParent;

        private Camera _camera;

        /// <summary>
        /// Latched by OnUpdate when the piece leaves bounds or finds no valid ground; only Hide
        /// clears it, and CheckIsHide reports it.
        /// </summary>
        private bool _isDirectHide = false;

        /// <summary>
        /// A one-slot buffer, so RaycastNonAlloc reports at most one hit without allocating.
        /// </summary>
        private RaycastHit[] _raycastHits = new RaycastHit[1];

        private int _hitNum;

        /// <summary>
        /// Set when the wall slide finishes and cleared on the next update, so the downward raycast
        /// runs once per wall landing.
        /// </summary>
        private bool _isTriggerWall=false;

        private void OnUpdate()
        {
            if (_isCheck && !_isDirectHide)
            {
                // World-space bounds: y below 0, y above 2 or z below -2.5. For example, a piece
                // at y 2.3 is latched as hidden, and OnUpdate stops acting on it until Hide.
                if( this.transform.position.y<0 || this.transform.position.y > 2 || this.transform.position.z <-2.5f)
                {
                    this._isDirectHide= true;
                    return;
                }
                if (_isTriggerWall)
                {
                    this._isTriggerWall = false;
                    // Casts 10 units straight down from the piece's current position.
                    _hitNum = Physics.RaycastNonAlloc(this.transform.position, -Vector3.up, _raycastHits, 10f);
                    if (_hitNum > 0)
                    {
                        // The buffer has one slot, so the body runs once. A hit named "Wall"
                        // latches hide; any other hit puts the piece at that object's position
                        // raised by the collider height. For example, a hit at y 0.5 with size.y
                        // 0.2 places the piece at y 0.7.
                        for(int i = 0; i < _raycastHits.Length; i++)
                        {
                            if (_raycastHits[i].transform.name.Contains("Wall"))
                            {
                                this._isDirectHide = true;
                                continue;
                            }
                            this.transform.position = _raycastHits[0].transform.position + new Vector3(0, BoxCollider.size.y, 0);
                        }
                    }
                    else
                    {
                        // Nothing lies within 10 units below, so the piece is treated as lost.
                        this._isDirectHide = true;
                    }
                }
            }
        }

        private void OnCollisionEnter(object obj)
        {
            Collision collision = (UnityEngine.Collision)obj;
            // Only objects whose name contains "Wall" are forwarded; all other contacts are
            // ignored.
            if (collision.transform.name.Contains("Wall"))
            {
                this._checkSugarPos?.Invoke(this, collision);
            }
        }

        /// <summary>
        /// Freezes physics and kills running tweens, then moves the piece to the ground parent at
        /// unit scale. It then slides for 0.2 s to the x of the wall's first child, keeping y and
        /// z. The collided object must have at least one child.
        /// </summary>
        public void MoveToWallPointAndFall(Collision collision)
        {
            Transform tf = collision.transform.GetChild(0);
            this.Rigidbody.isKinematic = true;
            this.transform.DOKill();
            this.transform.SetParent(this._inGroundParent);
            this.transform.localScale = Vector3.one;
            Vector3 movePos = new Vector3(tf.transform.position.x, this.transform.position.y, this.transform.position.z);
            this.transform.DOMove(movePos, 0.2f).SetLink(this.gameObject).OnComplete(() =>
            {
                // Physics resumes only after the slide, and the raised flag makes the next
                // OnUpdate do the ground raycast.
                this.Rigidbody.isKinematic = false;
                this._isTriggerWall = true;
            });   
        }

        public bool CheckIsHide()
        {
            // True when hide is latched, or when the collider bounds lie wholly outside the camera
            // frustum.
            return this._isDirectHide || !CheckIsInView();
        }

        private bool CheckIsInView()
        {
            // Frustum planes are recomputed on every call from the camera stored by Init.
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(this._camera), this.BoxCollider.bounds);
        }

        public void Init(GetSugarSizeType sizeType, Transform parent, Action<GetSugarItemWidget, Collision> checkSugarPos, Action<GetSugarPocketWidget> generateAction = null)
        {
            this._inGroundParent = parent;
            this.SizeType = sizeType;
            this._generateAction = generateAction;
            this._checkSugarPos = checkSugarPos;
            this.Rigidbody.isKinematic = true;
            // Leaves the piece kinematic and non-colliding until Show or the end of the
            // ChangeSmallSugarShow path.
            this.BoxCollider.enabled = false;
            this._camera = AppCore.Facade.GetProxy<SceneCameraProxy>().SceneCamera;
        }

        public void Show()
        {
            this.Rigidbody.isKinematic = false;
            this._isCheck = true;
            this.BoxCollider.enabled = true;
            // Grows from the zero scale set in Initialize to 1 over 0.2 s.
            this.transform.DOScale(1f, 0.2f).SetLink(this.gameObject);
        }

        /// <summary>
        /// pointParent needs at least three children. The piece jumps to the first, then follows a
        /// linear path through all three in 0.25 s, and turns on collision, physics and checking
        /// only when the path ends.
        /// </summary>
        public void ChangeSmallSugarShow(Transform pointParent)
        {
            Vector3[] paths = new Vector3[3];
            paths[0] = pointParent.transform.GetChild(0).position;
            paths[1] = pointParent.transform.GetChild(1).position;
            paths[2] = pointParent.transform.GetChild(2).position;
            // Scale is the inverse of the point parent's world x scale: a lossyScale.x of 2 gives
            // 0.5. When that tween ends, the piece moves to the ground parent at local scale 1.
            float scale = 1 / pointParent.lossyScale.x;
            this.transform.position = paths[0];
            this.transform.DOKill();
            this.transform.DOScale(scale, 0.2f).SetLink(this.gameObject).SetEase(Ease.OutBack).OnComplete(() =>
            {
                this.transform.SetParent(this._inGroundParent);
                this.transform.localScale = Vector3.one;
            });
            this.transform.DOPath(paths, 0.25f, PathType.Linear, PathMode.Ignore, 10).SetEase(Ease.OutBack).SetLink(this.gameObject).OnComplete(() =>
              {
                  this.BoxCollider.enabled = true;
                  this.Rigidbody.isKinematic = false;
                  this._isCheck = true;

              });
        }

        /// <summary>
        /// Stops physics and checking, then flies the piece to the pocket's EnterPos over 0.2 s
        /// before deactivating it.
        /// </summary>
        public void SetGet(GetSugarPocketWidget pocketWidget, bool isBigPocket)
        {
            this.Rigidbody.isKinematic = true;
            this._isCheck = false;
            this.BoxCollider.enabled = false;
            Vector3 targetPos = pocketWidget.EnterPos.transform.position;
            this.transform.SetParent(this._grandfatherNode);
            this.transform.DOKill();
            // A small piece, or any piece going into a big pocket, shrinks to zero and just
            // disappears. Otherwise it shrinks to 0.3 and fires the generate callback with the
            // pocket on arrival.
            if (this.SizeType == GetSugarSizeType.小 | isBigPocket)
            {
                this.transform.DOMove(targetPos, 0.2f).SetLink(this.gameObject);
                this.transform.DOScale(Vector3.zero, 0.2f).SetLink(this.gameObject).OnComplete(() =>
                {
                    this.gameObject.SetActive(false);
                });
                return;
            }
            this._targetTf = pocketWidget.EnterPos.transform;
            this.transform.DOScale(Vector3.one * 0.3f, 0.2f).SetLink(this.gameObject);
            this.transform.DOMove(targetPos, 0.2f).SetLink(this.gameObject).OnComplete(() =>
            {
                this.transform.gameObject.SetActive(false);
                this._generateAction?.Invoke(pocketWidget);
            });
        }

        /// <summary>
        /// Returns the piece to its Init state: inactive, kinematic, collider off and both flags
        /// cleared, so a later Show starts fresh.
        /// </summary>
        public void Hide()
        {
            this.transform.DOKill();
            this.transform.SetParent(this._grandfatherNode);
            this.Rigidbody.isKinematic = true;
            this.BoxCollider.enabled = false;
            this.gameObject.SetActive(false);
            this._isCheck = false;
            this._isDirectHide = false;
        }

        public GameObject Model { get; private set; }
        public Rigidbody Rigidbody { get; private set; }
        public BoxCollider BoxCollider { get; private set; }


        protected GetSugarItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Expects the model as child 0, and a Rigidbody and BoxCollider on the root; the methods
        /// above use these without null checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Model = transform.GetChild(0).gameObject;
            Rigidbody = transform.GetComponent<Rigidbody>();
            BoxCollider = transform.GetComponent<BoxCollider>();
        }
    }
}
