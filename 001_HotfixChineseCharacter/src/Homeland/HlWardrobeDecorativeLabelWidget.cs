/*
 * One tab of the wardrobe decoration panel, covering a single SpriteDecorateType. Init fills its
 * scroll content with an HlDecorativeItemWidget for each unlocked tool of that type and wires the
 * items' vertical drags into the same ScrollRect as the tab's own drags. When a scroll ends at the
 * top or bottom edge on two consecutive drags, it sends a notification to move to the previous or
 * next tab. Selection is driven from outside through SelectLabel and UnSelectLabel, which show or
 * hide the list, with or without a scale animation.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeDecorativeLabelWidget : BaseWidget
    {
        #pragma warning disable CS8618 // 在退出构造函数时，不可为 null 的字段必须包含非 null 值。请考虑声明为可以为 null。

        private bool _isSelected;

        private GameObject _selectObj;
        private GameObject _unSelectObj;

        private GameObject _scrollView;
        private HlDecorativeItemWidget[] _itemWidgets;
        private ScrollRect _scrollRect;
        /// <summary>
        /// Content anchoredPosition.y thresholds set in SetScrollRect: at or above _scrollBottom
        /// counts as the bottom edge, and at or below _scrollTop counts as the top edge.
        /// </summary>
        private float _scrollBottom;
        private float _scrollTop;
        private RectTransform _contentRectTransform;
        public int selfIndex;
        private int _positionIndex;
        /// <summary>
        /// Set by the first drag that ends at an edge; the next drag ending at an edge switches
        /// tabs and clears it.
        /// </summary>
        private bool _isInBorder;
        
        public SpriteDecorateType spriteDecorateType;
        private HlWardrobeProxy _proxy;
        
        #pragma warning restore CS8618

        protected HlWardrobeDecorativeLabelWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// SetScrollRect runs first, so the content height matches the item count. _scrollRect is
        /// assigned only near the end, but the drag lambda given to each item reads the field when
        /// it is invoked and so sees the assigned value.
        /// </summary>
        public async void Init(int index,SpriteDecorateType decorateType,float limitUp,float limitDown)
        {
            spriteDecorateType = decorateType;
            _proxy = AppCore.Facade.GetProxy<HlWardrobeProxy>(nameof(HlWardrobeProxy));
            selfIndex = index;
            var container = transform.Find("Scroll View/Viewport/Content");
            var decorativeToolNameList = _proxy.GetUnlockToolsOnName(spriteDecorateType.ToString());
            SetScrollRect(decorativeToolNameList.Count);
            var count = 0;
            _itemWidgets = new HlDecorativeItemWidget[decorativeToolNameList.Count];
            foreach (var item in decorativeToolNameList)
            {
                // Each item is cloned from the shared prefab into the content and named after its
                // tool; the item uses that name to pick its type and sprite.
                var itemTf = Object.Instantiate(_proxy.WardrobeAssetsLoader.DecorationInstantiate.Decorative_item_001,container);
                itemTf.name = item;
                var itemWidget = new HlDecorativeItemWidget(itemTf);
                // Item begin and end drags reuse this tab's handlers, so a scroll that starts on
                // an item behaves like a scroll of the list itself.
                itemWidget.Init(_proxy.WardrobeAssetsLoader.DecorationInstantiate.Decorative_ToolSelectImage,item,OnBeginDrag,eventData => _scrollRect.OnDrag(eventData),OnEndDrag,limitUp,limitDown).Forget();
                _itemWidgets[count] = itemWidget;
                count++;
            }
            
            _selectObj = transform.Find("Select").gameObject;
            _selectObj.GetComponent<Image>().sprite = _proxy.WardrobeAssetsLoader.DecorationInstantiate.Decorative_labelSelect;
            _unSelectObj = transform.Find("UnSelect").gameObject;
            _unSelectObj.GetComponent<Image>().sprite = _proxy.WardrobeAssetsLoader.DecorationInstantiate.Decorative_labelUnSelect;
            _scrollView = transform.Find("Scroll View").gameObject;
            var imageBg = _scrollView.GetComponent<Image>();
            // 帽子 and 头饰 each have their own background, and every other type uses the third one.
            if (spriteDecorateType == SpriteDecorateType.帽子)
            {
                imageBg.sprite = _proxy.WardrobeAssetsLoader.DecorationInstantiate.DecorarativeWidgetBg_Hat;
            }
            else if(spriteDecorateType == SpriteDecorateType.头饰)
            {
                imageBg.sprite = _proxy.WardrobeAssetsLoader.DecorationInstantiate.DecorarativeWidgetBg_HeadGear;
            }
            else
            {
                imageBg.sprite = _proxy.WardrobeAssetsLoader.DecorationInstantiate.DecorarativeWidgetBg_BrandedAffixed;
            }
            var onScroll = UIComBinder.BindDragComponent(_scrollView, _scrollView.transform.Find("Viewport").transform,DragComponentType.ScrollRect);
            onScroll.onBeginDrag = OnBeginDrag;
            onScroll.onEndDrag = OnEndDrag;
            _scrollRect = _scrollView.GetComponent<ScrollRect>();
            onScroll.onClick = OnClick;
            // Reuses an existing click component on the Select object, or adds one if none is
            // found.
            var onSelectClick = _selectObj.GetComponent<OnClickUIComponent>() ?? _selectObj.AddComponent<OnClickUIComponent>();
            onSelectClick.onClick = OnClick;
        }
        #region 响应内部事件
        
        public void SetScrollRectRate(float rate)
        {
            _scrollRect.decelerationRate = rate;
        }
        
        private void OnBeginDrag()
        {
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH,false);
        }

        private void OnEndDrag()
        {
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH,true);
            CheckChangeLabel();
        }

        /// <summary>
        /// These overloads take events forwarded from items, pass them to the ScrollRect, then run
        /// the same guide logic as a direct drag on the list.
        /// </summary>
        private void OnBeginDrag(PointerEventData eventData)
        {
            _scrollRect.OnBeginDrag(eventData);
            OnBeginDrag();
        }

        private void OnEndDrag(PointerEventData eventData)
        {
            _scrollRect.OnEndDrag(eventData);
            OnEndDrag();
        }
        
        private int CheckInTopOrBottom()
        {
            var nowPos = _contentRectTransform.anchoredPosition.y;
            // Bottom is checked first: the method returns 2 at the bottom, 1 at the top and 0 in
            // between.
            if (nowPos >= _scrollBottom)
            {
                Log.Info($"y：{nowPos} _scrollBottom：{_scrollBottom} 处于底部");
                return 2;
            }

            if (nowPos <= _scrollTop)
            {
                Log.Info($"y：{nowPos} _scrollBottom：{_scrollTop} 处于顶部");
                 return 1;
            }
            return 0;
        }

        private void CheckChangeLabel()
        {
            var nowPos = _contentRectTransform.anchoredPosition.y;
            _positionIndex = CheckInTopOrBottom();
            // A two-step edge switch: ending at the top with the flag set requests the previous
            // tab (false), and ending at the bottom requests the next tab (true). The flag is not
            // tied to one edge and stays set when a drag ends between the edges.
            switch (_positionIndex)
            {
                case 1:
                    if (_isInBorder)
                    {
                        AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_DECORATIVE_LABEL,false);
                        Log.Info($"切换上一个类型装饰{nowPos}");
                        _isInBorder = false;
                    }
                    else
                    {
                        Log.Info($"切换上一个类型装饰 首次先设置状态");
                        _isInBorder = true;
                    }

                    break;
                case 2:
                    if (_isInBorder)
                    {
                        AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_DECORATIVE_LABEL,true);
                        Log.Info($"切换下一个类型装饰{nowPos}");
                        _isInBorder = false;
                    }
                    else
                    {
                        Log.Info($"切换下一个类型装饰 首次先设置状态");
                        _isInBorder = true;
                    }

                    break;
            }
        }

        private void SetScrollRect(int length)
        {
            _contentRectTransform = transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
            var scrollSize = transform.Find("Scroll View").GetComponent<RectTransform>().sizeDelta;
            // The content is 250 tall for every two items, rounded up, plus 50. For example, 5
            // items give 5/2*250+125 = 750, then 800; with a 600-tall view, _scrollBottom =
            // 800-600+15+75 = 290. Two items give 300, which is below 600, so the content is
            // stretched to 600 and _scrollBottom is 75.
            var newSize = length%2==0 ? length/2f*250f:length/2f*250f+125f;
            newSize += 50;
            if (newSize < scrollSize.y)
            {
                newSize = scrollSize.y;
                _scrollBottom = 75f;
            }
            else
            {
                _scrollBottom = newSize - scrollSize.y + 15f+75f;
            }
            // The top threshold is the same for every length.
            _scrollTop = -50f;
            _contentRectTransform.sizeDelta = new Vector2(_contentRectTransform.sizeDelta.x,newSize);
        }

        private void OnClick()
        {
            // Clicking the tab that is already selected only shows the sprite bar again. This
            // method never sets _isSelected; HIDE_SPRITEBAR carries this widget to its receiver.
            if (_isSelected)
            {
                AppCore.Facade.SendNotification(HomelandCmds.SHOW_SPRITEBAR);
                return;
            }
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.HIDE_SUBTITLE);
            AppCore.Facade.SendNotification(HomelandCmds.HIDE_SPRITEBAR,true,this);
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH,true);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }
        #endregion
        
        #region 响应外部事件

        public bool CheckSelected()
        {
            return _isSelected;
        }

        public void SelectLabel(bool isHasSelected, int forceChangeScrollState)
        {
            _isSelected = true;
            _scrollView.SetActive(_isSelected);
            // A value of 1 snaps the list to its bottom (normalized 0) and 2 snaps it to its top
            // (1); UnSelectLabel uses the opposite mapping. Any other value keeps the current
            // position.
            switch (forceChangeScrollState)
            {
                case 1:
                    _scrollRect.verticalNormalizedPosition = 0f;
                    break;
                case 2:
                    _scrollRect.verticalNormalizedPosition = 1f;
                    break;
            }

            // When isHasSelected is false, the list grows from zero over 0.25 s and the tab images
            // swap only when the tween finishes; otherwise every change is immediate.
            if (!isHasSelected)
            {
                _scrollView.transform.localScale = Vector3.zero;
                _scrollView.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear).OnComplete((() =>
                {
                    _selectObj.SetActive(_isSelected);
                    _unSelectObj.SetActive(!_isSelected);
                })).SetLink(_scrollView);
            }
            else
            {
                _scrollView.transform.localScale = Vector3.one;
                _selectObj.SetActive(_isSelected);
                _unSelectObj.SetActive(!_isSelected);
            }
        }

        public void UnSelectLabel(bool isHasSelected, int forceChangeScrollState)
        {
            _isSelected = false;
            _selectObj.SetActive(_isSelected);
            _unSelectObj.SetActive(!_isSelected);
            switch (forceChangeScrollState)
            {
                case 1:
                    _scrollRect.verticalNormalizedPosition = 1f;
                    break;
                case 2:
                    _scrollRect.verticalNormalizedPosition = 0f;
                    break;
            }
            if (!isHasSelected)
            {
                // The list shrinks over 0.25 s and is deactivated only when the tween completes.
                _scrollView.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete((() =>
                {
                    _scrollView.SetActive(_isSelected);
                })).SetLink(_scrollView);
            }
            else
            {
                _scrollView.SetActive(_isSelected);
            }
        }

        public HlDecorativeItemWidget GetGuideItem(string propName)
        {
            // Returns the first item, in creation order, that passes CheckIsCanGuide, or null when
            // none does.
            for (var i = 0; i < _itemWidgets.Length; i++)
            {
                if (_itemWidgets[i].CheckIsCanGuide(propName))
                {
                    return _itemWidgets[i];
                }
            }
            return null;
        }


        public void ForceRemoveAllItem()
        {
            for (var i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].ForceStopInteractive();
            }
        }
        #endregion
    }
}
