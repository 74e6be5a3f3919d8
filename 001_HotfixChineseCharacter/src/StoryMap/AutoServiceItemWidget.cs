/*
 * Drives one entry in a customer-service list. Init resolves the config's HelpLink into OpenScene,
 * sets the title, decides visibility and starts LoadIcon. Except on a foreign channel, that
 * visibility is applied only once the icon request finishes. A click on the icon passes the widget
 * itself to the callback given to Init, so the owner can read OpenScene.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Uno;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class AutoServiceItemWidget : BaseWidget
    {
        private string _openScene;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private System.Action<AutoServiceItemWidget> _onClickCallback;
        private bool _isShow;
        public const string AB = "storymapuiaddition.seg/prefab/customerservice/autoserviceitem.prefab";
        
        public string OpenScene => _openScene;
        public bool IsShow => _isShow;
        
        protected override void Initialize()
        {
            base.Initialize();
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            Icon_Button.onClick.AddListener(OnClickItem);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Icon_Button.onClick.RemoveAllListeners();
        }

        public void SetShow(bool isShow)
        {
            this.gameObject.SetActive(isShow);
            _isShow = isShow;
        }

        public void Init(int index, Action<AutoServiceItemWidget> action, HelpConfig config, bool isLogin)
        {
            _onClickCallback = action;
            // The divider is only ever switched on here, so for index 0 it keeps whatever state
            // the prefab gives it.
            if (index >0)
            {
                Line.SetActive(true);
            }
            // Any exception from parsing the link, setting the title or starting the icon load is
            // logged and swallowed, and whatever was set before the failure stays as it is.
            try
            {
                FormatLink(config.HelpLink);
                // An entry whose scene is "loginout" is hidden while the user is not logged in;
                // every other entry is shown.
                if (!isLogin && _openScene == "loginout")
                {
                    _isShow = false;
                }
                else
                {
                    _isShow = true;
                }
                Title_TextMeshProUGUI.text = config.Name;
                LoadIcon(config.PicUrl);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        private void FormatLink(string link)
        {
            // Links with this scheme are kept verbatim; any other link is parsed as JSON after the
            // query suffix is removed.
            if (link.StartsWith("babybus://"))
            {
                _openScene = link;
                return;
            }
            var bbJson = BBJson.Deserialize(link.Replace("?Client=OpenChineseAppScene&Type=internal",""));
            // When the JSON cannot be parsed or lacks the key, _openScene is left unchanged, so on
            // a first call it stays null.
            if (bbJson == null || !bbJson.IsDictionary)
            {
                return;
            }
            var dic = bbJson.AsDictionary();
            if (dic == null || !dic.ContainsKey("InternalAppScene"))
            {
                return; 
            }
            _openScene = dic["InternalAppScene"].AsString();
        }

        private async void LoadIcon(string url)
        {
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                this.gameObject.SetActive(_isShow);
            }

            // A cancelled request yields a flag instead of throwing. The widget may be disposed
            // while awaiting, so that is checked before touching any component.
            var (isCanceled, texture) = await _resourceUtilityProxy.LoadServerTexture(url, Token).SuppressCancellationThrow();
            if (this.IsDisposed)
            {
                return;
            }
            if (texture != null)
            {
                Icon_RawImage.texture = texture;
            }
            // The icon fades in even when no texture arrived; SetLink ties the tween to this
            // gameObject.
            Icon_RawImage.DOFade(1, 0.1f).SetLink(gameObject);
            this.gameObject.SetActive(_isShow);
        }

        private void OnClickItem()
        {
            _onClickCallback?.Invoke(this);
        }
    }
}
