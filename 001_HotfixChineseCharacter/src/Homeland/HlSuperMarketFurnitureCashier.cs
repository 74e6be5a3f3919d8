/*
 * Runs the supermarket checkout counter. Init finds the counter's scene parts and hooks pointer
 * down and up. It also creates the phone-payment and cash-payment widgets and registers both with
 * the shared HlSuperMarketProxy. An accepted release pulses the counter's scale. When the proxy
 * allows entry, ClickCashier waits 0.8 s and then puts the proxy into the cashier stage, with
 * state 1 and scanning enabled. For each scanned item, CheckOutShow starts a scene coroutine that
 * carries the item through the scan area and along the conveyor into a shopping bag, switching the
 * proxy's isCanScan off and back on around the scan. ResetCashierPart and ExitCashierPart undo the
 * stage's visuals.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using Object = UnityEngine.Object;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using DG.Tweening;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter.Homeland
{
    #region Controller
    public class HlSuperMarketFurnitureCashier : HlSuperMarketFurnitureBaseWidget
    {
        private TMPro.TextMeshPro _toolNameText;
        private TMPro.TextMeshPro _toolPriceText;
        private Material _conveyerMat;
        private HlSuperMarketToolPhone _phoneWidget;
        private HlSuperMarketCashPart _cashPartWidget;
        /// <summary>
        /// Public so HlSuperMarketToolCash can parent flying money under it through the proxy; Init
        /// does not set it, and OutMoneyBag looks it up the first time it finds it null.
        /// </summary>
        public Transform _cashDrawer;
        private bool _isPhoneType;
        public Transform _scanPart;
        public Transform countMachine;
        private Material _scanPartMat;
        private Transform _wall;
        public GameObject bag;
        private Transform _tempTool;
        /// <summary>
        /// ResetCashierPart uses this handle to stop a running checkout animation; each
        /// CheckOutShow overwrites it, so only the latest animation can be stopped this way.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkOutShowCor;//商品平移的出现
        public override void Init(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(nameof(HlSuperMarketProxy));
            _selfBoxCol = transform.GetComponent<BoxCollider>();
            _scanPart = BaseView.FindObject("扫描区域/汉字主版本_精灵岛_超市_收银区_收银台_扫描中", transform).transform;
            _wall = BaseView.FindObject("防盗门/防盗门前/汉字主版本_精灵岛_超市_收银区_防盗门", transform.parent).transform;
            // Renderer.materials returns per-renderer material instances, so SetFloat on this
            // material tints only this counter's scan area.
            _scanPartMat = _scanPart.GetComponent<MeshRenderer>().materials[0];
            _conveyerMat = BaseView.FindObject("传送带/汉字主版本_精灵岛_超市_收银区_收银台_传送带", transform).GetComponent<MeshRenderer>().materials[0];
            _toolNameText = BaseView.FindObject("电脑/Name", transform).GetComponent<TMPro.TextMeshPro>();
            _toolPriceText = BaseView.FindObject("电脑/Price", transform).GetComponent<TMPro.TextMeshPro>();
            countMachine = BaseView.FindObject("电脑/CountMachine", transform).transform;
            bag = BaseView.FindObject("购物袋/汉字主版本_精灵岛_超市_购物袋", transform);

            // The handler data objects are kept in fields so OnDispose can unregister the very
            // same instances.
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);

            //创建手机和收银台
            _phoneWidget = AddWidget<HlSuperMarketToolPhone>(BaseView.FindObject("扫码支付", transform.parent).transform);
            _phoneWidget._isCoin = true;
            _phoneWidget.InitTool();
            // The proxy keeps both payment widgets, so other code reaches them through it rather
            // than through this counter.
            _superMarketProxy.SetPhoneWidget(_phoneWidget);

            _cashPartWidget = AddWidget<HlSuperMarketCashPart>(BaseView.FindObject("现金支付", transform.parent).transform);
            _superMarketProxy.SetCashWidget(_cashPartWidget);

            // Init toggles the proxy's payment type rather than setting a fixed one.
            ChangePhoneType();
            _isCanClick = true;
        }
        public void ChangePhoneType()//切换支付类型（扫码or放钱）
        {
            // The flag is flipped, not assigned: if the proxy held false, both become true, and a
            // second call sets both back to false. ResetCashierPart reads the local copy to decide
            // which payment UI to hide.
            _isPhoneType = !_superMarketProxy.isPhoneType;
            _superMarketProxy.isPhoneType = _isPhoneType;
        }
        /// <summary>
        /// 钱袋出现
        /// </summary>
        public void OutMoneyBag(bool isOut)
        {
            if (null == _cashDrawer)
            {
                _cashDrawer = BaseView.FindObject("抽屉", transform).transform;
            }
            if (isOut)
            {
                Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07010.ogg");
                // Out slides the drawer to local Z 1.62 and in slides it to 1.9467, each over 0.3
                // s; SetLink ties the tween to the drawer's GameObject.
                _cashDrawer.transform.DOLocalMoveZ(1.62f, 0.3f).SetLink(_cashDrawer.gameObject);//将钱袋放到收银位中的方法
            }
            else
            {
                Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07013.ogg");
                _cashDrawer.transform.DOLocalMoveZ(1.9467f, 0.3f).SetLink(_cashDrawer.gameObject);//将钱袋放到收银位中的方法
            }
        }
        protected override void ClickDown(PointerEventData data)
        {
            // Returning before base.ClickDown means a press that is not allowed never reaches the
            // base handler and plays no sound.
            if (!CheckIsCanInteractive())
                return;

            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        protected override void ClickUp(PointerEventData data)
        {
            // _isClickDown is checked before the base handler runs, so ignored releases leave the base
            // click state alone.
            if (!_isClickDown)
            {
                return;
            }
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position))
                return;
            if (_isCanClick)
            {
                // This notification goes out on every accepted release, before isCanEnterCashier
                // is checked.
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_check_enter_cashier_state");
                // DOKill stops an earlier pulse so quick repeated clicks do not stack scale
                // tweens. Each axis then squashes to 1.1 on X and 0.9 on Y over 0.2 s and springs
                // back to 1 after a 0.2 s delay, 0.4 s in total.
                transform.DOKill();
                transform.DOScaleX(1.1f, 0.2f).SetEase(Ease.InBack).SetLink(gameObject);
                transform.DOScaleX(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f).SetLink(gameObject);
                transform.DOScaleY(0.9f, 0.2f).SetEase(Ease.InBack).SetLink(gameObject);
                transform.DOScaleY(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f).SetLink(gameObject);
                // The pulse plays even when entry is refused; only ClickCashier depends on this
                // flag.
                if (_superMarketProxy.isCanEnterCashier)
                {
                    ClickCashier();
                }
            }
        }

        #region 点击收银台

        /// <summary>
        /// async void: callers cannot await it or observe its exceptions. Clearing _isCanClick first blocks
        /// re-entry during the 0.8 s wait.
        /// </summary>
        public async void ClickCashier()
        {
            AppCore.Facade.SendNotification("homelandsupermarketcmds_show_click_mask");
            _isCanClick = false;
            Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07133.ogg");

            // The false argument keeps the wait on scaled time. SuppressCancellationThrow turns a
            // cancellation through _token into a returned result, so execution falls through to
            // the IsDisposed check instead of throwing.
            await UniTask.DelaySeconds(0.8f, false, PlayerLoopTiming.Update, _token).SuppressCancellationThrow();

            if (IsDisposed) return;

            AppCore.Facade.SendNotification("homelandsupermarketcmds_hide_click_mask");
            // Resetting the total here makes UpdatePriceAndName sum only the items of this
            // checkout.
            _superMarketProxy.totalMoney = 0;
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_open_camera_lock_state", "进入收银阶段");
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_enter_cashier_camera");
            AppCore.Facade.GetProxy<HomelandDayNightProxy>(nameof(HomelandDayNightProxy)).isShowOther = true;
            _superMarketProxy.outSideArea.SetIsCanInteractive(false);
            if (null == bag)
            {
                XPI.Log.Error("bag未空!!!!!!!!!!!");
            }
            bag.SetActive(true);
            _superMarketProxy.isCanScan = true;
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_pause_sprite_move");
            _superMarketProxy.state = 1;
        }
        /// <summary>
        /// 切换当前按钮是否可以进行交互
        /// </summary>
        /// <param name="isCanClick"></param>
        public void SetCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }
        #endregion

        /// <summary>
        /// 更新收银台显示信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="price"></param>
        public void UpdatePriceAndName(string name, int price, bool isNeedAdd = true)
        {
            // The price is shown as a plain integer. With isNeedAdd true, items priced 5 and then
            // 3 leave totalMoney at 8. ResetCashierPart passes (null, 0), which clears both texts
            // and adds nothing.
            _toolNameText.text = name;
            _toolPriceText.text = price.ToString();
            if (isNeedAdd)
            {
                _superMarketProxy.totalMoney += price;
            }
        }
        private IEnumerator CheckOutShowCor(HlSuperMarketToolBaseWidget toolWidget, bool isSuccess, Vector3 euler)
        {
            // The tint is cleared before isCanScan goes false, because ChangeScanPartColor writes
            // the material only while scanning is allowed.
            ChangeScanPartColor(false);
            _superMarketProxy.isCanScan = false;
            var tool = toolWidget.transform;
            _tempTool = tool;
            // SetParent keeps the world position. When isSuccess is true the item stays where it
            // is and skips the placement tweens and the 0.3 s wait below.
            tool.SetParent(_scanPart);
            // The item sits on layer 4 while being placed and returns to layer 0 once the scan
            // effect plays.
            ChineseCharacterUtility.ChangeLayer(tool, 4);
            if (!isSuccess)//如果是错误物品，则移动到传送带上
            {
                tool.DOKill();
                tool.DOLocalMove(new Vector3(0, 0, 0), 0.15f).SetLink(tool.gameObject);//将物品放入结账位
                tool.eulerAngles = euler;//转向
                float size = Finder.Get<HlSuperMarketTool>(tool.transform.name).SizeOnConvyer;
                // A SizeOnConvyer of 0 is treated as unset and falls back to 1.2.
                if (size == 0)
                {
                    size = 1.2f;
                }
                tool.DOScale(size, 0.2f).SetLink(tool.gameObject);
                yield return Coro.Wait(0.3f);//等0.3s
            }
            Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07007.ogg");
            EffectPlayer.Hide("商品扫码特效");
            EffectPlayer.Play("商品扫码特效");
            ChineseCharacterUtility.ChangeLayer(tool, 0);
            // The item's first child must carry a MeshFilter; its bounds decide where the price
            // pop appears.
            Transform toolChild = toolWidget.transform.GetChild(0);
            var bounds = toolChild.GetComponent<MeshFilter>().mesh.bounds;
            Vector3 pos = toolChild.TransformPoint(bounds.center);//物体的中心点
            Vector3 tempPos = toolChild.TransformPoint(bounds.max);
            float maxY = tempPos.y;
            tempPos = toolChild.TransformPoint(bounds.min);
            float minY = tempPos.y;
            // The pop height is the mesh centre raised by 0.15, then lifted to the transformed max
            // corner if that is higher, else to the min corner if that is higher, since rotation
            // can put either corner on top. For example, centre 1.0 with top 1.3 gives 1.3; with
            // top 1.1 it stays at 1.15.
            pos.y += 0.15f;
            if (maxY > pos.y)
            {
                pos.y = maxY;
            }
            else
            {
                if (minY > pos.y)
                {
                    pos.y = minY;
                }
            }
            pos.x += -0.11f;
            // ShowToolPop returns a duration, and the conveyor does not start until that time has
            // passed.
            var time = _superMarketProxy.ShowToolPop(toolWidget.ToolName, pos, true, true);
            yield return Coro.Wait(time);
            Vector2 orgnOffset = _conveyerMat.GetTextureOffset("_MainTex");
            Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07008.ogg", new XPI.Aud.PlayOptions { FadeOptions = new XPI.Aud.FadeOptions { FadeOutTime = 0.5f } });
            // Shifting the texture offset by -1 over 2 s scrolls the belt texture one full repeat,
            // which makes the belt look as if it moves under the item.
            _conveyerMat.DOOffset(new Vector2(orgnOffset.x - 1, 0), 2).SetEase(Ease.Linear).SetLink(gameObject);
            tool.DOLocalJump(new Vector3(0.4f, 0, 0), 0.3f, 1, 0.2f).SetLink(tool.gameObject);
            yield return Coro.Wait(0.2f);//等0.2s
            //传送带开启动画，然后移动到右侧
            toolWidget.ShowShadow();
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_show_new_tool_in_wheel_barrow");
            // Scanning is re-enabled right after the 0.2 s hop, so the next item can be scanned
            // while this one still rides the belt for 1.8 s.
            _superMarketProxy.isCanScan = true;
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_check_is_all_tool_out");
            tool.DOLocalMoveX(1.9f, 1.8f).SetEase(Ease.Linear).SetLink(tool.gameObject);
            yield return Coro.Wait(1.8f);
            // No wait follows the shrink tween, so the item goes on at once into the customer's
            // bag below and is hidden.
            tool.SetParent(bag.transform);
            toolWidget.HideShadow();
            tool.DOLocalJump(new Vector3(0.33f, 0, 0), 0.3f, 1, 0.2f).SetLink(tool.gameObject);
            tool.DOScale(0, 0.2f).SetLink(tool.gameObject);

            var bagGo = _superMarketProxy.CurrentCashierSprite.shoppingBag;
            // If the current customer has no shopping bag, the coroutine ends with the item left
            // under the counter bag and _tempTool still set.
            if (null == bagGo)
            {
                XPI.Log.Info("没找到对应的bag");
                yield break;
            }

            tool.SetParent(bagGo.transform);
            tool.localPosition = Vector3.zero;
            tool.gameObject.SetActive(false);
            _tempTool = null;
        }

        /// <summary>
        /// 扫码出现原宿
        /// </summary>
        /// <param name="isSuccess"></param>
        public void CheckOutShow(HlSuperMarketToolBaseWidget toolWidget, bool isSuccess, Vector3 euler)
        {
            // The coroutine belongs to the current scene's coroutine runner, which is where
            // ResetCashierPart removes it from.
            _checkOutShowCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckOutShowCor(toolWidget, isSuccess, euler));
        }
        #region 扫描区域变色
        public void ChangeScanPartColor(bool isRed)
        {
            // Tint changes are ignored while isCanScan is false; 0.63 is the red setting and 0 the
            // normal one.
            if (_superMarketProxy.isCanScan)
                _scanPartMat.SetFloat("_Transitions", isRed ? 0.63f : 0);
        }
        #endregion

        /// <summary>
        /// 重置收银台部分【隐藏弹出框】
        /// </summary>
        public void ResetCashierPart()
        {
            _superMarketProxy.HideAllToolPop();
            EffectPlayer.Hide("商品扫码特效");
            // Removing the coroutine stops further steps, but tweens it already started keep
            // running.
            SGlobal.CurrentScene.Coroutine.Remove(_checkOutShowCor);

            UpdatePriceAndName(null, 0);
            if (_isPhoneType)
            {
                _phoneWidget.gameObject.SetActive(false);
                SetCountMachineEffect(false);
            }
            else
            {
                OutMoneyBag(false);
                _cashPartWidget.gameObject.SetActive(false);
            }
        }

        public void ChangeWallLayer(int layer)
        {
            ChineseCharacterUtility.ChangeLayer(_wall, layer);
        }

        /// <summary>
        /// 退出收银台部分
        /// </summary>
        public void ExitCashierPart()
        {
            // bag is already a GameObject, so .gameObject refers to the same object.
            bag.gameObject.SetActive(false);
        }

        public void SetCountMachineEffect(bool isEnable)
        {
            if (isEnable)
            {
                EffectPlayer.Play("扫码特效");
            }
            else
            {
                EffectPlayer.Hide("扫码特效");
            }
        }
        protected override void OnDispose()
        {
            // The same handler objects registered in Init are removed before base disposal runs.
            gameObject.UnHandleUGUIEvent(_clickDownData);
            gameObject.UnHandleUGUIEvent(_clickUpData);
            base.OnDispose();
        }

        protected HlSuperMarketFurnitureCashier(Transform trans) : base(trans)
        {
        }
    }
    #endregion
}
