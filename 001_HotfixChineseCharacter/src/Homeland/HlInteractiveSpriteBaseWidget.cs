/*
 * Loads, dresses and animates a 3D creature model in the homeland scene, and exposes hooks for
 * dragging, clicking and moving it. NormalInitData is the entry point: it loads the model through
 * HomelandProxy and attaches an Animancer component. It then registers the pointer and pause
 * handlers, runs LoadWardrobeData to set shaders, textures and head wardrobe pieces, and finally
 * plays the idle clip. Animation methods share a lazily filled clip cache and return clip lengths,
 * and the material helpers share one cached renderer list built after the wardrobe is loaded. The
 * NavMesh helpers pick target points into _nextPos, and the drag helpers project screen points
 * onto a camera-facing plane. After each awaited load the code checks IsDisposed, so a widget
 * disposed mid-load stops before touching the model.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using XPI;
using Animancer;
using Hotfix.ChineseCharacter.Homeland.Args;
using App.Main;


namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Drag, click, move and pop methods here are empty virtual hooks; the base class supplies the
    /// loading, animation, NavMesh point picking and material tinting that those hooks build on.
    /// </summary>
    public class HlInteractiveSpriteBaseWidget : SpriteBaseWidget
    {
        /// <summary>
        /// Every model, texture, animation and wardrobe lookup is keyed by this id, so it must be
        /// set before NormalInitData runs.
        /// </summary>
        public string SpriteId { get; protected set; }

        /// <summary>
        /// Allowed world x range, with x as the minimum and y as the maximum, read by
        /// CheckIsOutLimit; with (-5, 5), x = 5 is allowed and x = 5.1 is not.
        /// </summary>
        protected Vector2 _sceneLimit;
        protected GameObject _sprite;

        /// <summary>
        /// The base class only reads the click and drag flags (in ApplicationFocus); it never sets
        /// them itself.
        /// </summary>
        protected bool _isCanDrag;
        protected bool _isDraging;
        protected bool _isClicking;

        protected Transform _oriParent;
        protected Camera _mainCamera;
        protected Ray _ray;
        protected RaycastHit[] _raycastHits;
        /// <summary>
        /// Out-parameter of the drag-plane raycast in GetPosition, kept as a field so the hit
        /// distance is reused by GetPoint.
        /// </summary>
        private float _distance;
        /// <summary>
        /// Built by SetDragState; GetPosition intersects rays with it, so SetDragState has to run
        /// before the first GetPosition call of a drag.
        /// </summary>
        private Plane _dragPlane;
        protected Vector3 _oriPos;
        /// <summary>
        /// Output of the location pickers; GetRandomLocation and GetNearestPos leave Vector3.zero
        /// here when they find nothing, and InEdgeCallback also treats zero as "no position".
        /// </summary>
        protected Vector3 _nextPos;

        /// <summary>
        /// Each handler object is created once in NormalInitData and kept so OnDispose can
        /// unregister the identical instance.
        /// </summary>
        private UGUIEventHandleData _beginDragData;
        protected UGUIEventHandleData _onDragData;
        private UGUIEventHandleData _endDragData;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;

        protected AnimancerComponent _animancer;

        /// <summary>
        /// Lazily filled cache of loaded clips; a clip is loaded through HomelandProxy only the
        /// first time its type is played or preloaded.
        /// </summary>
        protected Dictionary<SpriteAnimationType, AnimationClip> _spriteAnimaDic;
        /// <summary>
        /// Mixer states keyed by the concatenated enum names of their two clips, so the same pair
        /// reuses one LinearMixerState.
        /// </summary>
        private Dictionary<string, LinearMixerState> _spriteMixerStateDic;

        /// <summary>
        /// Set by subclass move logic; StopMove removes it from the scene coroutine list and clears
        /// it, and a non-null value is what tells StopMove a move is running.
        /// </summary>
        protected ILRSCoroutine.CoroutineID _moveCoroutine;
        /// <summary>
        /// Screen-space x bounds that GetPosition clamps the pointer to before casting its ray.
        /// </summary>
        protected float _screenLeftEdge;
        protected float _screenRightEdge;
        protected int _textureSize = 512;

        /// <summary>
        /// Shader property names that receive the sticker texture and the eye mask texture in
        /// LoadStickerTexture and LoadEyeMask.
        /// </summary>
        protected readonly string _stickerPropertyName = "_MainTex2";
        protected readonly string _eyeMaskPropertyName = "_MaskTex";

        protected SpriteWardrobeData _spriteWardrobeData;
        /// <summary>
        /// Renderers of the activated head wardrobe pieces; created before the head prefab loads so
        /// GetSelfAllRenderer can always add it, even when loading stops early.
        /// </summary>
        protected List<MeshRenderer> _wardrobeMeshRenderers;
        protected HlSpriteDecorativeItemWidget[] _spriteDecorativeItemWidgets;

        public AvatarMask upperBodyMask;
        public AvatarMask lowerBodyMask;
        /// <summary>
        /// Built once by GetSelfAllRenderer and then reused; renderers added to the model later are
        /// not in it.
        /// </summary>
        private Renderer[] _allSelfRenderers;

        /// <summary>
        /// Both fetched from the widget's own game object in InitFinder; StopMove and
        /// CheckCurrentSpriteIsInCameraVisible dereference them.
        /// </summary>
        protected UnityEngine.AI.NavMeshAgent _navMeshAgent;
        protected BoxCollider _boxCollider;

        public GameObject Sprite => _sprite;
        /// <summary>
        /// Only refreshed when UpdateMouthPos is called; between calls it holds the last copied
        /// world position.
        /// </summary>
        public Vector3 mouthPos = Vector3.zero;

        /// <summary>
        /// Owner object handed to the scene timer in PlayDanceLoop; created in Initialize so it
        /// exists before any timeout is added.
        /// </summary>
        protected ILRuntime.Redstone.ISObject _refObj;

        protected HlInteractiveSpriteBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new ILRuntime.Redstone.SObjectInternal();
        }

        /// <summary>
        /// Loads the model of SpriteId (the low-detail one on weak devices) under spriteParent,
        /// dresses it, wires the drag and click handlers on this object and plays the idle
        /// animation. SpriteId, and _mainCamera for dragging, are set by the caller first.
        /// </summary>
        protected async UniTask NormalInitData(Transform spriteParent, bool isCanDrag = true, bool isLowPrefab = false,
            SpriteAnimationType idleAnimationType = SpriteAnimationType.通用_待机)
        {
            _isCanDrag = isCanDrag;
            HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            // Weak devices get the low-detail prefab; the flag only switches which HomelandProxy
            // loader is awaited.
            GameObject prefab = isLowPrefab
                ? await homelandProxy.LoadSpriteLowPrefab(SpriteId)
                : await homelandProxy.LoadSpriteDefaultPrefab(SpriteId);
            // The widget can be disposed while the prefab loads; returning here keeps a disposed
            // widget from instantiating a model.
            if (IsDisposed || prefab == null)
                return;

            _sprite = UnityEngine.Object.Instantiate(prefab, spriteParent);
            _sprite.transform.LocalIdentity();
            // An AnimancerComponent already on spriteParent is reused; otherwise one is added to
            // the new model, and either way it drives the model's Animator.
            _animancer = spriteParent.GetComponent<AnimancerComponent>();
            if (_animancer == null)
                _animancer = _sprite.AddComponent<AnimancerComponent>();
            _animancer.Animator = _sprite.GetComponent<Animator>();

            // The handler objects are kept so OnDispose can unregister the same instances.
            _beginDragData = new UGUIEventHandleData(UGUIEventName.OnBeginDragEvent, BeginDrag);
            _onDragData = new UGUIEventHandleData(UGUIEventName.OnDragEvent, OnDrag);
            _endDragData = new UGUIEventHandleData(UGUIEventName.OnEndDragEvent, EndDrag);
            _clickDownData = new UGUIEventHandleData(UGUIEventName.OnPointerDownEvent, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.OnPointerUpEvent, ClickUp);
            gameObject.HandleUGUIEvent(_beginDragData);
            gameObject.HandleUGUIEvent(_onDragData);
            gameObject.HandleUGUIEvent(_endDragData);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            // Pausing the app routes to ApplicationFocus, which ends an in-progress click or drag.
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);

            // SuppressCancellationThrow turns a cancelled load into a flag instead of an
            // exception, so initialisation still reaches the disposal check and the idle clip.
            await LoadWardrobeData().SuppressCancellationThrow();
            if (IsDisposed)
                return;

            PlayAnima(idleAnimationType);
        }

        protected override void OnDispose()
        {
            // The game object may already be destroyed at dispose time; the handlers are only
            // unregistered while it still exists.
            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_beginDragData);
                gameObject.UnHandleUGUIEvent(_onDragData);
                gameObject.UnHandleUGUIEvent(_endDragData);
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
                gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
            }
            base.OnDispose();
        }

        /// <summary>
        /// Order matters: the shader is applied to the skinned renderers first, then the head
        /// prefab adds its MeshRenderers, and only then is the renderer cache built, so
        /// LoadDefaultMat and the tint helpers also reach the head pieces.
        /// </summary>
        protected virtual async UniTask LoadWardrobeData()
        {
            HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (homelandProxy == null)
                return;
            (bool isCancel, Material shader) = await homelandProxy.GetSpriteMaterial().SuppressCancellationThrow();
            // A cancelled or empty material load skips all dressing, including the head prefab and
            // the renderer cache.
            if (IsDisposed || isCancel || shader == null)
                return;

            // Later steps (sticker texture, head wardrobe tools) read this data, so it is fetched
            // before the renderer loop.
            _spriteWardrobeData = homelandProxy.GetSpriteWardrobeData(SpriteId);
            Log.Info($"base 精灵名称【{_spriteWardrobeData.spriteID}】", Color.green);
            XPI.Log.Info($"base 精灵贴图是否空【{_spriteWardrobeData.stickerTextureBytes == null}】", Color.green);

            // Collects every skinned renderer under the widget's own transform, not just under the
            // spawned model.
            SkinnedMeshRenderer[] skinMeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var skinMeshRenderer in skinMeshRenderers)
            {
                var obj = skinMeshRenderer.gameObject;
                // Reading Renderer.material gives each renderer its own material instance, so
                // these shader, colour and texture changes stay per creature.
                skinMeshRenderer.material.shader = shader.shader;
                skinMeshRenderer.material.SetColor("_Color", Color.white);
                LoadEyeMask(skinMeshRenderer);
                LoadStickerTexture(skinMeshRenderer);
            }

            await LoadSpriteWardrobeHeadPrefab().SuppressCancellationThrow();
            // The head prefab load is awaited, so the widget may have been disposed or its game
            // object destroyed in the meantime.
            if (IsDisposed || this.gameObject == null)
                return;

            // The renderer cache is built only here, after the head pieces were recorded, so it
            // covers both skinned and head renderers.
            _allSelfRenderers = GetSelfAllRenderer();

            await LoadDefaultMat().SuppressCancellationThrow();
        }

        /// <summary>
        /// Only acts for SpriteId "S00": toggles its child "XiaoDiDa_toufa" and sends
        /// "homelandwardrobecmds_set_idle_mesh" with the same flag.
        /// </summary>
        public void SetHairActive(bool isActive)
        {
            if (SpriteId != "S00")
                return;

            _sprite.transform.Find("XiaoDiDa_toufa").gameObject.SetActive(isActive);
            AppCore.Facade.SendNotification("homelandwardrobecmds_set_idle_mesh", new SetIdleMeshArgs
            {
                hasHair = isActive
            });
        }

        /// <summary>
        /// Instantiates the head wardrobe prefab under HeadTran, then for each tool of the head
        /// part type activates the child named after that tool and records its MeshRenderer.
        /// </summary>
        protected virtual async UniTask LoadSpriteWardrobeHeadPrefab()
        {
            // A fresh list on every call, created before the await so early returns still leave a
            // non-null list for GetSelfAllRenderer.
            _wardrobeMeshRenderers = new List<MeshRenderer>();
            (bool isCancel1,GameObject prefab)= await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteWardrobeHeadPrefab(SpriteId).SuppressCancellationThrow();
            if (IsDisposed || isCancel1 || prefab == null)
                return;

            Transform target = UnityEngine.Object.Instantiate(prefab, HeadTran).transform;

            if (IsDisposed || this.gameObject==null)
                return;
            target.GetComponent<BoxCollider>().enabled = false;


            List<PartWardrobeTool> partWardrobeTools = _spriteWardrobeData.partWardrobeTool;
            if (partWardrobeTools == null || partWardrobeTools.Count == 0)
                return;

            for (int i = 0; i < partWardrobeTools.Count; i++)
            {
                // Only tools of the 头 part type are handled; other part types in the list are
                // ignored here.
                if (partWardrobeTools[i].decoratePartType == DecoratePartType.头)
                {
                    for (int j = 0; j < partWardrobeTools[i].wardrobeTools.Count; j++)
                    {
                        string wardrobeName = partWardrobeTools[i].wardrobeTools[j];
                        Transform animParentTran = target.Find(wardrobeName);
                        // A missing child ends the whole method, so tools listed after it are
                        // neither activated nor recorded.
                        if (animParentTran == null)
                            return;

                        _wardrobeMeshRenderers.Add(animParentTran.GetComponent<MeshRenderer>());
                        animParentTran.gameObject.SetActive(true);

                        // For "S00", a tool whose WardrobeTable parts include "头发" hides the
                        // model's own hair via SetHairActive(false).
                        if (SpriteId == "S00" )
                        {
                            WardrobeTable wardrobeTable = new WardrobeTable();
                            string[] parts = wardrobeTable.GetToolParts(wardrobeName);
                            if (parts != null)
                            {
                                if (parts.HasItem(t => t == "头发"))
                                {
                                    SetHairActive(false);
                                }
                            }
                        }
                    }
                }
            }


        }
        /// <summary>
        /// ImageConversion.LoadImage replaces the 2x2 placeholder with the decoded image and
        /// resizes the texture to the image's size.
        /// </summary>
        private Texture2D ConvertByteArrayToTexture2D(byte[] data)
        {
            Texture2D texture = new Texture2D(2, 2);
            ImageConversion.LoadImage(texture, data);
            return texture;
        }

        /// <summary>
        /// Decodes the stored bytes into a new texture on each call and sets "_Transitions" to 1 on
        /// the renderer's material instance; with no sticker bytes the material is left unchanged.
        /// </summary>
        public void LoadStickerTexture(SkinnedMeshRenderer skinMeshRenderer)
        {
            if (_spriteWardrobeData.stickerTextureBytes == null)
                return;

            Texture2D texture2D = ConvertByteArrayToTexture2D(_spriteWardrobeData.stickerTextureBytes);
            skinMeshRenderer.material.SetTexture(_stickerPropertyName, texture2D);
            skinMeshRenderer.material.SetFloat("_Transitions", 1);
        }

        /// <summary>
        /// The mask texture comes synchronously from HomelandProxy; a null result leaves the
        /// material's mask slot as it was.
        /// </summary>
        public void LoadEyeMask(SkinnedMeshRenderer skinMeshRenderer)
        {
            Texture2D tempTexture2D = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteEyeMaskTexture(SpriteId);
            if (IsDisposed || tempTexture2D == null)
                return;

            skinMeshRenderer.material.SetTexture(_eyeMaskPropertyName, tempTexture2D);
        }

        /// <summary>
        /// Only the drag flag changes here; overrides can widen what "interactive" covers.
        /// </summary>
        public virtual void SetSpriteIsCanInteractive(bool enable)
        {
            _isCanDrag = enable;
        }

        /// <summary>
        /// Gives every cached renderer's materials the shared material's shader and a white colour;
        /// Renderer.materials returns per-renderer copies, so the shared asset is not changed.
        /// </summary>
        protected virtual async UniTask LoadDefaultMat()
        {
            (bool isCancel, Material tempMat) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSpriteMaterial().SuppressCancellationThrow();
            if (IsDisposed || isCancel || tempMat == null)
                return;

            // Runs over _allSelfRenderers, which LoadWardrobeData fills just before calling this
            // method.
            for (int i = 0; i < _allSelfRenderers.Length; i++)
            {
                var mats = _allSelfRenderers[i].materials;
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j].shader = tempMat.shader;
                    mats[j].color = Color.white;
                }
            }
        }

        /// <summary>
        /// The drag and click hooks below are registered in NormalInitData and do nothing in the
        /// base class.
        /// </summary>
        protected virtual void BeginDrag(PointerEventData data)
        {

        }

        protected virtual void OnDrag(PointerEventData data)
        {

        }

        protected virtual void EndDrag(PointerEventData data)
        {

        }

        /// <summary>
        /// ClickDown and ClickUp are also reached from ApplicationFocus, which calls ClickUp with
        /// synthetic event data.
        /// </summary>
        protected virtual void ClickDown(PointerEventData data)
        {

        }

        protected virtual void ClickUp(PointerEventData data)
        {

        }

        /// <summary>
        /// The argument is ignored: whenever the pause event fires during a click or drag, ClickUp
        /// and then EndDrag are called with a fresh PointerEventData so overriding handlers can
        /// leave those states.
        /// </summary>
        private void ApplicationFocus(object b)
        {

            if (_isClicking || _isDraging)
            {
                PointerEventData mainPointerEventData = new(EventSystem.current);
                ClickUp(mainPointerEventData);
                EndDrag(mainPointerEventData);
            }
        }

        /// <summary>
        /// Empty hook; movement itself, including _moveCoroutine, is left to overrides.
        /// </summary>
        public virtual void StartMove(float delayTime = 5f, bool forceMove = false)
        {

        }

        /// <summary>
        /// Stops a running move but leaves the NavMeshAgent enabled.
        /// </summary>
        public void ThinkPopJumpStopMove()
        {
            StopMove(false);
        }

        /// <summary>
        /// With a move running it removes the coroutine, returns to idle through StopWalk and halts
        /// the agent; disabling the agent happens whenever isDisEnableAav is true, move or not.
        /// </summary>
        protected virtual void StopMove(bool isDisEnableAav = true)
        {
            if (_moveCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_moveCoroutine);
                _moveCoroutine = null;
                StopWalk();

                if (_navMeshAgent.enabled)
                    SetNavMeshAgentIsStop(true);
            }
            if (isDisEnableAav)
            {
                _navMeshAgent.enabled = false;
            }
        }
        /// <summary>
        /// 只在navAgent使能的时候设置
        /// </summary>
        public void SetNavMeshAgentIsStop(bool isStop)
        {
            // Besides the enabled check, the agent must be placed on a NavMesh, because Unity
            // rejects isStopped on an agent that is not.
            if (_navMeshAgent.enabled && _navMeshAgent.isOnNavMesh)
            {
                _navMeshAgent.isStopped = isStop;
            }
        }

        public virtual void ShowPop()
        {

        }

        public virtual void HidePop()
        {

        }

        /// <summary>
        /// Call at the start of a drag, before GetPosition uses the plane.
        /// </summary>
        protected virtual void SetDragState()
        {
            // Drags move the creature on a plane facing the camera through its current position.
            _dragPlane = new Plane(_mainCamera.transform.forward, transform.position);
        }

        /// <summary>
        /// 退出拖拽状态
        /// </summary>
        protected virtual void ExitDragState()
        {

        }

        protected virtual void PrepareDragState(PointerEventData data)
        {

        }

        protected virtual void PrepareEndDragState(PointerEventData data, bool isJudgePutPos)
        {

        }

        /// <summary>
        /// Only runs while the parent is named "SpriteBronParent"; turns to local y = 180, taking
        /// longer the further the creature faces away.
        /// </summary>
        protected void SetFaceToCamera(bool isIgnoreTime = false)
        {
            if (transform.parent.name != "SpriteBronParent")
                return;

            float curAngle = transform.localEulerAngles.y;
            float time = 0.1f;
            // localEulerAngles.y is in [0, 360); within 20 degrees of 180 takes 0.1 s, within 45
            // takes 0.2 s, within 90 takes 0.3 s, else 0.4 s, so an angle of 100 gives 0.3 s and
            // 10 gives 0.4 s.
            if (curAngle <= 200 && curAngle >= 160)
            {
                time = 0.1f;
            }
            else if (curAngle <= 225 && curAngle >= 135)
            {
                time = 0.2f;
            }
            else if (curAngle <= 270 && curAngle >= 90)
            {
                time = 0.3f;
            }
            else
            {
                time = 0.4f;
            }

            if (isIgnoreTime)
            {
                time = 0;
            }
            // DOKill(true) completes running transform tweens first so an earlier rotation cannot
            // fight the new one; SetLink ties the new tween to the game object's lifetime.
            transform.DOKill(true);
            transform.DOLocalRotate(Vector3.up * 180, time).SetLink(gameObject);
        }

        /// <summary>
        /// The first index of a random triangle in a NavMesh triangulation's indices: a multiple
        /// of three, so index + 2 is in range and index / 3 is that triangle's area slot.
        /// </summary>
        public static int RandomTriangleStart(int[] indices)
        {
            // With 7 indices, 7 / 3 = 2 so the result is 0 or 3, and 3 + 2 = 5 stays inside the
            // array; with an empty array Range(0, 0) gives 0, which is why the caller first
            // requires at least 3 indices.
            return UnityEngine.Random.Range(0, indices.Length / 3) * 3;
        }

        /// <summary>
        /// Picks a random triangle centroid that lies in the Walkable area, is at least 1.5 units
        /// from the current position and is inside _sceneLimit, writing it to _nextPos.
        /// </summary>
        protected virtual void GetRandomLocation()
        {
            UnityEngine.AI.NavMesh.CalculateTriangulation();
            Vector3[] myTriangle = new Vector3[3];
            Vector3 randomPoint;

            var triangulation = UnityEngine.AI.NavMesh.CalculateTriangulation();

            if (triangulation.indices.Length < 3)
            {
                _nextPos = Vector3.zero;
                Log.Error("triangulation.indices.Length小于3 检查检查");
                return;
            }
            // The start index is the first corner of a randomly picked triangle. With 12 indices it
            // is 0, 3, 6 or 9, and the next two indices are the other corners, so randVertInt + 2
            // never goes past the end.
            int randVertInt = RandomTriangleStart(triangulation.indices);

            myTriangle[0] = triangulation.vertices[triangulation.indices[randVertInt]];
            myTriangle[1] = triangulation.vertices[triangulation.indices[randVertInt + 1]];
            myTriangle[2] = triangulation.vertices[triangulation.indices[randVertInt + 2]];
            // The target is the triangle's centroid, so it lies inside the picked triangle rather
            // than on a shared vertex.
            randomPoint = (myTriangle[0] + myTriangle[1] + myTriangle[2]) / 3;

            int count = 0;
            // randVertInt / 3 is the triangle number, the index into areas; start index 9 reads
            // area slot 3.
            while (!IsWalkableArea(triangulation.areas[randVertInt / 3]) || Vector3.Distance(transform.position, randomPoint) < 1.5f || CheckIsOutLimit(randomPoint.x))
            {
                randVertInt = RandomTriangleStart(triangulation.indices);
                myTriangle[0] = triangulation.vertices[triangulation.indices[randVertInt]];
                myTriangle[1] = triangulation.vertices[triangulation.indices[randVertInt + 1]];
                myTriangle[2] = triangulation.vertices[triangulation.indices[randVertInt + 2]];
                randomPoint = (myTriangle[0] + myTriangle[1] + myTriangle[2]) / 3;
                count++;
                // Up to 10000 retries are allowed; the 10001st failure breaks out with _nextPos at
                // zero.
                if (count > 10000)
                {
                    Log.Info("随机次数过多 跳出循环", Color.red);
                    _nextPos = Vector3.zero;
                    break;
                }
            }
            // count stays at or below 10000 only when the loop ended on a valid point, so a break
            // never overwrites the zero.
            if (count <= 10000)
                _nextPos = randomPoint;
        }

        /// <summary>
        /// limitV2 is an x range with x as minimum and y as maximum; a random NavMesh vertex inside
        /// it becomes _nextPos, with no area check.
        /// </summary>
        protected void GetRandomLocationWithLimit(Vector2 limitV2)
        {
            var triangulation = UnityEngine.AI.NavMesh.CalculateTriangulation();
            List<int> tempPointIndex = new List<int>();

            for (int i = 0; i < triangulation.indices.Length; i++)
            {
                if (triangulation.vertices[triangulation.indices[i]].x >= limitV2.x && triangulation.vertices[triangulation.indices[i]].x <= limitV2.y)
                {
                    if (!CheckIsOutLimit(triangulation.vertices[triangulation.indices[i]].x))
                    {
                        // Indices are added per triangle corner, so a vertex shared by several
                        // triangles appears several times and is more likely to be drawn.
                        tempPointIndex.Add(triangulation.indices[i]);
                    }
                }
            }

            // Fallback: the range is widened by 2 on each side and the scene-limit check is
            // dropped, so (-1, 3) becomes (-3, 5).
            if (tempPointIndex.Count == 0)
            {
                limitV2.x -= 2f;
                limitV2.y += 2f;
                for (int i = 0; i < triangulation.indices.Length; i++)
                {
                    if (triangulation.vertices[triangulation.indices[i]].x >= limitV2.x && triangulation.vertices[triangulation.indices[i]].x <= limitV2.y)
                    {
                        tempPointIndex.Add(triangulation.indices[i]);
                    }
                }
            }

            // With no candidate even after widening, the target is the current position, so the
            // creature effectively stays put.
            if (tempPointIndex.Count == 0)
            {
                Log.Error("没有找到可随机的点，跳出");
                _nextPos = transform.position;
                return;
            }

            int randomPointIndex = tempPointIndex[UnityEngine.Random.Range(0, tempPointIndex.Count)];
            _nextPos = triangulation.vertices[randomPointIndex];
        }



        /// <summary>
        /// 依照清单 获取最近点   期望排除list里的   距离当前点最近的                                                                                                                               
        /// </summary>
        public void GetNearestPos(List<Vector3> expectPos)
        {
            UnityEngine.AI.NavMesh.CalculateTriangulation();

            float tempDis = 100f;
            float curDis = 0f;
            _nextPos = Vector3.zero;

            Vector3[] myTriangle = new Vector3[3];
            Vector3 randomPoint;

            var triangulation = UnityEngine.AI.NavMesh.CalculateTriangulation();
            for (int i = 0; i < triangulation.indices.Length; i += 3)
            {
                myTriangle[0] = triangulation.vertices[triangulation.indices[i]];
                myTriangle[1] = triangulation.vertices[triangulation.indices[i + 1]];
                myTriangle[2] = triangulation.vertices[triangulation.indices[i + 2]];
                randomPoint = (myTriangle[0] + myTriangle[1] + myTriangle[2]) / 3;
                curDis = Vector3.Distance(transform.position, randomPoint);

                // The <= lets a later triangle at an equal distance replace an earlier one.
                if (curDis <= tempDis && IsWalkableArea(triangulation.areas[i / 3]))
                {
                    bool isRepeat = false;
                    for (int j = 0; j < expectPos.Count; j++)
                    {
                        if (Vector3.Distance(randomPoint, expectPos[j]) < 1f || CheckIsOutLimit(randomPoint.x))
                        {
                            isRepeat = true;
                            break;
                        }
                    }

                    if (!isRepeat)
                    {
                        tempDis = curDis;
                        _nextPos = randomPoint;
                    }
                }
            }
        }

        /// <summary>
        /// 依照清单 获取最近点   期望排除list里的   距离当前点最近的                                                                                                                               
        /// </summary>
        /// <param name="pos">清单基于该点</param>
        /// <param name="expectPos">该清单排除在外</param>
        public void GetNearestPos(Vector3 pos, List<Vector3> expectPos, float limitZ = 100f)
        {
            UnityEngine.AI.NavMesh.CalculateTriangulation();

            float tempDis = 100f;
            float curDis = 0f;
            _nextPos = Vector3.zero;

            // pos is flattened to y 0.01 and z 0.3 first, so only its x takes part in the
            // distance; pos (4, 2, 7) is measured as (4, 0.01, 0.3).
            pos.y = 0.01f;
            pos.z = 0.3f;// 设置在靠近镜头的那一边

            Vector3[] myTriangle = new Vector3[3];
            Vector3 randomPoint;

            var triangulation = UnityEngine.AI.NavMesh.CalculateTriangulation();
            for (int i = 0; i < triangulation.indices.Length; i += 3)
            {
                myTriangle[0] = triangulation.vertices[triangulation.indices[i]];
                myTriangle[1] = triangulation.vertices[triangulation.indices[i + 1]];
                myTriangle[2] = triangulation.vertices[triangulation.indices[i + 2]];
                randomPoint = (myTriangle[0] + myTriangle[1] + myTriangle[2]) / 3;
                curDis = Vector3.Distance(pos, randomPoint);

                // Checked before the distance test, so a centroid beyond limitZ never becomes a
                // candidate even when it is the nearest.
                if (randomPoint.z > limitZ)
                    continue;

                if (curDis <= tempDis && IsWalkableArea(triangulation.areas[i / 3]))
                {
                    bool isRepeat = false;
                    for (int j = 0; j < expectPos.Count; j++)
                    {
                        if (Vector3.Distance(randomPoint, expectPos[j]) < 1f || CheckIsOutLimit(randomPoint.x))
                        {
                            isRepeat = true;
                            break;
                        }
                    }

                    if (!isRepeat)
                    {
                        tempDis = curDis;
                        _nextPos = randomPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with _sceneLimit (-5, 5), x = -5 and x = 5 are inside and x =
        /// 5.01 is out.
        /// </summary>
        protected bool CheckIsOutLimit(float x)
        {
            if (x > _sceneLimit.y)
            {
                return true;
            }
            else if (x < _sceneLimit.x)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares against the NavMesh area index registered under "Walkable"; any other area is
        /// treated as not walkable.
        /// </summary>
        bool IsWalkableArea(int area)
        {
            if (area == UnityEngine.AI.NavMesh.GetAreaFromName("Walkable"))
                return true;

            return false;
        }

        bool ArrayContains(int[] array, int value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// pos is a screen position; zero means "no position" and leaves the transform where it is.
        /// </summary>
        protected virtual void InEdgeCallback(Vector3 pos)
        {
            if (pos != Vector3.zero)
                transform.position = GetPosition(pos);
        }

        /// <summary>
        /// Clamps the screen x to the edge fields, casts a camera ray through the point and returns
        /// where it hits the drag plane from SetDragState.
        /// </summary>
        protected Vector3 GetPosition(Vector2 position)
        {
            position.x = Mathf.Clamp(position.x, _screenLeftEdge, _screenRightEdge);
            _ray = _mainCamera.ScreenPointToRay(position);
            _dragPlane.Raycast(_ray, out _distance);
            return _ray.GetPoint(_distance);
        }

        /// <summary>
        /// Returns the played state's length in seconds, or 0 when there is no Animancer, the clip
        /// cannot load, the widget was disposed or isPlay is false; isPlay false only preloads the
        /// clip into the cache.
        /// </summary>
        private float PlayAnima(SpriteAnimationType spriteAnimationType, bool isPlay = true, float dadeDuration = 0.25f, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (_animancer == null)
            {
                return 0f;
            }

            if (_spriteAnimaDic == null)
            {
                _spriteAnimaDic = new Dictionary<SpriteAnimationType, AnimationClip>();
            }

            if (!_spriteAnimaDic.ContainsKey(spriteAnimationType))
            {
                AnimationClip animationClip = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteAnimationClip(SpriteId, GetSpriteAnimationClipPath(SpriteId, spriteAnimationType));
                if (animationClip == null || IsDisposed)
                {
                    return 0f;
                }
                // TryAdd keeps the first clip if the same type was cached in the meantime.
                _spriteAnimaDic.TryAdd(spriteAnimationType, animationClip);
            }

            if (isPlay)
            {
                return _animancer.Play(_spriteAnimaDic[spriteAnimationType], dadeDuration, mode).Length;
            }
            return 0f;
        }


        /// <summary>
        /// Needs exactly two clip types; builds or reuses a LinearMixerState blending them with
        /// thresholds 0 and 1 and returns its length.
        /// </summary>
        private float PlayAnima(SpriteAnimationType[] spriteAnimationTypes, float dadeDuration = 0.1f, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (spriteAnimationTypes.Length != 2)
            {
                Log.Error("PlayAnima 传入动作片段不是两个");
                return 0f;
            }

            if (_spriteAnimaDic == null)
            {
                _spriteAnimaDic = new Dictionary<SpriteAnimationType, AnimationClip>();
            }

            for (int i = 0; i < spriteAnimationTypes.Length; i++)
            {
                if (!_spriteAnimaDic.ContainsKey(spriteAnimationTypes[i]))
                {
                    AnimationClip animationClip = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteAnimationClip(SpriteId, GetSpriteAnimationClipPath(SpriteId, spriteAnimationTypes[i]));
                    if (animationClip == null || IsDisposed)
                    {
                        return 0f;
                    }
                    _spriteAnimaDic.Add(spriteAnimationTypes[i], animationClip);
                }
            }

            if (_animancer == null)
            {
                return 0f;
            }

            if (_spriteMixerStateDic == null)
            {
                _spriteMixerStateDic = new Dictionary<string, LinearMixerState>();
            }

            string mixerName = "";
            AnimationClip[] animationClips = new AnimationClip[spriteAnimationTypes.Length];
            for (int i = 0; i < spriteAnimationTypes.Length; i++)
            {
                // For PlaySitEat the key is "家园_坐着待机训练_吃东西", the two enum names joined in order,
                // so swapping the order creates a separate mixer.
                mixerName += spriteAnimationTypes[i].ToString();
                animationClips[i] = _spriteAnimaDic[spriteAnimationTypes[i]];
            }

            Log.Info($"播放混合动作：{mixerName} ", Color.green);

            if (_spriteMixerStateDic.ContainsKey(mixerName))
            {
                return _animancer.Play(_spriteMixerStateDic[mixerName], dadeDuration, mode).Length;
            }

            LinearMixerState linearMixerState = new LinearMixerState();
            float[] thresholds = { 0, 1 };
            linearMixerState.AddRange(animationClips);
            linearMixerState.SetThresholds(thresholds);
            // The parameter sets the blend: 0.5 weights both clips equally, while 0.25 for "bo23"
            // (any letter case) gives 75% of the first clip and 25% of the second.
            if (SpriteId.ToLower() == "bo23")
                linearMixerState.Parameter = 0.25f;
            else
                linearMixerState.Parameter = 0.5f;


            _spriteMixerStateDic.Add(mixerName, linearMixerState);

            return _animancer.Play(linearMixerState, dadeDuration, mode).Length;
        }

        /// <summary>
        /// Timeout started by PlayDanceLoop; PlayIdle removes it so a pending timeout cannot switch
        /// to idle later.
        /// </summary>
        private ITimeHandler _loopTimeHandler;

        /// <summary>
        /// Cancels any pending dance timeout before crossfading to the idle clip.
        /// </summary>
        public void PlayIdle(float dadeDuration = 0.25f)
        {
            if (_loopTimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_loopTimeHandler);
                _loopTimeHandler = null;
            }
            PlayAnima(SpriteAnimationType.通用_待机, true, dadeDuration);
        }

        public void PlayWalk()
        {
            PlayAnima(SpriteAnimationType.通用_走路, true, 0.25f);
        }

        /// <summary>
        /// Plays the sleep sound, then the 战斗_进入死亡 clip as the sleep pose; the returned length is
        /// discarded.
        /// </summary>
        public void PlaySleep()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01058.ogg", false);
            var del = PlayAnima(SpriteAnimationType.战斗_进入死亡, true, 0.25f);
        }

        /// <summary>
        /// Shared between PlayDanceLoop and PlayDisappointedLoop; it is rebuilt whenever the wanted
        /// clip differs from the one it holds.
        /// </summary>
        private ClipTransition _tempClipTransition;

        /// <summary>
        /// Loops the dance clip by hand and returns to idle after loopTime, measured in the scene
        /// timer's units.
        /// </summary>
        public void PlayDanceLoop(float loopTime)
        {
            PlayAnima(SpriteAnimationType.训练_跳舞1, false, 0.25f);

            if (IsDisposed)
                return;

            // If preloading failed, the clip is not in the cache and nothing is played.
            if (!_spriteAnimaDic.TryGetValue(SpriteAnimationType.训练_跳舞1, out AnimationClip danceClip))
                return;

            if (_tempClipTransition == null || _tempClipTransition.Clip != danceClip)
            {
                _tempClipTransition = new ClipTransition();
                _tempClipTransition.Clip = danceClip;
                // An event at 99% of the clip replays the same transition, which is what makes the
                // clip loop.
                _tempClipTransition.Events.Add(0.99f, () =>
                {
                    if (IsDisposed)
                        return;

                    if (_tempClipTransition != null && _animancer != null)
                    {
                        // Resetting the start time makes each replay begin at the clip's start
                        // instead of continuing from the current time.
                        _tempClipTransition.NormalizedStartTime = 0;
                        _animancer.Play(_tempClipTransition);
                    }
                });
            }

            _animancer.Play(_tempClipTransition);
            _loopTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
            {

                PlayIdle();
            }, loopTime);
        }

        public void StopWalk()
        {
            PlayIdle();
        }

        public float PlaySayHi(bool isPlaySound = true)
        {
            if (isPlaySound)
            {
                PlayAnimationSound(SpriteAnimationType.家园_打招呼, SpriteId, 4, true);
            }

            return PlayAnima(SpriteAnimationType.家园_打招呼, true);
        }

        public float PlayDisappointed(bool isPlaySound = true)
        {
            if (isPlaySound)
            {
                PlayAnimationSound(SpriteAnimationType.通用_沮丧, SpriteId, false);
            }
            return PlayAnima(SpriteAnimationType.通用_沮丧, true);
        }

        /// <summary>
        /// Loops the 通用_沮丧 clip with the same 99% replay event as the dance; there is no timeout,
        /// so it runs until another animation is played.
        /// </summary>
        public void PlayDisappointedLoop(bool isPlaySound = true)
        {
            PlayAnima(SpriteAnimationType.通用_沮丧, false);

            if (_tempClipTransition == null || _tempClipTransition.Clip != _spriteAnimaDic[SpriteAnimationType.通用_沮丧])
            {
                _tempClipTransition = new ClipTransition();
                _tempClipTransition.Clip = _spriteAnimaDic[SpriteAnimationType.通用_沮丧];
                _tempClipTransition.Events.Add(0.99f, () =>
                {
                    if (IsDisposed)
                        return;

                    if (_tempClipTransition != null && _animancer != null)
                    {
                        _tempClipTransition.NormalizedStartTime = 0;
                        _animancer.Play(_tempClipTransition);
                    }
                });
            }
            _animancer.Play(_tempClipTransition);
        }

        public float PlayJumpPrepare()
        {
            return PlayAnima(SpriteAnimationType.训练_跳跃_1预备, true);
        }

        public float PlayJumping()
        {
            return PlayAnima(SpriteAnimationType.训练_跳跃_2过度, true);
        }

        public float PlayJumpEnd()
        {
            return PlayAnima(SpriteAnimationType.训练_跳跃_3降落, true);
        }

        public float PlayEat()
        {
            PlayAnimationSound(SpriteAnimationType.训练_吃东西, SpriteId, false);
            return PlayAnima(SpriteAnimationType.训练_吃东西, true, 0.25f, FadeMode.FromStart);
        }

        public float PlaySit()
        {
            return PlayAnima(SpriteAnimationType.家园_坐着待机, true);
        }

        public float PlayDance1()
        {
            PlayAnimationSound(SpriteAnimationType.训练_跳舞1, SpriteId, false);
            return PlayAnima(SpriteAnimationType.训练_跳舞1, true);
        }

        public float PlayHappy2(bool isSound = true)
        {
            if (isSound)
            {
                PlayAnimationSound(SpriteAnimationType.通用_开心反馈2, SpriteId,false);
            }

            return PlayAnima(SpriteAnimationType.通用_开心反馈2, true);
        }

        public void StopAnim()
        {
            if (_animancer != null)
                _animancer.Stop();
        }

        /// <summary>
        /// The callback fires 0.9 seconds into the clip: the event time is normalised, so a 1.8 s
        /// clip gets 0.9 / 1.8 = 0.5.
        /// </summary>
        public float PlayGush(System.Action action)
        {
            PlayAnima(SpriteAnimationType.训练_喷东西, false);
            ClipTransition clipTransition = new ClipTransition
            {
                Clip = _spriteAnimaDic[SpriteAnimationType.训练_喷东西]
            };
            clipTransition.Events.Add(0.9f / clipTransition.Clip.length, () =>
            {
                if (IsDisposed)
                    return;

                // The callback is skipped once the widget is disposed.
                action?.Invoke();
            });

            return _animancer.Play(clipTransition, 0.25f).Length;
        }

        public float PlayShake()
        {
            return PlayAnima(SpriteAnimationType.训练_击晕, true);
        }

        public void StopTalk()
        {
            PlayIdle();
        }

        public float PlayDie()
        {
            return PlayAnima(SpriteAnimationType.战斗_进入死亡, true);
        }

        /// <summary>
        /// The fade lasts one second longer than the hit clip, so a 0.8 s clip fades out over 1.8
        /// s, and that total is returned.
        /// </summary>
        public float PlayHited()
        {
            var time = PlayAnima(SpriteAnimationType.战斗_被攻击, true) + 1f;
            SetTransparentMaterialDis(time);
            return time;
        }

        public float PlayFinalAttack()
        {
            PlayAnimationSound(SpriteAnimationType.训练_魔法, SpriteId, false);
            return PlayAnima(SpriteAnimationType.训练_魔法, true);
        }

        public float PlayBall()
        {
            PlayAnimationSound(SpriteAnimationType.精灵之家_玩球, SpriteId, false);
            return PlayAnima(SpriteAnimationType.精灵之家_玩球, true);
        }

        public float PlayGetBalloonIdle()
        {
            return PlayAnima(SpriteAnimationType.精灵之家_拉气球, true);
        }

        public void PlayWardrobeIdle(float time = 0.25f)
        {
            PlayAnima(SpriteAnimationType.衣橱_静止待机, true, time);
        }

        public float PlaySitEat()
        {
            return PlayAnima(new SpriteAnimationType[] { SpriteAnimationType.家园_坐着待机, SpriteAnimationType.训练_吃东西 }, 0.1f, FadeMode.FromStart);
        }

        public void StopDisappoint()
        {
            PlayIdle();
        }

        /// <summary>
        /// Built on the first call from the skinned renderers under this transform plus the head
        /// wardrobe renderers, then cached; LoadWardrobeData makes the first call after the head
        /// pieces are loaded.
        /// </summary>
        private Renderer[] GetSelfAllRenderer()
        {
            if (_allSelfRenderers == null)
            {
                List<Renderer> selfAllRenderer = new List<Renderer>();
                selfAllRenderer.AddRange(transform.GetComponentsInChildren<SkinnedMeshRenderer>());
                selfAllRenderer.AddRange(_wardrobeMeshRenderers);
                _allSelfRenderers = selfAllRenderer.ToArray();
            }

            return _allSelfRenderers;
        }

        /// <summary>
        /// Resets each material's "_Color" to white, then tweens its colour to fully transparent
        /// over disTime, linked to the game object's lifetime.
        /// </summary>
        public void SetTransparentMaterialDis(float disTime)
        {
            Renderer[] skinnedMeshRenderers = GetSelfAllRenderer();
            foreach (Renderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                Material[] allMaterials = skinnedMeshRenderer.materials;
                for (var i = 0; i < allMaterials.Length; i++)
                {
                    // Each call prepends "新的_" again, so a material touched twice carries the
                    // prefix twice.
                    allMaterials[i].name = "新的_" + allMaterials[i].name;
                    allMaterials[i].SetColor("_Color", Color.white);

                    allMaterials[i].DOColor(new Color(1, 1, 1, 0), disTime).SetLink(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Sets "_Color" back to opaque white on every cached material.
        /// </summary>
        public void ResetMaterial()
        {
            Renderer[] skinnedMeshRenderers = GetSelfAllRenderer();
            foreach (Renderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                Material[] allMaterials = skinnedMeshRenderer.materials;
                foreach (Material material in allMaterials)
                {
                    material.SetColor("_Color", Color.white);
                }
            }
        }

        /// <summary>
        /// 2000 is Unity's geometry queue.
        /// </summary>
        public void ChangeMaterialRenderQueue(int queue = 2000)
        {
            Renderer[] skinnedMeshRenderers = GetSelfAllRenderer(); 
            foreach (Renderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                Material[] allMaterials = skinnedMeshRenderer.materials;
                for (var i = 0; i < allMaterials.Length; i++)
                {
                    allMaterials[i].renderQueue = queue;
                    allMaterials[i].name = "新的_" + allMaterials[i].name;
                }
            }
        }
        /// <summary>
        /// 以当前材质颜色脏为目标色进行渐变
        /// </summary>
        /// <param name="lerp">结束时的lerp</param>
        public void ChangeColor(Color color, float lerp, float duration, float delayTimeChange = 0f)
        {
            Renderer[] skinnedMeshRenderers = GetSelfAllRenderer();
            foreach (Renderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                Material[] allMaterials = skinnedMeshRenderer.materials;
                for (var i = 0; i < allMaterials.Length; i++)
                {
                    allMaterials[i].name = "新的_" + allMaterials[i].name;
                    ChangeColor(allMaterials[i], color, lerp, duration, delayTimeChange);
                }
            }
        }

        void ChangeColor(Material mat, Color color, float lerp, float duration, float delayTimeChange)
        {
            // Killing the material's existing tweens first lets a new call restart the transition
            // instead of running alongside the old one.
            mat.DOKill();
            mat.DOColor(color, "_LerpColor", duration).SetDelay(delayTimeChange);
            mat.DOFloat(lerp, "_Lerp", duration).SetDelay(delayTimeChange);
        }

        public string GetSpriteMaterialPath()
        {
            // For "S00" the path is the sprite type id followed by ".seg/materials/s00-youqi.mat".
            return AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteTypeID(SpriteId) + ".seg/materials/" + SpriteId.ToLower() + "-youqi.mat";
        }

        public void UpdateMouthPos()
        {
            // Copies the current world position of MouthTransform into mouthPos.
            mouthPos = MouthTransform.position;
        }

        /// <summary>
        /// 测试当前的精灵是不是在相机的可视范围内
        /// </summary>
        public bool CheckCurrentSpriteIsInCameraVisible(Camera camera)
        {
            // True when the box collider's world bounds intersect the camera frustum, so a partly
            // visible creature counts as visible.
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), _boxCollider.bounds);
        }

        /// <summary>
        /// Runs the base lookups first, then grabs the agent and box collider from the widget's own
        /// game object.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            _navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }
    }
}
