/*
 * Runs a round in which fireflies placed in four grasses are collected. InitGame fixes the grass
 * order and spreads ten fireflies over the grasses. StartGame shows the progress bar and makes
 * only the first grass clickable as a guided turn, and SetGuideOver later opens all of them. Idle
 * timers first light up a grass and then show a hand guide on it, and every second wrong click
 * brings the light hint forward. On TV devices the clickable grasses are registered with the
 * remote-control system and re-registered when the guide ends. Calls are expected in the order
 * FindOutside, OnInit, InitGame, StartGame, with ShowEndFireFly playing the closing flight.
 */
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class KanGameContol : BaseWidgetWithSObject
    {
        protected KanGameContol(Transform transform) : base(transform) { }
        public GameObject FireFliesParent { get; private set; }

        public GameObject BoyObj { get; private set; }
        public Transform EndShowPath { get; private set; }
        public Transform BigFireFly { get; private set; }
        public Animator BigFireFlyLight { get; private set; }
        public GameObject[] LightObjs { get; private set; }
        public Action finishAction;

        /// <summary>
        /// Number of grasses that receive fireflies. Together with _minFireFlies it sets how many
        /// extra fireflies are handed out.
        /// </summary>
        private int _hidePosNum = 4;

        /// <summary>
        /// After InitGame this holds all four grasses, with the guided grass at index 0. It drives
        /// click enabling and TV binding.
        /// </summary>
        private List<KanGrassClickItem> _allGrassClickList = new List<KanGrassClickItem>();//草丛
        /// <summary>
        /// Grasses that received fireflies, guided grass first. Hint indices such as _curHintIndex
        /// point into this list.
        /// </summary>
        public List<KanGrassClickItem> curGrassClickList = new List<KanGrassClickItem>();//草丛
        public List<KanFireFliesItem> fireFliesList = new List<KanFireFliesItem>();//萤火虫
        public KanGrassClickItem[] allGrassObjs;//草丛
        public KanBoyControl kanBoyControl;//小男孩

        /// <summary>
        /// Ten fireflies in total, with at least 2 and at most 4 per grass.
        /// </summary>
        private int _totalFireFlies = 10;
        private int _minFireFlies = 2;
        private int _maxFireFlies = 4;
        private int[] _allotFireFlies;
        public float showTime = 2.5f;
        public int wrongNum = 0;

        private bool _isGuideOver = false;
        private Animator _bigFireFlyAnim;
        private Camera _mainCam;
        private int _curHintIndex = -1;
        private int _curHintFlyNum = -1;

        protected override void InitFinder()
        {
            base.InitFinder();
            FireFliesParent = BaseView.FindObject("萤火虫们", transform);
            EndShowPath = BaseView.FindObject("EndShowPath", transform).transform;
            BigFireFly = BaseView.FindObject("大萤火虫", transform).transform;
            BigFireFlyLight = BaseView.FindObject("大萤火虫_花灯_NOani_0", BigFireFly).transform.GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            BoyObj = BaseView.FindObject("PageItems/男童", outParent);
            // Order matters here: element 0 becomes the guided grass in InitGame.
            allGrassObjs = new KanGrassClickItem[]
            {
                AddWidget<KanGrassClickItem>(BaseView.FindObject("PageItems/草丛03", outParent).transform),
                AddWidget<KanGrassClickItem>(BaseView.FindObject("PageItems/草丛01", outParent).transform),
                AddWidget<KanGrassClickItem>(BaseView.FindObject("PageItems/草丛02", outParent).transform),
                AddWidget<KanGrassClickItem>(BaseView.FindObject("PageItems/草丛04", outParent).transform)
            };
            allGrassObjs[0].grassPosType = GrassPosType.RightDown;
            allGrassObjs[1].grassPosType = GrassPosType.LeftDown;
            allGrassObjs[2].grassPosType = GrassPosType.LeftDown1;
            allGrassObjs[3].grassPosType = GrassPosType.RightDown1;
            LightObjs = new GameObject[]
            {
                BaseView.FindObject("PageItems/树Right/LightPos/草丛发光特效1", outParent),
                BaseView.FindObject("PageItems/树Right/LightPos/草丛发光特效2", outParent),
                BaseView.FindObject("PageItems/树Right/LightPos/草丛发光特效3", outParent)
            };
        }

        public void OnInit(Camera mainCam, AudioHintManagerWidget audioHintManage, string character)
        {
            _mainCam = mainCam;
            _audioHintManage = audioHintManage;
            kanBoyControl = AddWidget<KanBoyControl>(BoyObj.transform);
            kanBoyControl.FindOutside(transform.parent);
            kanBoyControl.OnInit();
            BigFireFly.gameObject.SetActive(false);
            _bigFireFlyAnim = BigFireFly.GetChild(0).GetComponent<Animator>();
            ShowLight();
            for (int i = 0; i < allGrassObjs.Length; i++)
            {
                allGrassObjs[i].OnInit(mainCam, character);
            }
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void InitGame()
        {
            for (int i = 0; i < allGrassObjs.Length; i++)
            {
                var item = allGrassObjs[i];
                _allGrassClickList.Add(item);
                item.InitGrass(this);
            }
            // Sets the first grass aside as the guided grass, so the random selection only orders
            // the remaining three.
            curGrassClickList.Add(_allGrassClickList[0]);
            _allGrassClickList.RemoveAt(0);

            // Indices from NoRepeatSelectEvent decide which of the remaining grasses follow the
            // guided one in curGrassClickList, and in what order.
            var noRepeatList = ChineseCharacterUtility.NoRepeatSelectEvent(_allGrassClickList.Count, _hidePosNum - 1);
            for (int i = 0; i < noRepeatList.Count; i++)
            {
                curGrassClickList.Add(_allGrassClickList[noRepeatList[i]]);
            }
            // Puts the guided grass back at the front, so index 0 means the same grass in both
            // lists.
            _allGrassClickList.Insert(0, curGrassClickList[0]);

            _allotFireFlies = new int[] { _minFireFlies, _minFireFlies, _minFireFlies, _minFireFlies };
            // With the defaults, 10 - 4 * 2 = 2 extra fireflies, each placed by one AllotFliesNum
            // call.
            var extra_FirFlies = _totalFireFlies - (_hidePosNum * _minFireFlies);
            for (int i = 0; i < extra_FirFlies; i++)
            {
                AllotFliesNum();
            }
            SetFireFliesToGrass();
            kanBoyControl.ShowBoy();
        }

        /// <summary>
        /// Adds one firefly to a random grass at index 1 to 3, since the upper bound is exclusive.
        /// The guided grass at index 0 therefore always keeps exactly 2, which matches the fixed
        /// hint count of 2 during the guide. If the pick is already at 4, it retries by recursion.
        /// For example, {2,2,2,2} with picks 1 and 3 becomes {2,3,2,3}.
        /// </summary>
        private void AllotFliesNum()
        {
            int cur_AllotNum = UnityEngine.Random.Range(1, _allotFireFlies.Length);
            if (_allotFireFlies[cur_AllotNum] + 1 > _maxFireFlies)
            {
                while (_allotFireFlies[cur_AllotNum] + 1 > _maxFireFlies)
                {
                    AllotFliesNum();
                }
                return;
            }
            _allotFireFlies[cur_AllotNum]++;
        }

        /// <summary>
        /// Creates a widget for each child of FireFliesParent, then hands the fireflies out by
        /// running totals of _allotFireFlies. With {2,3,2,3}, fireflies 0–1 go to grass 0, 2–4 to
        /// grass 1, 5–6 to grass 2 and 7–9 to grass 3. The index advances at most once per firefly,
        /// which is enough because every count is at least 2.
        /// </summary>
        private void SetFireFliesToGrass()
        {
            for (int i = 0; i < FireFliesParent.transform.childCount; i++)
            {
                var item = AddWidget<KanFireFliesItem>(FireFliesParent.transform.GetChild(i));
                item.OnInit();
                fireFliesList.Add(item);
            }

            var index = 0;
            var num = _allotFireFlies[index];
            for (int i = 0; i < fireFliesList.Count; i++)
            {
                if (i >= num)
                {
                    index++;
                    num += _allotFireFlies[index];
                }
                fireFliesList[i].InitFireFly(curGrassClickList[index], FireFliesParent.transform);
            }
        }

        /// <summary>
        /// Only the guided grass becomes clickable. InvokeTip(0, 0) schedules the light hint and
        /// the hand guide with no delay.
        /// </summary>
        public void StartGame()
        {
            kanBoyControl.SetIdle();
            Facade.SendNotification("interactionstepcmds_show_progress_bar");
            InitBarTransform();
            BindTVButton();
            _allGrassClickList[0].IsCanClick(true);
            InvokeTip(0, 0);
        }

        public void IsAllCanClick(bool isShow)
        {
            for (int i = 0; i < _allGrassClickList.Count; i++)
            {
                _allGrassClickList[i].IsCanClick(isShow);
            }
        }

        /// <summary>
        /// Runs only once. TV buttons are unbound and rebound because BindTVButton chooses its
        /// grass list from _isGuideOver.
        /// </summary>
        public void SetGuideOver()
        {
            if (!_isGuideOver)
            {
                UnbindTVButton();
                _isGuideOver = true;
                BindTVButton();
                IsAllCanClick(true);
            }
        }

        /// <summary>
        /// Shows the big firefly at the progress-bar icon and scales it up over 0.3 seconds. It
        /// then plays the happy triggers, and after the happy clip length it flies along
        /// EndShowPath for showTime. At the end it turns off the prop camera and hides the firefly.
        /// </summary>
        public float ShowEndFireFly()
        {
            Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            List<Vector3> path = GetChildrenVectors(EndShowPath);
            BigFireFly.gameObject.SetActive(true);
            var happyEf = BaseView.FindObject("通用开心特效01", BigFireFly);
            EffectManager.ShowHolders(happyEf.name, happyEf);
            ChineseCharacterUtility.ChangeLayer(happyEf.transform, 13);
            float animTime = ChineseCharacterUtility.GetAnimatorLength(_bigFireFlyAnim, "大萤火虫_汉字-虫_开心");
            BigFireFly.transform.localEulerAngles = new Vector3(0, 90, 0);
            // Places the firefly where the bar icon appears on screen, at the firefly's current
            // depth from the main camera.
            BigFireFly.position = UIPosToWorldPos(BigFireFly, _barTrans, _mainCam, AppCore.UI.uiCamera);
            BigFireFly.DOScale(1, 0.3f).SetLink(BigFireFly.gameObject).OnComplete(delegate ()
            {
                _bigFireFlyAnim.SetTrigger("Happy");
                BigFireFlyLight.SetTrigger("Happy");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _bigFireFlyAnim.SetTrigger("Fly");
                    BigFireFlyLight.SetTrigger("Fly");
                    EffectManager.HideHolders(happyEf.name, happyEf);
                    Facade.SendNotification("z_0x770bcmds_mask_change", false, 0.5f, 0.5f);
                    var trail = BaseView.FindObject("大萤火虫_NOani_0/通用道具拖尾01", BigFireFly);
                    EffectManager.ShowHolders(trail.name, trail);
                    ChineseCharacterUtility.ChangeLayer(trail.transform, 13);
                    var eff_trail = trail.transform.GetChild(0);
                    eff_trail.GetChild(0).gameObject.SetActive(false);
                    eff_trail.GetChild(1).gameObject.SetActive(false);

                    BigFireFly.DOPath(path.ToArray(), showTime, PathType.CatmullRom).SetLink(BigFireFly.gameObject)
                    .OnComplete(() =>
                    {
                        Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera.enabled = false;
                        BigFireFly.gameObject.SetActive(false);
                    });
                }, animTime);
            });
            // Returns showTime + 1.5, which is 4 seconds with the defaults, for the caller to wait
            // on. The value is not computed from animTime.
            return showTime + 1.5f;
        }

        /// <summary>
        /// Every second wrong click resets the counter, clears pending hints and shows the light
        /// hint at once. So clicks 1 and 3 do nothing, while clicks 2 and 4 show a hint.
        /// </summary>
        public void CheckShowWrongClickTip()
        {
            wrongNum++;
            if (wrongNum == 2)
            {
                wrongNum = 0;
                HideTip();
                ShowLightHint();
            }
        }
        ILRuntime.Redstone.ITimeHandler _showLightHint;
        ILRuntime.Redstone.ITimeHandler _guideTip;
        /// <summary>
        /// An sTime below 5 selects the vxzkan002 clip and also plays it once through HintOnce.
        /// Otherwise the vxzkan003 clip is used. With the defaults, the light hint comes after 2
        /// seconds and the hand guide after 5.
        /// </summary>
        public void InvokeTip(float sTime = 5, float sLightTime = 2)
        {
            HideTip();
            string str = "z_0x770b.seg/audio/voice/vxzkan003.ogg";
            if (sTime < 5)
            {
                str = "z_0x770b.seg/audio/voice/vxzkan002.ogg";
                _audioHintManage.HintOnce(str);
            }
            _audioHintManage.StartHint(str, 0); 
            StopShowLightHint();
            StopGuideTip();
            // Both timers are cancelled before being rescheduled, so only the latest pair is ever
            // pending.
            _showLightHint = ChineseCharacterUtility.Invoke(RefSObject, ShowLightHint, sLightTime);
            _guideTip = ChineseCharacterUtility.Invoke(RefSObject, GuideTip, sTime);
        }

        private void StopShowLightHint()
        {
            if (_showLightHint == null) return;
            ChineseCharacterUtility.CancelInvoke(_showLightHint);
            _showLightHint = null;
        }

        private void StopGuideTip()
        {
            if (_guideTip == null) return;
            ChineseCharacterUtility.CancelInvoke(_guideTip);
            _guideTip = null;
        }

        /// <summary>
        /// Does nothing until ShowLightHint has chosen a target. HideTip resets _curHintIndex to
        /// -1, so a guide timer that fires after a hide shows nothing.
        /// </summary>
        private void GuideTip()
        {
            if (curGrassClickList.Count == 0 || _curHintIndex == -1) return;
            if (_isGuideOver)
                Facade.SendNotification("guidecmds_show_click_guide", curGrassClickList[_curHintIndex].FireFlyPosTF.position);
            else
                Facade.SendNotification("guidecmds_show_click_guide", curGrassClickList[0].FireFlyPosTF.position);
        }

        /// <summary>
        /// After the guide, this picks a random grass and reads its current firefly count. During
        /// the guide it always uses grass 0 with 2 fireflies.
        /// </summary>
        private void ShowLightHint()
        {
            if (curGrassClickList.Count == 0) return;
            if (_isGuideOver)
            {
                _curHintIndex = UnityEngine.Random.Range(0, curGrassClickList.Count);
                // Fireflies are parented under FireFlyPosTF until FlyToSlider moves them away, so
                // this count falls as fireflies leave.
                _curHintFlyNum = curGrassClickList[_curHintIndex].FireFlyPosTF.childCount;
            }
            else
            {
                _curHintIndex = 0;
                _curHintFlyNum = 2;
            }
            FireFlyLight(_curHintIndex, _curHintFlyNum);
            SetDefaultButton();
        }

        /// <summary>
        /// Cancels both timers, hides the guide, turns off every grass light (ShowLight with no
        /// arguments) and stops the voice hint.
        /// </summary>
        public void HideTip()
        {
            _curHintIndex = -1;
            _curHintFlyNum = -1;
            StopShowLightHint();
            StopGuideTip();
            Facade.SendNotification("guidecmds_hide_guide");
            ShowLight();
            _audioHintManage.StopHint(false);
        }

        /// <summary>
        /// Maps a firefly count to a light sub-index: 4 or more gives 2, 3 gives 1, and 2 or fewer
        /// gives 0.
        /// </summary>
        private void FireFlyLight(int index, int flyNum)
        {
            int num = 0;
            if (flyNum > 3)
            {
                num = 2;
            }
            else if (flyNum > 2)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
            ShowLight(index, num);
        }

        public List<Vector3> GetChildrenVectors(Transform tf)
        {
            if (tf.childCount == 0) return null;
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < tf.childCount; i++)
            {
                list.Add(tf.GetChild(i).position);
            }
            return list;
        }

        /// <summary>
        /// Converts a UI element's position into a world point on the main camera's view. The
        /// element's screen position comes from the UI camera and is unprojected by the main camera
        /// at flyTF's depth.
        /// </summary>
        public Vector3 UIPosToWorldPos(Transform flyTF, Transform targetUITF, Camera mainCamera, Camera uiCamera)
        {
            // Depth is measured along the camera's forward axis, not as a straight-line distance,
            // so ScreenToWorldPoint keeps the result in flyTF's depth plane.
            var forwardOffset = Vector3.Project(flyTF.position - mainCamera.transform.position, _mainCam.transform.forward);
            var screenPos = uiCamera.WorldToScreenPoint(targetUITF.position);
            screenPos = new Vector3(screenPos.x, screenPos.y, forwardOffset.magnitude);
            return mainCamera.ScreenToWorldPoint(screenPos);
        }

        /// <summary>
        /// Must run before ShowEndFireFly, which reads _barTrans. StartGame calls it, and it also
        /// passes the bar icon to every grass.
        /// </summary>
        public void InitBarTransform()
        {
            var progressBarProxy = Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            _barTrans = progressBarProxy.GetBarIconTf();
            for (int i = 0; i < allGrassObjs.Length; i++)
            {
                allGrassObjs[i].barTrans = _barTrans;
            }
        }

        Transform _barTrans;
        /// <summary>
        /// Linear search over fireFliesList. Returns null when trans belongs to none of them.
        /// </summary>
        public KanFireFliesItem GetFireFliesItemByTrans(Transform trans)
        {
            for (int i = 0, length = fireFliesList.Count; i < length; i++)
            {
                if (trans == fireFliesList[i].transform)
                {
                    return fireFliesList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// An index below 0 turns every grass light off. Otherwise only the grass at index is lit,
        /// using subIndex.
        /// </summary>
        private void ShowLight(int index = -1, int subIndex = -1)
        {
            for (int i = 0, length = curGrassClickList.Count; i < length; i++)
            {
                if (index < 0)
                    curGrassClickList[i].IsShowLight(false);
                else
                {
                    curGrassClickList[i].IsShowLight(i == index, subIndex);
                }
            }
        }

        AudioHintManagerWidget _audioHintManage;

        #region TVButtonBind
        private List<KanGrassClickItem> _clickGrassTvList = new List<KanGrassClickItem>();
        bool _isTV;
        bool _isBindTVButton;
        /// <summary>
        /// Acts only on TV devices. Each call adds a new RemoteControlItemConfig component. Before
        /// the guide ends, only the guided grass is registered; after that, all grasses are. Each
        /// grass is anchored on its FlyPaths child and rendered with the scene camera.
        /// </summary>
        public void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;

                string manifest = TVRemoteProxy.DefaultManifestName;
                var button = gameObject.AddComponent<RemoteControlItemConfig>();
                _clickGrassTvList.Clear();
                if (!_isGuideOver)
                {
                    _clickGrassTvList.Add(curGrassClickList[0]);
                }
                else
                {
                    _clickGrassTvList = _allGrassClickList;
                }
                var gameObjects = new GameObject[_clickGrassTvList.Count];
                var renderCamera = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (int i = 0; i < _clickGrassTvList.Count; i++)
                {
                    gameObjects[i] = _clickGrassTvList[i].gameObject;
                    var buttonConfig = new RemoteControlItemConfigInfo();
                    buttonConfig.item = gameObjects[i];
                    buttonConfig.anchor = _clickGrassTvList[i].transform.Find("FlyPaths").gameObject;
                    buttonConfig.camera = renderCamera;
                    button.configs.Add(buttonConfig);
                }
                Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifest, gameObjects);
                Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifest, button);
            }
        }

        /// <summary>
        /// Acts only when ShowLightHint has set a valid hint index.
        /// </summary>
        public void SetDefaultButton()
        {
            if (_curHintIndex >= 0 && _curHintIndex < curGrassClickList.Count)
                Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, curGrassClickList[_curHintIndex].gameObject);
        }

        /// <summary>
        /// Removes exactly the grasses registered by the last bind. The _isBindTVButton guard makes
        /// the call do nothing if nothing is bound, and it also hides the remote cursor.
        /// </summary>
        public void UnbindTVButton()
        {
            if (this.gameObject == null) return;
            if (!_isBindTVButton) return;
            if (_isTV)
            {
                string manifest = TVRemoteProxy.DefaultManifestName;

                var gameObjects = new GameObject[_clickGrassTvList.Count];
                for (int i = 0; i < _clickGrassTvList.Count; i++)
                {
                    gameObjects[i] = _clickGrassTvList[i].gameObject;
                }
                Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifest, gameObjects);
                Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifest);
                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
        #endregion
    }
}
