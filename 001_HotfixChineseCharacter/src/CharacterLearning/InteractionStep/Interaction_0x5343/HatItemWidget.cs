/*
 * Drives one hat from spawn to the end of its flight. It scales in first. Once SetStartMove takes
 * a direction and picks a strength band from the swipe height, Update moves the hat each frame at
 * a constant forward speed plus a vertical speed that falls linearly with time, so it flies like a
 * projectile. A trigger on a collider tagged Respawn (only specificAim, when that is set) hides
 * the hat and sends HAT_ITEM_TRIGGER_ENTER with the hat and the hit transform. Reaching the
 * ground, passing the far limit or touching HouseCube plays the disappear effect and destroys the
 * object two seconds later.
 */
using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    /// <summary> HatItemWidget </summary>
    public class HatItemWidget : BaseWidgetWithSObject
    {
        private GameObject _moveLightEF;
        private GameObject _diappearEf;
        public Qian_HatsType hatsType;
        /// <summary>
        /// Default flight values, kept only when _isTest is true, because every swipe band in
        /// SetStartMove replaces all three.
        /// </summary>
        private float _movePutSpeed = 15;
        private float _verticleSpeed = 4f;
        private float _g = 15f;
        private bool _isCanMove = false;
        public bool isThrowOut = false;
        private Vector3 _moveToward;
        /// <summary>
        /// Seconds since the throw, summed only while isThrowOut is true; it drives the fall of the
        /// vertical speed.
        /// </summary>
        private float _time;
        private bool _isTest = false;
        /// <summary>
        /// Copied from the far-limit transform at throw time; only its z is read, as the forward
        /// cut-off.
        /// </summary>
        private Vector3 _farLimit;
        /// <summary>
        /// When set, only a trigger from exactly this transform counts as a wearer; ShowSpawn
        /// clears it.
        /// </summary>
        public Transform specificAim = null;
        public const string AB = null;

        protected HatItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Assumes child 0 holds the mesh with the trail effect one level below it, and child 1
            // holds the disappear effect.
            _moveLightEF = transform.GetChild(0).GetChild(0).gameObject;
            _diappearEf = transform.GetChild(1).gameObject;
            // These handlers are removed again in OnDispose, so the two methods must keep their
            // signatures for both calls.
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unity's overloaded null check also matches a destroyed object, so unregistering is
            // skipped after Object.Destroy has run.
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleUpdateEvent(Update);
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void InitHat(Qian_HatsType type)
        {
            hatsType = type;
        }

        private void HideAllEF()
        {
            App.Main.EffectManager.HideHolders("帽子光效", _moveLightEF);
            App.Main.EffectManager.HideHolders("通用变身效果", _diappearEf);
        }

        public void ShowSpawn(System.Action callback)
        {
            HideAllEF();
            // Starts at zero scale on the parent's origin and grows to full size over 0.15 s. The
            // callback runs only when the tween completes, and SetLink kills the tween along with
            // the object.
            transform.localScale = Vector3.zero;
            transform.localPosition = Vector3.zero;
            transform.DOScale(1f, 0.15f).SetLink(gameObject).OnComplete(() => {
                _isCanMove = true;
                specificAim = null;
                callback?.Invoke();
            });
        }

        public void SetStartMove(Vector3 vector3,float deltatY,Transform moveFarLimitTF,bool isGuide)
        {
            Audio.Sound.Play("z_0x5343.seg/audio/sound/sfxcgxzqian03401.ogg");
            isThrowOut = true;
            _moveToward = vector3;
            App.Main.EffectManager.ShowHolders("帽子光效", _moveLightEF);
            App.Main.EffectManager.PlayHolders("帽子光效", _moveLightEF);
            // Gives the trail particles the hat's own mesh, so the light effect takes the hat's
            // shape.
            _moveLightEF.transform.GetChild(0).Find("effect/Eff_maozi").GetComponent<ParticleSystemRenderer>().mesh = transform.GetChild(0).GetComponent<MeshFilter>().mesh;
            // Stops a spawn tween that may still be running, then shrinks the hat to 0.7 over the
            // flight.
            transform.DOKill();
            transform.DOScale(0.7f, 1.5f).SetEase(Ease.Linear).SetLink(gameObject);
            _farLimit = moveFarLimitTF.position;
            if (_isTest)
            {
                return;
            }
            //根据力道给重力赋值
            if (deltatY / Screen.height <= 0.2f)
            {
                _g = 10;
                _movePutSpeed = 7;
                _verticleSpeed = 2f;
            }
            else if (deltatY / Screen.height > 0.2f && deltatY / Screen.height <= 0.55f)
            {
                _g = 15;
                _movePutSpeed = 15;
                _verticleSpeed = 4.5f;
            }
            else if (deltatY / Screen.height > 0.55f)
            {
                _g = 20;
                _movePutSpeed = 22;
                _verticleSpeed = 7.2f;
            }
            //引导抛投不需要计算自由落体
            if (isGuide)
            {
                _g = 15;
                _movePutSpeed = 15;
                _verticleSpeed = 4.5f;
            }
        }

        public void Update()
        {
            if (isThrowOut)
            {
                _time += Time.deltaTime;

                // Vertical speed is the start value minus g times the elapsed time. In the middle
                // band it reaches zero at 4.5 / 15 = 0.3 s and turns downward after that.
                float verSpeed = _verticleSpeed - _g * _time;
                //先移动到目标位置的方向
                transform.Translate(_moveToward * _movePutSpeed * Time.deltaTime, Space.World);
                // Moves along the hat's current up axis, not along world up.
                transform.Translate(transform.up * verSpeed * Time.deltaTime, Space.World);
                //投掷出去离开家门一段距离后销毁
                if (transform.position.y <= 0.2f || transform.position.z > _farLimit.z)
                {
                    DestroyTrowOutHat();
                }
            }
        }

        private void DestroyTrowOutHat()
        {
            isThrowOut = false;
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
            App.Main.EffectManager.HideHolders("帽子光效", _moveLightEF);
            App.Main.EffectManager.ShowHolders("通用变身效果", _diappearEf);
            // The mesh is hidden 0.1 s later so the disappear effect shows first; destroying the
            // object after 2 s gives the effect time to play.
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                transform.GetChild(0).gameObject.SetActive(false);
            }, 0.1f);
            Object.Destroy(gameObject,2);
        }

        public void OnTriggerEnter(object obj)
        {
            // The event hands over the collider as an object; the cast throws if it is anything
            // else.
            Collider co = (Collider)obj;
           
            if (co.transform.tag.Equals("Respawn"))
            {
                if (specificAim != null)
                {
                    if (co.transform == specificAim)
                    {
                        WearHatMethod(co);
                    }
                }
                else
                {
                    WearHatMethod(co);
                }
            }
            // Checked apart from the tag test, so touching HouseCube ends the flight even when the
            // hat was just worn.
            if (co.transform.name.Equals("HouseCube"))
            {
                DestroyTrowOutHat();
            }
        }

        private void WearHatMethod(Collider other)
        {
            isThrowOut = false;
            // Turns off the collider so no further triggers arrive, then hides the mesh and the
            // trail. The listener of the notification decides what the target does with the hat.
            transform.GetComponent<Collider>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders("帽子光效", _moveLightEF);
            AppCore.Facade.SendNotification(Interaction_0x5343Cmds.HAT_ITEM_TRIGGER_ENTER, this,other.transform);
        }
    }
}
