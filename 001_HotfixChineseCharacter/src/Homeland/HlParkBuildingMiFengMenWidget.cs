/*
 * Drives a park building with a door: pressing it scales it up, and releasing it reports the
 * interaction through ParkProxy and opens the door so an animated flower tray with a juice tool
 * comes out. While the door is open the tray's juice widget can be dragged, and its callbacks
 * pause or restart a 5 second countdown. Either that countdown running out or a successful drop
 * sends the tray back and closes the door. InitFurniture must run before SetNormalState fills in
 * the scene references, and both must run before any click, since the handlers use those
 * references.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBuildingMiFengMenWidget : HlParkBuildingBaseWidget
    {
        
        //门的旋转点 
       
        private Transform _doorRoratePoint;
        //门的碰撞盒
        private BoxCollider _collider;
        /// <summary>
        /// Animator of the flower tray; the triggers "伸出", "收回" and "点赞收回" move it out and back.
        /// </summary>
        private Animator _moveFlower;

        private HlParkJuiceWidget _juiceWidget;
        
        /// <summary>
        /// Handle of the pending countdown from StartCountTime, kept so that starting a drag can
        /// cancel it; null when no countdown is pending.
        /// </summary>
        private ITimeHandler _timeHandler;
        
        /// <summary>
        /// Pressed scale: x and y grow by 10 percent while z keeps the original, so an original of
        /// (1,1,1) gives (1.1,1.1,1).
        /// </summary>
        private Vector3 _downScale;

        protected HlParkBuildingMiFengMenWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            await base.InitFurniture(parkAreaType, isLock, isNewGet);
            SetInteractiveState(gameObject);
            _downScale = new Vector3(_oriScale.x * 1.1f, _oriScale.y * 1.1f, _oriScale.z);
        }

        public override async UniTask SetNormalState()
        {
            SetIsCanClick(true);
            
            _doorRoratePoint = BaseView.FindObject("门", transform).transform;
            _collider = gameObject.GetComponent<BoxCollider>();
            _moveFlower = BaseView.FindObject("汉字@托盘花_NOani_0", transform).GetComponent<Animator>();
            
            //果汁工具
            _juiceWidget = AddWidget<HlParkJuiceWidget>(BaseView.FindObject("汉字@托盘花_NOani_0/托盘花_1/托盘花_2/托盘花_3/托盘花_4/托盘花_5/托盘花_6/托盘花_7/托盘花_8/托盘花_21/杯子节点/普通杯子", transform).transform);
            // The juice widget reports the start of a drag to OnJuiceDownCallback and a drop, with
            // its success flag, to OnJuiceUpCallback.
            _juiceWidget.InitTool(OnJuiceDownCallback, OnJuiceUpCallback,transform);
            
            await base.SetNormalState();
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // SetLink ties the tween to this GameObject, so DOTween kills it if the object is
            // destroyed.
            transform.DOScale(_downScale , 0.125f).SetLink(gameObject);
        }
        
        protected override void ClickUp(PointerEventData data)
        {
            // A release goes on only if it follows a ClickDown that was accepted.
            if (!_isClicking)
            {
                return;
            }
            
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }
            //发送打开协议 
            ParkProxy.SendInteractive(BuildingType.公园_蜜蜂门.ToString());
            //开门
            OpenDoor();
        }
        
        private void StartCountTime()
        {
           // If no drag starts within 5 seconds, the tray is sent back as a failure.
           _timeHandler =  SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,() =>
            {
                StartBack(false);
            },5f);
        }
        
        /// <summary>
        /// Ends a round and turns dragging off first, so the tool can't be used while the tray
        /// retracts. On success the thumbs-up plays after 2.7 s and the door closes 1.67 s later,
        /// 4.37 s in all. On failure the tray retracts at once and the door closes after 2.7 s.
        /// </summary>
        private void StartBack(bool isSuccess)
        {
            _juiceWidget.SetIsCanDrag(false);
            if (isSuccess)
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    //点赞音效
                    Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06030.ogg");
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        //远处蜜蜂叫声 
                        Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06031.ogg");
                    }, 1.67f);
                    _moveFlower.SetTrigger("点赞收回");
                    //开始关闭门
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, CloseDoor, 1.67f);
                }, 2.7f);
            }
            else
            {
                //远处蜜蜂叫声 
                Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06031.ogg");
                _moveFlower.SetTrigger("收回");
                //开始关闭门
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, CloseDoor, 2.7f);
            }
        }
        
        private void OpenDoor()
        {
            //伸手音效
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06028.ogg");
            _juiceWidget.SetShowState();
            // The collider stays off while the door is open, so the building can't be clicked
            // again until CloseDoor has finished.
            _collider.enabled = false;
            //开门效果
            _doorRoratePoint.DOLocalRotate(Vector3.down * 170, 0.4f).SetLink(_doorRoratePoint.gameObject).OnComplete(() =>
            {
                //蜜蜂叫声
                Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06029.ogg");
                //花放上来 
                _moveFlower.SetTrigger("伸出");
                
                //开始倒计时
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    // Dragging turns on 2 seconds after the tray starts to come out, and the
                    // countdown starts at the same moment.
                    _juiceWidget.SetIsCanDrag(true);
                    StartCountTime();
                }, 2);
            });
        }
        
        private void CloseDoor()
        {
            //蜜蜂离开音效
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06032.ogg");
            //关门效果
            _doorRoratePoint.DOLocalRotate(Vector3.zero, 0.4f).SetLink(_doorRoratePoint.gameObject).OnComplete(() =>
            {
                // Clicks become possible again only once the door is fully shut.
                _collider.enabled = true;
            });
        }
        
        private void OnJuiceDownCallback()
        {
            // Cancels the countdown while the player holds the juice, so the tray does not retract
            // in the middle of a drag.
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
                _timeHandler = null;
            }
        }
        
        private void OnJuiceUpCallback(bool isSuccess)
        {
            if (isSuccess)
            {
                StartBack(true);
            }
            else
            {
                // A failed drop starts a fresh 5 second countdown instead of ending the round.
                StartCountTime();
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Null-conditional because the juice widget exists only after SetNormalState.
            _juiceWidget?.SetIsCanInteractive(isCanInteractive);
        }
    }
}
