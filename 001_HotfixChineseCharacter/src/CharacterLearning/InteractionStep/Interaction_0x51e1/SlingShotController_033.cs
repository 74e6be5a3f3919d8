/*
 * Controls the slingshot that fires sugar pieces at caterpillars. Init scales it in, spawns the
 * first loaded piece and subscribes Update. On a press not over UI, Update raycasts from the main
 * scene camera, looks up the caterpillar whose collider name contains hitName, and calls Shot.
 * Shot turns the slingshot, plays the firing animation, and either hands the loaded piece to the
 * caterpillar or throws it toward TargetTrans, then spawns the next piece. The shared ShotData
 * decides which prefab indices may be loaded.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
using App.Main;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
    public class SlingShotController_033 : BaseWidgetWithSObject
    {
        public Transform TargetTrans { get; private set; }

        public Animator Anim { get; private set; }

        public Transform SugarTrans { get; private set; }
        
        #region Data

        /// <summary>
        /// The scale Init tweens to over 0.5 s.
        /// </summary>
        public float thisTransScale = 0.7f;
        
        /// <summary>
        /// ShotNone multiplies this by 30, so 0.2 moves a missed piece 6 units forward.
        /// </summary>
        public float speed = 0.2f;
        
        /// <summary>
        /// The local pose a new piece gets under SugarTrans when it is spawned.
        /// </summary>
        public Vector3 oriPos = new Vector3(-0.086f, 0.174f, 0f);
        public Vector3 oriEuler = new Vector3(37.128f, -22.65f, 55.331f);
        public Vector3 oriScale = new Vector3(1.404f, 1.404f, 1.404f);
        
        /// <summary>
        /// Gates pointer input in Update; Normal_GameTick turns it on and off.
        /// </summary>
        public bool canClick = false;
        
        public string shotAnimName = "发射器_汉字-已_射击";
        
        /// <summary>
        /// A substring test against collider object names; a hit name must also be a key in
        /// caterpillarDic.
        /// </summary>
        public string hitName = "毛毛虫";

        /// <summary>
        /// The sugar prefabs; the chosen index goes to CheckShotData and to the caterpillar's Hit.
        /// </summary>
        public GameObject[] sugarInses;
        
        #endregion

        /// <summary>
        /// Read in Update but not filled in this class; its keys must match the names of the hit
        /// transforms.
        /// </summary>
        public Dictionary<string, CaterpillarController_037> caterpillarDic;

        private Transform _thisTrans;
        private Tween _sugarAnimTween;

        private GameObject _tempGo;
        

        protected SlingShotController_033(Transform transform) : base(transform)
        {

        }


        protected override void InitFinder()
        {
            base.InitFinder();
            TargetTrans = BaseView.FindObject("目标朝向", transform).transform;
            Anim = BaseView.FindObject("汉字新字教学@发射器_NOani_0", transform).GetComponent<Animator>();
            SugarTrans = BaseView.FindObject("糖的节点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            
        }

        private GameTickBase.ShotData _data;
        /// <summary>
        /// The index of the currently loaded prefab, later passed to the caterpillar on a hit.
        /// </summary>
        private int _tempRandomNum;
        private bool _isInstanceIme;
        private float _imeTime;
        private AudioHintManagerWidget _audioHintManager;

        /// <summary>
        /// Must run before Shot, because _thisTrans and the first _tempGo are set here.
        /// </summary>
        public void Init(GameTickBase.ShotData data, bool isInstanceIme, float imeTime = 0f)
        {
            _thisTrans = this.transform;
            _data = data;
            _thisTrans.DOScale(thisTransScale, 0.5f).SetEase(Ease.InOutBack).SetLink(_thisTrans.gameObject);

            _isInstanceIme = isInstanceIme;
            _imeTime = imeTime;
            InstanceNewOne();

            gameObject.HandleUpdateEvent(Update);

            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Update is registered in Init and unregistered here, so input polling starts only
            // once Init has run.
            gameObject.UnHandleUpdateEvent(Update);
        }

        void PlayAnimState()
        {
            // Restarts the shot clip from time 0 on layer 0, so a quick second shot replays it
            // from the start.
            Anim.Play(shotAnimName, 0, 0f);
        }

        public void Shot(CaterpillarController_037 sprite, int num = -1)
        {
            // mouseX is the pointer's offset from the screen centre and mouseY its height above
            // the slingshot's screen point. atan(x/y) gives the yaw in degrees, e.g. 100 and 100
            // give 45; a mouseY of 0 divides to infinity and gives ±90.
            float mouseX = Input.mousePosition.x - Screen.width / 2;
            float mouseY = Input.mousePosition.y - AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera.WorldToScreenPoint(transform.position).y;
            var rot = Mathf.Atan(mouseX / mouseY) * Mathf.Rad2Deg;
            if (sprite != null)
            {
                // HasHit is called at once, before the 0.2 s turn tween finishes.
                sprite.HasHit();
            }

            // Indices 1 and 0 replace the pointer angle with fixed values; any other index keeps
            // the computed angle.
            if (num != -1)
            {
                if (num == 1)
                {
                    rot = 15.8f;
                }
                else if (num == 0)
                {
                    rot = -33.3f;
                }
            }

            // Turns to x 10 and y 180 plus rot over 0.2 s; the release happens only when the turn
            // completes.
            _thisTrans.DORotate(new Vector3(10, 180 + rot, 0), 0.2f).SetLink(_thisTrans.gameObject).OnComplete(() =>
            {
                PlayAnimState();
                // The loaded piece is shown and reset to the local origin and unit scale under
                // SugarTrans before it is released.
                _tempGo.SetActive(true);
                _tempGo.transform.localPosition = Vector3.zero;
                _tempGo.transform.localScale = Vector3.one;
                EffectManager.PreloadHolders("通用道具拖尾", _tempGo);
                Sound.Play("z_0x51e1.seg/audio/sound/sfxcgxzfan13902.ogg", false);
                // Expects at least three levels of first children in the sugar prefab; that object
                // is moved to layer 0 and activated.
                ChineseCharacterUtility.ChangeLayer(_tempGo.transform.GetChild(0).GetChild(0).GetChild(0), 0);
                _tempGo.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                if (sprite == null)
                {
                    ShotNone(_tempGo);
                }
                else
                {
                    sprite.Hit(_tempGo.transform, _tempRandomNum);
                }
                // The next piece is spawned only after this one is released, so _tempGo always
                // refers to the piece waiting to fire.
                InstanceNewOne();
            });
            

        }

        /// <summary>
        /// Starts at a random index and steps forward with wraparound until CheckShotData accepts
        /// one, e.g. with 4 prefabs a rejected 3 moves to 0; if no index is accepted the loop does
        /// not end.
        /// </summary>
        void InstanceNewOne()
        {
            int r = Random.Range(0, sugarInses.Length);
            while (!_data.CheckShotData(r))
            {
                r = (r + 1) % sugarInses.Length;
            }
            _tempRandomNum = r;
            _tempGo = Object.Instantiate(sugarInses[_tempRandomNum], SugarTrans);
            _tempGo.transform.localPosition = oriPos;
            _tempGo.transform.localEulerAngles = oriEuler;
            _tempGo.transform.localScale = oriScale;
            ChineseCharacterUtility.ChangeLayer(_tempGo.transform, 0);
            // With delayed activation on, the piece is shown after _imeTime; otherwise its active
            // state stays as instantiated until Shot activates it.
            if (_isInstanceIme)
            {
                ChineseCharacterUtility.Invoke(RefSObject, _imeTime, () =>
                {
                    _tempGo.SetActive(true);
                });
            }
        }

        /// <summary>
        /// A miss detaches the piece to the slingshot's parent and points it from the sugar node
        /// toward TargetTrans. It jumps once, 0.8 high, to a point 6 units ahead and 0.68 lower,
        /// over 1 s while shrinking to 0.5, and is destroyed when the jump ends.
        /// </summary>
        void ShotNone(GameObject go)
        {
            Transform goTr = go.transform;
            goTr.SetParent(_thisTrans.parent);
            goTr.localScale = Vector3.one;
            goTr.forward = TargetTrans.position - SugarTrans.position;
            Vector3 pos = goTr.position + goTr.forward * speed * 30;
            goTr.DOLocalJump(pos - new Vector3(0, 0.68f, 0), 0.8f, 1, 1f).SetEase(Ease.Linear).SetLink(goTr.gameObject).OnComplete(() =>
            {
                Object.Destroy(go);
            });
            goTr.DOScale(0.5f, 1f).SetLink(goTr.gameObject);
        }

        private void Update()
        {
            // Pressing A logs each key and value of the shared ShotData state.
            if (Input.GetKeyDown(KeyCode.A))
            {
                foreach (var key in _data._stateData.Keys)
                {
                    Log.Info("key" + key.ToString() + "value" + _data._stateData[key].ToString());
                }
            }
            if (canClick)
            {
                // Reacts to a left mouse press or to the first touch beginning.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        CaterpillarController_037 sprite = null;
                        Ray ray = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                        // RaycastAll returns hits in no fixed distance order, so the first
                        // matching entry in the array is used, not the nearest one.
                        RaycastHit[] hit = Physics.RaycastAll(ray);
                        if (hit != null && hit.Length > 0)
                        {
                            for (int i = 0; i < hit.Length; i++)
                            {
                                if (hit[i].collider.gameObject.name.Contains(hitName))
                                {
                                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                                    _audioHintManager.StopHint(false);
                                    // Looked up by the hit transform's name; a name that contains
                                    // hitName but is not a key throws KeyNotFoundException.
                                    sprite = caterpillarDic[hit[i].transform.name];
                                    sprite.Box.enabled = false;
                                    break;
                                }
                            }
                        }
                        // Called even when nothing matched; a null sprite makes the piece fly off
                        // through ShotNone.
                        Shot(sprite, -1);
                    }
                }
            }
        }
    }
}
