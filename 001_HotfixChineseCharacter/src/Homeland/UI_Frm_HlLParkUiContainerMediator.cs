/*
 * Runs the park window's sprite option bar: a slide-out bar of sprites next to a button that opens
 * and closes it, plus a full-screen click mask toggled by notifications. The bar is created only
 * when the player has more than five sprites, and other notifications relay sprite placement and
 * reset events to it. Opening the bar locks camera dragging and multi-touch, slides the button to
 * a left-edge marker, and starts a per-frame check that closes the bar on a tap elsewhere in the
 * scene. Show and hide each swap the button's single click listener, and the next listener is only
 * attached once the slide finishes.
 */
using Cysharp.Threading.Tasks;
using UnityEngine.Events;
using XPI;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlLParkUiContainerMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_HlLParkUiContainerMediator";
        
        private readonly UI_Frm_HlLParkUiContainerView _view;

        /// <summary>
        /// Created only by FirstInitSpriteBar, so it stays null when the player has five or fewer
        /// sprites; the reset and put-success notices use it without a null check.
        /// </summary>
        private HlSpriteOptionBarWidget _spriteOptionBarWidget;

        /// <summary>
        /// Guards ShowSpriteBar and HideSpriteBar so each slide runs only once per open or close.
        /// </summary>
        private bool _isOpen = false;
        
        /// <summary>
        /// The button's resting world position, captured when the bar finishes initialising;
        /// HideSpriteBar slides the button back here.
        /// </summary>
        private Vector3 _oriSpriteButtonPos;
        
        
        private HlParkProxy _parkProxy;
        
        /// <summary>
        /// Cached lazily from the park proxy when the first open animation completes, before Update
        /// starts raycasting with it.
        /// </summary>
        private Camera _mainCamera;

        /// <summary>
        /// Reused by Update for each screen-to-scene raycast instead of being allocated per tap.
        /// </summary>
        Ray _ray;

        RaycastHit[] _hits;
        
        
        public UI_Frm_HlLParkUiContainerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlLParkUiContainerView;
        }
        
        public override System.Collections.Generic.List<string> ListenNotices()
        {
            // These names must match the cases in HandleNotices; a notice missing from this list
            // is never delivered.
            return new System.Collections.Generic.List<string>()
            {
                "homelandparkcmds_show_click_mask",
                "homelandparkcmds_hide_click_mask",
                "hlparkspritecmds_first_init_ui_sprite_bar",
                "hlparkspritecmds_reset_sprite_to_ui_bar",
                "hlparkspritecmds_put_success_callback"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // The proxy flag mirrors the mask's visibility so other code can query it without
                // reaching into this view.
                case "homelandparkcmds_show_click_mask":
                    AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").hasOpenClickMask = true;
                    _view.ClickMask.SetActive(true);
                    break;
                case "homelandparkcmds_hide_click_mask":
                    AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").hasOpenClickMask = false;
                    _view.ClickMask.SetActive(false);
                    break;
                case "hlparkspritecmds_first_init_ui_sprite_bar":
                    FirstInitSpriteBar(args);
                    break;
                case "hlparkspritecmds_reset_sprite_to_ui_bar":
                    // args[0] and args[1] are strings and args[2] is a bool; args[1] also names
                    // the scene sprite to destroy before the widget takes it back.
                    AppCore.Facade.SendNotification("hlparkspritecmds_destroy_target_scene_sprite", args[1]);
                    _spriteOptionBarWidget.ResetSpriteToUiBar((string)args[0], (string)args[1], (bool)args[2]);
                    break;
                case "hlparkspritecmds_put_success_callback":
                    // The long form needs at least four entries: args[1] names the scene sprite to
                    // destroy and args[3] is the item widget. The short form carries only the item
                    // widget, in args[0].
                    if (args.Length > 1)
                    {
                        AppCore.Facade.SendNotification("hlparkspritecmds_destroy_target_scene_sprite", args[1]);
                        _spriteOptionBarWidget.PutSuccessCallback((HlSpriteOptionItemWidget)args[3], args);
                    }
                    else
                    {
                        _spriteOptionBarWidget.PutSuccessCallback((HlSpriteOptionItemWidget)args[0], null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs as async void, so nothing awaits it, and any exception other than the suppressed
        /// cancellation is not returned to a caller.
        /// </summary>
        private async void FirstInitSpriteBar(object[] args)
        {
            var gotSpriteCount = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSpriteCount();
            // Example: with 6 sprites the bar is loaded; with 5 or fewer it is skipped and the
            // sprite button is never shown.
            if (gotSpriteCount > 5)
            {
                var spriteBarRes = await AppCore.Res.LoadAsync<GameObject>(
                    "homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
                // Destroyed is rechecked because the mediator can be removed while the load is
                // awaited.
                if (spriteBarRes.IsLoaded && !Destroyed)
                {
                    
                    var spriteBar = UnityEngine.Object.Instantiate<GameObject>(spriteBarRes.Result,
                        AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
                
                    var safeArea = _view.transform.Find("SafeArea").GetComponent<RectTransform>();
                    _spriteOptionBarWidget = AddWidget<HlSpriteOptionBarWidget>(spriteBar.transform);
                    // Moving it to first sibling on the window layer places it under the layer's
                    // other children.
                    _spriteOptionBarWidget.transform.SetAsFirstSibling();
                    _spriteOptionBarWidget.SetContainerParent(_view.SpriteButtonMove.transform, new Vector2(50f, 84.5f));
                    // The safe area's left inset is passed so the bar lines up with notched
                    // screens. SuppressCancellationThrow makes a cancelled Token end the await
                    // quietly instead of throwing.
                    await _spriteOptionBarWidget.InitBar(SpriteOptionType.公园, safeArea.offsetMin.x, args, () =>
                    {
                        XPI.Log.Info("UI选择栏初始化结束");
                        // The position is read only after the bar has laid itself out, and the
                        // button is revealed only then, so it can't be clicked before the bar
                        // exists.
                        _oriSpriteButtonPos = _view.SpriteButton.transform.position;
                        _view.SpriteButton.SetActive(true);
                    }).SuppressCancellationThrow();
                }
            }
        }

        public override void OnInitData()
        {
            _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow);
            _view.SpriteButton_Button.enabled = true;
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            
        }
        
        private void OnClickSpriteButtonShow()
        {
            // While this guide step is active, the click is ignored and the show listener stays
            // attached.
            if (AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isInGuideClickFishShadow)
            {
                return;
            }
            _parkProxy.ParkCameraWidget.SetForceIgnoreDragCameraState(true);
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").ForceEndAllInput();
            Input.multiTouchEnabled = false;
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isOpenUiContainer = true;
            // The show listener is removed before the slide so repeated taps can't start it again;
            // ShowSpriteBar attaches the hide listener when the slide ends.
            _view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonShow);
            ShowSpriteBar();
            
            Audio.Voice.Play("homeland.seg/audio/voice/vjld03001.ogg", false);
            AppCore.Facade.SendNotification("homelandcmds_hide_flower_title");
        }

        private void OnClickSpriteButtonHide()
        {
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isOpenUiContainer = false;
            
            _view.SpriteButton.UnHandleUpdateEvent(Update);
            _view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonHide);
            HideSpriteBar();
            AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
            
            Input.multiTouchEnabled = true;

            _parkProxy.ParkCameraWidget.SetForceIgnoreDragCameraState(false);
        }
        
        private void ShowSpriteBar()
        {
            if (_isOpen)
                return;
        
            _isOpen = true;
            _spriteOptionBarWidget.SetShowSpriteBarState(0.25f);
            // Both the bar and the button animate over 0.25 s. SetLink ties the tween to
            // SpriteButtonMove's lifetime, so destroying it stops the tween.
            _view.SpriteButtonMove.transform.DOMove(_view.ButtonLeftEdge.transform.position, 0.25f).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    if (_mainCamera == null)
                    {
                        _mainCamera = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").mainCamera;
                    }
                    // Update runs each frame only while the bar is open; OnClickSpriteButtonHide
                    // unhooks it.
                    _view.SpriteButton.HandleUpdateEvent(Update);
                    _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonHide);
                }).SetLink(_view.SpriteButtonMove);
        }

        private void HideSpriteBar()
        {
            if(!_isOpen)
                return;
        
            _isOpen = false;
            _spriteOptionBarWidget.SetHideSpriteBarState(0.25f);
            // The show listener comes back only after the button has returned, so no click counts
            // mid-slide.
            _view.SpriteButtonMove.transform.DOMove(_oriSpriteButtonPos, 0.25f).SetEase(Ease.Linear).OnComplete(
                () => { _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow); }).SetLink(_view.SpriteButtonMove);
        }

        /// <summary>
        /// Closes the bar when a tap lands outside it. The tap is ignored if a sprite is being
        /// dragged, the pointer is over UI, or the ray within 1000 units hits an object whose name
        /// contains the marker text.
        /// </summary>
        private void Update()
        {
            
            if (XPI.Sys.Info.IsEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (_parkProxy.CheckHasSpriteOnDrag())
                        return;
                    
                    if(ChineseCharacterUtility.IsPointerOverUIObject())
                        return;
                
                    _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                    _hits = Physics.RaycastAll(_ray, 1000f);
                    
                    for (var i = 0; i < _hits.Length; i++)
                    {
                        if(_hits[i].transform.name.Contains("场景精灵检测"))
                            return;
                    }
                    OnClickSpriteButtonHide();
                }
            }
            else
            {
                // On a device, any touch that isn't in its Began phase ends the check for the
                // whole frame, not only for that touch.
                foreach (var touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Began)
                        return;

                    if (_parkProxy.CheckHasSpriteOnDrag())
                        return;
                
                    if(ChineseCharacterUtility.IsPointerOverUIObject(touch))
                        return;
            
                    // The ray is cast from Input.mousePosition, not from the touch's own position.
                    _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                    _hits = Physics.RaycastAll(_ray, 1000f);
                
                    for (var i = 0; i < _hits.Length; i++)
                    {
                        if(_hits[i].transform.name.Contains("场景精灵检测"))
                            return;
                    }
                    OnClickSpriteButtonHide();
                }
            }
        }
    }
}
