/*
 * Runs a drink shelf: while locked it hides its tools, shows a flower price tag, greys the main
 * renderer when flowers are short, and sets the condensation material's _LMMixValue to 0. When the
 * tag reports payment, ReduceFlowerCallBack records the unlock in the game proxy and
 * SetNormalColor restores the saved material and a mix value of 0.27. Clicks start the unlock
 * check only while _isLockOrNew holds.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 饮料的组件
    /// </summary>
    public class HlSuperMarketFurnitureDrink:HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureDrink(Transform trans) : base(trans){}

        public override void Init(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _isNeedCheckSelf = true;
            base.Init(newShowUnlockTool, unlockTool);
            _isCanClick = true;
        }
        /////////解锁逻辑/////////
        protected override void SetGreyColor()
        {
            // The main renderer is the first child of _handleGo, and the condensation renderer is
            // the second.
            var normalRender = _handleGo.transform.GetChild(0).GetComponent<MeshRenderer>();
            if (_normalMat == null) _normalMat = normalRender.materials[0];
            //rt无法在蓝图里开启local keyword,这边要手动复制质纹.curvemap2限制太大，改代码设置单独的值
            var condensationMat = _handleGo.transform.GetChild(1).GetComponent<MeshRenderer>().materials[0];
            // Set to 0 while locked. SetNormalColor sets it back to 0.27.
            condensationMat.SetFloat("_LMMixValue", 0);

            //隐藏道具模型的所有模型
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].gameObject.SetActive(false);
            }
            // The tag widget is built once from the table price for _furnitureName, and later
            // calls reuse it.
            if (_flowerTagBaseWight == null)
            {
                //初始化花朵标签
                var tag=BaseView.FindObject("道具价格标签", transform).transform;
                tag.gameObject.SetActive(true);
                var price = BaseView.FindObject("道具价格标签/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>();
                var stuOutSideCostTable = Finder.Get<HlSuperMarketTool>(_furnitureName);
                var priceNum = stuOutSideCostTable.Price;
                _flowerTagBaseWight=AddWidget<HLFlowerTagBaseWight>(tag);
                _flowerTagBaseWight.SetMainCamArea("超市");
                _flowerTagBaseWight.InitFlowerBar(tag, price, priceNum);
                _flowerTagBaseWight.reduceCallBack = ReduceFlowerCallBack;
            }
            _flowerTagBaseWight.ShowFlowerBarWithoutScale();
            //花朵不够的话
            if (!_gameProxy.HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
            {
                //设置标签灰度
                _flowerTagBaseWight.SetGreyColor();
                //1.设置成灰色材质
                var colorMat = AppCore.Res.Load<Material>("homelandsupermarket.seg/material/drinkunlockmat.mat");
                // Assigning a one-element array replaces every material slot on the main renderer.
                var _unlockMat= new Material[] { colorMat.Result };
                normalRender.materials = _unlockMat;
            }
        }
        
        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            //这边关闭牌子
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            // Stores the unlock under HlToolType.超市道具 before the shelf is shown in its normal
            // state.
            _gameProxy.AddUnlockToolData(_furnitureName, HlToolType.超市道具, true, false, false);
            SetNormalColor();
        }
        
        protected override void SetNormalColor()
        {
            // Puts back the material captured in SetGreyColor as the renderer's only material.
            _handleGo.transform.GetChild(0).GetComponent<MeshRenderer>().materials=new Material[] {_normalMat};
            //rt无法在蓝图里开启local keyword,这边要手动复制质纹.curvemap2限制太大，改代码设置单独的值
            var condensationMat = _handleGo.transform.GetChild(1).GetComponent<MeshRenderer>().materials[0];
            condensationMat.SetFloat("_LMMixValue", 0.27f);
            //显示道具模型的所有模型
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].gameObject.SetActive(true);
            }
            // Turns off the shelf's own box collider once it is unlocked.
            _selfBoxCol.enabled = false;
            base.SetNormalColor();
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClickDown) return;
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position)) return;
            // For an unlocked drink, a click does nothing beyond base.ClickUp.
            if (_isLockOrNew)
                CheckFlowerUnlock(true);
        }

        protected override void PlayFlowerEnough()
        {
            // Clearing _isCanClick before paying blocks more clicks during the cost animation.
            _isCanClick = false;
            base.PlayFlowerEnough();
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            // Trail end: a point near the tag's flower bar, taken to the screen by the main camera
            // and back to world space by the UI camera, with z set to 0.
            var trailEndPos = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position + new Vector3(-0.16f,0.05f, 0));
            trailEndPos = AppCore.UI.UICamera.ScreenToWorldPoint(trailEndPos);
            trailEndPos.z = 0;
            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", new object[]{_flowerTagBaseWight.price,trailEndPos,"超市道具", _flowerTagBaseWight});
            
        }

    }
}
