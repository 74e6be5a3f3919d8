/*
 * Drives the welcome screen: on data init it hides the banner ad, shows a language-dependent title
 * and pops in the play button. The button becomes pressable only once its scale-in tween
 * completes, when background music starts and pointer handlers are attached. Releasing the button
 * detaches them and switches to the vehicle world scene behind a LoadingAnimation. Removal of the
 * mediator also detaches them.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Product.Ads;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Scene;

namespace Hotfix
{
    public class VehicleWelcomeSceneMediator : SceneMediator
    {
        public new const string NAME = "VehicleWelcomeSceneMediator";
        private readonly VehicleWelcomeSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Target scale for the play button's pop-in tween.
        /// </summary>
        private Vector3 BtnV3 = new Vector3(0.0925f, 0.0925f, 0.0925f);
        private ScaleWidget _scale;
        /// <summary>
        /// Set when the pointer handlers are attached and cleared when UnHandleBtn detaches them.
        /// </summary>
        private UGUIEventHandleData[] _eventDatas;

        public VehicleWelcomeSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as VehicleWelcomeSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
        }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            BannerAD.Hide();
            ShowTitle();
            ShowPlayBtn();
        }

        public override void OnInitWidget()
        {
        }

        void ShowTitle()
        {
            // Takes Result of the load straight away rather than awaiting it.
            var tex = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy").mapResManager.Load<Texture2D>("$title/title.png").Result;
            // Languages not listed, as well as en and ms, keep the default 586.
            int width = 586;
            switch (Sys.Info.Language)
            {
                case "ar":
                    width = 577;
                    break;
                case "de":
                    width = 430;
                    break;
                case "en":
                    width = 586;
                    break;
                case "es":
                    width = 500;
                    break;
                case "fr":
                    width = 508;
                    break;
                case "hi":
                    width = 699;
                    break;
                case "id":
                    width = 534;
                    break;
                case "it":
                    width = 544;
                    break;
                case "ja":
                    width = 571;
                    break;
                case "ko":
                    width = 596;
                    break;
                case "ms":
                    width = 586;
                    break;
                case "pl":
                    width = 568;
                    break;
                case "pt":
                    width = 508;
                    break;
                case "ru":
                    width = 508;
                    break;
                case "th":
                    width = 602;
                    break;
                case "tr":
                    width = 513;
                    break;
                case "vi":
                    width = 520;
                    break;
                case "zh":
                    width = 590;
                    break;
                case "zht":
                    width = 601;
                    break;
            }
            // The per-language value is the sprite rect's height. For de the rect is (0, 0, 1024,
            // 430), measured from the texture's bottom-left corner, with a bottom-left pivot.
            var sprite = Sprite.Create(tex, new Rect(0, 0, 1024, width), Vector2.zero);
            Image _image = _view.InternationalTitle.GetComponent<Image>();
            _image.sprite = sprite;
            // Sizes the title image to the cut sprite, so its height follows the language.
            _image.SetNativeSize();
            _view.InternationalTitle.gameObject.SetActive(true);
        }
        void ShowPlayBtn()
        {
            _view.ButtonObj.SetActive(true);
            // Starts from zero scale and eases with overshoot to 0.0925 over 0.5 s.
            _view.ButtonObj.transform.localScale = Vector3.zero;
            _view.ButtonObj.transform.DOScale(BtnV3, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Music and the pointer handlers start only when the tween completes, so the
                // button cannot be pressed mid-animation.
                Audio.Bgm.PlayAsync("vehicleworld/audio/bgm/bgms6900001.ogg", Token);
                if (this != null)
                {
                //增加放大缩小的效果
                _scale = AddWidget<ScaleWidget>(_view.ButtonObj.transform);
                _eventDatas = new UGUIEventHandleData[2];
                _eventDatas[0] = new UGUIEventHandleData(UGUIEventName.OnPointerDown, OnDwonBtn);
                _eventDatas[1] = new UGUIEventHandleData(UGUIEventName.OnPointerUp, OnUpBtn);
                //事件监听点击方式
                _view.ButtonObj.HandleUGUIEvents(_eventDatas);
                }
            });
            // This sound plays right away, at the start of the tween, not on completion.
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6901001.ogg");
        }

        void OnDwonBtn(PointerEventData obj)
        {
            // _scale is set in the same callback that attaches this handler, so it exists here.
            _scale.Reset();
            // Enlarges to 1.35 times the widget's original scale; if that is 0.0925, the result is
            // about 0.125.
            _view.ButtonObj.transform.localScale = Vector3.one * _scale.OriScale *1.35f;
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6901002.ogg");
        }

        void OnUpBtn(PointerEventData obj)
        {
            _view.ButtonObj.transform.localScale = Vector3.one * _scale.OriScale;
            // Detaches before switching, so a second press cannot start the switch again.
            UnHandleBtn();
            ClickPlay();
        }

        void ClickPlay()
        {
            // Loads the vehicle world scene with LoadFrom.AB and a fresh LoadingAnimation for the
            // transition.
            XPI.Scene.DirectSwitch("vehicleworld/vehicleworld.unity", LoadFrom.AB, Tag.VehicleWorld, new LoadingAnimation());
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Detaches the pointer handlers if they are still attached; after a press this does
            // nothing.
            UnHandleBtn();
        }

        void UnHandleBtn()
        {
            // The null check makes repeated calls harmless.
            if (_eventDatas != null)
            {
                _view.ButtonObj.UnHandleUGUIEvents(_eventDatas);
                _eventDatas = null;
            }
        }
    }
}
