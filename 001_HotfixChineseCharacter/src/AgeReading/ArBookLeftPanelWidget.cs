/*
 * The left panel of the picture-book page shows the selected book's cover, name, up to two
 * keywords, a scrolling description and a VIP badge. It has two start-read buttons, and both
 * report the current book id through the callback from SetClickCallback. UpdatePanel rebuilds the
 * text and starts an asynchronous cover load; _loadVersion lets only the newest load keep its
 * texture. The texture is owned here and destroyed on the next load or on dispose. StartLoop and
 * StopLoop drive a repeating scale pulse on the start button, which the button pauses while
 * pressed.
 */
using System;
using Hotfix;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Random = UnityEngine.Random;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArBookLeftPanelWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _upStartButton;
        
        private ArBookLeftPaneStartButtonWidget _starButton;

        private string _albumId;
        private string _id;
        private bool _isNeedVip;
        
        private GameProxy _gameProxy;
        private AgeReadingProxy _ageReadingProxy;
        
        private Texture2D _texture;
        /// <summary>
        /// Counter bumped by each LoadItem call. A load whose captured value no longer matches has
        /// been overtaken by a later one.
        /// </summary>
        private int _loadVersion;
        private Action<string> _clickCallback;
        
        private bool _isInLoop;

        protected override void Initialize()
        {
            base.Initialize();
            
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");

            _starButton = AddWidget<ArBookLeftPaneStartButtonWidget>(BaseView.FindObject("开始阅读按钮", transform).transform);
            // Pressing the start button stops the pulse, a cancelled press restarts it, and a
            // completed click reports the id.
            _starButton.SetCallback(StopLoop,StartLoop,OnClickStartReadCallback);
          
            _upStartButton = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("开始阅读书本点击按钮", transform).transform);
            _upStartButton.SetClickCallback(OnClickStartReadCallback);
        }

        public void SetClickCallback(Action<string> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        private RectTransform _contentRecTrans;
        private RectTransform _describeTextRectTrans;
        private TMP_Text _describeText;
        private Scrollbar _scrollbar;
        private GameObject _normalObj;
        private GameObject _tempObj;

        private RawImage _coverRawImage;

        private TMP_Text _bookNameText;

        private TMP_Text[] _keyWordText;

        private GameObject _vipObj;

        public void UpdatePanel(string albumId,string id,string describe,AlbumAudioData audioData,string subTitle)
        {
            // The same album and book again changes nothing, so the cover is not reloaded.
            if (_albumId == albumId && _id == id)
            {
                return;
            }
            _albumId = albumId;
            _id = id;
            // The badge shows only when the audio entry needs VIP and the proxy also reports VIP
            // as needed for this album.
            if (audioData != null && audioData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(albumId))
            {
                _isNeedVip = true;
                _vipObj.SetActive(true);
            }
            else
            {
                _isNeedVip = false;
                _vipObj.SetActive(false);
            }
            
            // Until the new cover arrives, the normal cover node is hidden and the placeholder is
            // shown at full scale. LoadItem swaps them on success.
            _normalObj.SetActive(false);
            _tempObj.transform.localScale = Vector3.one;
            if (String.IsNullOrEmpty(subTitle))
            {
                subTitle = audioData.subTitle;
            }

            // 关键词为 小云、小朋友，索引0为学哪个字 索引1开始按规则排
            string[] keys= subTitle.Split("、", StringSplitOptions.None);
            if (keys.Length >= 1)
            {
                // Keys from index 1 onward fill the two boxes in order. A third keyword reaches i
                // > 2, logs an error and is dropped. For "x、a、b" the boxes show a and b.
                for (int i = 1; i < keys.Length; i++)
                {
                    if (i > 2)
                    {
                        XPI.Log.Error("关键字配置超出 检查");
                        break;
                    }
                   
                    _keyWordText[i - 1].text = keys[i];
                    
                    _keyWordText[i - 1].transform.parent.gameObject.SetActive(true);
                }
            }

            // Boxes with no keyword of this book are hidden, so none keeps what it showed before.
            for (int i = keys.Length; i <= _keyWordText.Length; i++)
            {
                _keyWordText[i - 1].transform.parent.gameObject.SetActive(false);
            }
            _describeText.text = describe;

            // Height is estimated at 13 characters per 45-unit line plus two spare lines. For
            // example, 26 characters give (2 + 2) * 45 = 180, the text is placed 90 down, and the
            // scrollbar is reset to value 1.
            float preferredHeight = (describe.Length / 13f + 2) * 45f;
            _contentRecTrans.sizeDelta = new Vector2(_contentRecTrans.sizeDelta.x, preferredHeight);
            _describeTextRectTrans.sizeDelta = new Vector2(_describeTextRectTrans.sizeDelta.x, preferredHeight);
            _describeTextRectTrans.anchoredPosition = new Vector2(0, -0.5f * preferredHeight);
            _scrollbar.value = 1;
            
            LoadItem( audioData.coverUrl, audioData.audioName);
        }
       
        private async void LoadItem(string coverUrl,string name)
        {
            _bookNameText.text = name;
            ReleaseAssets();
            // ReleaseAssets runs first, so the previous book's texture is destroyed before the new
            // request. The version captured here identifies this call.
            var version = ++_loadVersion;
            var (isCancel,texture) = await  AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").ageReadingCommonProxy.LoadServerTexture(coverUrl,name).SuppressCancellationThrow();
            // A load overtaken by a later book's load only destroys its own texture, so the later
            // book's cover is the one kept and shown.
            if (version != _loadVersion)
            {
                if (texture != null)
                {
                    Object.Destroy(texture);
                }
                return;
            }
            _texture = texture;
            // A disposed widget, a cancelled load or a missing texture leaves no cover shown: any
            // texture is destroyed and the placeholder stays.
            if (IsDisposed || isCancel || _texture == null)
            {
                ReleaseAssets();
                return;
            }
            XPI.Log.Info("加载图片："+name+"   "+coverUrl+"   "+_texture);
            _coverRawImage.texture = _texture;
            // The image is first set to the texture's pixel size, then the parent's width and
            // height are passed to AdaptTextureSize.
            _coverRawImage.SetNativeSize();
            _coverRawImage.gameObject.SetActive(true);
            var size = _coverRawImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").AdaptTextureSize(_coverRawImage,size.x,size.y);
            _normalObj.SetActive(true);
            _tempObj.transform.localScale = Vector3.zero;
        }

        private void OnClickStartReadCallback()
        {
            _clickCallback?.Invoke(_id);
        }

        public void ShowPanel()
        {
            gameObject.SetActive(true);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            // Hiding also stops the pulse, so its tweens are killed along with it.
            StopLoop();
        }
    
        private Transform _loopStartButtonTrans;
        public void StartLoop()
        {
            // _isInLoop keeps a second StartLoop from starting a parallel tween chain.
            if (_isInLoop)
            {
                return;
            }
            _isInLoop = true;
            TransLoopScale();
        }
        
        public void StopLoop()
        {
            if (!_isInLoop)
            {
                return;
            }
            _isInLoop = false;
            _loopStartButtonTrans.DOKill();
            _loopStartButtonTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// Each cycle waits the given delay, grows to 1.2 over 0.4 seconds, shrinks to 1 over 0.4
        /// seconds, then calls itself with a 0.1 second delay. The chain runs until StopLoop kills
        /// it or the linked GameObject is destroyed.
        /// </summary>
        private void TransLoopScale(float delayTime = 0f)
        {
            _loopStartButtonTrans.DOScale(1.2f, 0.4f).SetDelay(delayTime).SetLink(_loopStartButtonTrans.gameObject).OnComplete((() =>
            {
                _loopStartButtonTrans.DOScale(1f, 0.4f).SetLink(_loopStartButtonTrans.gameObject).OnComplete((() =>
                {
                    TransLoopScale(0.1f);
                }));
            }));
        }


        #region Init

        protected override void OnDispose()
        {
            base.OnDispose();
            ReleaseAssets();
        }
        
        private void ReleaseAssets()
        {
            // The RawImage drops its reference before the texture is destroyed. The field is then
            // cleared, so a later call does not destroy the texture again.
            if (_coverRawImage != null)
            {
                _coverRawImage.texture = null;
            }
            if (_texture != null)
            {
                Object.Destroy(_texture);
            }
            _texture = null;
        }

        protected ArBookLeftPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            _contentRecTrans = BaseView.FindObject("介绍/Scroll View/Viewport/Content", transform).GetComponent<RectTransform>();
            _describeTextRectTrans =  BaseView.FindObject("介绍/Scroll View/Viewport/Content/Text (TMP)", transform).GetComponent<RectTransform>();
            _describeText = _describeTextRectTrans.GetComponent<TMP_Text>();
            _scrollbar =  BaseView.FindObject("介绍/Scroll View/Scrollbar Vertical", transform).GetComponent<Scrollbar>();
            
            _normalObj = BaseView.FindObject("对象节点/MainContentItem_Normal_PictureBook/普通图", transform);
            _tempObj = BaseView.FindObject("对象节点/MainContentItem_Normal_PictureBook/缺省图", transform);
            _coverRawImage = BaseView.FindObject("对象节点/MainContentItem_Normal_PictureBook/普通图/绘本/Mask/封面", transform).GetComponent<RawImage>();
            _bookNameText = BaseView.FindObject("对象节点/MainContentItem_Normal_PictureBook/文字底框/Text (TMP)", transform).GetComponent<TMP_Text>();
            // There are two keyword boxes, and this count bounds the keyword loops in UpdatePanel.
            _keyWordText = new TMP_Text[2];
            _keyWordText[0] = BaseView.FindObject("介绍/关键字区块/田字格1/Text (TMP)", transform).GetComponent<TMP_Text>();
            _keyWordText[1] = BaseView.FindObject("介绍/关键字区块/田字格2/Text (TMP)", transform).GetComponent<TMP_Text>();

            _vipObj = BaseView.FindObject("对象节点/MainContentItem_Normal_PictureBook/SVIP", transform);
            
            _loopStartButtonTrans = BaseView.FindObject("开始阅读按钮/开始阅读Loop对象",transform).transform;
        }

        #endregion
    }
}
