/*
 * Runs one pooled elf through its whole life: loading its four materials, scaling in on a
 * launcher, flying along an arc, and then either being caught or falling into the water.
 * LoadMatAndInitElf loads the materials, and InitElf then scales the elf in and only afterwards
 * sets isReadyMove. SetMove starts the flight, and Update, driven by a registered per-frame
 * handler, moves the elf each frame. If the elf starts losing height, FallDown reports a miss, a
 * sink phase follows, and the elf is recycled after a splash. If it enters a trigger tagged
 * "Respawn", it reports a hit and sends a notification instead. The public flags isReadyMove and
 * isShootMove are what Interaction_0x5929_Widget reads to decide whether a press may fire this
 * elf.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    public class ElfItem_Widget : ItemInPoolBaseWidget
    {
        private Collider _collider;
        public bool isReadyMove;
        public bool isShootMove;
        private Vector3 _moveToward;
        private float _time;
        /// <summary>
        /// Horizontal speed in units per second, applied along _moveToward.
        /// </summary>
        private float _movePutSpeed = 11f;
        /// <summary>
        /// Launch vertical speed; with _g = 40 it falls to zero at 14 / 40 = 0.35 s after launch,
        /// which is roughly when FallDown fires.
        /// </summary>
        private float _verticleSpeed = 14f;
        /// <summary>
        /// Vertical deceleration during flight; FallDown also reuses it for the sink speed.
        /// </summary>
        private float _g = 40f;
        private GameObject _fallDownWaterEF;
        private Vector3 _lastPos;
        /// <summary>
        /// Set by FallDown. The sink phase in Update runs only while both this and _isWaitDown are
        /// true.
        /// </summary>
        private bool _isDown;
        /// <summary>
        /// Set 0.5 s after FallDown, so the elf hangs in place for that half second before sinking.
        /// </summary>
        private bool _isWaitDown;
        private ITimeHandler _updateHandler;
        private Material[] _mats;
        private Action _fallDownAction;
        private Action _getAction;
        public Transform HeadPsTF { get; private set; }
        public Renderer ElfRender { get; private set; }
        public GameObject LineTip { get; private set; }
        public Animator Elf_Animator { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            _collider = transform.GetComponent<Collider>();
            // The splash effect is expected at child index 2; with two or fewer children
            // _fallDownWaterEF stays null.
            if (transform.childCount > 2)
            {
                _fallDownWaterEF = transform.GetChild(2).gameObject;
            }

            // LineTip must already have been assigned by InitFinder before this runs.
            LineTip.SetActive(true);
            // Registers Update as a per-frame callback; OnDispose cancels it through the stored
            // handler.
            _updateHandler = ChineseCharacterUtility.AddUpdate(RefSObject, this.Update);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            ChineseCharacterUtility.CancelUpdate(_updateHandler);
            
            // Unity's overloaded equality also treats a destroyed GameObject as null, so unhooking
            // the trigger is skipped when the object is gone.
            if(null == gameObject)
                return;
            
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Grows the elf to scale 2 and switches to Speak only when the tween completes; SetLink
        /// kills the tween if the GameObject is destroyed.
        /// </summary>
        public void SpeakElfInit(float scaleTime = 0.2f)
        {
            transform.DOScale(2, scaleTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                SetAnim("Speak");
            }).SetLink(gameObject);
        }

        public void SpeakElfHide(float scaleTime = 0.2f)
        {
            //播放动画
            SetAnim("Idle");
            transform.DOScale(0, scaleTime).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void StopSpeakEvent()
        {
            SetAnim("Idle");
        }

        /// <summary>
        /// Loads the four materials in parallel, then initialises the elf. Their order matters,
        /// because ChangeColorType casts a FlyColorType to an index into this array, and index 0 is
        /// the default look restored on recycle.
        /// </summary>
        public async void LoadMatAndInitElf(Transform originTF, bool isGuide,Action fallDownAction,Action getAction, TweenCallback callback = null)
        {
            
            _mats = new Material[4];
            string[] addrs = new[]
            {
                "z_0x5929.seg/material/tian.mat",
                "z_0x5929.seg/material/tian 1.mat",
                "z_0x5929.seg/material/tian 2.mat",
                "z_0x5929.seg/material/tian 3.mat",
            };
            
            var tasks = new UniTask<IRes<Material>>[4];
            for (int i = 0; i < addrs.Length; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Material>(addrs[i], Token).AsUniTask();
            }

            // SuppressCancellationThrow turns cancellation of Token into a flag instead of an
            // exception. On cancellation, or if the widget was disposed during the await, the elf
            // is left uninitialised.
            var (isCancel, results) = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if(isCancel || IsDisposed)
                return;
            for (int i = 0; i < tasks.Length; i++)
            {
                _mats[i] = results[i].Result;
            }
            InitElf(originTF, isGuide, fallDownAction, getAction, callback);
        }


        /// <summary>
        /// Resets the elf to the local origin of originTF with the default material and the Idle
        /// animation. isReadyMove becomes true, and callback runs, only after the 0.2 s scale-in,
        /// so the owner cannot fire it earlier.
        /// </summary>
        void InitElf(Transform originTF,bool isGuide,Action fallDownAction,Action getAction, TweenCallback callback)
        {
            transform.SetParent(originTF);
            gameObject.SetActive(true);
            LineTip.SetActive(true);
            ElfRender.material = _mats[0];
            transform.GetChild(0).gameObject.SetActive(true);
            isReadyMove = false;
            _collider.enabled = true;
            SetAnim("Idle");
            transform.localPosition = Vector3.zero;
            if (isGuide)
            {
                transform.localEulerAngles = new Vector3(0,0, 0);
                ShowMethod(() =>
                {
                    isReadyMove = true;
                    callback?.Invoke();
                });
            }
            else
            {
                transform.localEulerAngles = new Vector3(0,0, 0);
                ShowMethod(() =>
                {
                    isReadyMove = true;
                    callback?.Invoke();
                });
            }
            _fallDownAction =fallDownAction;
            _getAction = getAction;
        }
        
        void ShowMethod(TweenCallback callback = null)
        {
            // Kills any running scale tween first so the new one always starts from scale zero.
            transform.DOKill();

            transform.localScale = Vector3.zero;

            transform.DOScale(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                callback?.Invoke();
            }).SetLink(gameObject);
        }

        public void HideEvent()
        {
            transform.DOKill();
            transform.localScale = Vector3.zero;
            transform.localPosition = new Vector3(0, 0, 0);
            isReadyMove = false;
            isShootMove = false;
            // Recycles and deactivates only an active elf, so calling this on an already hidden
            // elf just resets its fields.
            if (gameObject.activeSelf)
            {
                Recycle();
                ElfRender.material = _mats[0];
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Arms a flight: reparents the elf, hides the arrow, clears both fall flags and resets the
        /// flight clock.
        /// </summary>
        public void SetMove(Transform parent)
        {
            transform.SetParent(parent);
            LineTip.SetActive(false);

            _isDown = false;
            _isWaitDown = false;
            isShootMove = true;


            // Direction is the world position flattened to y = 0, then normalized, with x negated.
            // Because Update moves along the negative of this vector, an elf at (3, y, 4) gets
            // (-0.6, 0, 0.8) here and drifts at (6.6, 0, -8.8) per second. At world x = z = 0 the
            // vector is zero and there is no horizontal drift.
            _moveToward = new Vector3(transform.position.x, 0, transform.position.z).normalized;
            _moveToward.x *= -1;
            // Seeds the height comparison so the first frame compares against the launch point.
            _lastPos = transform.position;
            _time = 0;
        }

        public void Update(float t)
        {
            if (isShootMove)
            {
                _time += Time.deltaTime;

                // Current vertical speed, which decreases linearly with time: 10 at 0.1 s, 0 at
                // 0.35 s, and negative after that.
                var verticleDis = _verticleSpeed - _g * _time;

                transform.position += -_movePutSpeed * Time.deltaTime * _moveToward;
                transform.Translate(transform.up * verticleDis * Time.deltaTime);
                // The first frame whose height is below the previous frame's counts as the apex
                // being passed. The flags make FallDown fire once per flight.
                if (transform.position.y < _lastPos.y && !_isDown && !_isWaitDown)
                {
                    FallDown();
                }
                _lastPos = transform.position;
            }

            if (_isDown && _isWaitDown)
            {
                // Sink speed is 0.8 × _g × _time. _time stops advancing once isShootMove is
                // cleared, so the speed stays constant: about 0.8 × 40 × 0.35 ≈ 11.2 units per
                // second after a typical apex.
                transform.Translate(-1 * transform.up * 0.8f * _g * _time * Time.deltaTime);
                if (transform.position.y <= -0.4f)
                {
                    // Clearing _isDown ends the sink branch so the splash is played only once.
                    _isDown = false;
                    ShowFallDownWaterEF();
                    transform.DOKill();
                    transform.localPosition = new Vector3(transform.localPosition.x, -0.32f, transform.localPosition.z);
                    isReadyMove = false;
                    isShootMove = false;
                    transform.GetChild(0).gameObject.SetActive(false);
                    // After 3 s the elf is reset to the origin, the splash is hidden, and an elf
                    // that is still active is recycled with its material and child 0 restored.
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        transform.localPosition = new Vector3(0, 0, 0);
                        transform.localScale = Vector3.zero;
                        App.Main.EffectManager.HideHolders("通用水花效果", _fallDownWaterEF);
                        if (gameObject.activeSelf)
                        {
                            Recycle();
                            ElfRender.material = _mats[0];
                            transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.SetActive(false);
                        }
                    }, 3);
                }
            }
        }

        /// <summary>
        /// Reports a miss through the stored action, which InitElf must have set. It also disables
        /// the collider so a late trigger cannot also count as a hit.
        /// </summary>
        public void FallDown()
        {
            _fallDownAction.Invoke();

            isShootMove = false;
            transform.GetComponent<Collider>().enabled = false;
            SetAnim("Scare");
            Audio.Sound.Play("z_0x5929.seg/audio/sound/sfxcgxztian09304.ogg");
            transform.eulerAngles = Vector3.zero;
            _isDown = true;

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _isWaitDown = true;
            }, 0.5f);
        }

        /// <summary>
        /// Only a collider tagged "Respawn" counts. Disabling our collider prevents repeated hits,
        /// and clearing isShootMove stops the arc before FallDown can trigger.
        /// </summary>
        public void OnTriggerEnter(object obj)
        {
            var col = (Collider)obj;
            if (col.transform.tag == "Respawn")
            {
                transform.GetComponent<Collider>().enabled = false;
                isShootMove = false;
                _getAction?.Invoke();
                AppCore.Facade.SendNotification("interaction_0x5929cmds_elf_trigger_bamboo",this, col.transform);
            }
        }
        
        /// <summary>
        /// The enum value is used directly as an index, so it must be 0–3 and the materials must
        /// already be loaded.
        /// </summary>
        public void ChangeColorType(FlyColorType colorType)
        {
            ElfRender.material = _mats[(int)colorType];
        }

        public void ShowFallDownWaterEF()
        {
            App.Main.EffectManager.ShowHolders("通用水花效果", _fallDownWaterEF);
            App.Main.EffectManager.PlayHolders("通用水花效果", _fallDownWaterEF);
        }
        
        #region 动画设置

        /// <summary>
        /// Clears the five known animator bools, then sets the requested one, so that only one of
        /// them is true at a time.
        /// </summary>
        public void SetAnim(string actName)
        {
            ResetAllAnim();
            Elf_Animator.SetBool(actName, true);
        }

        public void ResetAllAnim()
        {
            Elf_Animator.SetBool("Idle", false);
            Elf_Animator.SetBool("Speak", false);
            Elf_Animator.SetBool("Walk", false);
            Elf_Animator.SetBool("Happy", false);
            Elf_Animator.SetBool("Scare", false);
        }

        #endregion
        protected ElfItem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Resolves the animator, head transform, renderer and arrow by path under this
            // transform.
            Elf_Animator = BaseView.FindObject("汉字新字教学@大精灵_NOani_0", transform).GetComponent<Animator>();
            HeadPsTF = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/dajl_01/dajl_02/dajl_03/dajl_21/dajl_22", transform).transform;
            ElfRender = BaseView.FindObject("汉字新字教学@大精灵_NOani_0/新汉字-新字教学-角色-大精灵", transform).GetComponent<Renderer>();
            LineTip = BaseView.FindObject("箭头", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
