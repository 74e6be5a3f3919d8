/*
 * Drives the slingshot. Update turns a click or touch into a raycast, resolves the hit sprite
 * through Already_GameTick.FindItem and calls Shot, which the remote path also calls directly.
 * Shot turns the sling toward the target, then RotateFinish fires the pending candy either into
 * the sprite's Hit or along a falling arc. InstanceNewOne then prepares the next candy from the
 * prefabs under 软糖s, picking one that ShotData accepts. Init must run before any shot because it
 * sets _data and creates the first candy.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    #region Module
    using ILRuntime.Redstone;
    using UnityEngine;
    using DG.Tweening;
    #endregion

    public class SlingShotController_033 : BaseWidgetWithSObject
    {
        public float thisTransScale = 1f;
        /// <summary>
        /// Multiplied by 30 in ShotNone, so 0.2 gives a 6-unit flight for a missed shot.
        /// </summary>
        public float speed = 0.2f;
        /// <summary>
        /// Local pose given to each new candy under SugarTrans. oriScale defaults to zero, so the
        /// candy renders nothing until RotateFinish resets it to unit scale.
        /// </summary>
        public Vector3 oriPos = new Vector3(0, 0, 0);
        public Vector3 oriEuler = new Vector3(0, 0, 0);
        public Vector3 oriScale = new Vector3(0, 0, 0);
        public string shotAnimName = "马桶塞发射器_汉字白_发射";

        public Already_GameTick already_GameTick;
        /// <summary>
        /// Gates click handling in Update; the remote path calls Shot directly and does not check
        /// it.
        /// </summary>
        public bool canClick;
        public Transform TargetTrans { get; private set; }
        public Animator Anim { get; private set; }
        public Transform SugarTrans { get; private set; }
        public GameObject[] sugarInses;

        private Transform _thisTrans;

        private GameObject _tempGo;
        private ShotData _data;
        /// <summary>
        /// Prefab index of the pending candy, passed on to the sprite's Hit.
        /// </summary>
        private int _tempRandomNum;
        public string hitName = "精灵";
        public bool enabled = true;
        private bool _isStanceIme;
        private float _imeTime;

        private bool _isTv;

        protected SlingShotController_033(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TargetTrans = BaseView.FindObject("目标朝向", transform).transform;
            Anim = BaseView.FindObject("汉字新字教学@马桶塞发射器_NOani_0", transform).GetComponent<Animator>();
            SugarTrans = BaseView.FindObject("糖的节点", transform).transform;
        }

        /// <summary>
        /// Collects the candy prefabs that are children of the sibling 软糖s node, wraps each in a
        /// SugarController_033 and hooks Update into the object's per-frame event.
        /// </summary>
        protected override void Initialize()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            base.Initialize();
            sugarInses = new GameObject[3];
            Transform temptrans = transform.parent.Find("软糖s");
            for (int i = 0; i < temptrans.childCount; i++)
            {
                sugarInses[i] = temptrans.GetChild(i).gameObject;
                AddWidget<SugarController_033>(temptrans.GetChild(i));
            }
            gameObject.HandleUpdateEvent(() => {
                Update();
            });
        }

        /// <summary>
        /// Stores the shot data, grows the sling to thisTransScale with an OutBack ease over 0.5 s
        /// and creates the first pending candy.
        /// </summary>
        public void Init(ShotData data, bool isInstanceIme, float imeTime = 0f)
        {
            _thisTrans = transform;
            _data = data;

            _thisTrans.DOScale(thisTransScale, 0.5f).SetEase(Ease.OutBack).SetLink(_thisTrans.gameObject);
            _isStanceIme = isInstanceIme;
            _imeTime = imeTime;
            InstanceNewOne();
        }

        private void PlayAnimState()
        {
            Anim.Play(shotAnimName, 0, 0);
        }

        /// <summary>
        /// Turns the sling to yaw 180 plus an angle over 0.2 s, with a fixed 10-degree pitch, then
        /// fires in RotateFinish.
        /// </summary>
        public void Shot(SpriteController_033 sprite)
        {
            if (sprite != null)
            {
                float dirX = sprite.transform.position.x;
                float dirZ = sprite.transform.position.z - _thisTrans.position.z;
                // Example: a sprite at x 2 that is 2 units further along z than the sling gives
                // atan(1) = 45 degrees, so the yaw is 225. Atan keeps the angle between -90 and 90
                // degrees.
                float angle = Mathf.Atan(dirX / dirZ) * Mathf.Rad2Deg;
                _thisTrans.DORotate(new Vector3(10, 180 + angle, 0), 0.2f).SetLink(_thisTrans.gameObject)
                    .OnComplete(() => { RotateFinish(sprite); });
            }
            else
            {
                // With no sprite, the aim comes from the pointer: its horizontal offset from the
                // screen centre and its vertical offset from the sling's screen position.
                float dirX = Input.mousePosition.x - Screen.width / 2;
                float dirZ = Input.mousePosition.y - GetMainCamera().WorldToScreenPoint(transform.position).y;
                float angle = Mathf.Atan(dirX / dirZ) * Mathf.Rad2Deg;
                _thisTrans.DORotate(new Vector3(10, 180 + angle, 0), 0.2f).SetLink(_thisTrans.gameObject)
                    .OnComplete(() => { RotateFinish(sprite); });
            }
        }

        /// <summary>
        /// Restarts the shot animation and shows the pending candy at its holder's origin with unit
        /// scale. It then hands the candy to the sprite's Hit, or lets it fly off as a miss.
        /// </summary>
        private void RotateFinish(SpriteController_033 sprite)
        {
            PlayAnimState();
            _tempGo.SetActive(true);
            _tempGo.transform.Reset();
            Audio.Sound.Play("z_0x5df2.seg/audio/sound/sfxcgxzyi13404.ogg");
            if (sprite == null)
            {
                ShotNone(_tempGo);
            }
            else
            {
                sprite.Hit(_tempGo.transform, _tempRandomNum);
            }

            // A new candy is prepared at once, so _tempGo always refers to the next shot while the
            // fired one is left to its tween or to the sprite.
            InstanceNewOne();
        }

        /// <summary>
        /// Picks a random prefab index and steps forward, wrapping around, until ShotData accepts
        /// it. The chosen prefab is then cloned under SugarTrans with the ori pose.
        /// </summary>
        private void InstanceNewOne()
        {
            int randomNum = Random.Range(0, sugarInses.Length);

            while (!_data.CheckShotData(randomNum))
            {
                randomNum = (randomNum + 1) % sugarInses.Length;
            }

            _tempRandomNum = randomNum;
            _tempGo = Object.Instantiate(sugarInses[_tempRandomNum], SugarTrans);
            _tempGo.transform.localPosition = oriPos;
            _tempGo.transform.localEulerAngles = oriEuler;
            _tempGo.transform.localScale = oriScale;

            // When the delayed option was chosen in Init, the new candy is shown after _imeTime
            // seconds.
            if (_isStanceIme)
                ChineseCharacterUtility.Invoke(RefSObject, _imeTime, () => _tempGo.SetActive(true));
        }

        /// <summary>
        /// Moves the missed candy out from under the sling and points it from the candy holder
        /// toward TargetTrans. It then arcs it (jump power 0.8, one hop, 1 s) to a spot 0.68 lower,
        /// shrinks it to half size and destroys it when the arc ends.
        /// </summary>
        private void ShotNone(GameObject go)
        {
            Transform goTrans = go.transform;
            goTrans.SetParent(_thisTrans.parent);
            goTrans.localScale = Vector3.one;
            goTrans.forward = TargetTrans.position - SugarTrans.position;
            Vector3 target = goTrans.position + goTrans.forward * (speed * 30);
            goTrans.DOLocalJump(target - new Vector3(0, 0.68f, 0), 0.8f, 1, 1).SetEase(Ease.Linear).SetLink(goTrans.gameObject)
                .OnComplete(() =>
                {
                    Object.Destroy(go);
                });

            goTrans.DOScale(0.5f, 1f).SetLink(goTrans.gameObject);
        }

        private Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        private void Update()
        {
            // Pressing A only logs every ShotData state entry.
            bool useAuto = Input.GetKeyDown(KeyCode.A);
            if (useAuto)
            {
                foreach (int item in _data._stateData.Keys)
                {
                    XPI.Log.Info("key" + item + "value" + _data._stateData[item]);
                }
            }
            if (canClick)
            {
                //检测鼠标射线点击物体
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        SpriteController_033 item = null;
                        RaycastHit[] hits = Physics.RaycastAll(GetMainCamera().ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
                        if (hits != null && hits.Length != 0)
                        {
                            for (int i = 0; i < hits.Length; i++)
                            {
                                // The first hit whose object name contains hitName is used, and
                                // that sprite's Box is disabled.
                                if (hits[i].collider.gameObject.name.Contains(hitName))
                                {
                                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                                    item = already_GameTick.FindItem(hits[i].transform);
                                    item.Box.enabled = false;
                                    break;
                                }
                            }
                        }
                        // Shot runs on every press that is not over UI, so a press that hits no
                        // sprite fires a miss with null.
                        Shot(item);
                    }
                }
            }

        }

        public void FindOutside(Transform outParent) {}
    }
}
