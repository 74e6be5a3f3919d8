using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using ILRuntime.Redstone;
using UnityEngine.Assertions;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class BatteryWidget : BaseWidget
    {
        private float _angleX;
        private float _angleY;

        private float _dragAngleX;
        private float _dragAngleY;
        private Vector2 _rotLimitX;
        private Vector2 _rotLimitY;

        private Transform _muzzleTf;
        private Animator _batteryAni;

        private Transform _bulletParent;

        private GameObject _batteryObj;
        private GameObject _autoFireObj;

        private List<BulletWidget> _canUseBulletWidgetList;
        
        private Action<Transform> _hitMonsterCallBack;
        private Action _bulletMoveOverCallBack;
        private Tween _currentAutoRotate;
        private bool _isInHandGuide;
        private bool _isFirstHandGuid;
        private bool _isInCarnival;
        private ILRSCoroutine.CoroutineID _shootCoroutine;
        private bool _isOnMouseDown;
        private Vector2 _shootPointOffSet;
        private Tween _scaleTween;
        private Camera _camera;
        private MagicPotionProxy _magicPotionProxy;

        private GameObject _carnivalFireEffect;
        private GameObject _carnivalFireHitEffect;
        private GameObject _normalFireEffect;

        public ShootPointWidget ShootPointWidget { get; set; }

        public GameObject ShootPoint { get; private set; }
        public GameObject DragObj { get; private set; }
        public GameObject HitArea { get; private set; }

        public GameObject ShieldTrailEffect { get; private set; }
        public GameObject ShieldLoopEffect { get; private set; }
        public GameObject ShieldBrokenEffect { get; private set; }

        private GameObject _bullet;
        private Transform _guideFingerTf;

        private bool _isCanCtrl;
        private ISObject _refSObject;

        private Tween _fingerGuideTween;
        private Tween _fireShootTween;
        private Tween _reSetSpeedTween;
        private Tween _tvShootTween;

        /// <summary>
        /// Built with the root transform only; the child objects are looked up in InitFinder, and
        /// the scene-specific battery is loaded later by Init.
        /// </summary>
        protected BatteryWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // These lookups search under this widget's transform by name, so renaming any of these
            // children in the prefab leaves the matching property null.
            ShootPoint = BaseView.FindObject("ShootPoint", transform);
            DragObj = BaseView.FindObject("背景碰撞区域", transform);
            HitArea = BaseView.FindObject("HitArea", transform);
            ShieldTrailEffect = BaseView.FindObject("保护罩光束", transform);
            ShieldLoopEffect = BaseView.FindObject("炮台保护罩循环", transform);
            ShieldBrokenEffect = BaseView.FindObject("炮台保护罩爆开", transform);
        }

        protected override void Initialize()
        {
            // This object owns the shooting coroutine that StartShoot registers. It is disposed in
            // OnDispose, so it must exist before any shot is fired.
            _refSObject = new SObjectInternal();
            // The crosshair and the hit area stay hidden until the player aims or ShowBattery
            // runs.
            ShootPoint.SetActive(false);
            HitArea.SetActive(false);
        }

        protected override void OnDispose()
        {
            _refSObject?.Dispose();
            if (_autoFireObj != null)
            {
                // Unhooks the trigger handler that LoadWidgets attached. The null check covers a
                // widget disposed before its battery prefab finished loading.
                _autoFireObj.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        public void Init(Action<Transform> hitMonsterCallBack)
        {
            // The proxy is read first because the camera, scene type and crosshair limits all come
            // from it.
            _magicPotionProxy = AppCore.Facade.GetProxy<MagicPotionProxy>("MagicPotionProxy");
            _camera = _magicPotionProxy.MoveCrossCam;
            // The pool must exist before LoadWidgets reaches PreLoadBullet, which fills it.
            _canUseBulletWidgetList = new List<BulletWidget>();
            // Only the first auto-rotate shows the finger guide. StartHandGuid clears this flag.
            _isFirstHandGuid = true;

            // Pushes the aim point 50 screen pixels above the touch point, so the finger does not
            // cover the crosshair.
            _shootPointOffSet = new Vector2() { x = 0, y = 50 };
            // The drag surface reports begin, move and end through the three handlers below.
            // Position updating is switched off, so dragging moves only the crosshair and never
            // the collider itself.
            DragObj.OnDrag3D(_camera, OnBeginDrag, OnDrag, OnEndDrag).SetUpdatePositionState(false);
            // Stored before LoadWidgets runs, because the crosshair widget and every pooled bullet
            // are given this callback during loading.
            this._hitMonsterCallBack = hitMonsterCallBack;
            // LoadWidgets and LoadGuideFinger are async void and are not awaited. Init returns
            // before the muzzle, animator, effects and bullet pool exist, so callers must not
            // rotate or shoot until loading has finished.
            LoadWidgets();
            LoadGuideFinger();
        }

        private async void LoadWidgets()
        {
            ShootPointWidget = AddWidget<ShootPointWidget>(ShootPoint.transform);
            ShootPointWidget.Init(_hitMonsterCallBack);

            // SuppressCancellationThrow turns a cancelled load into a default result instead of an
            // exception. In that case the widget is null and the method stops here.
            var (result, widget) = await GetBatteryTypeWidget().SuppressCancellationThrow();
            // Also bails out when this widget was disposed during the await, so nothing is
            // attached to a destroyed hierarchy.
            if (widget == null || IsDisposed)
            {
                return;
            }

            LoadBatteryValue(widget);
            _muzzleTf = widget.Muzzle.transform;
            _batteryAni = widget.BatteryModel.GetComponent<Animator>();
            _autoFireObj = widget.AutoFireObj;
            // The auto-fire trigger reports monsters it touches through OnTriggerEnter. It only
            // takes effect while StartAutoFire keeps the object active.
            _autoFireObj.HandleOnTriggerEnterEvent(OnTriggerEnter);
            _carnivalFireEffect = widget.CarnivalFireEffect;
            _carnivalFireHitEffect = widget.CarnivalFireHitEffect;
            _normalFireEffect = widget.NormalFireEffect;
            _bulletParent = widget.BulletSpawnPos.transform;

            // Needs _bullet, which GetBatteryTypeWidget set, and _hitMonsterCallBack, which Init
            // set.
            PreLoadBullet();

            await AppCore.UI.ShowAsync(UIs.WndHPBar);
        }

        private async void LoadGuideFinger()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/dragguidefinger.prefab", Token);
            // If the finger prefab fails to load, _guideFingerTf stays null, so StartHandGuid
            // depends on this load having succeeded.
            if (res.IsLoaded)
            {
                var parent = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy").UnitTestUiTf;
                _guideFingerTf = GameObject.Instantiate(res.Result, parent).transform;
                // Kept hidden until the first auto-rotate plays the guide.
                _guideFingerTf.gameObject.SetActive(false);
            }
        }

        private async UniTask<BaseBatteryWidget> GetBatteryTypeWidget()
        {
            BaseBatteryWidget widget = null;
            // Each scene type loads its own battery prefab and wraps it in its own widget type.
            // The default branch handles the ocean scene and any other scene type.
            switch (_magicPotionProxy.CurrentSceneType)
            {
                case SceneType.MagicPotion_grass:
                    var targetRes =
                        await AppCore.Res.LoadAsync<GameObject>(
                            "unittestingmagicpotiongrass.seg/prefab/grassbattery.prefab", Token);
                    if (targetRes.IsLoaded)
                    {
                        _batteryObj = GameObject.Instantiate(targetRes.Result, transform);
                        widget = AddWidget<GrassBatteryWidget>(_batteryObj.transform);
                    }

                    break;
                case SceneType.MagicPotion_dessert:
                    var dessertRes =
                        await AppCore.Res.LoadAsync<GameObject>(
                            "unittestingmagicpotiondessert.seg/prefab/dessertbattery.prefab", Token);
                    if (dessertRes.IsLoaded)
                    {
                        _batteryObj = GameObject.Instantiate(dessertRes.Result, transform);
                        widget = AddWidget<DessertBatteryWidget>(_batteryObj.transform);
                    }

                    break;
                default:
                    var oceanRes =
                        await AppCore.Res.LoadAsync<GameObject>(
                            "unittestingmagicpotionocean.seg/prefab/oceanbattery.prefab", Token);
                    if (oceanRes.IsLoaded)
                    {
                        _batteryObj = GameObject.Instantiate(oceanRes.Result, transform);
                        widget = AddWidget<OceanBatteryWidget>(_batteryObj.transform);
                    }

                    break;
            }

            // If no prefab loaded, both the bullet template and the returned widget are null, and
            // LoadWidgets stops.
            _bullet = widget?.Bullet;
            return widget;
        }

        private void LoadBatteryValue(BaseBatteryWidget widget)
        {
            // The base angles shape the auto-sweep and the rest pose. The drag angles and rotation
            // limits shape how aiming maps to muzzle rotation in SetBatteryRot.
            _angleX = widget.AngleX;
            _angleY = widget.AngleY;
            _dragAngleX = widget.DragAngleX;
            _dragAngleY = widget.DragAngleY;
            _rotLimitX = widget.RotLimitX;
            _rotLimitY = widget.RotLimitY;
        }

        public void ShowBattery()
        {
            // Slides the battery up to its resting local height over 0.45 seconds. OutBack makes
            // it overshoot slightly before settling.
            _batteryObj.transform.DOLocalMoveY(0.398f, 0.45f).SetEase(Ease.OutBack).SetLink(_batteryObj);
            HitArea.SetActive(true);
        }

        /// <summary>
        /// boss出现
        /// </summary>
        public void DoBossShowState()
        {
            // Control is revoked first, so drag events arriving during the boss entrance do
            // nothing.
            _isCanCtrl = false;
            ShootPointWidget.Hide();
            StopShoot();
            FireAniSwitch(false);
            // Forces the animator to the state named "None", then SetBatteryRot snaps the muzzle
            // back to its rest pose.
            _batteryAni.Play("None");
            SetBatteryRot();
        }

        /// <summary>
        /// 炮台控制开关
        /// </summary>
        /// <param name="isCanCtrl"></param>
        public void BatteryCtrlSwitch(bool isCanCtrl)
        {
            _isCanCtrl = isCanCtrl;
        }

        /// <summary>
        /// 产生子弹
        /// </summary>
        public void GenerateBullet()
        {
            // An empty pool fires nothing and shows no muzzle effect, so at most five bullets can
            // be in flight at once.
            if (_canUseBulletWidgetList.Count > 0)
            {
                //自动开炮带红色特效
                var s = _canUseBulletWidgetList[0];
                // Always takes the first free bullet, and removes it before moving it so the same
                // bullet cannot be handed out twice.
                RemoveBulletWidget(s);
                s.Move(_bulletParent, ShootPointWidget.transform.position);
                // Hiding before showing restarts the muzzle flash even if it is still playing from
                // the last shot.
                App.Main.EffectManager.HideHolders(_normalFireEffect.name, _normalFireEffect);
                App.Main.EffectManager.ShowHolders(_normalFireEffect.name, _normalFireEffect);
            }
        }

        private void PreLoadBullet()
        {
            //产生5个    
            for (int i = 0; i < 5; i++)
            {
                // Each clone is a separate copy of the battery's bullet template.
                var widget = AddWidget<BulletWidget>(GameObject.Instantiate(_bullet).transform);
                // AddBulletWidget is passed as a callback. It is the only route in this class that
                // puts a fired bullet back into the pool.
                widget.Init(_bullet.transform.parent, AddBulletWidget, _hitMonsterCallBack);
                AddBulletWidget(widget);
            }
        }

        private void RemoveBulletWidget(BulletWidget bulletWidget)
        {
            // Guards against removing a bullet that is already out of the pool.
            if (!_canUseBulletWidgetList.Contains(bulletWidget))
            {
                return;
            }

            _canUseBulletWidgetList.Remove(bulletWidget);
        }

        private void AddBulletWidget(BulletWidget bulletWidget)
        {
            // The duplicate check keeps a bullet that is returned twice from appearing twice in
            // the pool, where it could be fired twice at once.
            if (_canUseBulletWidgetList.Contains(bulletWidget))
            {
                return;
            }

            _canUseBulletWidgetList.Add(bulletWidget);
        }

        /// <summary>
        /// 结束 防止bug 全部检查关闭状态 
        /// </summary>
        public void DoOver()
        {
            // Switches off control, the crosshair, the fire animation and the shooting coroutine
            // together, so no mode is left running after the level ends.
            _isCanCtrl = false;
            ShootPointWidget.Hide();
            FireAniSwitch(false);
            StopShoot();
        }

        public void StartAutoRotate()
        {
            //自动开火，同时
            CarnivalFireEffectSwitch(true);
            StartAutoFire();
            StartHandGuid();
            // Worked example with _angleX = 1 and _angleY = 1: startPos is (30,0,0), endPos1 is
            // (-30,30,0) and endPos2 is (-30,-30,0). The muzzle pitch stays at -30, the same as
            // the rest pose in SetBatteryRot.
            Vector3 startPos = 30 * _angleX * Vector3.right;
            Vector3 endPos1 = 30 * _angleY * Vector3.up - startPos;
            Vector3 endPos2 = -30 * _angleY * Vector3.up - startPos;
            var obj = _muzzleTf.gameObject;
            // Sweeps the yaw to one side in 0.3 seconds, across to the other in 0.6, back in 0.6,
            // then to the centre (-startPos) in 0.3, for 1.8 seconds in all. The finger guide uses
            // the same timing, and finishing calls StopAutoRotate so auto-fire ends with the
            // sweep.
            _currentAutoRotate = DOTween.Sequence().Append(
                _muzzleTf.DOLocalRotate(endPos1, 0.3f).SetEase(Ease.Linear).SetLink(obj))
                .Append(_muzzleTf.DOLocalRotate(endPos2, 0.6f).SetEase(Ease.Linear).SetLink(obj))
                .Append(_muzzleTf.DOLocalRotate(endPos1, 0.6f).SetEase(Ease.Linear).SetLink(obj))
                .Append(_muzzleTf.DOLocalRotate(-startPos, 0.3f).SetEase(Ease.Linear).SetLink(obj))
                .OnComplete(StopAutoRotate)
                .SetLink(obj);
        }

        public void StopAutoRotate()
        {
            // Kill is null-safe here because StartAutoRotate may never have run. StartShoot calls
            // this method, so a player shot ends the sweep early.
            _currentAutoRotate?.Kill();
            StopAutoFire();
            StopHandGuid();
        }

        private void StartHandGuid()
        {
            // The guide plays once per Init. Later sweeps skip it.
            if (!_isFirstHandGuid)
            {
                return;
            }

            _isInHandGuide = true;
            _isFirstHandGuid = false;
            var fingerObj = _guideFingerTf.gameObject;
            fingerObj.SetActive(true);
            // The first step moves the finger to Y -100 in zero time. The X moves then mirror the
            // muzzle sweep's 0.3, 0.6, 0.6 and 0.3 second timing, from 140 to -140 and back to 0.
            _fingerGuideTween = DOTween.Sequence()
                .Append(_guideFingerTf.DOMoveY(-100, 0).SetEase(Ease.Linear).SetLink(fingerObj))
                .Append(_guideFingerTf.DOMoveX(140, 0.3f).SetEase(Ease.Linear).SetLink(fingerObj))
                .Append(_guideFingerTf.DOMoveX(-140, 0.6f).SetEase(Ease.Linear).SetLink(fingerObj))
                .Append(_guideFingerTf.DOMoveX(140, 0.6f).SetEase(Ease.Linear).SetLink(fingerObj))
                .Append(_guideFingerTf.DOMoveX(0, 0.3f).SetEase(Ease.Linear).SetLink(fingerObj)).OnComplete(() =>
                {
                    _isInHandGuide = false;
                    fingerObj.SetActive(false);
                })
                .SetLink(fingerObj);
        }

        private void StopHandGuid()
        {
            // Returns early when the guide is not running, so calling this after the guide
            // finished on its own does nothing.
            if (!_isInHandGuide)
            {
                return;
            }

            _isInHandGuide = false;
            _fingerGuideTween?.Kill();
            _guideFingerTf.gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置动画播放速度
        /// </summary>
        /// <param name="speed">1正常，0暂停 </param>
        public void SetAnimatorSpeed(float speed)
        {
            // A speed of 0 freezes the animator on its current frame. Carnival shooting uses this
            // to hold the firing pose.
            _batteryAni.speed = speed;
        }

        /// <summary>
        /// 炮台发射状态切换
        /// </summary>
        /// <param name="value"></param>
        public void FireAniSwitch(bool value)
        {
            // Sets the animator's "Play" bool, which the battery's animator controller reads for
            // the firing state.
            _batteryAni.SetBool("Play", value);
        }

        /// <summary>
        /// 开始自动开火
        /// </summary>
        public void StartAutoFire()
        {
            // Activating the trigger object makes its collisions reach OnTriggerEnter.
            _autoFireObj.SetActive(true);
        }

        /// <summary>
        /// 停止自动开火
        /// </summary>
        public void StopAutoFire()
        {
            _autoFireObj.SetActive(false);
            // Turning off auto-fire also ends the carnival beam and its looping sound, which
            // StartAutoRotate switched on.
            CarnivalFireEffectSwitch(false);
        }


        private void OnTriggerEnter(object obj)
        {
            // The event passes an untyped object. It is cast to Collider without a check.
            var other = (Collider)obj;
            // Only colliders whose names contain "monster" or "boss" count. The match is
            // case-sensitive, so other objects touching the trigger are ignored.
            if (!other.name.Contains("monster") && !other.name.Contains("boss"))
            {
                return;
            }

            _hitMonsterCallBack?.Invoke(other.transform);
        }

        public void StartShoot()
        {
            // A manual shot first cancels any auto-sweep, along with its auto-fire and finger
            // guide.
            StopAutoRotate();
            if (_isInCarnival)
            {
                // In carnival mode the beam effect replaces bullets. The animator is paused and no
                // coroutine or bullet is started.
                CarnivalFireEffectSwitch(true);
                SetAnimatorSpeed(0);
                return;
            }

            PlayNormalShootSound();
            SetAnimatorSpeed(1);
            // Removes any earlier coroutine before adding a new one, so only one shooting loop
            // runs. The first bullet is fired at once, and the coroutine fires the next ones.
            StopShoot();
            GenerateBullet();
            _shootCoroutine =
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, Shoot());
            FireAniSwitch(true);
        }

        /// <summary>
        /// 正常的话语音不一样，卡牌不执行这个方法
        /// </summary>
        public void PlayNormalShootSound()
        {
            // Scene types with no case here play no normal shot sound.
            switch (_magicPotionProxy.CurrentSceneType)
            {
                case SceneType.MagicPotion_dessert:
                    Audio.Sound.Play("unittestingmagicpotiondessert.seg/audio/sound/sfxcgcs028.ogg");
                    break;
                case SceneType.MagicPotion_grass:
                    Audio.Sound.Play("unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs031.ogg");
                    break;
                case SceneType.MagicPotion_ocean:
                    Audio.Sound.Play("unittestingmagicpotionocean.seg/audio/sound/sfxcgcs034.ogg");
                    //50%几率再播放一个浪花声
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            Audio.Sound.Play("unittestingmagicpotionocean.seg/audio/sound/sfxcgcs035.ogg");
                        }
                        else
                        {
                            Audio.Sound.Play("unittestingmagicpotionocean.seg/audio/sound/sfxcgcs036.ogg");
                        }
                    }


                    break;
            }
        }

        public void PlayCarnivalShootSound()
        {
            var info = Audio.Sound.GetInfo("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs030.ogg");
            // If the sound is already known, its existing info is replayed. Otherwise it is
            // started anew with the extra true argument.
            if (info == null)
            {
                Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs030.ogg", true);
            }
            else
            {
                info.Play();
            }
        }

        public void StopCarnivalShootSound()
        {
            var info = Audio.Sound.GetInfo("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs030.ogg");
            if (info != null)
            {
                // Does nothing when the carnival sound was never started.
                info.Stop(false, true);
            }
        }

        public void StopShoot()
        {
            CarnivalFireEffectSwitch(false);
            // Removing by the stored ID makes this harmless when no coroutine was started.
            // StopShoot is called from many places for that reason.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_shootCoroutine);
            FireAniSwitch(false);
        }

        private void CarnivalFireEffectSwitch(bool isShow)
        {
            // Both effects are hidden first, so showing them again restarts them cleanly.
            App.Main.EffectManager.HideHolders(_carnivalFireEffect.name, _carnivalFireEffect);
            App.Main.EffectManager.HideHolders(_carnivalFireHitEffect.name, _carnivalFireHitEffect);
            if (isShow)
            {
                // The carnival sound is tied to the beam effect: showing the beam starts the sound
                // and hiding it stops the sound.
                PlayCarnivalShootSound();
                App.Main.EffectManager.ShowHolders(_carnivalFireEffect.name, _carnivalFireEffect);
                App.Main.EffectManager.ShowHolders(_carnivalFireHitEffect.name, _carnivalFireHitEffect);
            }
            else
            {
                StopCarnivalShootSound();
            }
        }

        public void FireShoot()
        {
            CarnivalFireEffectSwitch(true);
            SetAnimatorSpeed(0);
            // Killing the previous timer means repeated calls extend the beam, which stops 0.4
            // seconds after the last call.
            _fireShootTween?.Kill();
            _fireShootTween =
                DOTween.Sequence().AppendInterval(0.4f).AppendCallback(StopShoot).SetLink(gameObject);
        }

        //变换炮台外观
        public void CarnivalStateSwitch(bool isInCarnival)
        {
            // The crosshair look follows the mode in both directions.
            ShootPointWidget.SetCrossHair(isInCarnival);
            if (!isInCarnival)
            {
                StopShoot();
                // The flag is cleared before the delayed restart, so StartShoot takes the normal
                // bullet path and not the carnival path.
                _isInCarnival = isInCarnival;
                if (!_isOnMouseDown)
                {
                    return;
                }

                _reSetSpeedTween?.Kill();
                // Example: if the finger is still held when carnival ends, normal shooting resumes
                // after 0.2 seconds, but only if it is still held then. A newer switch replaces
                // any pending restart.
                _reSetSpeedTween = DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                    {
                        if (_isOnMouseDown)
                        {
                            StartShoot();
                        }
                    }).SetLink(gameObject);
            }
            else
            {
                _isInCarnival = isInCarnival;
            }
        }

        private System.Collections.IEnumerator Shoot()
        {
            // One wait object of 0.42 seconds is reused on every pass, so after the first
            // immediate bullet another is fired every 0.42 seconds until StopShoot removes the
            // coroutine.
            var waitTime = Coro.Wait(0.42f);
            while (true)
            {
                yield return waitTime;
                GenerateBullet();
            }
        }


        public void OnBeginDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            // Pressed state is recorded even while control is off, so CarnivalStateSwitch knows
            // whether a finger is down.
            _isOnMouseDown = true;
            if (!_isCanCtrl)
            {
                return;
            }

            ShowCrossHair();
            // The crosshair is placed and the muzzle aimed before firing, so the first bullet
            // heads for the current touch point.
            SetShootPointPos();
            StartShoot();
        }

        public void OnDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            if (!_isCanCtrl)
            {
                return;
            }

            SetShootPointPos();
        }


        public void OnEndDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            // Cleared before the control check, for the same reason as in OnBeginDrag.
            _isOnMouseDown = false;
            if (!_isCanCtrl)
            {
                return;
            }

            HideCrossHair();
            StopShoot();
        }

        //电视机样式开火
        public void OnTVStartShoot(Vector3 targetPos)
        {
            if (!_isCanCtrl)
            {
                return;
            }

            // A new TV shot cancels the pending stop from the previous one, so a burst lasts 0.4
            // seconds after the latest call.
            _tvShootTween?.Kill();
            ShowCrossHair();
            SetShootPointPos(targetPos);
            StartShoot();
            // This tween has no SetLink, unlike the other timers, so it is not tied to a
            // GameObject.
            _tvShootTween = DOTween.Sequence().AppendInterval(0.4f)
                .AppendCallback(() =>
                {
                    HideCrossHair();
                    StopShoot();
                });
        }


        private void ShowCrossHair()
        {
            ShootPointWidget.Show();
        }

        private void HideCrossHair()
        {
            ShootPointWidget.Hide();
        }

        public void StopGuid()
        {
            // Clears the pressed state as well, so a pending carnival restart in
            // CarnivalStateSwitch does not start shooting again.
            _isOnMouseDown = false;
            HideCrossHair();
            StopShoot();
        }

        public void ShowShieldBrokenEffect()
        {
            // Hiding before showing replays the burst from the start.
            App.Main.EffectManager.HideHolders(ShieldBrokenEffect.name, ShieldBrokenEffect);
            App.Main.EffectManager.ShowHolders(ShieldBrokenEffect.name, ShieldBrokenEffect);
        }

        public void HideShieldBrokenEffect()
        {
            App.Main.EffectManager.HideHolders(ShieldBrokenEffect.name, ShieldBrokenEffect);
        }

        public void ShowShieldLoopEffect()
        {
            App.Main.EffectManager.HideHolders(ShieldLoopEffect.name, ShieldLoopEffect);
            App.Main.EffectManager.ShowHolders(ShieldLoopEffect.name, ShieldLoopEffect);
            // After the effect is shown, PlayHolders is also called on it, which the other effects
            // here never do.
            App.Main.EffectManager.PlayHolders(ShieldLoopEffect.name, ShieldLoopEffect);
        }

        public void HideShieldLoopEffect()
        {
            App.Main.EffectManager.HideHolders(ShieldLoopEffect.name, ShieldLoopEffect);
        }

        public void ShowShieldTrailEffect()
        {
            // The trail replaces the loop and broken shield effects, so both are hidden first.
            HideShieldLoopEffect();
            HideShieldBrokenEffect();
            App.Main.EffectManager.HideHolders(ShieldTrailEffect.name, ShieldTrailEffect);
            App.Main.EffectManager.ShowHolders(ShieldTrailEffect.name, ShieldTrailEffect);
        }

        public void HideShieldTrailEffect()
        {
            App.Main.EffectManager.HideHolders(ShieldTrailEffect.name, ShieldTrailEffect);
        }

        private void SetShootPointPos(Vector3 targetPos)
        {
            // The target is clamped into the proxy's crosshair box. Its z is replaced by the
            // proxy's fixed depth.
            var limitX = _magicPotionProxy.CrossHairLimitX;
            var limitY = _magicPotionProxy.CrossHairLimitY;
            float needPosZ = _magicPotionProxy.CrossHairNeedAxisZ;
            var posX = Mathf.Clamp(targetPos.x, limitX.x, limitX.y);
            var posY = Mathf.Clamp(targetPos.y, limitY.x, limitY.y);
            Vector3 finalPos = Vector3.zero;
            finalPos.x = posX;
            finalPos.y = posY;
            finalPos.z = needPosZ;
            //设置GunPoint的位置
            ShootPointWidget.transform.position = finalPos;
            // finalPos is passed as a Vector2, so only x and y drive the muzzle angle.
            SetBatteryRot(finalPos, limitX, limitY);
        }

        private void SetShootPointPos()
        {
            var limitX = _magicPotionProxy.CrossHairLimitX;
            var limitY = _magicPotionProxy.CrossHairLimitY;
            // Uses the live pointer position rather than the drag event data, with the 50 pixel
            // upward offset added.
            float xPos = Input.mousePosition.x + _shootPointOffSet.x;
            float yPos = Input.mousePosition.y + _shootPointOffSet.y;
            float needPosZ = _magicPotionProxy.CrossHairNeedAxisZ;
            var tempPos = new Vector3(xPos, yPos, needPosZ);
            // The screen z given to ScreenToWorldPoint is a distance from the camera. The result
            // is then clamped, and its z is set to the same fixed value.
            Vector3 targetPos = _camera.ScreenToWorldPoint(tempPos);
            var posX = Mathf.Clamp(targetPos.x, limitX.x, limitX.y);
            var posY = Mathf.Clamp(targetPos.y, limitY.x, limitY.y);
            Vector3 finalPos = Vector3.zero;
            finalPos.x = posX;
            finalPos.y = posY;
            finalPos.z = needPosZ;
            //设置GunPoint的位置
            ShootPointWidget.transform.position = finalPos;
            SetBatteryRot(finalPos, limitX, limitY);
        }

        private void SetBatteryRot()
        {
            // Rest pose: pitch is -30 times _angleX and yaw is zero, the same pitch used
            // throughout the auto-sweep.
            Vector3 finalEulerAngles = Vector3.zero;
            finalEulerAngles.x = -30 * _angleX;
            // Stops any tween on the muzzle so a running sweep cannot overwrite the angle set on
            // the next line.
            _muzzleTf.DOKill();
            _muzzleTf.localEulerAngles = finalEulerAngles;
        }

        /// <summary>
        /// 通过瞄准点的位置设置炮台的角度
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="limitX"></param>
        /// <param name="limitY"></param>
        public void SetBatteryRot(Vector2 pos, Vector2 limitX, Vector2 limitY)
        {
            //通过瞄准点的位置算出炮台的角度
            float x = GetValue(pos.x, limitX.x, limitX.y, _rotLimitY.y, _rotLimitY.x);
            // Both axes are interpolated linearly. Moving the aim from limitX.x to limitX.y sweeps
            // yaw from _rotLimitY.y down to _rotLimitY.x. Moving it from limitY.x to limitY.y
            // sweeps the y value from -_rotLimitX.x to -_rotLimitX.y.
            float y = GetValue(pos.y, limitY.x, limitY.y, -_rotLimitX.x, -_rotLimitX.y);
            Vector3 finalEulerAngles = Vector3.zero;
            // The vertical value is scaled by _dragAngleX to become pitch, and the horizontal
            // value is used as yaw without scaling.
            finalEulerAngles.x = y * _dragAngleX;
            finalEulerAngles.y = x;
            // Setting the angles directly after DOKill makes aiming immediate and cancels any
            // auto-sweep.
            _muzzleTf.DOKill();
            _muzzleTf.localEulerAngles = finalEulerAngles;
        }
        
        //x2,x1,直线上的瞄准点
        //y2,y1,炮塔的角度范围
        private float GetValue(float curX, float xMin, float xMax, float yMax, float yMin)
        {
            // The line passes through (xMin, yMax) and (xMax, yMin). Example: xMin = -5, xMax = 5,
            // yMax = 30 and yMin = -30 give k = -6 and b = 0, so -5 maps to 30, 0 to 0 and 5 to
            // -30. If xMin equals xMax, the float division gives an infinite or NaN slope.
            float k = (yMax - yMin)/(xMin - xMax);
            float b = yMax - k * xMin;
            // Inputs are not clamped here. Callers clamp the aim point to the crosshair limits
            // first, which keeps the result inside the angle range.
            return k * curX + b;
        }
    }
}
