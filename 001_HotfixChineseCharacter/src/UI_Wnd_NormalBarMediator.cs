/*
 * Drives a progress bar window in response to named notices, and registers a ProgressBarProxy on
 * registration and removes it on removal. The proxy gets the bar's RectTransform at registration
 * and the icon transform later, from Init. HandleNotices unpacks each notice's argument array and
 * routes it to a setup call (Init, InitIcon, InitText, texture loads), to a show or hide tween, to
 * a stepwise progress advance, or to a reaction effect on the proxy. Init must run before
 * UpPresent, because it fills the table of target Y positions the advance reads, and before Show,
 * because it sets the scale Show tweens to.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_NormalBarMediator : ViewMediator
    {
        /// <summary>
        /// Holds the view passed to the constructor; the as cast leaves it null when the component
        /// is not a UI_Wnd_NormalBarView, and every handler below dereferences it.
        /// </summary>
        private readonly UI_Wnd_NormalBarView _view;
        public const string NAME = "UI_Wnd_NormalBarMediator";

        public UI_Wnd_NormalBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_NormalBarView;
        }
        /// <summary>
        /// Lists the notice names HandleNotices switches on; a name missing from this list never
        /// reaches the switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var noticeTypeList = new List<string>();
            noticeTypeList.Add("interactionstepcmds_init_progress_bar");
            noticeTypeList.Add("interactionstepcmds_set_progress_texture");
            noticeTypeList.Add("interactionstepcmds_set_icon_background_texture");
            noticeTypeList.Add("interactionstepcmds_init_progress_bar_icon");
            noticeTypeList.Add("interactionstepcmds_show_progress_bar");
            noticeTypeList.Add("interactionstepcmds_hide_progress_bar");
            noticeTypeList.Add("interactionstepcmds_upprecent_progress_bar");
            noticeTypeList.Add("interactionstepcmds_init_progress_bar_reaction_effect");
            noticeTypeList.Add("interactionstepcmds_show_progress_bar_reaction_effect");
            noticeTypeList.Add("interactionstepcmds_hide_progress_bar_reaction_effect");
            noticeTypeList.Add("interactionstepcmds_init_progress_bar_text");
            return noticeTypeList;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            // The proxy is registered first and then fetched back by its type name; the notice
            // handlers that call _barProxy depend on this having run.
            AppCore.Facade.RegisterSceneProxy(new ProgressBarProxy());
            _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>(nameof(ProgressBarProxy));
            _barProxy.barRectTrans = _view.transform.GetComponent<RectTransform>();
        }
        public override void OnRemove()
        {
            base.OnRemove();
            // Undoes the proxy registration made in OnRegister, using the same name.
            AppCore.Facade.RemoveProxy(nameof(ProgressBarProxy));
        }
        public override void OnInitWidget()
        {
            // Starts the bar hidden at zero scale, the same state Show tweens up from.
            _view.ParentTrans.SetActive(false);
            _view.ParentTrans.transform.localScale = Vector3.zero;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_init_progress_bar":
                    // The argument count selects how many of Init's optional parameters are
                    // filled: for example, three arguments pass a max length and keep the
                    // horizontal layout and scale 1. Counts outside 2 to 5 are ignored.
                    switch (args.Length)
                    {
                        case 2:
                            Init((Vector3)args[0], (string)args[1]);
                            break;
                        case 3:
                            Init((Vector3)args[0], (string)args[1], (int)args[2]);
                            break;
                        case 4:
                            Init((Vector3)args[0], (string)args[1], (int)args[2], (bool)args[3]);
                            break;
                        case 5:
                            Init((Vector3)args[0], (string)args[1], (int)args[2], (bool)args[3], (float)args[4]);
                            break;
                        default:
                            break;
                    }
                    break;
                case "interactionstepcmds_init_progress_bar_icon":
                    // With a single argument the icon keeps the default scale of 1.
                    if (args.Length < 2)
                        InitIcon((Vector2)args[0]);
                    else
                    {
                        InitIcon((Vector2)args[0], (float)args[1]);
                    }
                    break;
                case "interactionstepcmds_init_progress_bar_text":
                    InitText((string)args[0]);
                    break;
                case "interactionstepcmds_set_progress_texture":
                    // Texture notices act only with exactly one argument; any other count is
                    // ignored.
                    if (args.Length == 1)
                        SetProgressTexture((string)args[0]);
                    break;
                case "interactionstepcmds_set_icon_background_texture":
                    if (args.Length == 1)
                        SetIconBgTexture((string)args[0]);
                    break;
                case "interactionstepcmds_show_progress_bar":
                    Show();
                    break;
                case "interactionstepcmds_hide_progress_bar":
                    Hide();
                    break;
                case "interactionstepcmds_upprecent_progress_bar":
                    UpPresent();
                    break;
                case "interactionstepcmds_init_progress_bar_reaction_effect":
                    // The whole argument array goes to the proxy unchanged, along with the icon
                    // background transform.
                    _barProxy.InitReactionEffect(args, _view.IconBg.transform);
                    break;
                case "interactionstepcmds_show_progress_bar_reaction_effect":
                    _barProxy.ShowReactionEffect((ProgressBarReactionEffectType)args[0]);
                    break;
                case "interactionstepcmds_hide_progress_bar_reaction_effect":
                    _barProxy.HideReactionEffect((ProgressBarReactionEffectType) args[0]);
                    break;
            }
        }
        
        /// <summary>
        /// Sets up the bar: the root's position and scale, a 180-degree flip for a non-horizontal
        /// bar, the table of Y stops, and the icon sprite. Because it is async void, its sprite
        /// load finishes later and callers cannot wait for it.
        /// </summary>
        private async void Init(Vector3 targetPos, string path, int maxLength = 5,bool isHorizontalBar = true, float scale = 1f)
        {
            _maxLength = maxLength;
            _view.ParentTrans.GetComponent<RectTransform>().anchoredPosition = targetPos;
            _scale = scale;
            _view.ParentTrans.transform.localScale = Vector3.one * _scale;
            _totalValue = 345f; //(-540º-195º)
            if (!isHorizontalBar)
            {
                _view.ParentTrans.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 180);
                _view.Icon.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            }
            // Builds _maxLength + 1 evenly spaced Y positions from -540 up to -195. With the
            // default maxLength of 5 each step is 345 / 5 = 69, giving -540, -471, -402, -333,
            // -264 and -195.
            _targetValue = new float[_maxLength + 1];
            for (var i = 0; i <= _maxLength; i++)
            {
                _targetValue[i] = -540f +_totalValue / _maxLength * i;
            }
            //图标
            if (!string.IsNullOrEmpty(path))
            {
                IRes<Sprite> sprite_iRes = await AppCore.Res.LoadAsync<Sprite>(path, Token);
                // Destroyed is checked after the await because the mediator may have been torn
                // down while the sprite loaded, and writing to the view then would touch destroyed
                // objects.
                if(Destroyed)return;
                _view.Icon_Image.sprite = sprite_iRes.Result;
                _view.Icon_Image.SetNativeSize();
            }
            else
            {
                // Without a path, the icon is made fully transparent instead of being loaded.
                _view.Icon_Image.color = Vector4.zero;
            }
            // The icon transform is handed to the proxy whether or not a sprite was loaded.
            _barProxy.SetBarIcon(_view.Icon.transform);
        }
        
        /// <summary>
        /// Loads and applies the fill sprite and resizes the image to the sprite's native size; an
        /// empty path keeps the current sprite.
        /// </summary>
        private async void SetProgressTexture(string progressTexPath)
        {
            if (!string.IsNullOrEmpty(progressTexPath))
            {
                IRes<Sprite> sprite_iRes = await AppCore.Res.LoadAsync<Sprite>(progressTexPath, Token);
                if(Destroyed)return;
                _view.Progress_Image.sprite = sprite_iRes.Result;
                _view.Progress_Image.SetNativeSize();
            }
        }
        
        /// <summary>
        /// Same load-then-resize pattern as SetProgressTexture, applied to the icon background
        /// image.
        /// </summary>
        private async void SetIconBgTexture(string iconBgPath)
        {
            if (!string.IsNullOrEmpty(iconBgPath))
            {
                IRes<Sprite> sprite_iRes = await AppCore.Res.LoadAsync<Sprite>(iconBgPath, Token);
                if(Destroyed)return;
                _view.IconBg_Image.sprite = sprite_iRes.Result;
                _view.IconBg_Image.SetNativeSize();
            }
        }

        /// <summary>
        /// Places and scales the icon inside its background; unlike Init's scale, this does not
        /// affect the bar root.
        /// </summary>
        private void InitIcon(Vector2 ap, float scale = 1f)
        {
            var rectTransform = _view.Icon.GetComponent<RectTransform>();
            rectTransform.anchoredPosition =  ap;
            rectTransform.localScale = Vector3.one * scale;
        }

        /// <summary>
        /// Switches the bar from icon to text mode; the flag makes the next Show apply the outline
        /// styling.
        /// </summary>
        private void InitText(string text)
        {
            _view.Icon.SetActive(false);
            _view.Text_TextMeshProUGUI.text = text;
            _view.Text.SetActive(true);
            _isShowText = true;
        }
        
        private void Show()
        {
            _view.ParentTrans.SetActive(true);
            _view.ParentTrans.transform.localScale = Vector3.zero;
            // Show always restarts from zero scale and grows to the scale set by Init over half a
            // second. SetLink binds the tween to the bar object, so the tween stops when that
            // object is destroyed.
            _view.ParentTrans.transform.DOScale(_scale, .5f).SetLink(_view.ParentTrans);

            // The outline color, width and dilation are written to the text material only once, on
            // the first Show after InitText, guarded by _isTextInit.
            if (_isShowText && !_isTextInit)
            {
                _view.Text_TextMeshProUGUI.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor,new Color(202f/255,115f/255,87f/255));
                _view.Text_TextMeshProUGUI.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, .4f);
                _view.Text_TextMeshProUGUI.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate,.5f);
                _isTextInit = true;

            }
        }

        private void Hide()
        {
            // Hide only shrinks the bar to zero and leaves it active; Show resets it to zero
            // before growing, so the two can alternate.
            _view.ParentTrans.transform.DOScale(0, .5f).SetLink(_view.ParentTrans);
        }

        /// <summary>
        /// Advances the fill one stop. _currentIndex starts at 0 and is incremented before use, so
        /// the first call moves to stop 1. After _maxLength calls (five with the default), further
        /// calls do nothing.
        /// </summary>
        private void UpPresent()
        {
            _currentIndex++;
            if (_currentIndex > _maxLength)
            {
                return;
            }
            
            // Killing the running tween first lets a quick second call start from wherever the
            // fill currently is, instead of competing with the previous tween.
            _view.Progress_RectTransform.DOKill();
            _view.Progress_RectTransform.DOAnchorPosY(_targetValue[_currentIndex], .5f).SetEase(Ease.OutQuad).SetLink(_view.Progress);
        }

        private bool _isTextInit;
        private ProgressBarProxy _barProxy;
        private int _maxLength,_currentIndex;
        /// <summary>
        /// _scale is the target of Show's grow tween; it stays 1 until Init sets it.
        /// </summary>
        private float _totalValue,_scale = 1f;
        /// <summary>
        /// Y positions for each progress stop, indexed 0 to _maxLength and filled by Init.
        /// </summary>
        private float[] _targetValue;
        private bool _isShowText;
    }
}
