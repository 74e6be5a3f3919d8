/*
 * Builds and drives the scrolling game panel. InitFinder finds the Background, Title and Content
 * children. Init loads the big and small item prefabs and gives their widths to the game
 * typesetting proxy. InitCreatItem then asks that proxy for each slot's size and position and
 * creates one item widget per slot under Content. The item list it fills is shared by the later
 * methods, which pass clicks to the pressed item, refresh download text, show or hide items by
 * screen visibility and queue item icons for loading.
 */
using System.Collections.Generic;
using Hotfix.Download;
using Hotfix.Download.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using Image = UnityEngine.UI.Image;

namespace Hotfix
{

public class GamePanelWidget : BaseWidget
{
    #region Template Data
        
    public GameObject Background { get; private set; }
    public Image Background_Image { get; private set; }
    public GameObject Title { get; private set; }
    public Text Title_Text { get; private set; }
    public GameObject Content { get; private set; }


        
    protected GamePanelWidget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder ();

        Background = BaseView.FindObject(@"Background", transform);
        Background_Image = Background.GetComponent<Image>();
        // Lookups are relative to this widget's transform, and the title sits one level down under
        // a parent node, hence the two-part path.
        Title = BaseView.FindObject(@"标签/Title", transform);
        Title_Text = Title.GetComponent<Text>();
        Content = BaseView.FindObject(@"Content", transform);
    }

    #endregion
    
    
    /// <summary>
    /// Filled in creation order by InitCreatItem, so entry i matches layout slot i and game config
    /// i; it is null until Init runs, which the refresh methods check for.
    /// </summary>
    private List<ItemObjBase> _itemObjBases;
    
    /// <summary>
    /// Parent of the Content holder, so it is only usable after Init has set _itemHolder.
    /// </summary>
    public Transform panelTransform => _itemHolder.parent;
    public List<ItemObjBase> ItemObjBases => _itemObjBases;
    public const string AB = "main/prefab/ui/game/_gamepanel.prefab";
    private Transform _itemHolder;
    
    private RectTransform _panelBG;
    private SubPanelTypesettingProxyBase _typesettingProxy;

    private GameObject _bigPrefab;
    private GameObject _smallPrefab;

    
    public void Init()
    {
        _itemObjBases = new List<ItemObjBase>();
        this._itemHolder = this.Content.transform;
        this._panelBG = this.Background.GetComponent<RectTransform>();
        // Init reads Content and Background, so InitFinder must have run first; the prefab widths
        // are pushed into this proxy before InitCreatItem calls the proxy's Init and GetLength.
        this._typesettingProxy = AppCore.Facade.GetProxy<GamePanelTypesettingProxy>(nameof(GamePanelTypesettingProxy));
        // .Result waits for each load to finish, so both prefabs are in hand when Init returns.
        this._bigPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/game/gamebigitem.prefab").Result;
        this._smallPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/game/gamesmallitem.prefab").Result;
        this._typesettingProxy.bigItemWidth = this._bigPrefab.GetComponent<RectTransform>().rect.size.x;
        this._typesettingProxy.smallItemWidth = this._smallPrefab.GetComponent<RectTransform>().rect.size.x;
    }

    public void InitCreatItem(int count)
    {
        this._typesettingProxy.Init(count);
        // The proxy's total length becomes the width of both the Content holder and the
        // background, and their heights are kept; a length of 2400 on a holder sized (1000, 600)
        // gives (2400, 600).
        var width = this._typesettingProxy.GetLength();
        var size = this._itemHolder.GetComponent<RectTransform>().sizeDelta;
        this._itemHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size.y);
        size = this._panelBG.GetComponent<RectTransform>().sizeDelta;
        this._panelBG.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size.y);
        var gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>(nameof(GameConfigProxy));
        // Slot i takes its size and position from the typesetting proxy and its id from game
        // config i, so the config order sets the on-screen order.
        for (var i = 0; i < count; i++)
        {
            var itemSize = this._typesettingProxy.GetItemSize(i);
            var pos = this._typesettingProxy.GetPos(i);
            GameObject gameObject = null;
            if (itemSize == ItemSize.Big)
            {
                gameObject = Object.Instantiate(this._bigPrefab, this._itemHolder);
                var itemObj = AddWidget<GameBigItemObj>(gameObject.transform);
                var id = gameConfigProxy.GetGameConfig(i).PANELITEMID;
                itemObj.Init(id);
                this._itemObjBases.Add(itemObj);
            }
            else if (itemSize == ItemSize.Small)
            {
                gameObject = Object.Instantiate(this._smallPrefab, this._itemHolder);
                var itemObj = AddWidget<GameSmallItemObj>(gameObject.transform);
                var id = gameConfigProxy.GetGameConfig(i).PANELITEMID;
                itemObj.Init(id);
                this._itemObjBases.Add(itemObj);
            }
            // The position is set after the item is created, as an anchoredPosition inside the
            // Content holder.
            gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }

    /// <summary>
    /// 在该物体上AddComponent<EventTrigger>，点击该物体周围会有放大效果
    /// 当该物体的Active为false时PointerDown无效，可用PointerUp和PointerClick代替
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The pressed object is compared by identity with each item's root object, so a press
        // whose raw target is some other object is ignored.
        var rawPointerPress = eventData.rawPointerPress;
        if (rawPointerPress != null)
        {
            ItemObjBase itemObjBase = null;
            // The loop does not stop at a match, so if two entries share one object, the last of
            // them is clicked.
            foreach (var item in this._itemObjBases)
            {
                if (item.gameObject == rawPointerPress)
                {
                    itemObjBase = item;
                }
            }
            if (itemObjBase == null)
            {
                return;
            }
            itemObjBase.OnClick();
        }
    }
    
    /// <summary>
    /// 更新Item的下载状态，不全面刷新，只是正常表示文本的变化
    /// </summary>
    public void UpdateItemsDownloadState()
    {
        if (this._itemObjBases == null)
        {
            return;
        }
        foreach (var itemObjBase in _itemObjBases)
        {
            if (itemObjBase!=null)
            {
                itemObjBase.UpdateDownloadedState();
            }
        }
    }
    /// <summary>
    /// 更新显示的item，对于进入屏幕的item，激活item的prefab
    /// 对于离开屏幕的item，禁用item的prefab
    /// </summary>
    public void UpdateItemsActive()
    {
        if (this._itemObjBases == null)
        {
            return;
        }
        //方法是遍历该界面的每个元素，如果如果进入了设备屏幕，则显示，如果不是，则隐藏关闭
        foreach (var itemObjBase in _itemObjBases)
        {
            if (itemObjBase!=null)
            {
                // SetActive is called only when the current state differs from the wanted one, so
                // repeated calls leave items that are already correct alone.
                if (itemObjBase.IsInScreen() && itemObjBase.gameObject.activeSelf == false)
                {
                    itemObjBase.gameObject.SetActive(true);
                } 
                else if (itemObjBase.IsInScreen() == false && itemObjBase.gameObject.activeSelf)
                {
                    itemObjBase.gameObject.SetActive(false);
                }
            }
        }
        
    }
    /// <summary>
    /// 添加所有Icon信息到动效加载管理器中
    /// </summary>
    public void AddIconInfos()
    {
        if (_itemObjBases.Count == 0)
        {
            return;
        }
        var aniIconInfos = new List<AniIconInfo>();
        for (var i = 0; i < _itemObjBases.Count; i++)
        {
            var itemObjBase = _itemObjBases[i];
            var aniIconInfo = new AniIconInfo();
            var iconImage = itemObjBase.IconImage;
            // Icons whose object name contains IconLoaded are left out, so the logged count and
            // the queued batch cover only the rest.
            if (iconImage.gameObject.name.Contains("IconLoaded"))
            {
                continue;
            }
            aniIconInfo.iconImage = iconImage;
            aniIconInfo.iconLocalPath = PathManager.GetLocalIconPath(itemObjBase.PanelItemID, itemObjBase.PanelType,
                itemObjBase.ItemSize);
            aniIconInfo.iconServePath = PathManager.GetServeIconPath(itemObjBase.PanelItemID, itemObjBase.PanelType,
                itemObjBase.ItemSize);
            // aniIconInfo is declared inside the loop, so each lambda captures its own info object
            // and reads its server path only when the loader calls it.
            aniIconInfo.iconGetTargetUrl = (s, action) => { XPIDownloadTool.GetUrl(action, aniIconInfo.iconServePath); };
            aniIconInfo.aniGetTargetUrl = (s, action) => { XPIDownloadTool.GetUrl(action, aniIconInfo.aniServePath); };
            aniIconInfo.aniPrefabName = itemObjBase.PanelItemID;
            aniIconInfos.Add(aniIconInfo);
        }
        Log.Info("添加icon加载个数：" + aniIconInfos.Count);
        //注册图像加载完成后的委托
        AppCore.Facade.GetProxy<AniIconLoaderProxy>(nameof(AniIconLoaderProxy))
            .AddWaitLoadIconList(aniIconInfos, (image, successLoadAni) =>
            {
                // Runs for each loaded image: the icon image stays visible only when the animation
                // did not load, and a sibling named defaultIcon, if present, is hidden in both
                // cases.
                var defaultIcon = image.transform.parent.Find("defaultIcon");
                image.enabled = !successLoadAni;
                if (defaultIcon != null)
                {
                    defaultIcon.GetComponent<Image>().enabled = false;
                }

            });
    }
}
}
