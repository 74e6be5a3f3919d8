/*
 * Builds and drives the scrolling story panel, working the same way as the game panel but with
 * story prefabs, the story typesetting proxy and story config ids. Init finds the Content holder
 * and background, loads the two item prefabs and records their widths on the proxy. InitCreatItem
 * lays out and creates one item widget per slot. The resulting item list then backs click routing,
 * download-state refresh, on-screen visibility toggling and icon queueing. Init has to come before
 * InitCreatItem, and the other methods only act once items exist.
 */
using System.Collections.Generic;
using Hotfix.Download;
using Hotfix.Download.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using Log = XPI.Log;
using Image = UnityEngine.UI.Image;

namespace Hotfix
{

public class StoryPanelWidget : BaseWidget
{
    #region Template Data
        
    public GameObject Background { get; private set; }
    public Image Background_Image { get; private set; }
    public GameObject Title { get; private set; }
    public Text Title_Text { get; private set; }
    public GameObject Content { get; private set; }


        
    protected StoryPanelWidget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder ();

        Background = BaseView.FindObject(@"Background", transform);
        Background_Image = Background.GetComponent<Image>();
        // The title is reached through a parent node, so its path has two parts relative to this
        // widget's transform.
        Title = BaseView.FindObject(@"标签/Title", transform);
        Title_Text = Title.GetComponent<Text>();
        Content = BaseView.FindObject(@"Content", transform);
    }

    #endregion

    /// <summary>
    /// Holds items in creation order, so entry i matches layout slot i and story config i; it stays
    /// null until Init, and the refresh methods return early in that case.
    /// </summary>
    private List<ItemObjBase> _itemObjBases;
    
    /// <summary>
    /// Only usable after Init, because it is derived from the Content holder set there.
    /// </summary>
    public Transform panelTransform => _itemHolder.parent;
    public List<ItemObjBase> ItemObjBases => _itemObjBases;
    public const string AB = "main/prefab/ui/story/_storypanel.prefab";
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
        // The widths taken from the prefabs below must be on this proxy before InitCreatItem asks
        // it to lay out the slots.
        this._typesettingProxy = AppCore.Facade.GetProxy<StoryPanelTypesettingProxy>(nameof(StoryPanelTypesettingProxy));
        // Each load is waited on through .Result, so the prefabs exist when the widths are read.
        this._bigPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/story/storybigitem.prefab").Result;
        this._smallPrefab = AppCore.Res.Load<GameObject>("main/prefab/ui/story/storysmallitem.prefab").Result;
        this._typesettingProxy.bigItemWidth = this._bigPrefab.GetComponent<RectTransform>().rect.size.x;
        this._typesettingProxy.smallItemWidth = this._smallPrefab.GetComponent<RectTransform>().rect.size.x;
    }

    public void InitCreatItem(int count)
    {
        this._typesettingProxy.Init(count);
        // Content and background are both stretched to the laid-out length, keeping their heights;
        // a length of 1800 turns a (900, 500) size into (1800, 500).
        var width = this._typesettingProxy.GetLength();
        var size = this._itemHolder.GetComponent<RectTransform>().sizeDelta;
        this._itemHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size.y);
        size = this._panelBG.GetComponent<RectTransform>().sizeDelta;
        this._panelBG.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size.y);
        var storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>(nameof(StoryConfigProxy));
        // Each slot i is sized and placed by the proxy and given the ID of story config i.
        for (var i = 0; i < count; i++)
        {
            var itemSize = this._typesettingProxy.GetItemSize(i);
            var pos = this._typesettingProxy.GetPos(i);
            GameObject gameObject = null;
            if (itemSize == ItemSize.Big)
            {
                gameObject = Object.Instantiate(this._bigPrefab, this._itemHolder);
                var itemObj = AddWidget<StoryBigItemObj>(gameObject.transform);
                var id = storyConfigProxy.GetStoryConfig(i).ID;
                itemObj.Init(id);
                this._itemObjBases.Add(itemObj);
            }
            else if (itemSize == ItemSize.Small)
            {
                gameObject = Object.Instantiate(this._smallPrefab, this._itemHolder);
                var itemObj = AddWidget<StorySmallItemObj>(gameObject.transform);
                var id = storyConfigProxy.GetStoryConfig(i).ID;
                itemObj.Init(id);
                this._itemObjBases.Add(itemObj);
            }
            // Applied after instantiation, as an anchored position inside the Content holder.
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
        // Matching is by object identity against each item's root object, so a press whose raw
        // target is a different object calls nothing.
        var rawPointerPress = eventData.rawPointerPress;
        if (rawPointerPress != null)
        {
            ItemObjBase itemObjBase = null;
            // With no early exit, a duplicate entry for the same object means the later one
            // receives the click.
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
    public  void UpdateItemsActive()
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
                // Only changes that are needed are applied, so items already in the right active
                // state are left as they are.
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
            // Items whose icon object name contains IconLoaded are skipped and not counted in the
            // log below.
            if (iconImage.gameObject.name.Contains("IconLoaded"))
            {
                continue;
            }
            aniIconInfo.iconImage = iconImage;
            aniIconInfo.iconLocalPath = PathManager.GetLocalIconPath(itemObjBase.PanelItemID, itemObjBase.PanelType,
                itemObjBase.ItemSize);
            aniIconInfo.iconServePath = PathManager.GetServeIconPath(itemObjBase.PanelItemID, itemObjBase.PanelType,
                itemObjBase.ItemSize);
            // Because aniIconInfo is a fresh variable per iteration, each callback uses its own
            // info and reads the path at call time.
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
                // Called for each loaded image: the image is hidden when its animation loaded and
                // kept otherwise, and any sibling named defaultIcon is hidden either way.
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
