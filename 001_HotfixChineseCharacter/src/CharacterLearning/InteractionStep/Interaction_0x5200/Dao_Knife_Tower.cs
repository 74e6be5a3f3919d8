/*
 * Turns a tower into its broken version once it has been held long enough. Holding the pointer on
 * it, outside UI, for 0.3s breaks it in the Shootting coroutine. Separately, an Update loop breaks
 * it after isClick has been set on enough frames for their time to add up to 0.3s. Breaking shows
 * TowerConk at unit scale, hides the tower, disables its collider and unregisters Update.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_Tower : BaseWidgetWithSObject
    {
        private Collider _collider;
        private CoroutineID _shootCor;
        private bool _isShoot;
        public bool isClick;

        public void Start()
        {
            gameObject.HandleUpdateEvent(Update);
            _collider = transform.GetComponent<Collider>();
            Camera cam = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).mainCameraWidget
                .Self_Camera;
            this.AddWidget<DragEvent3DWidget>(transform).SetDrag(cam, OnDown).SetUpdatePositionState(false);
        }

        private void OnDown(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {
            // Each press starts a new coroutine and overwrites _shootCor. Releasing before 0.3s
            // leaves the tower intact.
            _shootCor = ChineseCharacterUtility.StartCor(RefSObject, Shootting());
        }

        public void Shoot()
        {
            // _isShoot makes Shoot start the coroutine at most once per instance.
            if (_isShoot) return;
            _isShoot = true;
            _shootCor = ChineseCharacterUtility.StartCor(RefSObject, Shootting());
        }

        public System.Collections.IEnumerator Shootting()
        {
            var time = 0f;
            var bo = true;
            // Runs while the mouse is held or the first touch is moving. Time spent outside UI
            // adds up until 0.3s is reached.
            while ((Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)) && bo)
            {
                if (!ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    time += Time.deltaTime;
                    if (time >= 0.3f)
                    {
                        bo = false;
                    }
                }

                yield return Coro.Wait(Time.deltaTime);
            }

            if (time >= 0.3f)
            {
                TowerConk.SetActive(true);
                TowerConk.transform.localScale = Vector3.one;
                gameObject.SetActive(false);
                Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06204.ogg", false);
                _collider.enabled = false;
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        private float _time;
        private float _noClickTime;

        public void Update()
        {
            _noClickTime += Time.deltaTime;
            // isClick is cleared each frame, so outside code must set it on every frame it wants
            // counted. _isBroke limits this break to once.
            if (isClick && _isBroke)
            {
                _noClickTime = 0f;
                _time += Time.deltaTime;
                if (_time >= 0.3f)
                {
                    _isBroke = false;
                    TowerConk.SetActive(true);
                    TowerConk.transform.localScale = Vector3.one;
                    gameObject.SetActive(false);
                    _collider.enabled = false;
                    gameObject.UnHandleUpdateEvent(Update);
                }


                isClick = false;
            }

            // Two seconds without a counted click reset the progress. For example, 0.2s of clicks
            // followed by a 2s pause starts again from zero.
            if (_noClickTime >= 2f)
            {
                _noClickTime = 0f;
                _time = 0f;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public GameObject TowerConk { get; private set; }


        private bool _isBroke = true;


        #region Widget代码生成

        protected Dao_Knife_Tower(Transform transform) : base(transform)
        {
        }

        public void FindOutside(Transform outParent)
        {
            // TowerConk is only set here, so FindOutside must be called before either break path
            // runs.
            TowerConk = BaseView.FindObject("PageItems/破损城堡", outParent);
        }

        #endregion
    }
}
