/*
 * Controls the park fishing rod prop. It turns the rod toward a tapped point and plays the throw,
 * then flies the line end along a path while a Verlet rope stretches out. After a fixed wait it
 * tests for a catch and passes the result to the fishing widget. SetCatchObj and SetNothingCatch
 * pull the line end back to the rod tip while the rope shrinks. ResetRope and UpdateRope share
 * timing and gravity fields, so every tween that drives UpdateRope is set up by a ResetRope call
 * first. InitFishRod must run before any throw, because it supplies the fishing widget and the
 * ripple effect.
 */
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Babybus.Evo.Rope;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkFishRodWidget : HlParkToolBaseWidget
    {
        /// <summary>
        /// Receives catch results; assigned by InitFishRod and null until then.
        /// </summary>
        private HlParkNormalFishingWidget _fishingWidget;

        Animator _animator;
        Transform _rodPos;
        VerletRopeMeshDrawer _verletRopeMeshDrawer;
        Transform _lineStartTf;
        Transform _lineEndTf;
        GameObject _hook;
        SphereCollider _hookCollider;
        GameObject _corrugationEffect;
        /// <summary>
        /// Rod rotation captured once the idle pose has settled; SetThrowing measures each turn
        /// toward a target from this rotation.
        /// </summary>
        Quaternion _startRotation;
        /// <summary>
        /// Handles of pending delayed callbacks, kept so that a new request or disposal can cancel
        /// them.
        /// </summary>
        ITimeHandler _fishIdleCor;
        ITimeHandler _clickFishRodCor;
        bool _isThrow;
        /// <summary>
        /// Total duration and elapsed time of the current rope tween, both set by ResetRope; their
        /// ratio drives the rope length and the gravity blend in UpdateRope.
        /// </summary>
        float _moveDuration;
        float _curTime;
        /// <summary>
        /// Becomes true once the tween passes its midpoint, which is when the end gravity is
        /// captured and blending starts.
        /// </summary>
        bool _isChangeGravity;
        Vector3 _startGravity = new Vector3(0, 9.8f, 0);
        Vector3 _endGravity;
        /// <summary>
        /// Lifetime owner passed to every ChineseCharacterUtility.Invoke in this class; it is
        /// disposed in OnDispose.
        /// </summary>
        public ISObject RefSObject { get; private set; }
        protected HlParkFishRodWidget(Transform transform) : base(transform) { }
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // These paths must match the rod prefab's hierarchy; _rodPos is the rod tip, and the
            // line end is reparented to it.
            _animator = BaseView.FindObject("汉字@普通鱼竿_NOani_0", transform).GetComponent<Animator>();
            _rodPos = BaseView.FindObject("汉字@普通鱼竿_NOani_0/Yugan_1/Yugan_2/Yugan_3/Yugan_4/Yugan_5/Yugan_6/Yugan_7/Yugan_8/Yugan_9/Pos", transform).transform;
            _verletRopeMeshDrawer = BaseView.FindObject("VerletRope", _rodPos).GetComponent<VerletRopeMeshDrawer>();
            _lineStartTf = BaseView.FindObject("LineStart", _rodPos).transform;
            _lineEndTf = BaseView.FindObject("汉字@普通鱼竿_NOani_0/LineEnd", transform).transform;
            _hook = BaseView.FindObject("浮标", _lineEndTf);
            _hookCollider = _hook.GetComponent<SphereCollider>();
        }
        protected override void OnDispose()
        {
            // Pending callbacks are cancelled before base disposal so that none of them runs
            // against disposed objects.
            if (_fishIdleCor != null)
                ChineseCharacterUtility.CancelInvoke(_fishIdleCor);
            if (_clickFishRodCor != null)
                ChineseCharacterUtility.CancelInvoke(_clickFishRodCor);
            base.OnDispose();
            ((IDisposable)RefSObject)?.Dispose();
        }
        public void InitFishRod(HlParkNormalFishingWidget fishingWidget, GameObject cEffect)
        {
            _fishingWidget = fishingWidget;
            // The hook collider is switched off here; the catch test below uses OverlapSphere
            // instead.
            _hookCollider.enabled = false;
            // The line end starts attached to the rod tip at the line start, so the rope spans
            // nothing until a throw.
            _lineEndTf.SetParent(_rodPos);
            _lineEndTf.position = _lineStartTf.position;
            _corrugationEffect = cEffect;
        }
        bool _isReadyFishing;
        public bool IsReadyFishing => _isReadyFishing;
        public void SetAutoFishing()
        {
            // Calls made while already ready are ignored; a call made before the 0.3 s callback
            // fires cancels the pending callback and restarts it.
            if (_isReadyFishing) return;

            Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06007.ogg", false);
            SetTriggerAnim("FishIdle");
            if (_fishIdleCor != null)
                ChineseCharacterUtility.CancelInvoke(_fishIdleCor);
            _fishIdleCor = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // The rotation is captured after 0.3 s so that it reflects the settled idle pose.
                _startRotation = transform.rotation;
                _isReadyFishing = true;
            }, 0.3f);
        }
        public async void SetThrowing(Vector3 target)
        {
            // An unready rod is readied first, and the method waits the same 0.3 s that
            // SetAutoFishing uses; the IsDisposed check ends the method if the widget was disposed
            // during the wait.
            if (!_isReadyFishing)
            {
                SetAutoFishing();
                await UniTask.DelaySeconds(0.3f).SuppressCancellationThrow();//等待钓鱼竿到位播放动画,不让钓鱼竿重复播放尝试让钓鱼竿正确朝向目标
                if (IsDisposed) return;
            }
            Vector3 dir = target - transform.position;
            //播放鱼竿指向目标响应帧动画
            float moveDura = Vector3.Angle(transform.forward, dir) * 0.005f;
            Quaternion lookRot = Quaternion.LookRotation(dir);
            // A turn of 55 degrees or more from the captured idle rotation is replaced by a fixed
            // local yaw of -55 degrees instead of facing the target.
            if (Quaternion.Angle(_startRotation, lookRot) >= 55f)
                transform.DOLocalRotate(new Vector3(0, -55f, 0), moveDura).SetLink(gameObject);
            else
                transform.DORotateQuaternion(lookRot, moveDura).SetLink(gameObject);

            await UniTask.DelaySeconds(moveDura * 0.8f).SuppressCancellationThrow();//鱼竿移动动画还有一定的帧数，不等鱼竿人到位即可投掷鱼线（鱼竿与鱼线分离不需要跟踪到位）
            if (IsDisposed) return;

            // ThrowRod starts the flight 0.5 s later and the flight lasts 0.5 s, so the float
            // lands about when the 1 s wait below ends.
            ThrowRod(target);//展示抛杆动画

            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();//显示投入的鱼钩持续1秒
            if (IsDisposed) return;

            //判断是否有获取到物体
            string catchObj = CheckIsGetFish();
            //显示播放绳索钓到和未钓到
            _fishingWidget.CheckGetObj(catchObj, _hook.transform);
        }
        /// <summary>
        /// When isResetBuoy is true, the line end eases back to the rod tip over about 0.35 s
        /// instead of snapping there.
        /// </summary>
        void ThrowRod(Vector3 targetPos, bool isResetBuoy = false)
        {
            Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06008.ogg", false);

            SetTriggerAnim("Throwing");
            if (isResetBuoy)
            {
                // An empty 0.1 s tween used as a timer; its setter reparents the line end on each
                // update.
                DOTween.To(() => 0f, (x => {
                    _lineEndTf.SetParent(_rodPos);
                }), 1f, 0.1f).SetLink(gameObject);
                _lineEndTf.DOLocalMove(Vector3.zero, 0.25f).SetDelay(0.1f).SetLink(_lineEndTf.gameObject);
            }
            else
            {
                _lineEndTf.SetParent(_rodPos);
                _lineEndTf.position = _lineStartTf.position;
            }


            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // The duration matches the 0.5 s path tween below, so the rope's progress reaches
                // 1 as the float lands.
                ResetRope(0.5f);
                //填入路径点
                Vector3[] wps = new Vector3[3];
                wps[0] = _lineStartTf.position;
                wps[2] = targetPos;
                // The middle waypoint is the midpoint between the line start and the target.
                wps[1] = wps[0] + (wps[2] - wps[0]) * 0.5f;
                // Earlier tweens on the line end are killed so that a pending return move cannot
                // fight the path.
                _lineEndTf.DOKill();
                _lineEndTf.DOPath(wps, 0.5f, PathType.CatmullRom).SetLink(_lineEndTf.gameObject).OnComplete(() => {
                    // On landing the line end is reparented to the rod root, so it stays at the
                    // target while the rod tip keeps animating.
                    _lineEndTf.SetParent(transform);
                }).OnUpdate(UpdateRope).OnStart(() => {
                    _verletRopeMeshDrawer.gameObject.SetActive(true);
                });
                // An empty 0.4 s tween used as a timer. The ripple moves to the target's x and z,
                // keeping its own height, and is hidden and shown to restart it 0.1 s before the
                // float lands.
                DOTween.To(() => 0, (x => { }), 1, 0.4f).OnComplete(() => {
                    _corrugationEffect.transform.position = new Vector3(wps[2].x, _corrugationEffect.transform.position.y, wps[2].z);
                    EffectManager.HideHolders(_corrugationEffect.name, _corrugationEffect);
                    EffectManager.ShowHolders(_corrugationEffect.name, _corrugationEffect);
                    Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06009.ogg", false);

                }).SetLink(gameObject);

            }, 0.5f);
        }
        /// <summary>
        /// Resets the timing for a new rope tween; isThrow selects the growing phase (upward start
        /// gravity) or the shrinking phase (downward start gravity).
        /// </summary>
        void ResetRope(float moveDuration = 0.5f, bool isThrow = true)
        {
            _isThrow = isThrow;
            _curTime = 0;
            _isChangeGravity = false;
            _moveDuration = moveDuration;
            if (isThrow)
                _startGravity = new Vector3(0, 9.8f, 0);
            else
                _startGravity = new Vector3(0, -9.8f, 0);
        }
        public void UpdateRope()
        {
            //填入路径点
            _curTime += Time.deltaTime;
            // Clamped so that progress never exceeds 1 if the tween overruns.
            if (_curTime >= _moveDuration)
                _curTime = _moveDuration;
            float process = _curTime / _moveDuration;
            //引力方向调整
            //下落阶段要回到竖直方向，上升阶段是下落阶段方向反向   
            if (!_isChangeGravity && process >= 0.5f)
            {
                // At the midpoint the end gravity becomes the reverse of the rope's current world
                // force; for example, a force of (0,-9.8,0) at that moment gives (0,9.8,0).
                _endGravity = -_verletRopeMeshDrawer.rope.worldForces;
                _isChangeGravity = true;
            }
            // The blend factor runs from 0 to 1 over the second half; at the switch the force
            // jumps to _startGravity.
            if (_isChangeGravity)
                _verletRopeMeshDrawer.rope.worldForces = Vector3.Lerp(_startGravity, _endGravity, (process - 0.5f) * 2);

            if (_isThrow)
            {
                // For a 0.5 s throw the first half ends at _curTime 0.25, so the length reaches
                // about 0.031. In the second half 3*_curTime is at least 0.75, so the length
                // starts near 0.81 and holds at 1 once _curTime reaches one third.
                if (process < 0.5f)
                    _verletRopeMeshDrawer.length = Mathf.Lerp(0, 0.25f, 0.5f * _curTime);
                else
                    _verletRopeMeshDrawer.length = Mathf.Lerp(0.25f, 1, 3 * _curTime);
            }
            else
            {
                // On retrieval the length shrinks linearly from 1 to 0 as progress goes from 0 to
                // 1.
                _verletRopeMeshDrawer.length = Mathf.Lerp(1, 0, process);
            }
        }


        public void SetCatchObj()
        {
            SetTriggerAnim("Catching");
            // After 1 s the line end rises 0.3 above its height at the rod's x and z, over 0.5 s.
            // At 1.2 s DOKill cuts that move short, the line end eases to the rod tip over 0.2 s,
            // and the rope is hidden when it arrives.
            _lineEndTf.DOMove(new Vector3(_lineStartTf.position.x, _lineEndTf.position.y + 0.3f, _lineStartTf.position.z), 0.5f)
                .SetDelay(1f).SetLink(_lineEndTf.gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ResetRope(0.2f, false);
                _lineEndTf.SetParent(_rodPos);
                _lineEndTf.DOKill();
                _lineEndTf.DOLocalRotate(Vector3.zero, 0.2f).SetLink(_lineEndTf.gameObject);
                _lineEndTf.DOLocalMove(Vector3.zero, 0.2f).SetLink(_lineEndTf.gameObject).OnUpdate(UpdateRope).OnComplete(() =>
                {
                    _verletRopeMeshDrawer.gameObject.SetActive(false);
                });
            }, 1.2f);
        }
        public void SetNothingCatch()
        {
            Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06013.ogg", false);

            SetTriggerAnim("NothingCatching");
            // The same pattern on a shorter clock: the 0.2 rise starts at 0.2 s, and the return at
            // 0.5 s begins just as that move ends.
            _lineEndTf.DOMove(new Vector3(_lineStartTf.position.x, _lineEndTf.position.y + 0.2f, _lineStartTf.position.z), 0.3f)
                .SetEase(Ease.Linear).SetDelay(0.2f).SetLink(_lineEndTf.gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ResetRope(0.2f, false);
                _lineEndTf.SetParent(_rodPos);
                _lineEndTf.DOKill();
                _lineEndTf.DOLocalRotate(Vector3.zero, 0.2f).SetLink(_lineEndTf.gameObject);
                _lineEndTf.DOLocalMove(Vector3.zero, 0.2f).SetLink(_lineEndTf.gameObject).OnUpdate(UpdateRope).OnComplete(() =>
                {
                    _verletRopeMeshDrawer.gameObject.SetActive(false);
                });
            }, 0.5f);
        }
        public void SetNoSpriteIdle()
        {
            HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            // The method returns early unless IsFirstClickFishShadow is true; only then is the rod
            // taken out of the ready state, so the next throw runs the idle setup again.
            if (!homelandProxy.IsFirstClickFishShadow())
            {
                return;
            }

            _isReadyFishing = false;
            Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06010.ogg", false);

            SetTriggerAnim("NoSpriteIdle");
            transform.DOLocalRotate(Vector3.zero, 0.5f).SetLink(this.gameObject);
            if (_fishIdleCor != null)
                ChineseCharacterUtility.CancelInvoke(_fishIdleCor);
            if (_clickFishRodCor != null)
                ChineseCharacterUtility.CancelInvoke(_clickFishRodCor);
            _clickFishRodCor = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
            }, 1.5f);
        }
        string CheckIsGetFish()
        {
            // The test sphere has radius 0.5 and is centred 0.2 below the float. The first
            // collider in the result array whose name contains the marker decides, and its name is
            // returned; otherwise the fixed fallback string is returned.
            Collider[] cols = Physics.OverlapSphere(_hook.transform.position - Vector3.up * 0.2f, 0.5f);
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].transform.name.Contains("鱼影"))
                {
                    return cols[i].transform.name;
                }
            }
            return "空";
        }
        /// <summary>
        /// All five state bools are cleared before the requested one is set, so at most one of them
        /// is true.
        /// </summary>
        public void SetTriggerAnim(string name)
        {
            _animator.SetBool("Throwing", false);
            _animator.SetBool("NoSpriteIdle", false);
            _animator.SetBool("FishIdle", false);
            _animator.SetBool("Catching", false);
            _animator.SetBool("NothingCatching", false);
            _animator.SetBool(name, true);
        }
    }
}
