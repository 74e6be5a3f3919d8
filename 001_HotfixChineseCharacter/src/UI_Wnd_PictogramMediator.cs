/*
 * Drives a hint-picture button that slides in from a screen edge to show a picture for a given
 * word, and slides back out when it is clicked or switched off. The view finds the anchor objects
 * in the prefab and creates the mediator. On first init the mediator reads the AR flag, then
 * parents, places and scales the button off screen. The switch notice then loads the word's
 * texture through the resource manager, caching it per word, and tweens the button in or out.
 * Every asset path loaded this way is recorded so that removal can unload it.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 会自动创建 View，并允许使用 AppCore.Facade 的类
    /// </summary>
    public class UI_Wnd_PictogramMediator : ViewMediator
    {
        #region Declaration

        /// <summary>
        /// 场景名
        /// </summary>
        public const string NAME = "UI_Wnd_PictogramMediator";

        /// <summary>
        /// 视图
        /// </summary>
        private readonly UI_Wnd_PictogramView _view;

        /// <summary>
        /// 资源工具
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;

        /// <summary>
        /// 资源管理器
        /// </summary>
        private XPI.Res.IResourceManager _res;
        
        /// <summary>
        /// 记录使用过的资源
        /// </summary>
        private Dictionary<string, List<string>> _assetDic;
        
        /// <summary>
        /// 提示图对象
        /// </summary>
        private RawImage _tipsImage;
        
        /// <summary>
        /// 提示图按钮
        /// </summary>
        private Transform _tipsImageTf;
        
        /// <summary>
        /// 是否能点击提示图按钮
        /// </summary>
        private bool _isCanClickTipsImage;
        
        /// <summary>
        /// 吸附位置是否在右侧
        /// </summary>
        private bool _isAdsorbRight;
        
        /// <summary>
        /// 折叠方式
        /// </summary>
        private AlignmentType _alignmentType;
        
        /// <summary>
        /// 题干图
        /// </summary>
        private Dictionary<string, Texture> _wordTextureDict;

        /// <summary>
        /// 隐藏位置
        /// </summary>
        private float _hidePos;
        
        /// <summary>
        /// 显示位置
        /// </summary>
        private float _showPos;
        
        /// <summary>
        /// 是否已刷新过适配
        /// </summary>
        private bool _isFreshEd;
        
        /// <summary>
        /// 是否是AR题
        /// </summary>
        private bool _isAR;

        /// <summary>
        /// 构造方法，需传参 View
        /// </summary>
        /// <param name="viewComponent"></param>
        public UI_Wnd_PictogramMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The cast gives null for any other component type, and every later use of _view
            // assumes it is a UI_Wnd_PictogramView.
            _view = viewComponent as UI_Wnd_PictogramView;
        }

        #endregion

        #region PureMVC

        /// <summary>
        /// 监听通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // Both notice names are registered here, but HandleNotices acts only on the button
            // switch notice.
            List<string> arr = new List<string>();
            arr.Add("opengiftcommoncmds_tips_image_button_switch");
            arr.Add("opengiftcommoncmds_set_tips_image_info");
            return arr;
        }

        /// <summary>
        /// 处理通知
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "opengiftcommoncmds_tips_image_button_switch")
            {
                // Exactly two args are read as (bool enable, string word), for example {true,
                // word}, which shows that word's picture; any other count, including zero, hides
                // the button.
                if (args.Length == 2)
                {
                    // Direct casts throw InvalidCastException if the sender passes other types.
                    TipsImageButtonSwitch((bool)args[0], (string)args[1]);
                }
                else
                {
                    TipsImageButtonSwitch(false);
                }
            }
        }

        #endregion

        #region life cycle

        /// <summary>
        /// 第一次打开调用，只会调用一次
        /// </summary>
        public override void OnInitData()
        {
            // The order matters: _resourceUtility, _res and _assetDic must exist before
            // InitTipsImageButton, because AR styling records and loads assets through them.
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // This manager is shared by GetWordTexture, GetARBoxBg and Clear, so each asset is
            // unloaded through the manager that loaded it.
            _res = XPI.Res.GetManager("PictogramImage", true, AppCore.SubAppID);
            _assetDic = new Dictionary<string, List<string>>();
            InitTipsImageButton();
        }

        /// <summary>
        /// 第一次打开调用，只会调用一次
        /// </summary>
        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// 每次注册都会调用，在 OnInitData 和 OnInitWidget 后调用
        /// </summary>
        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// 被移除时调用
        /// </summary>
        protected override void OnRemoved()
        {
            // Removal unloads every recorded asset path.
            Clear();
        }

        #endregion

        #region 私有函数

        /// <summary>
        /// 记录使用的资源
        /// </summary>
        /// <param name="word"></param>
        /// <param name="path"></param>
        private void UsingAssetsAdd(string word, string path)
        {
            // An empty word or path is not recorded, so Clear will never unload it.
            if (string.IsNullOrEmpty(word))
            {
                return;
            }

            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            
            // Each word keeps a list of distinct paths, and a repeated path for the same word is
            // ignored.
            if (_assetDic.ContainsKey(word))
            {
                if (!_assetDic[word].Contains(path))
                {
                    _assetDic[word].Add(path);
                }
            }
            else
            {
                _assetDic.Add(word, new List<string>{path});
            }
        }
        
        /// <summary>
        /// 清理数据
        /// </summary>
        private void Clear()
        {
            // Returns early when nothing was recorded, which also skips
            // Resources.UnloadUnusedAssets.
            if (_assetDic == null || _assetDic.Count == 0)
            {
                return;
            }

            // Unloads every recorded path under every word through _res.
            foreach (var item in _assetDic)
            {
                for (int j = 0; j < item.Value.Count; j++)
                {
                    _res.Unload(item.Value[j]);
                }
            }
            
            // Emptying the dictionary makes a second Clear call return early.
            _assetDic.Clear();
            Resources.UnloadUnusedAssets();
        }

        #region 提示图按钮

        /// <summary>
        /// 初始化提示图按钮
        /// </summary>
        private void InitTipsImageButton()
        {
            // The AR flag is read once here, and the layout chosen from it is not revisited.
            _isAR = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").IsOpenAr;
            // 500 is the offset on the folding axis that SetPosition and Hide use to park the
            // button; Show moves it to plus or minus _showPos instead.
            _hidePos = 500;
            _wordTextureDict = new Dictionary<string, Texture>();
            _tipsImageTf = _view.TipsButton.transform;
            // The first child holds the RawImage that displays the word texture.
            _tipsImage = _tipsImageTf.GetChild(0).GetComponent<RawImage>();
            // SetStyle is async void, so this returns before AR loading finishes. In AR mode
            // SetInfo runs only after the await, and until then _showPos stays 0 and the button
            // keeps its prefab position and scale.
            SetStyle();
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        private async void SetStyle()
        {
            if (_isAR)
            {
                // AR
                var result = await GetARBoxBg().SuppressCancellationThrow();
                var sprite = result.Item2;
                // If the frame did not load, the default sprite is kept, but the AR position, show
                // offset and scale below are still applied.
                if (sprite != null)
                {
                    Image image = _tipsImageTf.GetComponent<Image>();
                    image.sprite = sprite;
                    // This sets the sliced-sprite multiplier together with a fixed 100x108 size
                    // and a small downward nudge of the inner picture.
                    image.pixelsPerUnitMultiplier = 1.8f;
                    image.rectTransform.sizeDelta = new Vector2(100f, 108f);
                    _tipsImage.transform.localPosition = Vector3.up * -1.6f;
                }

                // AR layout: TopLeft, adsorption 280, show offset 353, scale 1.8. Non-AR uses the
                // defaults of 260, 90 and 2.4.
                SetInfo(AdsorbType.TopLeft, 280, 353, 1.8f);
            }
            else
            {
                // 非AR
                SetInfo(AdsorbType.TopLeft);
            }
        }
        
        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="adsorbType"></param>
        /// <param name="adsorptionPos"></param>
        /// <param name="showPos"></param>
        /// <param name="scale"></param>
        private void SetInfo(AdsorbType adsorbType, float adsorptionPos = 260, float showPos = 90, float scale = 2.4f)
        {
            // SetAlignmentType must run before SetPosition, because SetPosition reads
            // _alignmentType. _showPos is only read later, by Show.
            SetAlignmentType(adsorbType);
            SetPosition(adsorptionPos);
            _tipsImageTf.localScale = Vector3.one * scale;
            _showPos = showPos;
        }
        
        /// <summary>
        /// 设置折叠方式
        /// </summary>
        /// <param name="adsorbType"></param>
        private void SetAlignmentType(AdsorbType adsorbType)
        {
            // Each adsorb type picks a folding direction and the anchor the button is reparented
            // to. A type not listed leaves both the alignment and the parent unchanged.
            switch (adsorbType)
            {
                case AdsorbType.LeftCenter:
                    _alignmentType = AlignmentType.Left;
                    _tipsImageTf.SetParent(_view.LeftCenter.transform);
                    break;
                case AdsorbType.RightCenter:
                    _alignmentType = AlignmentType.Right;
                    _tipsImageTf.SetParent(_view.RightCenter.transform);
                    break;
                case AdsorbType.CenterTop:
                    _alignmentType = AlignmentType.Up;
                    _tipsImageTf.SetParent(_view.CenterTop.transform);
                    break;
                case AdsorbType.CenterDown:
                    _alignmentType = AlignmentType.Down;
                    _tipsImageTf.SetParent(_view.CenterDown.transform);
                    break;
                case AdsorbType.TopRight:
                    _alignmentType = AlignmentType.Up;
                    _tipsImageTf.SetParent(_view.RightTop.transform);
                    break;
                case AdsorbType.RightTop:
                    _alignmentType = AlignmentType.Right;
                    _tipsImageTf.SetParent(_view.RightTop.transform);
                    break;
                case AdsorbType.RightDown:
                    _alignmentType = AlignmentType.Right;
                    _tipsImageTf.SetParent(_view.RightDown.transform);
                    break;
                case AdsorbType.DownRight:
                    _alignmentType = AlignmentType.Down;
                    _tipsImageTf.SetParent(_view.RightDown.transform);
                    break;
                case AdsorbType.LeftDown:
                    _alignmentType = AlignmentType.Left;
                    _tipsImageTf.SetParent(_view.LeftDown.transform);
                    break;
                case AdsorbType.DownLeft:
                    _alignmentType = AlignmentType.Down;
                    _tipsImageTf.SetParent(_view.LeftDown.transform);
                    break;
                // Neither LeftTop nor TopLeft reparents, because InitFinder finds TipsButton
                // already under SafeArea/_LeftTop.
                case AdsorbType.LeftTop:
                    _alignmentType = AlignmentType.Left;
                    break;
                case AdsorbType.TopLeft:
                    _alignmentType = AlignmentType.Up;
                    break;
            }
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        private void SetPosition(float adsorptionPos)
        {
            // The folding-axis coordinate is set to plus or minus _hidePos and the other axis to
            // adsorptionPos. For example, non-AR TopLeft gives Up, so the local position becomes
            // (260, 500).
            var vector3 = _tipsImageTf.localPosition;
            
            switch (_alignmentType)
            {
                case AlignmentType.Right:
                    vector3.x = _hidePos;
                    vector3.y = adsorptionPos;
                    break;
                case AlignmentType.Left:
                    vector3.x = -_hidePos;
                    vector3.y = adsorptionPos;
                    break;
                case AlignmentType.Up:
                    vector3.y = _hidePos;
                    vector3.x = adsorptionPos;
                    break;
                case AlignmentType.Down:
                    vector3.y = -_hidePos;
                    vector3.x = adsorptionPos;
                    break;
            }
            
            _tipsImageTf.localPosition = vector3;
            // Clicking the button routes to OnTipsImageButtonClick, which hides it.
            GesturesExtension.OnClick(_tipsImageTf, OnTipsImageButtonClick);
        }

        /// <summary>
        /// 提示图点击事件
        /// </summary>
        private void OnTipsImageButtonClick()
        {
            // Passing false hides the button and needs no word.
            TipsImageButtonSwitch(false);
        }
        
        /// <summary>
        /// 提示图按钮开关
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="word"></param>
        private async void TipsImageButtonSwitch(bool enable, string word = null)
        {
            // Kills any running move tween first, so a new show or hide does not fight an
            // unfinished one.
            _tipsImageTf.DOKill();

            if (enable)
            {
                // Resets the picture's scale before a new texture is shown.
                _tipsImage.transform.localScale = Vector3.one;

                Texture texture;

                // 有题干图，存在缓存
                if (_wordTextureDict.ContainsKey(word))
                {
                    texture = _wordTextureDict[word];
                }
                else // 有题干图，不存在缓存
                {
                    // The mediator can be destroyed while this awaits, so the Destroyed check
                    // returns before any UI is touched.
                    var result = await GetWordTexture(word).SuppressCancellationThrow();
                    texture = result.Item2;

                    if (Destroyed)
                    {
                        return;
                    }
                }

                // A null texture, from a failed or canceled load, shows nothing. Only non-null
                // textures are cached, so a failed word is loaded again on the next request.
                if (texture != null && _tipsImageTf != null && _tipsImage != null)
                {
                    if (!_wordTextureDict.ContainsKey(word))
                    {
                        _wordTextureDict.Add(word, texture);
                    }

                    _tipsImage.texture = texture;
                    Show();
                }
            }
            else
            {
                Hide();
            }
        }
        
        /// <summary>
        /// 显示
        /// </summary>
        private void Show()
        {
            _isCanClickTipsImage = true;
            // The safe-area adapt notice is sent on the first Show only, with the view's SafeArea
            // container.
            if (!_isFreshEd)
            {
                _isFreshEd = true;
                SendNotification("screenadaptivecmds_adapt_ui", _view.SafeAreaAdaptiveContainer);

            }

            // Show moves toward the opposite sign of the parked position. For example, with Up
            // alignment the button goes from y=500 to y=-90 in non-AR mode, or to y=-353 in AR
            // mode.
            switch (_alignmentType)
            {
                case AlignmentType.Right:
                    // SetLink ties the tween to the button's GameObject, so DOTween kills it when
                    // that object is destroyed.
                    _tipsImageTf.DOLocalMoveX(-_showPos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Left:
                    _tipsImageTf.DOLocalMoveX(_showPos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Up:
                    _tipsImageTf.DOLocalMoveY(-_showPos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Down:
                    _tipsImageTf.DOLocalMoveY(_showPos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
            }
            
            // The sound plays on every Show, even when the button is already in view.
            Audio.Sound.Play("_segment/audio/sound/sfxcgfx01010.ogg", false);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        private void Hide()
        {
            // Hiding keeps the texture and the per-word cache, so showing the same word again
            // needs no reload.
            _isCanClickTipsImage = false;
            
            switch (_alignmentType)
            {
                case AlignmentType.Right:
                    _tipsImageTf.DOLocalMoveX(_hidePos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Left:
                    _tipsImageTf.DOLocalMoveX(-_hidePos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Up:
                    _tipsImageTf.DOLocalMoveY(_hidePos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
                case AlignmentType.Down:
                    _tipsImageTf.DOLocalMoveY(-_hidePos, 0.5f).SetLink(_tipsImageTf.gameObject);
                    break;
            }
        }
        
        /// <summary>
        /// 获取文字图片
        /// </summary>
        /// <param name="word"></param>
        private async UniTask<Texture> GetWordTexture(string word)
        {
            // The path is recorded before the load starts, so Clear unloads it whatever the load's
            // outcome.
            var path = _resourceUtility.GetWordHintTexturePath(word);
            UsingAssetsAdd(word, path);
            // The load uses the shared _res manager, the same one Clear unloads through.
            return await _resourceUtility.LoadWordHintTexture(word, _res);
        }

        /// <summary>
        /// 获取AR题框背景
        /// </summary>
        private async UniTask<Sprite> GetARBoxBg()
        {
            // The frame is recorded under a fixed key, so repeated calls add its path only once.
            UsingAssetsAdd("提示框", "_segment/ui/ar答题_提示图框.png");
            var result = await _res.LoadAsync<Sprite>("_segment/ui/ar答题_提示图框.png", Token);
            Sprite sprite = null;
            // Returns null when the load failed or the mediator was destroyed during it, and
            // SetStyle then keeps the default sprite.
            if (result.IsLoaded && !Destroyed)
            {
                sprite = result.Result;
            }
         
            return sprite;
        }
    
        #endregion
        
        #endregion
    }

    /// <summary>
    /// UI 代码
    /// </summary>
    public class UI_Wnd_PictogramView : WindowView
    {
        #region 变量声明

        /// <summary>
        /// Prefab path for this window.
        /// </summary>
        public const string AB = "_segment/prefab/ui_wnd_pictogram.prefab";
        
        /// <summary>
        /// 题干图左上
        /// </summary>
        public GameObject LeftTop { get; private set; }
        /// <summary>
        /// 题干图左中
        /// </summary>
        public GameObject LeftCenter { get; private set; }
        /// <summary>
        /// 题干图左下
        /// </summary>
        public GameObject LeftDown { get; private set; }
        /// <summary>
        /// 题干图中上
        /// </summary>
        public GameObject CenterTop { get; private set; }
        /// <summary>
        /// 题干图中中
        /// </summary>
        public GameObject Center { get; private set; }
        /// <summary>
        /// 题干图中下
        /// </summary>
        public GameObject CenterDown { get; private set; }
        /// <summary>
        /// 题干图右上
        /// </summary>
        public GameObject RightTop { get; private set; }
        /// <summary>
        /// 题干图右中
        /// </summary>
        public GameObject RightCenter { get; private set; }
        /// <summary>
        /// 题干图右下
        /// </summary>
        public GameObject RightDown { get; private set; }
        /// <summary>
        /// 题干图 - 提示图
        /// </summary>
        public GameObject TipsButton { get; private set; }

        /// <summary>
        /// 安全区容器
        /// </summary>
        public SafeAreaAdaptiveContainer SafeAreaAdaptiveContainer { get; private set; }


        #endregion

        /// <summary>
        /// 初始化 Mediator
        /// </summary>
        protected override void InitMediator()
        {
            // The view creates its own mediator and passes itself in, which is what the
            // constructor's cast relies on.
            var mediator = new UI_Wnd_PictogramMediator(this);
            this.InitViewMediator(mediator);
        }

        /// <summary>
        /// 查找 UI
        /// </summary>
        protected override void InitFinder()
        {
            // The side anchors sit under SafeArea, so the adapt notice sent in Show applies to
            // them.
            LeftTop = FindObject("SafeArea/_LeftTop", transform);
            LeftCenter = FindObject("SafeArea/_LeftCenter", transform);
            LeftDown = FindObject("SafeArea/_LeftDown", transform);
            
            RightTop = FindObject("SafeArea/_RightTop", transform);
            RightCenter = FindObject("SafeArea/_RightCenter", transform);
            RightDown = FindObject("SafeArea/_RightDown", transform);
            
            // The center anchors are found directly under the root rather than under SafeArea.
            CenterTop = FindObject("_CenterTop", transform);
            Center = FindObject("_Center", transform);
            CenterDown = FindObject("_CenterDown", transform);
            
            // TipsButton starts under the _LeftTop anchor, which is why LeftTop and TopLeft need
            // no reparenting.
            TipsButton = FindObject("SafeArea/_LeftTop/TipsButton", transform);
            // GetComponent returns null if SafeArea lacks the component, and Show would then send
            // null with the adapt notice.
            SafeAreaAdaptiveContainer = FindObject("SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();
        }
    }
}
