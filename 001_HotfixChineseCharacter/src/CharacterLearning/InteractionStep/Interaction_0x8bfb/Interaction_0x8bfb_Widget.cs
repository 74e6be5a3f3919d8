/*
 * Runs a reading mini-game in which four fruit characters are clicked to answer the commands shown
 * on a panel. InitGame builds the panel, the four items and four colored copies of the character
 * effect, and StartGame then moves the camera, fills the panel and enables clicks. Update turns
 * each finished click or touch into a hit test, and CheckTypeDoEvent checks the type against the
 * panel's list. The fields inRefreshing, isOverCurPanel, commandNum and isGameOver are shared with
 * the panel and items through the SetData(this) back-references. They drive the cycle of
 * refreshing the panel until totalCommandNum correct checks end the game and fire finishAction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
public class Interaction_0x8bfb_Widget : InteractionBaseWidget
{
    //游戏结束执行方法
    public Action finishAction;
    /// <summary>
    /// Built in InitializeWord, so it is null until InitGame has run.
    /// </summary>
    public ReadCommandPanel commandPanel;
    /// <summary>
    /// Holds watermelon, orange, peach and apple in that order; StartGame picks index 2, the peach,
    /// as the TV default.
    /// </summary>
    public ReadFruitManItem[] fruitManItems;

    //当前关卡是否已经过了第一关指导
    public bool isGuideOver = false;
    /// <summary>
    /// Set only by TrueClickGameCheck; once true, JudgeIsRefesh stops refreshing and plays the
    /// ending animation instead.
    /// </summary>
    public bool isGameOver = false;

    //指令路数
    public int commandNum = 0;
    //游戏正在刷新中
    public bool inRefreshing = false;
    /// <summary>
    /// Read here but never set true in this class; while it is true, Update ignores input, and
    /// JudgeIsRefesh acts only when it is true.
    /// </summary>
    public bool isOverCurPanel = false;

    Camera _mainCamera;
    public string character;
    //列表
    public List<ReadFruitManItem> standReadManItems = new List<ReadFruitManItem>();
    //一共游戏步数
    public int totalCommandNum = 5;
    /// <summary>
    /// Cached once in InitializeWord; BindTVButton uses it, while UnbindTVButton asks
    /// ChineseCharacterUtility.IsTV() again.
    /// </summary>
    private bool _isTV;

    //AB包名称
    public const string AB = nameof(Interaction_0x8bfb);

    //初始化元素
    protected void InitializeWord(string word)
    {
        // The Initialize call must come first, because the AddWidget calls below use scene objects
        // found by InitFinder.
        Initialize();
        commandPanel = AddWidget<ReadCommandPanel>(CommandPanel.transform).SetData(this);
        // Each item gets its desk animator, its colored character holder, a colored object and its
        // fruit type, so array index and fruit type stay paired.
        fruitManItems = new ReadFruitManItem[]
        {
            AddWidget<ReadFruitManItem>(ReaFruitManItems0.transform).SetData(this, Pag_itemList4.GetComponent<Animator>(), GreenChiese, Red,ReadFruitManType.Watermelon),
            AddWidget<ReadFruitManItem>(ReaFruitManItems1.transform).SetData(this, Pag_itemList5.GetComponent<Animator>(), OrangeChiese, Purce,ReadFruitManType.Orange),
            AddWidget<ReadFruitManItem>(ReaFruitManItems2.transform).SetData(this, Pag_itemList6.GetComponent<Animator>(), RedChiese, Blue,ReadFruitManType.Peach),
            AddWidget<ReadFruitManItem>(ReaFruitManItems3.transform).SetData(this, Pag_itemList7.GetComponent<Animator>(), BigredChiese, Green,ReadFruitManType.Apple)
        };
        // Used by Update to cast rays from the screen, so clicks are tested against the scene
        // camera rather than a UI camera.
        _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        // Registers Update as a per-frame callback on this object, since the widget is not itself
        // a MonoBehaviour Update target here.
        gameObject.HandleUpdateEvent(Update);

        // One copy of the character is loaded for each of the four colored holders, each with its
        // own face color.
        LoadCharacter(word, OrangeChiese.transform, "#C87008");
        LoadCharacter(word, GreenChiese.transform, "#20D901");
        LoadCharacter(word, RedChiese.transform, "#FF879A");
        LoadCharacter(word, BigredChiese.transform, "#FF4C69");

        _isTV = ChineseCharacterUtility.IsTV();
    }
    /// <summary>
    /// Briefly activates the parent so the effect can be instantiated and set up under it, then
    /// hides it again; the holder stays inactive until other code shows it. With no color given,
    /// the face color defaults to the light blue passed as oul.
    /// </summary>
    void LoadCharacter(string name, Transform parent, string oul = "#62B9FF")
    {
        parent.gameObject.SetActive(true);
        // Sent before the effect is created, once for each of the four holders.
        AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
        GameObject characterEffectGo = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, parent);
        CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffectGo.transform);

        characterEffectWidget.GetCharacterEffect(name, CharacterEffectType.少位移字);

        Color outColor = Color.white;
        Color faceColor = Color.white;
        // Only the face color takes the oul value, while the outline is always white.
        ColorUtility.TryParseHtmlString(oul, out faceColor);
        ColorUtility.TryParseHtmlString("#FFFFFF", out outColor);
        characterEffectWidget.SetFaceColor(faceColor);
        characterEffectWidget.SetOutLineColor(outColor);

        parent.gameObject.SetActive(false);
    }
    //初始化游戏
    public void InitGame(string word)
    {
        // Stored before building the widgets, because they receive this widget through SetData and
        // may read it.
        character = word;
        InitializeWord(word);
        // Runs after InitializeWord, so every item already has its animator, holders and type.
        for (int i = 0; i < fruitManItems.Length; i++)
        {
            fruitManItems[i].InitMan();
        }
    }
    //游戏开始倒计时后运行播放
    public void StartGame()
    {
        // The 0.6 second camera move matches the 0.6 second delay below, so the panel appears
        // after the camera arrives.
        AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint.transform, 0.6f);

        ChineseCharacterUtility.Invoke(RefSObject, () =>
        {
            // With standReadManItems still empty, ResetClick waits 0 seconds, so the first panel
            // refresh starts right away with commandNum 0.
            ResetClick();
            commandPanel.ShowPanel(.3f, () =>
            {
                for (int i = 0; i < fruitManItems.Length; i++)
                {
                    fruitManItems[i].SetClickEnable(true);
                }
                // Shows the first hint; it stays up during the guide until the first correct click
                // cancels it.
                commandPanel.InvokeTip(1);

                BindTVButton();
                // Guards the index 2 access in case fewer than three items exist.
                if (this.fruitManItems != null && this.fruitManItems.Length > 2)
                {
                    SetDefaultButton(fruitManItems[2].gameObject);
                }
            });
        }, .6f);
    }
    //确定点击物体
    public void Update()
    {
        // Blocks clicks while the panel refreshes, after the current panel is done, or when the
        // pointer is over UI, so a UI tap never reaches the scene.
        if (inRefreshing || isOverCurPanel || ChineseCharacterUtility.IsPointerOverUIObject())
        {
            return;
        }
        // Input.mousePosition is used even for touches, so a touch must also update the mouse
        // position for the ray to start at the touch point.
        if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            //鼠标点击对象时候向外发射一条射线
            RaycastHit[] raycastHitReceiver = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition));
            foreach (var raycastHit in raycastHitReceiver)
            {
                // Only colliders tagged Respawn count, and a hit matches an item only when the
                // collider is on the item's own transform, not on a child.
                if (raycastHit.collider.CompareTag("Respawn"))
                {
                    foreach (var node in fruitManItems)
                    {
                        //鼠标单击对象为本身物体
                        if (node.transform == raycastHit.collider.transform)
                        {
                            // The break only leaves the item search, so every tagged collider
                            // along the ray is still checked.
                            CheckTypeDoEvent(node);
                            break;
                        }
                    }
                }
            }
        }
    }
    //检查点击是否正确
    public void CheckTypeDoEvent(ReadFruitManItem manItem)
    {
        // The click is correct when the clicked fruit type is in the panel's current list, for
        // example Peach when the command lists Peach.
        bool isTrue = commandPanel.showFruitTypeList.Contains(manItem.manType);
        ReadFruitManType manType = manItem.manType;
        // After the guide, any click, right or wrong, removes the hint; during the guide a wrong
        // click leaves it showing.
        if (isGuideOver)
        {
            commandPanel.CancleTip();
        }
        if (isTrue)
        {
            if (!isGuideOver)
            {
                isGuideOver = true;
                commandPanel.CancleTip();
            }
            // TrueClickGameCheck is handed to the panel as the callback that advances commandNum.
            commandPanel.ShowGreenLight(manType, TrueClickGameCheck);
            // The item's own reaction runs first, then the panel records the right answer, and
            // only then are game over and refresh checked.
            manItem.ClickTrueEvent(() =>
            {
                commandPanel.CheckIsTrueClick(manType, () =>
                {
                    JudgeIsGameOver();
                    JudgeIsRefesh();
                });
            });
        }
        else
        {
            // On a wrong answer the panel is told only after the item's wrong-click reaction
            // finishes.
            manItem.ClickFalseEvent(commandPanel.CheckIsFalseClick);
        }
    }
    //游戏重启检测
    void JudgeIsRefesh()
    {
        // Nothing happens until isOverCurPanel marks the current command as done.
        if (isOverCurPanel)
        {
            if (isGameOver)
            {
                // At game over, every item not in standReadManItems sets its TakeBook animator
                // bool.
                List<ReadFruitManItem> errorManItems = new List<ReadFruitManItem>();
                foreach (var node in fruitManItems)
                {
                    if (!standReadManItems.Contains(node))
                        errorManItems.Add(node);
                }
                if (errorManItems.Count != 0)
                {
                    for (int i = 0; i < errorManItems.Count; i++)
                    {
                        errorManItems[i].SetBoolAnim("TakeBook");
                    }
                }
            }
            else
            {
                // The next command is loaded only when no standing item is still showing;
                // otherwise a later call must trigger the reset.
                bool isContinueTrue = true;
                //看游戏里的人有没有在展示
                for (int i = 0; i < standReadManItems.Count; i++)
                {
                    if (standReadManItems[i].isOverShowing)
                    {
                        isContinueTrue = false;
                        break;
                    }
                }

                if (isContinueTrue)
                {
                    ResetClick();
                }
            }
        }
    }
    //重置点击
    void ResetClick()
    {
        // Blocks Update input until RefreshPanel calls back.
        inRefreshing = true;
        float showT = 0;
        // Standing items are put to sleep first, and the panel waits 0.5 seconds for that; with
        // none standing there is no wait.
        if (standReadManItems.Count != 0)
        {
            showT = 0.5f;
            for (int i = 0; i < standReadManItems.Count; i++)
            {
                standReadManItems[i].SetToSleep();
            }
        }
        // Cleared before the delay, so items added later belong to the next command.
        standReadManItems.Clear();
        ChineseCharacterUtility.Invoke(RefSObject, () =>
        {
            // commandNum tells the panel which command step to show, and its callback is the only
            // place that clears inRefreshing and isOverCurPanel.
            commandPanel.RefreshPanel(commandNum, () =>
            {
                inRefreshing = false;
                isOverCurPanel = false;
            });
        }, showT);
    }
    //如果是正确的方法
    public void TrueClickGameCheck()
    {
        // With totalCommandNum 5, the fifth call raises commandNum from 4 to 5, which makes 5 >= 5
        // and ends the game.
        commandNum++;

        if (commandNum >= totalCommandNum)
        {
            isGameOver = true;
            commandPanel.CancleTip();

            for (int i = 0; i < fruitManItems.Length; i++)
            {
                fruitManItems[i].SetClickEnable(false);
            }

            // Clicks are disabled and the TV binding is removed as soon as the last step is
            // counted.
            UnbindTVButton();
        }
    }
    //游戏结束检测
    void JudgeIsGameOver()
    {
        // UnbindTVButton may already have run from TrueClickGameCheck; its _isBindTVButton flag
        // makes a second call do nothing.
        if (isGameOver)
        {
            UnbindTVButton();
            finishAction?.Invoke();
            commandPanel.HidePanel(.5f);
        }
    }
    //隐藏所有点击物体
    public void HideAllItemMethod()
    {
        // Returns if InitGame never ran; null entries are skipped with ?. as well.
        if (fruitManItems == null)
        {
            return;
        }

        for (int i = 0; i < fruitManItems.Length; i++)
        {
            //点击物体隐藏
            fruitManItems[i]?.ShowHideMan();
        }
    }

        
    /// <summary>
    /// Set only when TV bindings were added, so UnbindTVButton removes nothing on other devices.
    /// </summary>
    bool _isBindTVButton;
    public void BindTVButton()
    {
        // On non-TV devices nothing is registered and the flag stays false.
        if (_isTV)
        {
            _isBindTVButton = true;
            
            var keyName = TVRemoteProxy.DefaultManifestName;
            // A new RemoteControlItemConfig component is added on each call, with one entry per
            // fruit item anchored to itself and seen through the scene camera.
            RemoteControlItemConfig itemConfig = this.gameObject.AddComponent<RemoteControlItemConfig>();
            GameObject[] buttons = new GameObject[fruitManItems.Length];
            Camera sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            
            for (int i = 0; i < fruitManItems.Length; i++)
            {
                buttons[i] = this.fruitManItems[i].gameObject;

                RemoteControlItemConfigInfo config = new RemoteControlItemConfigInfo();
                config.item = buttons[i];
                config.anchor = this.fruitManItems[i].gameObject;
                config.camera = sceneCamera;

                itemConfig.configs.Add(config);
            }
            
            // Buttons and their config are registered under the same default manifest name that
            // UnbindTVButton later removes.
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, keyName,
                buttons);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, keyName,
                itemConfig);
        }
    }

    /// <summary>
    /// StartGame calls this after BindTVButton, so the default goes to an item that is already
    /// registered.
    /// </summary>
    void SetDefaultButton(GameObject obj)
    {
        AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM,
            TVRemoteProxy.DefaultManifestName, obj);
        
    }

    public void UnbindTVButton()
    {
        // Unity's == null also catches a destroyed object, so this returns after the widget is
        // torn down.
        if (this.gameObject == null)
        {
            return ;
        }
        
        if (this._isBindTVButton == false)
        {
            return;
        }

        //如果是TV，移除相关设置
        if (ChineseCharacterUtility.IsTV())
        {
            // Rebuilds the same button array as BindTVButton from the current fruitManItems.
            string keyName = TVRemoteProxy.DefaultManifestName;
            GameObject[] buttons = new GameObject[fruitManItems.Length];
            for (int i = 0; i < fruitManItems.Length; i++)
            {
                buttons[i] = this.fruitManItems[i].gameObject;
            }

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, keyName, buttons);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, keyName);

            // Clearing the flag makes any later call a no-op, and the cursor is hidden too.
            _isBindTVButton = false;
            RemoteControlManager.IsShowCursor = false;
        }
        

    }

    /// <summary>
    /// Set once by InitFinder from child paths under this widget; a path that is not found leaves
    /// whatever FindObject returns.
    /// </summary>
    public GameObject ReaFruitManItems2 { get; private set; }
    public GameObject ReaFruitManItems1 { get; private set; }
    public GameObject ReaFruitManItems0 { get; private set; }
    public GameObject ReaFruitManItems3 { get; private set; }
    public GameObject Pag_itemList5 { get; private set; }
    public GameObject Purce { get; private set; }
    public GameObject Pag_itemList6 { get; private set; }
    public GameObject Blue { get; private set; }
    public GameObject Pag_itemList7 { get; private set; }
    public GameObject Green { get; private set; }
    public GameObject Pag_itemList4 { get; private set; }
    public GameObject Red { get; private set; }
    public GameObject CameraPoint { get; private set; }
    public GameObject OrangeChiese { get; private set; }
    public GameObject RedChiese { get; private set; }
    public GameObject BigredChiese { get; private set; }
    public GameObject GreenChiese { get; private set; }
    public GameObject CommandPanel { get; private set; }
    public GameObject ReaCommandUIParent0 { get; private set; }
    public GameObject ReaCommandUIParent1 { get; private set; }
    public GameObject ReaFruitUI0 { get; private set; }
    public GameObject ReaFruitUI1 { get; private set; }
    public GameObject ReaFruitUI2 { get; private set; }
    public GameObject ReaFruitUI3 { get; private set; }
    public GameObject ChineseEF { get; private set; }

    protected Interaction_0x8bfb_Widget(Transform transform) : base(transform)
    {
    }

    /// <summary>
    /// Calls base.InitFinder first, then looks up each scene object by a fixed path relative to
    /// this widget's transform; the names must match the prefab hierarchy.
    /// </summary>
    protected override void InitFinder()
    {
        base.InitFinder();
        ReaFruitManItems2 = BaseView.FindObject("PageItems/水果人_桃子", transform);
        ReaFruitManItems1 = BaseView.FindObject("PageItems/水果人_橘子", transform);
        ReaFruitManItems0 = BaseView.FindObject("PageItems/水果人_西瓜", transform);
        ReaFruitManItems3 = BaseView.FindObject("PageItems/水果人_苹果", transform);
        Pag_itemList5 = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅", transform);
        Purce = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅/紫", transform);
        Pag_itemList6 = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (1)", transform);
        Blue = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (1)/蓝", transform);
        Pag_itemList7 = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (2)", transform);
        Green = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (2)/绿", transform);
        Pag_itemList4 = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (3)", transform);
        Red = BaseView.FindObject("PageItems/汉字新字教学@水果人_汉字读_书桌椅 (3)/红", transform);
        CameraPoint = BaseView.FindObject("CameraPoint", transform);
        OrangeChiese = BaseView.FindObject("读_小游戏/CameraPos/ChineseEFPos/橙色字", transform);
        RedChiese = BaseView.FindObject("读_小游戏/CameraPos/ChineseEFPos/红色字", transform);
        BigredChiese = BaseView.FindObject("读_小游戏/CameraPos/ChineseEFPos/大红色字", transform);
        GreenChiese = BaseView.FindObject("读_小游戏/CameraPos/ChineseEFPos/绿色字", transform);
        CommandPanel = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板", transform);
        ReaCommandUIParent0 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/CommandOne", transform);
        ReaCommandUIParent1 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/CommandTwo", transform);
        ReaFruitUI0 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/西瓜", transform);
        ReaFruitUI1 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/橘子", transform);
        ReaFruitUI2 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/桃", transform);
        ReaFruitUI3 = BaseView.FindObject("读_小游戏/CameraPos/第41课场景-汉字读-黑板/苹果", transform);
        ChineseEF = BaseView.FindObject("读_小游戏/红色字", transform);
    }
}
}
