/*
 * A vegetable stall that has to be bought with flowers before its tools appear. While it is
 * locked, SetGreyColor hides the tools and shows a flower price tag built from the table price. If
 * the player has too few flowers, it also swaps in a locked material. A press and release on a
 * locked or new stall calls CheckFlowerUnlock. Paying triggers PlayFlowerEnough, which sends the
 * cost and trail-effect notifications. ReduceFlowerCallBack then records the unlock and calls
 * SetNormalColor to restore the stall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureVegetable : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureVegetable(Transform trans) : base(trans)
        {
        }
        public override void Init(List<string> newShowUnlockTool,List<string> unlockTool)
        {
            //要自己检测解锁来改为弱引导
            _isNeedCheckSelf = true;
            // _isNeedCheckSelf is set before this call, so the flag is already in place while the
            // base initialisation runs.
            base.Init(newShowUnlockTool,unlockTool);
            //如果需要弱引导的话
            _isCanClick = true;
        }
        protected override void SetGreyColor()
        {
            //展示未解锁的小组件
            var render = _handleGo.transform.GetChild(0).GetComponent<MeshRenderer>();
            // The first material seen is cached so SetNormalColor can restore it later.
            if (_normalMat == null)
            {
                _normalMat = render.materials[0];
            }
        
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].gameObject.SetActive(false);
            }
            // The price tag is built only once. Later calls reuse it and just show its bar again.
            if (_flowerTagBaseWight == null)
            {
                var targetTrans = FindObject("道具价格标签", transform).transform;
                targetTrans.gameObject.SetActive(true);

                var flowerPriceText = FindObject("道具价格标签/Text (TMP)", transform).GetComponent<TMP_Text>();
                // The price comes from the HlSuperMarketTool table row keyed by _furnitureName.
                // InitFlowerBar stores it, and the widget's price field is read below.
                var price = Hotfix.Table.Finder.Get<Table.HlSuperMarketTool>(_furnitureName).Price;
                _flowerTagBaseWight = AddWidget<HLFlowerTagBaseWight>(targetTrans);
                _flowerTagBaseWight.SetMainCamArea("超市");
                _flowerTagBaseWight.InitFlowerBar(targetTrans,flowerPriceText,price);
                // After the flowers are spent, the tag widget calls back into the override in this
                // class.
                _flowerTagBaseWight.reduceCallBack = ReduceFlowerCallBack;
            }
            _flowerTagBaseWight.ShowFlowerBarWithoutScale();
            //到此实现预览花朵情况
            var amount = _gameProxy.HlCheckFlowerIsEnough(_flowerTagBaseWight.price);
            // With enough flowers, the method stops here: the tools stay hidden and the bar is
            // shown, but the material and tag colour are left alone.
            if (amount)
            {
                return;
            }
            //采购的特效一开始就开始播放了
            _flowerTagBaseWight.SetGreyColor();
            var material = AppCore.Res.Load<Material>("homelandsupermarket.seg/material/vegetableunlockmat.mat").Result;
            // Replaces every material on the renderer with the single locked material.
            render.SetMaterials(new List<Material>()
            {
                material
            });
        }
        /// <summary>
        /// After the base handling, the method hides the flower bar and records the tool as
        /// unlocked through _gameProxy. It then restores the look.
        /// </summary>
        protected override void ReduceFlowerCallBack()//弱引导无法花费
        {
            base.ReduceFlowerCallBack();
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            _gameProxy.AddUnlockToolData(_furnitureName,HlToolType.超市道具,true, false);
            SetNormalColor();
        }
        protected override void SetNormalColor()
        {
            //切换道具 颜色恢复
            var render = _handleGo.transform.GetChild(0).GetComponent<MeshRenderer>();
            // Puts back the material cached by SetGreyColor, as a one-element list.
            render.SetMaterials(new List<Material>() { _normalMat });
            //开启可点击
            //需要和蔬菜摊在一起，因为有蔬菜特效 看情况把特效放在超市父类或者二者父层
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].gameObject.SetActive(true);
            }
            // Turns off the stall's own box collider once it is unlocked, so the collider stops
            // catching clicks.
            _selfBoxCol.enabled = false;
            base.SetNormalColor();
        }
        protected override void ClickDown(PointerEventData data)
        {
            // Presses are ignored unless CheckIsCanInteractive passes. The sound plays only after
            // the base handling.
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }
        protected override void ClickUp(PointerEventData data)
        {
            // A release is handled only after a press that passed the check in ClickDown.
            if (_isClickDown == false)
            {
                return;
            }
            base.ClickUp(data);
            //小球点击也要检测是否忽略点击
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }
            // Only a stall that is locked or new starts the flower unlock check.
            if (_isLockOrNew)
            {
                CheckFlowerUnlock(true);
                    
            }
        }
        protected override void PlayFlowerEnough() 
        {
            // Cleared before the base call so the stall takes no more clicks once it is paid
            // for.
            _isCanClick = false;
            base.PlayFlowerEnough();
             AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
             // Takes the bar position plus a small offset, projects it to the screen with the main
             // camera and back into the UI camera's world. z is then set to 0 so the trail effect
             // starts on the UI plane.
             var pos = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position +
                                                                         new Vector3(-0.16f, 0.05f));
             pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
             pos.z = 0;
             AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price,pos,"超市道具",_flowerTagBaseWight);
            
        }
    }
}
