/*
 * Runs a guide panel that offers one to four saved car textures as options, plus a bubble showing
 * a car, tool or obstacle icon. OnInitData picks the mode. With a string[] of ids in view.data, it
 * keeps only the panel with that many slots, creates one option widget per id, and hides the
 * window until a notice. With no data, it destroys every panel and uses only the bubble, which
 * then shows a tool instead of the car. A show notice plays the Show animation, plays one sound
 * per option, and when the clip ends enables the options and freezes the animator. A select notice
 * disables every option, hides the others and lets the animator run on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GuideChangeCarMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_GuideChangeCarMediator";
        
        //View组件对应脚本
        private readonly UI_Wnd_GuideChangeCarView _view;

        /// <summary>
        /// Option widgets in slot order. They are created only in LoadCarTexes, so the panel show
        /// and hide notices that walk this list need data to have been given.
        /// </summary>
        private List<GuideChangeCarOptionWidget> _opList;
        /// <summary>
        /// 车子贴图
        /// </summary>
        private Sprite _car;
        /// <summary>
        /// 障碍物图标
        /// </summary>
        private Sprite _obstacle;
        
        /// <summary>
        /// Tool icon, loaded only in bubble-only mode, where it is shown in place of the car.
        /// </summary>
        private Sprite _tool;

        /// <summary>
        /// True from the start of the pop-in until HideBubble. It stops the pop-in from replaying
        /// while the bubble is up and stops a hide on a bubble that is already down.
        /// </summary>
        private bool _isBubbleShowing;

        /// <summary>
        /// Bubble scale as authored, restored before each pop-in.
        /// </summary>
        private Vector3 _bubbleScale;

        /// <summary>
        /// Set in OnInitData: true when car ids were given. It picks between _car and _tool for a
        /// positive bubble and decides which of the two LoadSprits fetches.
        /// </summary>
        private bool _isShowCarBubble;

        /// <summary>
        /// 依次播放各选项音效的协程
        /// </summary>
        private CoroutineID _playOptionSoundCor;
        //构造函数
        public UI_Wnd_GuideChangeCarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GuideChangeCarView;
        }

        /// 处理界面数据
        protected override void OnRegistered()
        {
            _isBubbleShowing = false;
            // Read at registration, before any tween, so the scale kept here is the prefab's own.
            _bubbleScale = _view._bubble.localScale;
        }

        protected override void OnRemoved()
        {
            if (_playOptionSoundCor != null)
            {
                // Stops the option-sound coroutine on the MapArea area, the same area Show started
                // it on.
                SGlobal.CurrentScene.GetArea("MapArea").Coroutine.Remove(_playOptionSoundCor);
                _playOptionSoundCor = null;
            }
        }

        public override List<string> ListenNotices()
        {
            var noticeNames = new List<string>();
            noticeNames.Add("guidechangecarcmds_show_car_option_panel");
            noticeNames.Add("guidechangecarcmds_hide_car_option_panel");
            noticeNames.Add("guidechangecarcmds_show_bubble");
            noticeNames.Add("guidechangecarcmds_hide_bubble");
            noticeNames.Add("guidechangecarcmds_select_car_option");
            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "guidechangecarcmds_show_car_option_panel":
                    Show();
                    break;
                case "guidechangecarcmds_hide_car_option_panel":
                    Hide();
                    break;
                case "guidechangecarcmds_show_bubble":
                {
                    // The whole window is turned on first, since LoadCarTexes leaves it inactive.
                    _view.gameObject.SetActive(true);
                    if (_isBubbleShowing == false)
                    {
                        // The scale is restored before tweening. DOScale(0).From() runs from 0 to
                        // the current scale, so a scale left at 0 by HideBubble would otherwise
                        // tween from 0 to 0.
                        _view._bubble.localScale = _bubbleScale;
                        _view._bubble.DOScale(0, 0.35f).From().SetEase(Ease.Linear).OnComplete(() =>
                        {
                            if (this != null)
                            {
                                AddWidget<ScaleWidget>(_view._bubble);                                
                            }
                        });
                        _view._bubble.gameObject.SetActive(true);
                        _isBubbleShowing = true;
                    }

                    // Child 1 of the bubble holds the icon. Its scale is reset to 1 each time
                    // because the tool case shrinks it to 0.8.
                    Image img = _view._bubble.GetChild(1).GetComponent<Image>();
                    img.transform.localScale = Vector3.one;
                    // args[0] true shows the car in car mode, or the tool at 0.8 scale in
                    // bubble-only mode; false shows the obstacle. SetNativeSize then sizes the
                    // image to whichever sprite was set.
                    if ((bool) args[0])
                    {
                        if (_isShowCarBubble)
                        {
                            img.sprite = _car;
                        }
                        else
                        {
                            img.sprite = _tool;
                            img.transform.localScale = Vector3.one * 0.8f;
                        }
                    }
                    else
                    {
                        img.sprite = _obstacle;
                    }
                    img.SetNativeSize();
                    break;
                }
                case "guidechangecarcmds_hide_bubble":
                    // Only hides when the flag says the bubble is up, so a repeated hide notice
                    // starts no tween.
                    if (_isBubbleShowing)
                        HideBubble();
                    break;
                case "guidechangecarcmds_select_car_option":
                    // true means a choice was made, with args[2] as the chosen widget; args[1] is
                    // not read here. Every option is disabled, and each one that is not the same
                    // object as the target is hidden.
                    if ((bool) args[0])
                    {
                        GuideChangeCarOptionWidget target = (GuideChangeCarOptionWidget) args[2];
                        for (int i = 0; i < _opList.Count; ++i)
                        {
                            _opList[i].Unenable();
                            if (_opList[i] != target)
                            {
                                _opList[i].Hide();
                            }
                        }

                        // Speed 1 lets the animator run on from where AfterShow froze it at 0.
                        _view.anim.speed = 1;
                    }

                    break;
            }
        }

        public override void OnInitData()
        {
            // No data means bubble-only mode. All four panels are destroyed at once, and only the
            // bubble sprites are loaded.
            if (_view.data == null)
            {
                for (int i = 0; i < _view.panels.Length; ++i)
                {
                    UnityEngine.Object.DestroyImmediate(_view.panels[i].gameObject);
                }

                _isShowCarBubble = false;
                LoadSprits();
                return;
            }

            _isShowCarBubble = true;
            LoadCarTexes(_view.data as string[]);
            LoadSprits();//加载车/障碍物/工具图标需要在加载到新车之后再加载
        }

        public override void OnInitWidget()
        {
            
        }
        #region PrivateMethod
        private void LoadCarTexes(string[] ids)
        {
            int num = ids.Length;
            // The number of ids picks the panel: 3 ids keep panels[2] and destroy the other three.
            // The count must be 1 to 4, because panels has four entries and num - 1 indexes it.
            Transform target = _view.panels[num - 1];
            for (int i = 0; i < _view.panels.Length; ++i)
            {
                if (i != num - 1)
                {
                    UnityEngine.Object.DestroyImmediate(_view.panels[i].gameObject);
                }
            }

            // The kept panel starts at scale zero while active.
            target.localScale = Vector3.zero;
            target.gameObject.SetActive(true);
            _opList = new List<GuideChangeCarOptionWidget>();
            string dir = AppCore.Facade.GetProxy<CarProxy>("CarProxy").CarTexSavePath;

            for (int i = 0; i < num; ++i)
            {
                Texture tex = TextureSaveTool.LoadTexture(dir, ids[i] + ".png");
                // Option slots start at child 4 of the panel: id i goes into child 4 + i, so three
                // options use children 4, 5 and 6. Each widget's index is the id's position.
                var w = AddWidget<GuideChangeCarOptionWidget>(target.GetChild(4 + i));
                w.index = i;
                w.SetTex(tex);
                // Options start disabled. AfterShow enables them once the show clip ends.
                w.Unenable();
                _opList.Add(w);
                tex = null;
            }

            // The window is hidden until a show notice or bubble notice turns it on.
            _view.gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks the obstacle and tool asset names from GameProxy.targetObstacleType. It loads the
        /// obstacle icon, then either the car icon or the tool icon depending on the mode.
        /// </summary>
        private async void LoadSprits()
        {
            var gameData = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            string assetName = "";
            string toolAssetName = "";
            switch (gameData.targetObstacleType)
            {
                case MapItemProxy.ObstacleType.土堆:
                    assetName = "vehicleworld/ui/map/guidechangecar/mound.png[Mound]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]";
                    break;
                case MapItemProxy.ObstacleType.石块:
                    assetName = "vehicleworld/ui/map/guidechangecar/rock.png[Rock]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]";
                    break;
                case MapItemProxy.ObstacleType.木箱:
                    assetName = "vehicleworld/ui/map/guidechangecar/case.png[Case]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]";
                    break;
                case MapItemProxy.ObstacleType.火苗:
                // Both of these obstacle types share the fire icon and tool03.
                case MapItemProxy.ObstacleType.喷泉:
                    assetName = "vehicleworld/ui/map/guidechangecar/fire.png[Fire]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool03.png[tool03]";
                    break;
                case MapItemProxy.ObstacleType.小鸡:
                    assetName = "vehicleworld/ui/map/guidechangecar/chick.png[Chick]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]";
                    break;
                case MapItemProxy.ObstacleType.小狗:
                    assetName = "vehicleworld/ui/map/guidechangecar/dog.png[Dog]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]";
                    break;
                case MapItemProxy.ObstacleType.牛:
                    assetName = "vehicleworld/ui/map/guidechangecar/cow.png[Cow]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]";
                    break;
                case MapItemProxy.ObstacleType.垃圾堆:
                    assetName = "vehicleworld/ui/map/guidechangecar/garbage.png[Garbage]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]";
                    break;
                case MapItemProxy.ObstacleType.蜘蛛网:
                    assetName = "vehicleworld/ui/map/guidechangecar/web.png[Web]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]";
                    break;
                case MapItemProxy.ObstacleType.破纸:
                    assetName = "vehicleworld/ui/map/guidechangecar/paper.png[Paper]";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]";
                    break;
                case MapItemProxy.ObstacleType.宝箱:
                    assetName = "vehicleworld/ui/map/guidechangecar/treasurechest.png";
                    toolAssetName = "vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]";
                    break;
            }

            // Every await is followed by a Destroyed check, so no field is set after the window
            // has closed.
            var obstacle = await AppCore.Res.LoadAsync<Sprite>(assetName);
            if (Destroyed) return;
            _obstacle = obstacle.Result;
            // Only one of _car and _tool is loaded. The bubble case in HandleNotices reads the
            // same flag, so it only uses the sprite that was loaded.
            if (_isShowCarBubble)
            {
                var car = await AppCore.Res.LoadAsync<Sprite>("vehicleworld/ui/map/guidechangecar/car.png");
                if (Destroyed) return;
                _car = car.Result;
            }
            else
            {
                var toolSprite = await AppCore.Res.LoadAsync<Sprite>(toolAssetName);
                if (Destroyed) return;
                _tool = toolSprite.Result;
            }
           
        }

        private void Show()
        {
            _view.gameObject.SetActive(true);
            // 执行动画
            _view.anim.AddAnimationEndEvent("UI_Wnd_GuideChangeCar_show", AfterShow);
            _view.anim.SetTrigger("Show");
            var area = SGlobal.CurrentScene.GetArea("MapArea");
            // The sounds run on the MapArea coroutine runner, and the id is kept so OnRemoved can
            // stop them.
            _playOptionSoundCor = area.Coroutine.Add(area, PlayOptionSound());
        }

        private IEnumerator PlayOptionSound()
        {
            // Waits 2 s, then plays one sound per option 0.2 s apart: with three options the
            // sounds start at 2.0, 2.2 and 2.4 s. Only the first four indices have a sound, but
            // every option adds its wait.
            yield return Coro.Wait(2);
            for (int i = 0; i < _opList.Count; ++i)
            {
                switch (i)
                {
                    case 0:
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902045.ogg");
                        break;
                    case 1:
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902046.ogg");
                        break;
                    case 2:
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902047.ogg");
                        break;
                    case 3:
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902048.ogg");
                        break;
                }

                yield return Coro.Wait(0.2f);
            }

            // 当只有一个选项时询问，要放大这个选项
            if (_opList.Count == 1)
            {
                // This is 0.1 s after the last 0.2 s wait, so a single option is enlarged at about
                // 2.3 s.
                yield return Coro.Wait(0.1f);
                _opList[0].Scale();
            }
        }

        private void AfterShow()
        {
            int count = _opList.Count; 
            for (int i = 0; i < count; ++i)
            {
                _opList[i].Enable();
            }

            // Speed 0 freezes the animator on the clip's end. The select notice sets it back to 1.
            _view.anim.speed = 0;
        }

        private void Hide()
        {
            // The null check lets Hide run in bubble-only mode, where no options exist.
            if (_opList != null)
            {
                for (int i = 0; i < _opList.Count; ++i)
                {
                    _opList[i].Unenable();
                }
            }

            // Options are disabled before the Hide trigger, so none can be picked during the
            // outro.
            _view.anim.SetTrigger("Hide");
            if (_isBubbleShowing)
            {
                HideBubble();
            }
        }

        private void HideBubble()
        {
            _isBubbleShowing = false;
            // DOKill(true) first completes any running bubble tween, so a pop-in jumps to full
            // size and runs its OnComplete. The bubble then shrinks over 0.3 s and is turned off.
            _view._bubble.DOKill(true);
            _view._bubble.DOScale(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (this != null)
                {
                    _view._bubble.gameObject.SetActive(false);                    
                }
            });
        }
        #endregion
    }
}
