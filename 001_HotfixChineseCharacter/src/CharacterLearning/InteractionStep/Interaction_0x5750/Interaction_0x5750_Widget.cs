/*
 * Runs the pool sitting game: four figure slots, each fed from its own item pool and paired with a
 * spring chair, face a command panel that lists which figure types to pick. CheckTypeDoEvent
 * handles each click. A listed type advances the panel count toward the total, and an unlisted one
 * is pushed into a per-type fall and disappear queue. When a panel is over, ResetClick refills
 * empty slots, stands the sitting figures up and refreshes the panel; after the last panel, the
 * finish callback from Init fires. On TV devices, the current figures are registered as
 * remote-control buttons while input is open.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public class Interaction_0x5750_Widget : InteractionBaseWidget
    {
        #region Finder

        public GameObject SwimmingPool { get; private set; }
        public GameObject WaterPlane { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject CameraPos { get; private set; }
        public GameObject ChineseEFPos { get; private set; }
        public GameObject CommandPanel { get; private set; }
        public GameObject FruitManItems { get; private set; }
        public GameObject StandTF { get; private set; }
        public GameObject DisappearTF { get; private set; }
        public GameObject FallDownTF { get; private set; }
        public GameObject RecycleItem { get; private set; }

        protected Interaction_0x5750_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are resolved under this widget's transform; Initialize later reads the first four
        /// children of StandTF, FallDownTF, DisappearTF and FruitManItems.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            SwimmingPool  = BaseView.FindObject("PageItems/新汉字-新字教学-第29课场景-汉字坐-泳池", transform);
            WaterPlane    = BaseView.FindObject("PageItems/水面", transform);
            CameraPoint   = BaseView.FindObject("CameraPoint", transform);
            CameraPos     = BaseView.FindObject("坐_小游戏/CameraPos", transform);
            ChineseEFPos  = BaseView.FindObject("坐_小游戏/CameraPos/ChineseEFPos", transform);
            CommandPanel  = BaseView.FindObject("坐_小游戏/CameraPos/新字教学-第29课场景-汉字坐-泳池牌子", transform);
            FruitManItems = BaseView.FindObject("坐_小游戏/水果人", transform);
            StandTF       = BaseView.FindObject("坐_小游戏/StandTF", transform);
            DisappearTF   = BaseView.FindObject("坐_小游戏/DisappearTF", transform);
            FallDownTF    = BaseView.FindObject("坐_小游戏/FallDownTF", transform);
            RecycleItem   = BaseView.FindObject("坐_小游戏/RecycleItem", transform);
        }

        #endregion

        /// <summary>
        /// One character effect per child of ChineseEFPos; CheckTypeDoEvent indexes it by figure
        /// type.
        /// </summary>
        private GameObject[]                _chineseEF;
        private GameObject[]                _disappearEF;
        /// <summary>
        /// Every direct child of PageItems. Their layer is switched to 12 during the game and back
        /// to 0 afterwards, and children 2 to 5 host the spring chairs.
        /// </summary>
        private GameObject[]                _resetLayerObj;
        private SitCommandPanel_Widget      _commandPanelW;
        private ItemPoolWidget[]            _fruitManItemPools;
        /// <summary>
        /// One entry per stand slot, with the index equal to the slot. SupplementManItem overwrites
        /// a slot's entry, so this list holds the figures offered for clicks and is the set bound
        /// to TV buttons.
        /// </summary>
        public  List<SitFruitManItem_Widget> curFruitItems = new List<SitFruitManItem_Widget>();
        /// <summary>
        /// Stand slots are indexed by position, while the fall-down and disappear slots are indexed
        /// by figure type.
        /// </summary>
        private Transform[]                 _standPos;
        private Transform[]                 _fallDownPos;
        private Transform[]                 _disappearPos;

        /// <summary>
        /// Every figure still in the scene, including fallen and sinking ones. An entry leaves when
        /// its swim-down finishes in MoveDownAndRecycle, or when Init clears the list. GetFruitManW
        /// uses it to map a Transform back to its widget.
        /// </summary>
        private List<SitFruitManItem_Widget> _existInGameItems = new List<SitFruitManItem_Widget>();

        private SitSpringChairItem_Widget[] _springChairWs;
        /// <summary>
        /// Set on the first correct click; from then on, every handled click cancels the panel tip.
        /// </summary>
        public  bool                        isGuideOver;
        public  bool                        isGameOver;


        /// <summary>
        /// Number of panels the player must clear; with 4, the fourth call to TrueClickGameCheck
        /// ends the game.
        /// </summary>
        [Header("命令板切换总次数")] private int _totalCommandNum = 4;

        /// <summary>
        /// Count of cleared panels, compared with _totalCommandNum and passed to RefreshPanel.
        /// </summary>
        private int _commandNum;

        public const string AB = "z_0x5750.seg/prefab/interaction_0x5750.prefab";

        protected override void Initialize()
        {
            base.Initialize();

            _resetLayerObj = new GameObject[PageItems.transform.childCount];

            for (int i = 0; i < _resetLayerObj.Length; i++)
            {
                _resetLayerObj[i] = PageItems.transform.GetChild(i).gameObject;
            }

            // Each of these arrays reads the first four children of its parent; a parent with
            // fewer children makes GetChild throw.
            _standPos = new Transform[4];
            for (int i = 0; i < _standPos.Length; i++)
            {
                _standPos[i] = StandTF.transform.GetChild(i);
            }

            _fallDownPos = new Transform[4];
            for (int i = 0; i < _fallDownPos.Length; i++)
            {
                _fallDownPos[i] = FallDownTF.transform.GetChild(i);
            }

            _disappearPos = new Transform[4];
            for (int i = 0; i < _disappearPos.Length; i++)
            {
                _disappearPos[i] = DisappearTF.transform.GetChild(i);
            }

            _commandPanelW = AddWidget<SitCommandPanel_Widget>(CommandPanel.transform);
            _commandPanelW.InitCommandPanel(this);

            _fruitManItemPools = new ItemPoolWidget[4];
            for (int i = 0; i < _fruitManItemPools.Length; i++)
            {
                _fruitManItemPools[i] = AddWidget<ItemPoolWidget>(FruitManItems.transform.GetChild(i));
            }

            _springChairWs = new SitSpringChairItem_Widget[4];
            for (int i = 0; i < _springChairWs.Length; i++)
            {
                // The offset of 2 skips the first two PageItems children, so slot i pairs with
                // child i + 2.
                _springChairWs[i] = AddWidget<SitSpringChairItem_Widget>(_resetLayerObj[i + 2].transform);
            }


            _isTV = ChineseCharacterUtility.IsTV();
        }

        private Camera _mainCam;

        /// <summary>
        /// Builds one character effect per child of ChineseEFPos and empties _existInGameItems, so
        /// figures from an earlier run are not matched.
        /// </summary>
        public void Init(string character, Camera camera, Action finish)
        {
            base.Init(finish);

            _mainCam = camera;


            int length = ChineseEFPos.transform.childCount;
            _chineseEF = new GameObject[length];

            for (int i = 0; i < length; i++)
            {
                LoadCharacterEffect(character, i);
            }

            _existInGameItems.Clear();
        }

        private void LoadCharacterEffect(string character, int i)
        {
            GameObject chineseEFLayerParent = ChineseEFPos.transform.GetChild(i).gameObject;
            chineseEFLayerParent.SetActive(true);

            // Loads the shared effect prefab synchronously by reading Result, once for each effect
            // slot.
            GameObject chineseEffectEffectPrefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _chineseEF[i] = UnityEngine.Object.Instantiate(chineseEffectEffectPrefab, chineseEFLayerParent.transform);

            var characterEffectWidget = AddWidget<CharacterEffectWidget>(_chineseEF[i].transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);

            // The slot index picks the face colour: 0 is green, 1 orange, 2 pink, and any higher
            // index red; the outline is white in every case.
            switch (i)
            {
                case 0:
                    characterEffectWidget.SetFaceColor(ColorType.绿色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                case 1:
                    characterEffectWidget.SetFaceColor(ColorType.橙色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                case 2:
                    characterEffectWidget.SetFaceColor(ColorType.粉色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
                default:
                    characterEffectWidget.SetFaceColor(ColorType.红色);
                    characterEffectWidget.SetOutLineColor(Color.white);
                    break;
            }

            // Layer 13 is applied to the whole effect hierarchy, and the effect stays hidden until
            // a click plays it.
            ChineseCharacterUtility.ChangeLayer(_chineseEF[i].transform, 13);

            _chineseEF[i].SetActive(false);
        }

        /// <summary>
        /// inRefreshing is true from the start of ResetClick until the panel's refresh callback,
        /// which also clears isOverCurPanel. CheckTypeDoEvent ignores clicks while either flag is
        /// set.
        /// </summary>
        public  bool  inRefreshing;
        public  bool  isOverCurPanel;
        private bool  _isTV;
        /// <summary>
        /// Lets UnbindTVButton send removals only after a bind has happened.
        /// </summary>
        private bool  _isBindTVButton;

        public void InitGame()
        {
            // Puts every PageItems child on layer 12 for the game; HideAllItemMethod and
            // ForceExitGame set it back to 0.
            SetPoolObjLayer(12);

            // Figures are spawned only when the slot and pool counts match (both 4 here), and slot
            // i takes a figure from pool i.
            if (_standPos.Length == _fruitManItemPools.Length)
            {
                for (int i = 0; i < _fruitManItemPools.Length; i++)
                {
                    //生成小人
                    var fruitM = _fruitManItemPools[i].GetItemByType<SitFruitManItem_Widget>();
                    fruitM.InitMan(i, this);

                    curFruitItems.Add(fruitM);
                    _existInGameItems.Add(fruitM);

                    fruitM.InitAppear(_standPos[i], _springChairWs[i]);
                }
            }
        }

        public void StartGame()
        {
            // Runs a first refresh: occupied slots stand up, empty ones get a figure, and the
            // panel refreshes with the current command count.
            ResetClick();
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            // Clicks are enabled, and the tip and TV buttons are set up, only after the panel has
            // finished showing.
            _commandPanelW.ShowPanel(0.3f, () =>
            {
                for (int i = 0; i < curFruitItems.Count; i++)
                {
                    curFruitItems[i].SetClickEnable(true);
                }

                _commandPanelW.InvokeTip();

                BindTVButton();
            });
        }

        private void SetPoolObjLayer(int layerId = 0)
        {
            for (int i = 0; i < _resetLayerObj.Length; i++)
            {
                ChineseCharacterUtility.ChangeLayer(_resetLayerObj[i].transform, layerId);
            }
        }

        /// <summary>
        /// Linear search by Transform identity; returns null when no widget matches.
        /// </summary>
        private SitFruitManItem_Widget GetFruitManW(List<SitFruitManItem_Widget> fruitItemWs, Transform tf)
        {
            SitFruitManItem_Widget manW = null;
            for (int i = 0; i < fruitItemWs.Count; i++)
            {
                if (tf == fruitItemWs[i].transform)
                {
                    manW = fruitItemWs[i];
                    break;
                }
            }

            return manW;
        }

        public void CheckTypeDoEvent(SitFruitManItem_Widget manItem)
        {
            // Clicks are dropped while the panel is refreshing or already complete, so one panel
            // cannot be scored twice.
            if (inRefreshing || isOverCurPanel)
            {
                return;
            }

            var isTrue  = _commandPanelW.showFruitTypeList.Contains(manItem.manType);
            var manType = manItem.manType;
            // The figure type is cast directly to an index into _chineseEF and the fall and
            // disappear arrays. Fallen figures play no effect or pronunciation.
            if (!manItem.isFall)
            {
                //播放声音特效
                PlayCharacterEFandAudio(_chineseEF[(int)manType]);
            }

            if (isGuideOver)
            {
                //取消提示
                _commandPanelW.CancleTip();
            }

            // A listed type ends the guide on the first correct click. ShowGreenLight receives
            // TrueClickGameCheck to count the panel. After the figure's true-click event, the
            // panel check runs JudgeIsGameOver and then JudgeIsRefesh.
            if (isTrue)
            {
                if (!isGuideOver)
                {
                    isGuideOver = true;
                    _commandPanelW.CancleTip();
                }

                //展示绿色光圈
                _commandPanelW.ShowGreenLight(manType, TrueClickGameCheck);


                manItem.ClickTrueEvent(() => { _commandPanelW.CheckIsTrueClick(manType, () =>
                {
                    JudgeIsGameOver();
                    JudgeIsRefesh();
                }); });
            }
            else
            {
                // An unlisted type gives the figure's false-click event two callbacks:
                // DisappearLastManItem, which moves it into its type's fall slot, and the panel's
                // CheckIsFalseClick.
                manItem.ClickFalseEvent(() => { DisappearLastManItem(manItem); }
                    , () => { _commandPanelW.CheckIsFalseClick(); });
            }
        }


        /// <summary>
        /// Acts only once the current panel is over. Input is unbound first. Then either the
        /// game-over branch stands every seated figure up and stops, or the slots are refreshed
        /// once no current figure has isOverShowing set.
        /// </summary>
        private void JudgeIsRefesh()
        {
            if (isOverCurPanel)
            {
                UnbindTVButton();
                
                if (isGameOver)
                {
                    for (int i = 0; i < _standPos.Length; i++)
                    {
                        if (_standPos[i].childCount != 0)
                        {
                            SitFruitManItem_Widget manItem = GetFruitManW(_existInGameItems, _standPos[i].GetChild(0));
                            manItem.SitToStand();
                        }
                    }


                    return;
                }


                //刷新站着的小人
                bool isReset = true;

                for (int i = 0; i < curFruitItems.Count; i++)
                {
                    if (curFruitItems[i].isOverShowing)
                    {
                        isReset = false;
                        break;
                    }
                }

                if (isReset)
                {
                    ResetClick();
                }
            }
        }

        /// <summary>
        /// Example: if slots 1 and 3 are empty, both get new figures and showTime becomes 0.5, so
        /// the panel refresh waits 0.5 s. If all four slots are occupied, the figures only stand up
        /// and the refresh is scheduled with a delay of 0.
        /// </summary>
        private void ResetClick()
        {
            inRefreshing = true;

            float showTime = 0;
            for (int i = 0; i < _standPos.Length; i++)
            {
                if (_standPos[i].childCount == 0)
                {
                    SupplementManItem(i);
                    if (showTime <= 0.5f)
                    {
                        showTime = 0.5f;
                    }
                }
                else
                {
                    SitFruitManItem_Widget manItem = GetFruitManW(_existInGameItems, _standPos[i].GetChild(0));
                    manItem.SitToStand();
                }
            }

            ChineseCharacterUtility.Invoke(RefSObject, () => { _commandPanelW.RefreshPanel(_commandNum, () =>
                {
                    inRefreshing   = false;
                    isOverCurPanel = false;

                    BindTVButton();
                }); }
                , showTime);
        }

        /// <summary>
        /// Counts one cleared command. On reaching _totalCommandNum, it marks the game over,
        /// cancels the tip, disables clicks on the current figures and releases TV input.
        /// </summary>
        public void TrueClickGameCheck()
        {
            _commandNum++;
            if (_commandNum >= _totalCommandNum)
            {
                isGameOver = true;
                _commandPanelW.CancleTip();
                for (int i = 0; i < curFruitItems.Count; i++)
                {
                    curFruitItems[i].SetClickEnable(false);
                }

                UnbindTVButton();
            }
        }

        /// <summary>
        /// Does nothing until TrueClickGameCheck has set isGameOver; after that, it fires the
        /// finish callback and hides the panel.
        /// </summary>
        private void JudgeIsGameOver()
        {
            if (isGameOver)
            {
                // _finishCallBack is the finish callback passed to Init, which is the Block's CompleteGame.
                _finishCallBack?.Invoke();
                _commandPanelW.HidePanel();
            }
        }


        /// <summary>
        /// Covers every figure in _existInGameItems, fallen and sinking ones included, not only the
        /// four current ones.
        /// </summary>
        public void AllHappyMethod()
        {
            //播放完成动画
            for (int i = 0; i < _existInGameItems.Count; i++)
            {
                _existInGameItems[i].SetBoolAnim("Vectory");
            }

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
        }

        /// <summary>
        /// Current figures that have not fallen are hidden at once. Every other figure still in the
        /// scene sinks through MoveDownAndRecycle. After 1 s, the layers return to 0 and the
        /// progress bar is shown.
        /// </summary>
        public void HideAllItemMethod()
        {
            List<SitFruitManItem_Widget> ignoreList = new List<SitFruitManItem_Widget>();

            for (int i = 0; i < curFruitItems.Count; i++)
            {
                if (!curFruitItems[i].isFall)
                {
                    curFruitItems[i].gameObject.SetActive(false);
                    ignoreList.Add(curFruitItems[i]);
                }
            }

            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");

            var existWList = ChineseCharacterUtility.Except(_existInGameItems.ToArray(), ignoreList);
            for (int i = 0; i < existWList.Count; i++)
            {
                MoveDownAndRecycle(existWList[i].transform);
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                SetPoolObjLayer(0);
                AppCore.Facade.SendNotification("characterlearningcmds_show_character_progress_bar");
            }, 1f);
        }

        /// <summary>
        /// 补充小人
        /// </summary>
        public void SupplementManItem(int index)
        {
            // Once the game is over, no new figures are spawned, so empty slots stay empty.
            if (isGameOver)
            {
                return;
            }

            var fruitM = _fruitManItemPools[index].GetItemByType<SitFruitManItem_Widget>();
            fruitM.InitMan(index, this);

            // Overwrites the slot's entry, so curFruitItems must already hold four entries from
            // InitGame.
            curFruitItems[index] = fruitM;

            _existInGameItems.Add(fruitM);

            fruitM.InitAppear(_standPos[index], _springChairWs[index]);
        }


        /// <summary>
        /// Each type keeps a two-step queue. The clicked figure goes into its type's fall slot. The
        /// figure already there moves to the disappear slot and shifts 1.5 units along local Z over
        /// 0.5 s. Anything already in the disappear slot sinks and is recycled. Example: three
        /// wrong clicks on type 2 leave the third figure fallen, the second disappearing and the
        /// first recycled.
        /// </summary>
        private void DisappearLastManItem(SitFruitManItem_Widget manItem)
        {
            int index = (int)manItem.manType;
            if (_disappearPos[index].childCount > 0)
            {
                // Both while loops end because reparenting removes the child from the slot:
                // MoveDownAndRecycle reparents to RecycleItem, and the second loop reparents to
                // the disappear slot.
                while (_disappearPos[index].childCount > 0)
                {
                    //将消失区域的小人全部回收
                    Transform fruit = _disappearPos[index].GetChild(0);
                    MoveDownAndRecycle(fruit);
                }
            }

            if (_fallDownPos[index].childCount > 0)
            {
                while (_fallDownPos[index].childCount > 0)
                {
                    Transform fallFruit = _fallDownPos[index].GetChild(0);
                    fallFruit.SetParent(_disappearPos[index]);
                    fallFruit.DOLocalMoveZ(1.5f, 0.5f).SetRelative(true).SetLink(fallFruit.gameObject);
                }
            }

            manItem.transform.SetParent(_fallDownPos[index]);
        }

        /// <summary>
        /// Reparents first so the caller's child count drops. The widget is looked up in
        /// _existInGameItems, removed from it when the swim-down completes, and hidden at that
        /// point if the game is over.
        /// </summary>
        private void MoveDownAndRecycle(Transform disMan)
        {
            disMan.SetParent(RecycleItem.transform);

            SitFruitManItem_Widget disManItem = GetFruitManW(_existInGameItems, disMan);

            disManItem.SwimDepthDisappear(() =>
            {
                _existInGameItems.Remove(disManItem);

                if (isGameOver)
                {
                    disManItem.gameObject.SetActive(false);
                }
            });
        }

        public void ShowDisappearEF(GameObject disAppearEF)
        {
        }

        /// <summary>
        /// Toggling the effect object off and then on re-triggers its activation on each click,
        /// even while it is already visible.
        /// </summary>
        private void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            chineseEF.SetActive(false);
            chineseEF.SetActive(true);
        }

        /// <summary>
        /// Called from the Block's CommonFinish; it restores layers, clears the tip and releases TV
        /// input without waiting for any animation.
        /// </summary>
        public void ForceExitGame()
        {
            SetPoolObjLayer(0);

            _commandPanelW.CancleTip();
            UnbindTVButton();
        }

        // Tv Button
        public void BindTVButton(bool isShowTip = true)
        {
            // Does nothing off TV. Each call adds a new RemoteControlItemConfig component with one
            // entry per current figure, anchored at its TipPos child and using the scene camera.
            // It then registers the figures and that config under the default manifest, and with
            // isShowTip selects the first figure whose type is on the panel.
            if (_isTV)
            {
                _isBindTVButton = true;
                var manifestName = TVRemoteProxy.DefaultManifestName;
                var itemConfig   = gameObject.AddComponent<RemoteControlItemConfig>();

                var objs      = new GameObject[curFruitItems.Count];
                var sceneCam  = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;


                for (int i = 0; i < curFruitItems.Count; i++)
                {
                    objs[i] = curFruitItems[i].gameObject;

                    var infos = new RemoteControlItemConfigInfo();
                    infos.item   = objs[i];
                    infos.anchor = curFruitItems[i].transform.Find("TipPos").gameObject;
                    infos.camera = sceneCam;
                    itemConfig.configs.Add(infos);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, itemConfig);


                if (isShowTip)
                {
                    //设置默认选中的为正确的按钮
                    for (int i = 0; i < curFruitItems.Count; i++)
                    {
                        if (_commandPanelW.showFruitTypeList.Contains(curFruitItems[i].manType))
                        {
                            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, curFruitItems[i].gameObject);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns early when the GameObject is gone or nothing is bound. Otherwise it removes
        /// buttons for the figures in curFruitItems at unbind time, drops the config, clears the
        /// bound flag and hides the remote cursor.
        /// </summary>
        public void UnbindTVButton()
        {
            if (gameObject == null)
            {
                return;
            }

            if (!_isBindTVButton)
            {
                return;
            }


            if (ChineseCharacterUtility.IsTV())
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                var objs         = new GameObject[curFruitItems.Count];


                for (int i = 0; i < curFruitItems.Count; i++)
                {
                    objs[i] = curFruitItems[i].gameObject;
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);
                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
