/*
 * Drives the player character of a story combat scene. InitDate loads the protagonist prefab and
 * its animator controllers, and Init supplies the camera and ground. ShowPlayerAfterOpen then lets
 * dragging on the ground or the character walk it with a NavMeshAgent, and TV devices use
 * direction buttons instead. Combat calls play hit, attack, morph and weapon-reveal sequences
 * built from DOTween timers, effect holders and a reusable bullet object. The _isCanDrag flag ties
 * these together: movement input is ignored while a combat animation holds it false, and their
 * timers set it back.
 */
using System;
using System.Collections;
using Animancer;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Res;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class PlayerWidget : BaseWidget
    {
        public const string AB = "storycombatbase.seg/prefab/player.prefab";

        private Animator _battleAni;
        private Animator _headAni;
        private NavMeshAgent _agent;
        private Camera _mainCamera;
        private GameObject _ground;
        private Ray _ray;
        /// <summary>
        /// Single-slot buffer for RaycastNonAlloc; when a ray hits nothing, the slot keeps its
        /// previous hit, which starts as a default hit at the world origin.
        /// </summary>
        private RaycastHit[] _hitInfo = new RaycastHit[1];
        /// <summary>
        /// Owner of the movement coroutine registered in CheckMove; it is disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        /// <summary>
        /// Gate for drag and TV movement: false until ShowPlayerAfterOpen, cleared by DoHit, Attack
        /// and DoLastAttack, and restored by their timers or by DragSwitch.
        /// </summary>
        private bool _isCanDrag = false;
        /// <summary>
        /// Set by MoveSwitch(true); OnDragEnd only hands off to CheckMove when a drag actually
        /// moved the character.
        /// </summary>
        private bool _isDraged = false;
        /// <summary>
        /// Pending hit-recovery sequence, killed on a repeated hit so that only the latest hit
        /// restores dragging.
        /// </summary>
        private Tween _dragTween;
        private Tween _lookCenterTween;
        /// <summary>
        /// Id of the running MoveCor coroutine; every MoveSwitch call removes it.
        /// </summary>
        private CoroutineID _moveCor;

        public GameObject Duo_bao_fa_she_zi_dan_xiao_guo__dan_dao { get; private set; }//弹道

        public GameObject Tong_yong_shou_ji02 { get; private set; } //射击受击特效

        public GameObject Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa { get; private set; } //施法

        public GameObject Duo_bao_bian_shen_qian_xiao_guo { get; private set; } //变身

        public GameObject Xiao_hong_hua_zhu_ru_ti_nei { get; private set; }

        private GameObject _bulletModel;
        /// <summary>
        /// Rest local position and parent of the bullet, captured in InitBullet and restored by
        /// ReSetBullet before each shot.
        /// </summary>
        private Vector3 _buttetOriPos;
        private Transform _buttetOriParent;

        public GameObject bullet;
        private NewProtagonistWidget _newProtagonistWidget;

        /// <summary>
        /// World position recorded in ShowPlayerAfterOpen; DoMoveToCenter walks back to it.
        /// </summary>
        private Vector3 _oriPos;
        
        /// <summary>
        /// Weapon animator, held at speed 0 until the weapon reveal in
        /// DynamicLoadingPlayerWeaponMaterial sets it to 1.
        /// </summary>
        private Animator _weaponAnim;
        
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        protected PlayerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this transform; each found object is later shown or hidden
            // through EffectManager under the matching effect name.
            Duo_bao_fa_she_zi_dan_xiao_guo__dan_dao = BaseView.FindObject("多宝/多宝发射子弹效果_弹道", transform);
            Tong_yong_shou_ji02 = BaseView.FindObject("多宝/通用受击02", transform);
            Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa = BaseView.FindObject("多宝/多宝发射子弹效果_施法", transform);
            Duo_bao_bian_shen_qian_xiao_guo = BaseView.FindObject("多宝/多宝变身前效果", transform);
            Xiao_hong_hua_zhu_ru_ti_nei = BaseView.FindObject("多宝/小红花注入体内", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        /// <summary>
        /// Order matters: the animators come from the character created first, and SetHitEffect and
        /// InitBullet need the loaded objects. After each await the IsDisposed check stops work on
        /// a widget that was disposed during loading.
        /// </summary>
        public async UniTask InitDate()
        {
            await CreateCharacter();
            if (IsDisposed) return;
            // Null-conditional because CreateCharacter can return early on cancel or a missing
            // asset, leaving _newProtagonistWidget null.
            _headAni = _newProtagonistWidget?.faceAnimator;
            _battleAni = _newProtagonistWidget?.bodyAnimator;
               
            await LoadAnimatorController();
            if (IsDisposed) return;
            _agent = transform.GetComponent<NavMeshAgent>();
            SetHitEffect();
            InitBullet();
            AddTVInput();
        }

        private async UniTask CreateCharacter()
        {
            IRes<GameObject> res = null;
            bool isCancel = false;
            (isCancel, res) = await AppCore.Res
                .LoadAsync<GameObject>("_com/prefab/character/newprotagonist.prefab", Token).AsUniTask(true)
                .SuppressCancellationThrow();
            // Returns silently on dispose, cancel or a null asset; InitDate then continues with
            // null animators.
            if (IsDisposed || isCancel || res.Result == null) return;
            var character = GameObject.Instantiate(res.Result, transform);
            character.transform.localScale = Vector3.one * 0.7f;
            _newProtagonistWidget = AddWidget<NewProtagonistWidget>(character.transform);
            // Cancellation during Init is suppressed rather than thrown, so ShowCharacter still
            // runs.
            await _newProtagonistWidget.Init(false, false).SuppressCancellationThrow();
            _newProtagonistWidget.ShowCharacter(true, true);
        }

        private async UniTask LoadAnimatorController()
        {
            //动画状态机
            IRes<RuntimeAnimatorController> res = null;
            bool isCancel = false;
            (isCancel, res) = await AppCore.Res
                .LoadAsync<RuntimeAnimatorController>("storycombatbase.seg/animator/duobao.controller", Token)
                .AsUniTask(true).SuppressCancellationThrow();
            // Face and body animators get the same controller, so each trigger such as Run, Hit or
            // Attack fires on both.
            if (IsDisposed || isCancel || res.Result == null) return;
            if (_headAni != null)
            {
                _headAni.runtimeAnimatorController = res.Result;
            }

            if (_battleAni != null)
            {
                _battleAni.runtimeAnimatorController = res.Result;
            }
            // GetOrAddComponent ensures the weapon object has an Animator even if its prefab lacks
            // one.
            _weaponAnim = _newProtagonistWidget.weaponObj.transform.GetOrAddComponent<Animator>();
            IRes<RuntimeAnimatorController> weaponRes = null;
            (isCancel, weaponRes) = await AppCore.Res
                .LoadAsync<RuntimeAnimatorController>("storycombatbase.seg/animator/eff_ani多宝变出手炮.controller", Token)
                .AsUniTask(true).SuppressCancellationThrow();
            if (IsDisposed || isCancel || res.Result == null) return;
            _weaponAnim.runtimeAnimatorController = weaponRes.Result;
            _weaponAnim.speed = 0;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Switching TV listening off also calls MoveSwitch(false) on TV devices, which halts
            // any movement.
            TVButtonListenSwitch(false);
            _refSObject?.Dispose();
        }

        /// <summary>
        /// Must be called before ShowPlayerAfterOpen, the drag handlers or DoMoveToCenter, since
        /// they all use the camera or ground stored here.
        /// </summary>
        public void Init(Camera camera, GameObject ground)
        {
            _ground = ground;
            _mainCamera = camera;
        }

        void InitBullet()
        {
            // Prefers the character's bullet point; otherwise bullet keeps whatever it already
            // holds.
            if (_newProtagonistWidget?.bulletPoint != null)
            {
                bullet = _newProtagonistWidget?.bulletPoint;
            }

            bullet.SetActive(false);
            // The trajectory effect is reparented under the bullet so it travels with each shot.
            Duo_bao_fa_she_zi_dan_xiao_guo__dan_dao.transform.SetParent(bullet.transform);
            var bulTf = bullet.transform;
            var _rubbish = bulTf.GetChild(0).gameObject;
            EffectManager.ShowHolders("多宝发射子弹效果_弹道", _rubbish);
            // The first grandchild is the visible projectile that HideBulletModel hides and
            // ReSetBullet shows again.
            _bulletModel = _rubbish.transform.GetChild(0).GetChild(0).gameObject;
            // On low overall performance the second part of the trajectory effect stays disabled.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
            {
                _rubbish.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }

            // The rest transform is captured after the effect is attached, and ReSetBullet returns
            // the bullet to this state.
            _buttetOriPos = bulTf.localPosition;
            _buttetOriParent = bulTf.parent;
        }

        Vector3 GetTargetPos()
        {
            // Casts from the pointer through the camera and snaps the hit point to the NavMesh
            // within 20 units; if nothing is found it returns the current position, so Move just
            // holds the agent in place.
            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            Physics.RaycastNonAlloc(_ray, _hitInfo);
            if (NavMesh.SamplePosition(_hitInfo[0].point, out NavMeshHit hit, 20, NavMesh.AllAreas))
            {
                return hit.position;
            }

            return transform.position;
        }

        /// <summary>
        /// Both branches first cancel the facing tween and the movement coroutine, so fresh input
        /// overrides an automatic walk. Disabling sets the destination to the current position,
        /// which stops the agent.
        /// </summary>
        void MoveSwitch(bool enable)
        {
            _lookCenterTween?.Kill();
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_moveCor);
            if (enable)
            {
                _isDraged = true;
                if (_battleAni != null)
                    _battleAni.SetBool("Run", true);
                if (_headAni != null)
                    _headAni.SetBool("Run", true);
                return;
            }

            _isDraged = false;
            if (_battleAni != null)
                _battleAni.SetBool("Run", false);
            if (_headAni != null)
                _headAni.SetBool("Run", false);
            if (transform != null)
                Move(transform.position);
        }

        /// <summary>
        /// Ignored while the agent is missing or disabled, for example before InitDate has
        /// finished.
        /// </summary>
        public void Move(Vector3 target)
        {
            if (_agent != null && _agent.isActiveAndEnabled)
            {
                _agent.SetDestination(target);
            }
        }

        public void OnDragStart(DragEvent3D dragEvent)
        {
            if (!_isCanDrag) return;
            MoveSwitch(false);
        }

        /// <summary>
        /// Each drag update switches on the run animation and retargets the agent toward the
        /// pointer.
        /// </summary>
        public void OnDrag(DragEvent3D dragEvent)
        {
            if (!_isCanDrag) return;
            MoveSwitch(true);
            Move(GetTargetPos());
        }

        public void OnDragEnd(DragEvent3D dragEvent)
        {
            // If dragging was disabled mid-drag, for example by a hit, the character just stops.
            if (!_isCanDrag)
            {
                MoveSwitch(false);
                return;
            }

            // A real drag hands off to CheckMove, which keeps walking to the release point and
            // stops the run animation on arrival.
            if (_isDraged)
            {
                CheckMove(GetTargetPos());
                _isDraged = false;
            }
        }

        void CheckMove(Vector3 targetPos)
        {
            // The threshold is a squared distance: 0.15 is about 0.39 units. A target 0.3 units
            // away gives 0.09 < 0.15, so the character just stops.
            if ((targetPos - transform.position).sqrMagnitude < 0.15f)
            {
                MoveSwitch(false);
                return;
            }

            MoveSwitch(true);
            Move(targetPos);
            // MoveSwitch(true) has already removed any earlier coroutine, so only one arrival
            // check runs at a time.
            _moveCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, MoveCor(targetPos));
        }

        IEnumerator MoveCor(Vector3 targetPos)
        {
            while ((targetPos - transform.position).sqrMagnitude > 0.15f)
            {
                // Polls every 0.02 seconds until within the squared-distance threshold, then stops
                // the run state.
                yield return Coro.Wait(0.02f);
            }

            //到达终点
            MoveSwitch(false);
        }

        public void DoMoveToCenter()
        {
            CheckMove(_oriPos);
            // Must follow CheckMove: its MoveSwitch call kills the facing tween, so creating the
            // tween first would cancel it at once. Arrival via MoveSwitch(false) ends the turning
            // again.
            RotateTowards(-_mainCamera.transform.position);
        }

        void RotateTowards(Vector3 target)
        {
            _lookCenterTween?.Kill();
            // Endless loop that every 0.02 seconds turns only the yaw a fraction 10 × deltaTime of
            // the remaining angle (about 16% at 0.016 s). It lasts until MoveSwitch kills it or
            // the linked object is destroyed.
            _lookCenterTween = DOTween.Sequence().
                AppendCallback(() =>
            {
                var dir = (target - transform.position).normalized;
                var targetRotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
                transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    targetRotation,
                    Time.deltaTime * 10f
                );
            }).AppendInterval(0.02f)
            .SetLoops(-1).SetLink(gameObject);
        }

        /// <summary>
        /// Timeline: the injection effect and voice play now, a sound at 0.95 s, and the weapon
        /// material sequence at 1.6 s. All are tied to the morph effect object's lifetime.
        /// </summary>
        public void DoMorph()
        {
            EffectManager.ShowHolders("小红花注入体内", Xiao_hong_hua_zhu_ru_ti_nei);
            Audio.Voice.PlayAsync("storycombatbase.seg/audio/voice/vgg01001.ogg", Token);
            DOTween.Sequence().AppendInterval(0.95f)
                .AppendCallback(() => Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01142.ogg", Token))
                .AppendInterval(0.65f)
                .AppendCallback(()=>DynamicLoadingPlayerWeaponMaterial())
                .SetLink(Duo_bao_bian_shen_qian_xiao_guo);
            // Unlike the run toggles, no null check is made here, so both animators must already
            // be assigned by InitDate.
            _battleAni.SetTrigger("Morph");
            _headAni.SetTrigger("Morph");
        }

        /// <summary>
        /// 根据场景 设置受击效果位置
        /// </summary>
        void SetHitEffect()
        {
            // Scene types not handled here keep the effect's prefab position and scale.
            var storyCombatProxy = AppCore.Facade.GetProxy<StoryCombatProxy>("StoryCombatProxy");
            if (storyCombatProxy == null) return;

            var effect = Tong_yong_shou_ji02.transform;

            switch (storyCombatProxy.SceneType)
            {
                case SceneType.Grassland:
                    effect.localPosition = new Vector3(0, 0.485f, 0f);
                    break;
                case SceneType.Snowfield:
                    Tong_yong_shou_ji02.SetActive(false);
                    break;
                case SceneType.Desert:
                    effect.localScale = Vector3.one * 1.4f;
                    effect.localPosition = new Vector3(0, 0.89f, 0);
                    break;
            }
        }

        /// <summary>
        /// Locks movement for 0.5 s. Killing the previous recovery timer means rapid hits measure
        /// the lockout from the latest one.
        /// </summary>
        public void DoHit()
        {
            _isCanDrag = false;
            _battleAni.SetTrigger("Hit");
            _headAni.SetTrigger("Hit");

            // Hiding before showing restarts the hit effect even if it is still playing.
            EffectManager.HideHolders("通用受击02", Tong_yong_shou_ji02);
            EffectManager.ShowHolders("通用受击02", Tong_yong_shou_ji02);
            if (_dragTween != null)
                _dragTween.Kill();
            _dragTween = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                EffectManager.HideHolders("通用受击02", Tong_yong_shou_ji02);
                _isCanDrag = true;
            }).SetLink(Tong_yong_shou_ji02);
        }

        /// <summary>
        /// Faces the target over 0.1 s and restarts the cast effect after 1.2 s. Nothing here
        /// restores dragging; DragSwitch(true) or ShowPlayerAfterOpen does.
        /// </summary>
        public void DoLastAttack(Vector3 targetPos)
        {
            transform.DOLookAt(targetPos, 0.1f);
            _isCanDrag = false;
            _battleAni.SetTrigger("LastAttack");
            _headAni.SetTrigger("LastAttack");
            DOTween.Sequence().AppendInterval(1.2f).AppendCallback(() =>
            {
                EffectManager.HideHolders("多宝发射子弹效果_施法", Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa);
                EffectManager.ShowHolders("多宝发射子弹效果_施法", Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa);
            }).SetLink(gameObject);
        }
        
        public void PlayHitSpriteBoxVoice()
        {
            Audio.Voice.Play("storycombatbase.seg/audio/voice/vgg01013.ogg");
        }
        
        /// <summary>
        /// The bullet flies from its rest point to 0.5 units above the target in 0.3 s and hides on
        /// arrival.
        /// </summary>
        public void BulletMove(Vector3 targetPos)
        {
            ReSetBullet();
            bullet.SetActive(true);
            bullet.transform.SetParent(transform);
            bullet.transform.DOMove(targetPos + new Vector3(0, 0.5f, 0), 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                bullet.SetActive(false);
            });
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01070.ogg", Token);
        }

        /// <summary>
        /// The shot starts after 0.4 s. Its start re-enables dragging, shows the bullet and moves
        /// it under the player's parent, so the player's own movement no longer carries it.
        /// </summary>
        public void Attack(Vector3 targetPos)
        {
            _isCanDrag = false;
            transform.DOLookAt(targetPos, 0.1f);
            _battleAni.SetTrigger("Attack");
            _headAni.SetTrigger("Attack");
            ReSetBullet();
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01070.ogg", Token);
            bullet.transform.DOMove(targetPos + new Vector3(0, 0.5f, 0), 0.25f).SetLink(gameObject).SetDelay(0.4f).OnStart(() =>
            {
                _isCanDrag = true;
                bullet.SetActive(true);
                bullet.transform.SetParent(transform.parent);
                EffectManager.HideHolders("多宝发射子弹效果_施法", Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa);
                EffectManager.ShowHolders("多宝发射子弹效果_施法", Duo_bao_fa_she_zi_dan_xiao_guo__shi_fa);
            }).OnComplete(() =>
            {
                bullet.SetActive(false);
            });
            
        }

        public void HideBulletModel()
        {
            _bulletModel.SetActive(false);
        }

        /// <summary>
        /// Restores the transform captured in InitBullet and re-shows the projectile, so each shot
        /// starts from the gun point whatever the previous shot did.
        /// </summary>
        void ReSetBullet()
        {
            bullet.SetActive(false);
            _bulletModel.SetActive(true);
            var tf = bullet.transform;
            tf.SetParent(_buttetOriParent);
            tf.localPosition = _buttetOriPos;
            tf.localEulerAngles = Vector3.zero;
            tf.localScale = Vector3.one;
        }

        /// <summary>
        /// Drag is registered on both the ground and the character, so dragging either one moves
        /// the player; _oriPos and _isCanDrag are set last.
        /// </summary>
        public void ShowPlayerAfterOpen()
        {
            EffectManager.HideHolders("多宝变身前效果", Duo_bao_bian_shen_qian_xiao_guo);
            Duo_bao_bian_shen_qian_xiao_guo.SetActive(false);
            transform.localEulerAngles = Vector3.zero;
            transform.DOLocalMoveZ(1.14f, 0f).SetLink(gameObject);
            _battleAni.gameObject.SetActive(true);
            //手的拖动
            _ground.OnDrag3D(_mainCamera, OnDragStart, OnDrag, OnDragEnd).SetUpdatePositionState(false);
            gameObject.OnDrag3D(_mainCamera, OnDragStart, OnDrag, OnDragEnd).SetUpdatePositionState(false);

            _oriPos = transform.position;
            _isCanDrag = true;
        }

        public void DragSwitch(bool enable)
        {
            _isCanDrag = enable;
        }

        /// <summary>
        /// "abc_2" gives "abc"; a string without an underscore comes back unchanged, and a null
        /// input throws.
        /// </summary>
        public string RemoveAfterUnderscore(string input)
        {
            int index = input.IndexOf('_');
            if (index != -1)
            {
                return input.Substring(0, index);
            }
            else
            {
                return input;
            }
        }
        
        /// <summary>
        /// Started from DoMorph's timer. After the flash-white window opens, it picks the weapon
        /// material for the current suit and optionally its texture. It then tilts the camera,
        /// reveals the weapon, restores the camera and returns both animators to idle, about 4.75 s
        /// after loading, before notifying that the flash-white state has ended.
        /// </summary>
        public async void DynamicLoadingPlayerWeaponMaterial()
        {
            await AppCore.UI.ShowAsync(UIs.WndFlashWhite);
            string matUrl = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_日常_武器_出现.mat";
            string suitId = _newProtagonistWidget.FindCurrentSuitId();
            string suitIdPrefix = RemoveAfterUnderscore(suitId);
            // The daily material is kept when the suit is skipped; otherwise the suit prefix names
            // the material, so "abc_2" loads the "abc" material.
            if (!_newProtagonistWidget.ShouldSkipUpdate(suitId))
            {
                matUrl = "storycombatbase.seg/material/汉字主版本_通用_多宝战斗服_" + suitIdPrefix + "_武器_出现.mat";
            }

            var resMat = await AppCore.Res.LoadAsync<Material>( matUrl , Token);
            if (IsDisposed || !resMat.IsLoaded || resMat.Result == null) return; //如果ui已经被释放则不加载
            var render = _newProtagonistWidget.weaponObj.transform.GetComponent<SkinnedMeshRenderer>();
            // A new Material instance is assigned, so changes to its texture do not alter the
            // loaded asset.
            Material mat = new Material(resMat.Result);
            render.material = mat;
            //本版武器有贴图
            if (suitId.Contains("_"))
            {
                RoleSuits roleSuits = Finder.Get<RoleSuits>(suitId);
                var (isCancel, texture) = await AppCore.Res.LoadAsync<Texture>($"combatsuit.seg/texture/{roleSuits.Color}/{roleSuits.Color}_武器.png", Token).AsUniTask(true).SuppressCancellationThrow();
                if (isCancel || IsDisposed || !resMat.IsLoaded || resMat.Result == null) return;
                render.material.mainTexture = texture.Result;
            }
            var mpb = new MaterialPropertyBlock();
            render.GetPropertyBlock(mpb);
            mpb.SetFloat("_length", 0f);
            render.SetPropertyBlock(mpb);
            //武器出现
            await UniTask.DelaySeconds(1.5f,  cancellationToken: Token);
            // The original rotation is kept to restore later; the field of view is narrowed by 5
            // and later widened by 5 relative to its value then.
            var cameraLocalRotate = _mainCamera.transform.localEulerAngles;
                    _mainCamera.transform.DOLocalRotate(new Vector3(20, 0F, 0F), 0.25f).
                        SetLink(_mainCamera.gameObject);
                    _mainCamera.DOFieldOfView(_mainCamera.fieldOfView - 5, 0.25f).
                        SetLink(_mainCamera.gameObject);
            await UniTask.DelaySeconds(0.25f,  cancellationToken: Token);
            var effectHolder = _newProtagonistWidget.weaponObj.transform.GetOrAddComponent<EffectHolder>();
                        effectHolder.Address =
                            "storycombatbase.seg/effect/多宝变出手炮/多宝变出手炮.prefab";
                        effectHolder.IsLoadAsync = true;
                        EffectManager.ShowHolders("多宝变出手炮",
                            _newProtagonistWidget.weaponObj);
            _newProtagonistWidget.weaponObj.gameObject.SetActive(true);
            // Unfreezes the weapon animator that LoadAnimatorController left at speed 0.
            _weaponAnim.speed = 1;
            await UniTask.DelaySeconds(1.5f, cancellationToken: Token);
            _mainCamera.transform.DOLocalRotate(cameraLocalRotate, 0.87f).
                SetLink(_mainCamera.gameObject);
            _mainCamera.DOFieldOfView(_mainCamera.fieldOfView + 5, 0.87f).
                SetLink(_mainCamera.gameObject);
            await UniTask.DelaySeconds(1.5f,  cancellationToken: Token);
            EffectManager.HideHolders("小红花注入体内", Xiao_hong_hua_zhu_ru_ti_nei);
            _battleAni.SetTrigger("待机");
            _headAni.SetTrigger("待机");
            AppCore.Facade.SendNotification("storycombatcmds_flash_white_state", true);
        }

        /// <summary>
        /// Only on TV: it waits for the input window, registers the press and release callbacks,
        /// then turns listening off. Movement therefore needs TVButtonListenSwitch(true) to be
        /// called.
        /// </summary>
        async void AddTVInput()
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            await AppCore.UI.ShowAsync(UIs.WndPlayerInput, true);
            //非电视版才隐藏按键 电视版依然保留 因为会有不同的UI 以及TV的方向按键没在外部实现
            if (IsDisposed) return;
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            //添加完之后再关掉 外部的开了 会和游戏内部冲突
            TVButtonListenSwitch(false);
        }
        
        
        void OnPressTVButton()
        {
            if (!_isCanDrag) return;
            MoveSwitch(true);
            // The direction is read once per press, so steering a new way needs a release and a
            // new press; each hold callback aims one direction-length ahead of the current
            // position.
            var direction = _playerInputProxy.GetMoveDirection3D();
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(transform.position + direction);
            });
        }

        void OnReleaseTVButton()
        {
            MoveSwitch(false);
        }

        void OnTVMove(Vector3 targetPos)
        {
            // Snaps within 20 units of the NavMesh; with no NavMesh nearby it holds the character
            // in place.
            var canMove = NavMesh.SamplePosition(targetPos, out var endpos, 20, NavMesh.AllAreas);
            Move(canMove ? endpos.position : transform.position);
        }

        /// <summary>
        /// Does nothing off TV; disabling also halts the current movement.
        /// </summary>
        public void TVButtonListenSwitch(bool enable)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            if (!enable)
            {
                MoveSwitch(false);
            }
        }
    }
}
