/*
 * Shows a scrolling popup made of an introduction panel (learned-word count, practice count and a
 * rotating title) followed by up to three remote pictures. Initialize caches the proxies, records
 * Config1's prefab height as the height for every picture, and fills the report numbers. Init
 * picks a loader by picture count. Each loader fetches textures one after another and sizes each
 * picture to that height, keeping its aspect ratio. It then widens Content to the introduction
 * width plus 170 plus the picture widths. Show and Hide start and pause a repeating timer that
 * refreshes the title, and OnDispose removes that timer.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class LocalLongWidget : BaseWidget
    {
        private ShowingBuyInfo _showingBuyInfo;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private StorageCommonDataProxy _commonDataProxy;
        /// <summary>
        /// Path of the prefab this widget is built on.
        /// </summary>
        public const string AB = @"storymapuiaddition.seg/prefab/surpervip/locallong.prefab";
        private Action _onClickCallback;
        /// <summary>
        /// Created on the first Show, paused by Hide, restarted by later Shows and removed from the
        /// scene's timer on dispose.
        /// </summary>
        private ITimeHandler _timeHandler;
        private bool _isShowDefault;
        /// <summary>
        /// Height from Config1's rect as laid out in the prefab. Every loaded picture is scaled to
        /// this height.
        /// </summary>
        private float _defaultHeight;
        /// <summary>
        /// Together with _isLoaded, this lets Init skip reloading when the same popup type was
        /// already loaded successfully.
        /// </summary>
        private PopUpType _type;
        private bool _isLoaded;

        public GameObject Content { get; private set; }
        public RectTransform Content_RectTransform { get; private set; }
        public GameObject Introduce { get; private set; }
        public RectTransform Introduce_RectTransform { get; private set; }
        public GameObject Words { get; private set; }
        public Text Words_Text { get; private set; }
        public GameObject Times { get; private set; }
        public Text Times_Text { get; private set; }
        public GameObject Info1 { get; private set; }
        public TextMeshProUGUI Info1_TextMeshProUGUI { get; private set; }
        public GameObject Info2 { get; private set; }
        public TextMeshProUGUI Info2_TextMeshProUGUI { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
        public GameObject Config1 { get; private set; }
        public RawImage Config1_RawImage { get; private set; }
        public RectTransform Config1_RectTransform { get; private set; }
        public GameObject Config2 { get; private set; }
        public RawImage Config2_RawImage { get; private set; }
        public RectTransform Config2_RectTransform { get; private set; }
        public GameObject Config3 { get; private set; }
        public RawImage Config3_RawImage { get; private set; }
        public RectTransform Config3_RectTransform { get; private set; }

        /// <summary>
        /// Each lookup is a path under this widget's transform, and the component found on each
        /// object is kept in the matching property for later use.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Content = BaseView.FindObject("滑动区域/Viewport/Content", transform);
            Content_RectTransform = Content.GetComponent<RectTransform>();
            Introduce = BaseView.FindObject("滑动区域/Viewport/Content/介绍页", transform);
            Introduce_RectTransform = Introduce.GetComponent<RectTransform>();
            Words = BaseView.FindObject("滑动区域/Viewport/Content/介绍页/学习报告/学习字数/Words", transform);
            Words_Text = Words.GetComponent<Text>();
            Times = BaseView.FindObject("滑动区域/Viewport/Content/介绍页/学习报告/练习次数/Times", transform);
            Times_Text = Times.GetComponent<Text>();
            Info1 = BaseView.FindObject("滑动区域/Viewport/Content/介绍页/学习报告/Info1", transform);
            Info1_TextMeshProUGUI = Info1.GetComponent<TextMeshProUGUI>();
            Info2 = BaseView.FindObject("滑动区域/Viewport/Content/介绍页/学习报告/Info2", transform);
            Info2_TextMeshProUGUI = Info2.GetComponent<TextMeshProUGUI>();
            Title = BaseView.FindObject("滑动区域/Viewport/Content/介绍页/学习报告/Title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
            Config1 = BaseView.FindObject("滑动区域/Viewport/Content/配置图1", transform);
            Config1_RawImage = Config1.GetComponent<RawImage>();
            Config1_RectTransform = Config1.GetComponent<RectTransform>();
            Config2 = BaseView.FindObject("滑动区域/Viewport/Content/配置图2", transform);
            Config2_RawImage = Config2.GetComponent<RawImage>();
            Config2_RectTransform = Config2.GetComponent<RectTransform>();
            Config3 = BaseView.FindObject("滑动区域/Viewport/Content/配置图3", transform);
            Config3_RawImage = Config3.GetComponent<RawImage>();
            Config3_RectTransform = Config3.GetComponent<RectTransform>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _showingBuyInfo = new ShowingBuyInfo();
            // Read here, before any loader changes Config1's size, so it keeps the prefab's
            // original height.
            _defaultHeight = this.Config1_RectTransform.rect.height;
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            var storageExtensionDataProxy =
                AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy");
            var oldTimes = storageExtensionDataProxy.OldReviewTimes;
            // The shown practice count is the stored old review count plus 7; for example, 5 shows
            // as 12.
            SetInfo(_commonDataProxy.GetLearnedWordsCount(), oldTimes + 7);
            gameObject.OnClick(OnClick);
        }

        private void OnClick()
        {
            _onClickCallback?.Invoke();
        }

        public LocalLongWidget(Transform transform) : base(transform)
        {
        }

        protected LocalLongWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// The interval timer is removed from the current scene's timer; otherwise it would keep
        /// calling ShowTitle after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }
        }

        /// <summary>
        /// Shows the widget without loading any pictures; only the click callback is replaced.
        /// </summary>
        public void InitDefault(Action onClickCallback)
        {
            _onClickCallback = onClickCallback;
            Show();
        }

        /// <summary>
        /// The click callback is replaced even when the load is skipped. _isLoaded is cleared
        /// before a new load, so a failed or pending load never counts as cached. A null config, no
        /// pictures or more than three pictures all report false.
        /// </summary>
        public void Init(PopUpType type, PopLongPicConfig config, Action onClickCallback, Action<bool> finishAction)
        {
            _onClickCallback = onClickCallback;
            if (type == _type && _isLoaded)
            {
                finishAction?.Invoke(true);
                return;
            }

            _isLoaded = false;
            _type = type;
            if (config == null || config.LongPics == null || config.LongPics.Length == 0)
            {
                finishAction?.Invoke(false);
            }
            else
            {
                if (config.LongPics.Length == 1)
                {
                    LoadPicOne(config.LongPics, finishAction);
                }
                else if (config.LongPics.Length == 2)
                {
                    LoadPicDouble(config.LongPics, finishAction);
                }
                else if (config.LongPics.Length == 3)
                {
                    LoadPicThree(config.LongPics, finishAction);
                }
                else
                {
                    finishAction?.Invoke(false);
                }
            }
        }

        /// <summary>
        /// A texture that is null or no wider than 50 pixels counts as a failure. If the widget was
        /// disposed during the await, the method returns without calling finishAction. Sizing
        /// example: with a default height of 400 and an 800x600 texture, the width is 400 * 800 /
        /// 600 ≈ 533.3, and Content becomes the introduction width + 170 + 533.3 wide.
        /// </summary>
        private async void LoadPicOne(string[] url, Action<bool> finishAction)
        {
            var tex1 = await _resourceUtilityProxy.LoadServerTexture(url[0], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex1 == null || tex1.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            Config1_RawImage.texture = tex1;
            var tem = _defaultHeight;
            var width = tem * tex1.width / tex1.height;
            Config1_RectTransform.sizeDelta = new Vector2(width, tem);
            Content_RectTransform.sizeDelta =
                new Vector2(Introduce_RectTransform.sizeDelta.x + 170f + width, 0f);
            _isLoaded = true;
            // Hides picture slots that an earlier two- or three-picture load may have left active.
            Config2.SetActive(false);
            Config3.SetActive(false);
            finishAction?.Invoke(true);
        }

        /// <summary>
        /// The second texture is requested only after the first passes its checks, so the first
        /// failure stops the load without fetching more.
        /// </summary>
        private async void LoadPicDouble(string[] url, Action<bool> finishAction)
        {
            var tex1 = await _resourceUtilityProxy.LoadServerTexture(url[0], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex1 == null || tex1.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            var tex2 = await _resourceUtilityProxy.LoadServerTexture(url[1], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex2 == null || tex2.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            Config1_RawImage.texture = tex1;
            float width = 0;
            var tem = _defaultHeight;
            width = tem * tex1.width / tex1.height;
            Config1_RectTransform.sizeDelta = new Vector2(width, tem);
            Config2.SetActive(true);
            Config2_RawImage.texture = tex2;
            tem = _defaultHeight * tex2.width / tex2.height;
            Config2_RectTransform.sizeDelta =
                new Vector2(tem, _defaultHeight);
            // The total picture width is summed so Content can fit both pictures after the
            // introduction panel.
            width += tem;

            Content_RectTransform.sizeDelta =
                new Vector2(Introduce_RectTransform.sizeDelta.x + 170f + width, 0f);
            _isLoaded = true;
            // Hides a third slot left active by an earlier three-picture load.
            Config3.SetActive(false);
            finishAction?.Invoke(true);
        }

        /// <summary>
        /// Same sequence as the two-picture load with a third texture added; any failed texture
        /// stops the chain before later ones are fetched.
        /// </summary>
        private async void LoadPicThree(string[] url, Action<bool> finishAction)
        {
            var tex1 = await _resourceUtilityProxy.LoadServerTexture(url[0], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex1 == null || tex1.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            var tex2 = await _resourceUtilityProxy.LoadServerTexture(url[1], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex2 == null || tex2.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            var tex3 = await _resourceUtilityProxy.LoadServerTexture(url[2], Token);
            if (IsDisposed)
            {
                return;
            }

            if (tex3 == null || tex3.width <= 50)
            {
                finishAction?.Invoke(false);
                return;
            }

            Config1_RawImage.texture = tex1;
            float width = 0;
            var tem = _defaultHeight;
            width = tem * tex1.width / tex1.height;
            Config1_RectTransform.sizeDelta = new Vector2(width, tem);
            Config2.SetActive(true);
            Config2_RawImage.texture = tex2;
            tem = _defaultHeight * tex2.width / tex2.height;
            Config2_RectTransform.sizeDelta =
                new Vector2(tem, _defaultHeight);
            width += tem;
            Config3.SetActive(true);
            Config3_RawImage.texture = tex3;
            tem = _defaultHeight * tex3.width / tex3.height;
            Config3_RectTransform.sizeDelta =
                new Vector2(tem, _defaultHeight);
            width += tem;
            // The content width equals the introduction width, plus a fixed 170, plus the three
            // scaled picture widths.
            Content_RectTransform.sizeDelta =
                new Vector2(Introduce_RectTransform.sizeDelta.x + 170f + width, 0f);
            _isLoaded = true;

            finishAction?.Invoke(true);
        }

        /// <summary>
        /// Resets the scroll content to its start position.
        /// </summary>
        public void ReSetPos()
        {
            Content_RectTransform.anchoredPosition = Vector2.zero;
        }

        public void Show()
        {
            // The scroll position resets every time the popup is shown.
            ReSetPos();
            if (_timeHandler == null)
            {
                // ShowTitle is registered with an interval of 3 on the current scene's timer the
                // first time only; later Shows resume that same handler.
                _timeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, ShowTitle, 3, true, true);
            }
            else
            {
                _timeHandler.Start();
            }

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            _timeHandler?.Pause();
            gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Only the two numbers vary; both info lines are fixed texts.
        /// </summary>
        private void SetInfo(int words, int times)
        {
            Words_Text.text = words.ToString();
            Times_Text.text = times.ToString();
            Info1_TextMeshProUGUI.text = "宝宝超越<color=#FF6700>1%</color>的小朋友，继续学习可以达到";
            Info2_TextMeshProUGUI.text = "小学二年级水平";
        }

        /// <summary>
        /// Called by the interval timer; each call replaces the title with the current string from
        /// ShowingBuyInfo.
        /// </summary>
        private void ShowTitle()
        {
            Title_TextMeshProUGUI.text = _showingBuyInfo.GetShowingStr();
        }
    }
}
