/*
 * Runs the bottom-right entry menu of the story map: a mediator reacts to named notifications and
 * drives a view whose GameObjects and button widgets are found under SafeArea/_RightDown. Layout
 * is rebuilt in a fixed sequence: SetButtonActive picks the visible buttons from player switches
 * and stored progress, SetButtonPos lays them out in slots, SetBackgroundSizeX stretches the
 * backing panel to fit, and SetButtonInteractable enables them. The mediator gets its proxies and
 * creates its lists in OnRegistered, and it registers a scene-level EntryButtonMenuProxy on the
 * button container that OnRemoved takes down again.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.Download;
using System.Linq;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Frm_EntryMenuMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_EntryMenuMediator";

        /// <summary>
        /// Null if the component passed to the constructor is not a UI_Frm_EntryMenuView, because
        /// the constructor casts with 'as'.
        /// </summary>
        private readonly UI_Frm_EntryMenuView _view;

        private SegmentDownloadProxy _downloadProxy;

        private SegmentProxy _segmentProxy;

        private StorageBabyInfoProxy _babyInfoProxy;

        private StorageCommonDataProxy _commonDataProxy;

        private GameProxy _gameProxy;

        /// <summary>
        /// Slot positions, rebuilt with one entry per listed button each time SetButtonActive runs.
        /// </summary>
        private List<Vector3> _buttonPos;

        /// <summary>
        /// Buttons listed by the last SetButtonActive call, in slot order; ExitParent also compares
        /// against it to decide whether a rebuild is needed.
        /// </summary>
        private List<EntryButtonBaseWidget> _menuButton;

        /// <summary>
        /// The most recent move tween, kept so that KillMoveTween can stop it.
        /// </summary>
        private Tween _rightDownTween;

        private EntryButtonMenuProxy _entryButtonMenuProxy;

        /// <summary>
        /// Canvas added to RightDown by ChangeWindowsLayer; its presence blocks a second
        /// AddComponent.
        /// </summary>
        private Canvas _canvas;

        /// <summary>
        /// Last sprite-button position sent for the click guide. Repeated guide notices at an
        /// unchanged position are ignored.
        /// </summary>
        private Vector3 _spriteEntryVec = Vector3.zero;

        public UI_Frm_EntryMenuMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_EntryMenuView;
        }

        /// <summary>
        /// Every name listed here needs a case in HandleNotices, because unmatched names fall into
        /// the empty default branch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string> {
                "storymapcmds_guide_click_sprite_island_ui",
                "storymapcmds_tip_click_sprite_island_ui",
                "storymapcmds_get_wordtable_ui",
                "storymapcmds_set_enable_contorl",
                "entrycmds_init_entry_menu_button",
                "entrycmds_set_right_down_button",
                "entrycmds_exit_parent",
                "storymapcmds_hide_map_menu_ui",
                "storymapcmds_show_map_menu_ui",
                "entrycmds_move_in",
                "entrycmds_move_out",
                "entrycmds_kill_move_tween",
                "entrycmds_bridge_entry_button",
                "entrycmds_change_windows",
                "entrycmds_change_default",
                "storymapcmds_change_sprite_layer"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storymapcmds_guide_click_sprite_island_ui":
                    //主菜单精灵岛按钮提示箭头
                    Vector3 tempVec = _view.EntryButtonSprite.transform.position;
                    // The three guide notices go out only when the button has moved since the last
                    // send, so a repeated request at the same position shows no duplicate guide.
                    if (_spriteEntryVec != tempVec)
                    {
                        _spriteEntryVec = tempVec;
                        SendNotification("appcmd_show_click_guide", _spriteEntryVec);
                        SendNotification("appcmd_show_arrow_guide", _spriteEntryVec);
                        // The extra 180f goes out as a second argument with the mask notice only.
                        SendNotification("appcmd_show_mask_guide", _spriteEntryVec, 180f);
                    }
                    break;
                case "storymapcmds_tip_click_sprite_island_ui":
                    _view.EntryButtonSprite_Widget.ShowGuideEffect();
                    break;
                case "storymapcmds_get_wordtable_ui":
                    //返回识字表按钮位置
                    SendNotification("storymapcmds_return_wordtable_ui", _view.EntryButtonWordLibrary.transform);
                    break;
                case "storymapcmds_set_enable_contorl":
                    // args[0] must be a boxed bool, or the cast throws.
                    SetButtonInteractable((bool)args[0]);
                    break;
                case "entrycmds_init_entry_menu_button":
                    InitButtons();
                    break;
                case "entrycmds_set_right_down_button":
                    SetRightDownButton((bool)args[0]);
                    break;
                case "entrycmds_exit_parent":
                    // Button states are refreshed before ExitParent, which may then rebuild the
                    // whole layout.
                    RefreshInitButton();
                    ExitParent();
                    break;
                case "storymapcmds_hide_map_menu_ui":
                    _view.gameObject.SetActive(false);
                    break;
                case "storymapcmds_show_map_menu_ui":
                    _view.gameObject.SetActive(true);
                    break;
                case "entrycmds_move_in":
                    // With no arguments the slide-in falls back to 0.3 seconds, which matches
                    // MoveIn's default.
                    if (args.Length != 0)
                    {
                        MoveIn((float)args[0]);
                    }
                    else
                    {
                        MoveIn(0.3f);
                    }
                    break;
                case "entrycmds_move_out":
                    MoveOut();
                    break;
                case "entrycmds_kill_move_tween":
                    KillMoveTween();
                    break;
                // Expected args: [0] notice name, [1] button index, [2] count of extra arguments,
                // then that many extras from args[3] on. The child at index + 1 of RightDownRect
                // is the target, so index 0 is the second child. Example: {name, 2, 1, x} sends
                // name with {child 3, x}. With a count of 0, only the child is sent.
                case "entrycmds_bridge_entry_button"://跳转，可传参数
                    string cmdName = (string)args[0];
                    int index = (int)args[1];
                    int len = (int)args[2];
                    if (len > 0)
                    {
                        object[] objects = new object[len + 1];
                        objects[0] = _view.RightDownRect.transform.GetChild(index + 1);
                        // Copies args[3] .. args[2 + len] into objects[1] .. objects[len], after
                        // the target child.
                        for (int i = 1; i < len + 1; i++)
                        {
                            objects[i] = args[3 + i - 1];
                        }

                        SendNotification(cmdName, objects);
                    }
                    else
                    {
                        SendNotification(cmdName, _view.RightDownRect.transform.GetChild(index + 1));
                    }
                    break;
                case "entrycmds_change_windows":
                    ChangeWindowsLayer();
                    break;
                case "entrycmds_change_default":
                    ChangeDefaultLayer();
                    break;
                case "storymapcmds_change_sprite_layer":
                    _view.EntryButtonSprite_Widget.ChangeButtonAndEffectLayer();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Lifts RightDown into the "Window Layer" sorting layer at order 1 by giving it its own
        /// overriding Canvas. The null check keeps a second notice from adding another Canvas.
        /// </summary>
        private void ChangeWindowsLayer()
        {
            if (_canvas != null)
                return;
            _canvas = _view.RightDown.AddComponent<Canvas>();
            _canvas.overrideSorting = true;
            _canvas.sortingLayerName = "Window Layer";
            _canvas.sortingOrder = 1;
        }
        /// <summary>
        /// Destroys the overriding Canvas so RightDown sorts with its parent again.
        /// </summary>
        private void ChangeDefaultLayer()
        {
            if (_canvas != null)
            {
                Object.Destroy(_canvas);
            }
        }
        /// <summary>
        /// Slides the panel to anchored Y 50 over the given seconds. SetLink ties the tween to the
        /// RightDown GameObject, so DOTween kills it when that object is destroyed.
        /// </summary>
        private void MoveIn(float time = 0.3f)
        {
            _rightDownTween = _view.RightDownRect
                                 .DOAnchorPosY(50f, time)
                                 .SetLink(_view.RightDown);
        }

        /// <summary>
        /// Snaps the panel to anchored Y -500 at once, because the duration is 0.
        /// </summary>
        private void MoveOut()
        {
            _rightDownTween = _view.RightDownRect
                                 .DOAnchorPosY(-500f, 0)
                                 .SetLink(_view.RightDown);
        }

        private void KillMoveTween()
        {
            if (_rightDownTween != null)
                _rightDownTween.Kill();
        }

        /// <summary>
        /// Binds each widget to its segment data and download proxy. The animation button gets no
        /// segment and no download proxy.
        /// </summary>
        private void InitButtons()
        {
            _view.EntryButtonSprite_Widget.InitButton(_segmentProxy.GetStoryMapUIEntrySpriteSegment(true), _downloadProxy, StoryMapProxy.EntryButtonType.精灵岛);
            _view.EntryButtonTraining_Widget.InitButton(_segmentProxy.GetStoryMapUIEntryTrainingSegment(), _downloadProxy, StoryMapProxy.EntryButtonType.精灵训练);
            _view.EntryButtonAnimation_Widget.InitButton(null, null, StoryMapProxy.EntryButtonType.汉字动画);
            _view.EntryButtonExtracurricular_Widget.InitButton(_segmentProxy.GetStoryMapUIEntryExtracurricularSegment(), _downloadProxy, StoryMapProxy.EntryButtonType.课外拓展);
            _view.EntryButtonWordLibrary_Widget.InitButton(_segmentProxy.GetStoryMapUIEntryWordLibrarySegment(), _downloadProxy, StoryMapProxy.EntryButtonType.识字表);
            _view.EntryHolidayGame_Widget.InitButton(_segmentProxy.GetHolidaySegments(true, HolidayType.无), _downloadProxy, StoryMapProxy.EntryButtonType.节日按钮);
        }

        /// <summary>
        /// Refreshes the same widgets as InitButtons with freshly fetched segments, except the
        /// animation button, which has no segment.
        /// </summary>
        private void RefreshInitButton()
        {
             _view. EntryButtonSprite_Widget.RefreshButtonState(_segmentProxy.GetStoryMapUIEntrySpriteSegment(true));
            _view.EntryButtonTraining_Widget.RefreshButtonState(_segmentProxy.GetStoryMapUIEntryTrainingSegment());
            _view.EntryButtonExtracurricular_Widget.RefreshButtonState(_segmentProxy.GetStoryMapUIEntryExtracurricularSegment());
            _view.EntryButtonWordLibrary_Widget.RefreshButtonState(_segmentProxy.GetStoryMapUIEntryWordLibrarySegment());
            _view.EntryHolidayGame_Widget.RefreshButtonState(_segmentProxy.GetHolidaySegments(true, HolidayType.无));
        }
        /// <summary>
        /// Enables or disables five widgets together; the holiday widget is not touched here.
        /// </summary>
        private void SetButtonInteractable(bool interactable)
        {
            _view.EntryButtonWordLibrary_Widget.SetControlInteractable(interactable);
            _view.EntryButtonExtracurricular_Widget.SetControlInteractable(interactable);
            _view.EntryButtonAnimation_Widget.SetControlInteractable(interactable);
            _view.EntryButtonTraining_Widget.SetControlInteractable(interactable);
            _view.EntryButtonSprite_Widget.SetControlInteractable(interactable);
        }
        /// <summary>
        /// In the first guided checkpoint on the map scene, the whole panel is hidden and no layout
        /// is done. Otherwise the full rebuild runs with the given flag.
        /// </summary>
        private void SetRightDownButton(bool isInteractable)
        {
            if (_gameProxy.IsGuideFirstCheckpoint() && _gameProxy.Config.IsMapScene())
            {
                _view.RightDown.SetActive(false);
                return;
            }
            SetButtonActive(isInteractable);
            SetButtonPos();
            SetBackgroundSizeX();
            SetButtonInteractable(isInteractable);
        }
        /// <summary>
        /// Rebuilds the layout only when a button's expected visibility differs from its membership
        /// in _menuButton. The sprite button is compared only once more than one sprite is owned or
        /// a tool is unlocked. Animation and extracurricular are always compared. The rebuild
        /// passes true as the flag.
        /// </summary>
        private void ExitParent()
        {
            bool changeEntryButton = false;
            if (_commonDataProxy.GotSprites.Count > 1 || _commonDataProxy.UnlockToolDatas.Count > 0)
            {
                if (_babyInfoProxy.SpriteIslandState != _menuButton.Contains(_view.EntryButtonSprite_Widget))
                    changeEntryButton = true;
            }
            if (_babyInfoProxy.VideoSwitch != _menuButton.Contains(_view.EntryButtonAnimation_Widget) || ExtracurricularSwitch() != _menuButton.Contains(_view.EntryButtonExtracurricular_Widget))
                changeEntryButton = true;
            if (!changeEntryButton)
                return;
            SetButtonActive(true);
            SetButtonPos();
            SetBackgroundSizeX();
            SetButtonInteractable(true);
        }
        /// <summary>
        /// True when any one of the history, poem or reading switches is on.
        /// </summary>
        private bool ExtracurricularSwitch()
        {
            return _babyInfoProxy.HistorySwitch || _babyInfoProxy.PoemSwitch || _babyInfoProxy.ReadingSwitch;
        }
        //设置按钮可显示
        private void SetButtonActive(bool interactable)
        {
            //配置数组
            _menuButton.Clear();
            // The slot list is cleared with the button list and refilled at the end, so both
            // lengths match.
            _buttonPos.Clear();
            // Word library and training are always listed first. The order of the Add calls sets
            // the slot order.
            _menuButton.Add(_view.EntryButtonWordLibrary_Widget);
            _menuButton.Add(_view.EntryButtonTraining_Widget);
            if (ExtracurricularSwitch())
            {
                _menuButton.Add(_view.EntryButtonExtracurricular_Widget);
                _view.EntryButtonExtracurricular.SetActive(true);
            }
            else
                _view.EntryButtonExtracurricular.SetActive(false);
            // The animation button also needs IsPreinstall to be false, beyond the video switch.
            if (_babyInfoProxy.VideoSwitch && !ChineseCharacterUtility.IsPreinstall())
            {
                _menuButton.Add(_view.EntryButtonAnimation_Widget);
                _view.EntryButtonAnimation.SetActive(true);
            }
            else

                _view.EntryButtonAnimation.SetActive(false);
            if (_babyInfoProxy.SpriteIslandState)
            {
                // A non-interactable rebuild lists the sprite button even without the usual
                // progress. A rebuild from ExitParent passes true, so it needs more than one
                // sprite or an unlocked tool.
                if (_commonDataProxy.GotSprites.Count > 1 || _commonDataProxy.UnlockToolDatas.Count > 0 || !interactable)
                {
                    // buttonStatus becomes true when tools are unlocked but at most one sprite is
                    // owned. Nothing here sets it back to false.
                    if (_commonDataProxy.UnlockToolDatas.Count > 0 && _commonDataProxy.GotSprites.Count <= 1)
                        SetSpriteEntryButtonStatus(true);
                    _menuButton.Add(_view.EntryButtonSprite_Widget);
                    _view.EntryButtonSprite.SetActive(true);
                }
                else
                    _view.EntryButtonSprite.SetActive(false);
            }
            else
                _view.EntryButtonSprite.SetActive(false);
            // The holiday button is added to the list and activated here, or hidden otherwise.
            if (ShowHolidayGameButton())
            {
                _menuButton.Add(_view.EntryHolidayGame_Widget);
                _view.EntryHolidayGame.SetActive(true);
                
            }
            else
                _view.EntryHolidayGame.SetActive(false);
            // Slot i sits at x = -30 - 155 * i, y = 70, so with three buttons the x values are
            // -30, -185 and -340.
            for (int i = 0; i < _menuButton.Count; i++)
            {
                _buttonPos.Add(new Vector3(-30 - 155 * i, 70));
            }
        }
        // 添加节日按钮展示情况
        private bool ShowHolidayGameButton()
        {
            // Runs the forced-unlock check before the holiday type is read, so the type reflects
            // that check.
            _gameProxy.CheckIsNeedForceUnlockData(true, true);
            HolidayType holidayType = AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy)).GetCurrentHolidayType(true);
            // Only the two holiday types below show the button, each loading its own icon into the
            // widget first. Any other type hides it.
            if (holidayType == HolidayType.端午节)
            {
                _view.EntryHolidayGame_Widget.LoadIcon(holidayType, "_com#storymap/ui/地图ui加载/赛龙舟 .png", "赛龙舟");
                return true;
            }
            if (holidayType == HolidayType.游泳比赛)
            {
                _view.EntryHolidayGame_Widget.LoadIcon(holidayType, "_com#storymap/ui/地图ui加载/游泳比赛.png", "游泳比赛");
                return true;
            }

            return false;
        }
        //设置按钮位置
        private void SetButtonPos()
        {
            // Only active buttons take a slot. posIndex is clamped to the last slot, so extra
            // active buttons share that position instead of indexing past the list.
            int posIndex = 0;
            for (int i = 0; i < _menuButton.Count; i++)
            {
                if (_menuButton[i].gameObject.activeSelf)
                {
                    if (posIndex >= _buttonPos.Count)
                        posIndex = _buttonPos.Count - 1;
                    _menuButton[i].rectTrans.anchoredPosition3D = _buttonPos[posIndex];
                    posIndex++;
                }
            }
        }
        private void SetSpriteEntryButtonStatus(bool status)
        {
            _view.EntryButtonSprite_Widget.buttonStatus = status;
        }
        //设置底板上按钮的数量
        private void SetBackgroundSizeX()
        {
            // Width grows 125 per listed button from a base of 305, at a fixed height of 86; with
            // three buttons it is 680.
            _view.RightDownBg_RectTransform.sizeDelta = new Vector2(305 + _menuButton.Count * 125, 86);
        }

        /// <summary>
        /// Must run before any layout notice, because the handlers use these proxies and the two
        /// lists created here.
        /// </summary>
        protected override void OnRegistered()
        {
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _menuButton = new List<EntryButtonBaseWidget>();
            _buttonPos = new List<Vector3>();
            // The menu proxy wraps RightDownRect's transform and is looked up straight after
            // registration, so OnRemoved can tell whether there is one to remove.
            AppCore.Facade.RegisterSceneProxy(new EntryButtonMenuProxy(_view.RightDownRect.transform));
            _entryButtonMenuProxy = AppCore.Facade.GetProxy<EntryButtonMenuProxy>(nameof(EntryButtonMenuProxy));
        }

        protected override void OnRemoved()
        {
            // Removal is skipped when the lookup at registration returned null.
            if(_entryButtonMenuProxy!=null)
            {
                AppCore.Facade.RemoveProxy(nameof(EntryButtonMenuProxy));
            }     
        }
    }
    /// <summary>
    /// Locates the entry-menu GameObjects in the prefab, attaches a widget to each button and hands
    /// itself to a new mediator.
    /// </summary>
    public class UI_Frm_EntryMenuView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "_com#storymap/prefab/ui/ui_frm_entrymenu.prefab";

        /// <summary>
        /// The container for the menu; it is moved by the tweens, hidden in the first guided
        /// checkpoint, and takes the overriding Canvas.
        /// </summary>
        public GameObject RightDown { get; private set; }

        public RectTransform RightDownRect { get; private set; }

        //底板
        public GameObject RightDownBg { get; private set; }

        /// <summary>
        /// Resized by SetBackgroundSizeX to match the number of listed buttons.
        /// </summary>
        public RectTransform RightDownBg_RectTransform { get; private set; }

        public GameObject EntryButtonWordLibrary { get; private set; }

        public EntryButtonWordLibraryWidget EntryButtonWordLibrary_Widget { get; private set; }

        public GameObject EntryButtonExtracurricular { get; private set; }

        public EntryButtonExtracurricularWidget EntryButtonExtracurricular_Widget { get; private set; }

        public GameObject EntryButtonAnimation { get; private set; }

        public EntryButtonAnimationWidget EntryButtonAnimation_Widget { get; private set; }

        public GameObject EntryButtonTraining { get; private set; }

        public EntryButtonTrainingWidget EntryButtonTraining_Widget { get; private set; }
        
        public GameObject EntryButtonSprite { get; private set; }

        public EntryButtonSpriteWidget EntryButtonSprite_Widget { get; private set; }

        public GameObject EntryHolidayGame { get; private set; }

        public  EntryHolidayGameWidget EntryHolidayGame_Widget { get; private set; }
        /// <summary>
        /// Reads the button GameObjects set in InitFinder, so those must already be found. The
        /// widgets are attached before PureMVCUtil.InitViewMediator is called.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Frm_EntryMenuMediator mediator = new UI_Frm_EntryMenuMediator(this);
            EntryButtonWordLibrary_Widget = mediator.AddWidget<EntryButtonWordLibraryWidget>(EntryButtonWordLibrary.transform);
            EntryButtonExtracurricular_Widget = mediator.AddWidget<EntryButtonExtracurricularWidget>(EntryButtonExtracurricular.transform);
            EntryButtonAnimation_Widget = mediator.AddWidget<EntryButtonAnimationWidget>(EntryButtonAnimation.transform);
            EntryButtonTraining_Widget = mediator.AddWidget<EntryButtonTrainingWidget>(EntryButtonTraining.transform);
            EntryButtonSprite_Widget = mediator.AddWidget<EntryButtonSpriteWidget>(EntryButtonSprite.transform);
            EntryHolidayGame_Widget = mediator.AddWidget<EntryHolidayGameWidget>(EntryHolidayGame.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        /// <summary>
        /// Every path is relative to this view's transform and sits under SafeArea/_RightDown.
        /// RightDownRect and RightDownBg_RectTransform are taken from the objects found here.
        /// </summary>
        protected override void InitFinder()
        { 
            RightDown = FindObject("SafeArea/_RightDown", transform);
            RightDownRect = RightDown.GetComponent<RectTransform>();
            RightDownBg = FindObject("SafeArea/_RightDown/BG2", transform);
            RightDownBg_RectTransform = RightDownBg.GetComponent<RectTransform>();
            EntryButtonWordLibrary = FindObject("SafeArea/_RightDown/EntryButtonWordLibrary", transform);
            EntryButtonExtracurricular = FindObject("SafeArea/_RightDown/EntryButtonExtracurricular", transform);
            EntryButtonAnimation = FindObject("SafeArea/_RightDown/EntryButtonAnimation", transform);
            EntryButtonTraining = FindObject("SafeArea/_RightDown/EntryButtonTraining", transform);
            EntryButtonSprite = FindObject("SafeArea/_RightDown/EntryButtonSprite", transform);
            EntryHolidayGame = FindObject("SafeArea/_RightDown/EntryHolidayGame", transform);
        }
    }
}
