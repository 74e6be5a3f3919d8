/*
 * Drives the supermarket UI container. It reacts to scene notifications, builds the sprite option
 * bar on first load, and opens or closes that bar from the sprite button. Open and close alternate
 * through the button's listener: a show tap removes the show handler, and when the slide tween
 * ends it adds the hide handler and a per-frame check for taps on empty ground; hiding reverses
 * this. A click mask, whose state is mirrored in the supermarket proxy, blocks new show taps while
 * the tween runs. On first display it may also run a one-time guide with a looping voice until the
 * player taps.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine.Serialization;
using System;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlSuperMarketUIContainerMediator : ViewMediator
    {
        public new const string NAME = nameof(UI_Frm_HlSuperMarketUIContainerMediator);

        // 视图组件
        private readonly UI_Frm_HlSuperMarketUIContainerView _view;
        
        private HlSuperMarketProxy _superMarketProxy;//超市层级的代理
        private HlSpriteOptionBarWidget _spriteOptionBarWidget;//遥控器选项栏
        
        //按钮动画相关
        private Vector3 _oriSpriteButtonPos;

        /// <summary>
        /// True only between starting the guide in ShowSpriteBarGuide and ending it in
        /// CompleteGuide, so CompleteGuide acts once.
        /// </summary>
        private bool _isInGuide = false;
        /// <summary>
        /// Handle of the guide voice loop, kept so CompleteGuide can remove the coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopGuideVoiceCor;
        public UI_Frm_HlSuperMarketUIContainerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // With `as`, _view is null if the component is a different view type.
            _view = viewComponent as UI_Frm_HlSuperMarketUIContainerView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("homelandsupermarketcmds_hide_click_mask");//隐藏点击Mask
            notices.Add("homelandsupermarketcmds_show_click_mask");//显示点击Mask
            notices.Add("hlsupermarketspritecmds_first_init_ui_sprite_bar");//第一次进入加载UI小人
            notices.Add("hlsupermarketspritecmds_put_success_callback");//放置成功后置回调
            notices.Add("homelandcmds_reset_sprite_to_ui_bar");//重置UI道具栏小人
            notices.Add("hlsupermarketcameracmds_enter_cashier_camera");//相机移动进入收银台
            notices.Add("hlsupermarketcameracmds_move_out_side_finish");//相机移动门口SE完成
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "hlsupermarketcameracmds_enter_cashier_camera": //相机移动完毕进入收银台
                    
                    _view.SpriteButton_Button.gameObject.SetActive(false);
                    break;
                case "hlsupermarketcameracmds_move_out_side_finish":
                    //过虑
                    if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSpriteCount() > 5 && !_superMarketProxy.isFirstInGuide) //通过指引开启过调查景点   
                    {
                        _view.SpriteButton_Button.gameObject.SetActive(true);
                    }
                   break;
                case "homelandsupermarketcmds_hide_click_mask":
                    // The proxy flag is kept in step with the mask object, because
                    // OnClickSpriteButtonShow reads the flag rather than the mask.
                    _superMarketProxy.hasOpenClickMask = false;
                    _view.ClickMask.SetActive(false);

                    break;

                case "homelandsupermarketcmds_show_click_mask":
                    _superMarketProxy.hasOpenClickMask = true;
                    _view.ClickMask.SetActive(true);
                    break;
                
                case "hlsupermarketspritecmds_first_init_ui_sprite_bar":
                    FirstInitSpriteBar(args);
                    break;
                
                case "hlsupermarketspritecmds_put_success_callback": //收银台放置成功
                    // With more than one argument, the option item is read from args[3] and the
                    // whole array is passed on; otherwise it is read from args[0] and null is
                    // passed.
                    if (args.Length > 1)//是否有动画
                    {
                        _spriteOptionBarWidget.PutSuccessCallback((HlSpriteOptionItemWidget)args[3],args);
                    }
                    else//无动画
                    {
                        _spriteOptionBarWidget.PutSuccessCallback((HlSpriteOptionItemWidget)args[0],null);
                    }
                    break;
                
                case "homelandcmds_reset_sprite_to_ui_bar": //广播 销毁场景上的小人
                    
                    // args[0] and args[1] are strings and args[2] is a bool; the scene sprite
                    // named by args[1] is destroyed before the bar entry is reset.
                    AppCore.Facade.SendNotification("hlsupermarketspritecmds_destroy_target_scene_sprite", args[1]); 
                    _spriteOptionBarWidget.ResetSpriteToUiBar((string)args[0], (string)args[1], (bool)args[2]);//重置小人
                    break;
            }
        }

        public override void OnInitData()
        {
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME);//超市总代理的代理
            _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow);//显示选项栏
            _view.SpriteButton_Button.enabled = true;
        }

        //点击小人按钮显示选项栏
        private void OnClickSpriteButtonShow()//show
        {
            // The mask is shown for the whole open tween, so taps during it return here.
            if (_superMarketProxy.hasOpenClickMask)
            {
                return;
            }
            
            _superMarketProxy.SuperMarketCameraWidget.SetForceIgnoreDragCameraState(true);//禁止相机旋转
            
            AppCore.Facade.SendNotification("homelandsupermarketcmds_show_click_mask");
            // Removing the show handler means a second tap cannot open again; the hide handler is
            // only added once the open tween completes.
            _superMarketProxy.ForceEndAllInput();//结束多点触控 达到取消点击动画，ui选择栏置位置
            UnityEngine.Input.multiTouchEnabled = false;//开启单点触控 防止在选择栏中用上滑抽出小人 再滑到选择栏
             _view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonShow);//注销按钮
            ShowSpriteBar();
            Audio.Voice.Play("homeland.seg/audio/voice/vjld03001.ogg");
            AppCore.Facade.SendNotification("homelandcmds_hide_flower_title");//关闭花的隐藏显示
        }

        //点击空地隐藏选项栏
        private void OnClickSpriteButtonHide()//hide
        {
            _view.SpriteButton.UnHandleUpdateEvent(Update);//注销空地点击 开启小人点击
            _view.SpriteButton_Button.onClick.RemoveListener(OnClickSpriteButtonHide);
            HideSpriteBar();
            AppCore.Facade.SendNotification("homelandcmds_show_flower_title");//开启花的隐藏显示
            UnityEngine.Input.multiTouchEnabled = false;
            _superMarketProxy.SuperMarketCameraWidget.SetForceIgnoreDragCameraState(false);
        }
        

        //初始化选项栏 并添加小人于其中
        private async void FirstInitSpriteBar(object[] args)
        {
            // With five or fewer sprites the bar is never built and _spriteOptionBarWidget stays
            // null.
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlGetGotSpriteCount() <= 5)
            {
                return;
            }
            var resourceAsset = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
            // Both the load and the mediator's lifetime are checked after the await, since the
            // mediator can be destroyed while loading.
            if (resourceAsset.IsLoaded && !Destroyed)
            {
                // The SafeArea's left inset, offsetMin.x, is passed to InitBar as the bar's left
                // edge.
                RectTransform setLeftEdge = _view.transform.Find("SafeArea").GetComponent<RectTransform>(); //左边界
                _spriteOptionBarWidget =
                    AddWidget<HlSpriteOptionBarWidget>(GameObject.Instantiate(resourceAsset.Result,
                        AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                
                // As the first sibling in the window layer, the bar is drawn before, and so
                // behind, the other windows.
                _spriteOptionBarWidget.transform.SetAsFirstSibling(); //添加到列表最底下
                _spriteOptionBarWidget.SetContainerParent(_view.SpriteButtonMove.transform, new Vector2(50 , 84.5f + 0));
                
                // SuppressCancellationThrow makes a cancelled token end the await quietly instead
                // of throwing.
                await _spriteOptionBarWidget.InitBar(SpriteOptionType.超市,  setLeftEdge.offsetMin.x, args,()=>
                {
                    Log.Info("UI选择栏初始化结束");
                    // The button's resting position is captured here, after init, and
                    // HideSpriteBar tweens the holder back to it.
                    _oriSpriteButtonPos = _view.SpriteButton.transform.position; //初始化后再获取UI图标位置
                    _view.SpriteButton.SetActive(true);

                    ShowSpriteBarGuide();
                }).SuppressCancellationThrow();
                
            }
        }


        private void ShowSpriteBarGuide()
        {
            // The guide is only offered while the button is visible.
            if(!_view.SpriteButton.activeSelf)return; 
            //先过滤条件.
            var superMarketProxy =  AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // The guide runs when the saved sprite-bar guide has not been done and the first guide
            // is not in progress.
            if (!superMarketProxy.HlHasSpriteBarGuide()&&!_superMarketProxy.isFirstInGuide)//通过指引开启过
            {
                this._isInGuide = true;
                AppCore.UI.Show(Main.UIs.WndGuide);
                AppCore.Facade.SendNotification("appcmd_show_click_guide", _view.SpriteButton.transform.position);
                // A per-frame check ends the guide on the next primary press anywhere.
                _view.SpriteButton.gameObject.HandleUpdateEvent(UpdateGuideCheck);
                this._loopGuideVoiceCor =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,LoopGuideVoiceCor());
            }
        }

        /// <summary>
        /// Plays the voice, waits its length, then repeats forever with a 3 second gap; for a 2
        /// second clip it starts at 0, 5, 10 and so on. It stops only when CompleteGuide removes
        /// the coroutine.
        /// </summary>
        private IEnumerator LoopGuideVoiceCor()
        {
            var isLoop = true;
            yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01188.ogg").Length);
            while (isLoop)
            {
                yield return Coro.Wait(3);
                yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01188.ogg").Length);
            }
        }

        private void CompleteGuide()
        {
            // The flag makes repeated calls do nothing after the first.
            if(!_isInGuide)return;
            _isInGuide = false;
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
            // Marks the guide as done in GameProxy, so HlHasSpriteBarGuide then stops
            // ShowSpriteBarGuide from starting it again.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlCompleteSpriteBarGuide(); //完成指引并保存数据
            if(_loopGuideVoiceCor!=null)
                 SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
            // Unity's null check also catches a destroyed button, so the unhook is skipped after
            // teardown.
            if (_view.SpriteButton)
            {
                _view.SpriteButton.gameObject.UnHandleUpdateEvent(UpdateGuideCheck);
            } 
        }

        private void UpdateGuideCheck()
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                CompleteGuide();
            }
        }

        private bool _isOpen = false; //选择栏打开了没
        //显示选项栏
        private void ShowSpriteBar()//show
        {
            // Together with HideSpriteBar, the _isOpen flag keeps the open and close tweens from
            // being started twice in a row.
            if (_isOpen)
            {
                return;
            }
            _isOpen = true;

            // The bar and the button holder both use 0.25 seconds, so they slide together.
            _spriteOptionBarWidget.SetShowSpriteBarState(0.25f);
            
            // SetLink ties the tween to the holder object, so DOTween kills it if that object is
            // destroyed.
            _view.SpriteButtonMove.transform.DOMove(_view.ButtonLeftEdge.transform.position, 0.25f).SetEase(Ease.OutQuad)
                .SetLink(_view.SpriteButtonMove).OnComplete(() =>
                {
                    _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonHide);
                    
                    // The camera is fetched from the proxy on the first open and reused after
                    // that.
                    if (_mainCamera == null)
                    {
                        _mainCamera = _superMarketProxy.mainCamera;
                    }

                    // Update is hooked only while the bar is open; OnClickSpriteButtonHide unhooks
                    // it.
                    _view.SpriteButton.HandleUpdateEvent(Update);
                    AppCore.Facade.SendNotification("homelandsupermarketcmds_hide_click_mask");//延迟开启 防止点击小人时点击到Mask设置
                });
           
        }
        
        
        private Camera _mainCamera; //主相机
        private Ray _ray;  //射线检测
        private RaycastHit[] _hits;  //射线碰撞体
        
        /// <summary>
        /// Closes the bar on a press over empty ground. The press is ignored while a sprite is
        /// being dragged, when it lands on UI, or when a ray up to 1000 units hits an object whose
        /// name contains "WheelBarrowAndSprite". The editor reads the mouse and devices read
        /// touches.
        /// </summary>
        private void Update()
        {
            if (Sys.Info.IsEditor)
            {
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    if (_superMarketProxy.CheckHasSpriteOnDrag())//是否存在拖拽小人 有则可隐藏选择栏
                    {
                        return;
                    }
                    
                    if (ChineseCharacterUtility.IsPointerOverUIObject())//UI按钮阻挡检测
                    {   
                        return;
                    }
                    
                    _ray = _mainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
                    // RaycastAll returns every hit along the ray, so any sprite behind other
                    // colliders still blocks the close.
                    _hits = UnityEngine.Physics.RaycastAll(_ray, 1000);

                    //碰撞物体则返回 可拖拽小人
                    for (int i = 0; i < _hits.Length; i++)
                    {
                        var hit = _hits[i];
                        if (hit.transform.name.Contains("WheelBarrowAndSprite"))//WheelBarrowAndSprite开头 Clone
                        {
                            return;
                        }
                    }
                    
                  this.OnClickSpriteButtonHide();

                }
                   
            }
            else
            {
                foreach (Touch touch in UnityEngine.Input.touches)
                {
                    // This return leaves Update entirely, so a touch that is not in its Began
                    // phase ends the check for every touch this frame.
                    if(touch.phase != TouchPhase.Began) return;
                    if (_superMarketProxy.CheckHasSpriteOnDrag())//是否存在拖拽小人
                    {
                        return;
                    }
                    
                    if (ChineseCharacterUtility.IsPointerOverUIObject(touch)) // 手机端的检测UI
                    {   
                        return;
                    }
                    _ray = _mainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
                    _hits = Physics.RaycastAll(_ray, 1000);
                    
                    for (int i = 0; i < _hits.Length; i++)
                    {
                        var hit = _hits[i];
                        if (hit.transform.name.Contains("WheelBarrowAndSprite"))//WheelBarrowAndSprite开头 Clone
                        {
                            return;
                        }
                    }
                    
                    this.OnClickSpriteButtonHide();
                }
        }
        }
        
        //隐藏选项栏
        private void HideSpriteBar() //hide
        {
            // Closing an already closed bar does nothing.
            if (!_isOpen)
            {
                return;
            }

            _isOpen = false;
            _spriteOptionBarWidget.SetHideSpriteBarState(0.25f);
            // Once the holder is back, the show handler is added again, completing the show/hide
            // cycle.
            _view.SpriteButtonMove.transform.DOMove(_oriSpriteButtonPos, 0.25f).SetEase(Ease.OutQuad)
                .SetLink(_view.SpriteButtonMove).OnComplete(() => { _view.SpriteButton_Button.onClick.AddListener(OnClickSpriteButtonShow); });
        }

        public override void OnInitWidget()
        {

        }
        
        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            // Removes every listener on the button, whichever of the show or hide handlers is
            // attached.
            _view.SpriteButton_Button.onClick.RemoveAllListeners();
        }
    }
    
}
