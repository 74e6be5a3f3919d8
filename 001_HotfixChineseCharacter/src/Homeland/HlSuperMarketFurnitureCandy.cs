/*
 * Runs the candy shelf of the supermarket: while locked it hides its three candy models and shows
 * a flower price tag, greying the shelf when flowers are short. Once paid, it shows the candies
 * and loads the candy sprite scene with a chosen sprite id. Init fills _candyList and _sugarShow
 * before base.Init, and SetGreyColor and SetNormalColor read _candyList. The tag's reduceCallBack
 * is ReduceFlowerCallBack, which restores the shelf and then calls EnterCandyRoom. AutoClick takes
 * the same unlock path but presets the sprite id, and GenerateCandy lets other code copy a candy
 * model by ranking.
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
    /// 糖果的组件
    /// </summary>
    public class HlSuperMarketFurnitureCandy:HlSuperMarketFurnitureBaseWidget
    {
        /// <summary>
        /// Holds the tool parent's children 2, 1 and 0 in that order, so index 0 is child 2, and
        /// GenerateCandy maps ranking 1 to child 2.
        /// </summary>
        private List<GameObject> _candyList;
        private List<MeshRenderer> _changeColorMeshList;
        private List<Material> _changeColorMatList;
        private bool _isAutoClick;
        private Transform _sugarShow;
        /// <summary>
        /// Sprite id handed to the candy scene. It is preset by AutoClick or picked in
        /// EnterCandyRoom while null, and it is then kept for later entries.
        /// </summary>
        private string _spriteId;
        protected HlSuperMarketFurnitureCandy(Transform trans) : base(trans){}

        public override void Init(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // Registers this instance as the proxy's candyRoom, so code holding the proxy can call
            // GenerateCandy or the tag methods on it.
            AppCore.Facade.GetProxy<HlSuperMarketProxy>(nameof(HlSuperMarketProxy)).candyRoom = this;
            _isNeedInitTools = false;
            _isNeedCheckSelf = true;
            _candyList=new List<GameObject>();
            //糖果初始化
            _toolParent = BaseView.FindObject("道具", transform).transform;
            // Needs at least three children under the tool parent, or GetChild throws.
            for (int i = 2; i >= 0; i--) _candyList.Add(_toolParent.GetChild(i).gameObject);
            _sugarShow = BaseView.FindObject("道具/SugarShow", transform).transform;
            _sugarShow.transform.localPosition = new Vector3(0.3144f, 0.8243f, -0.04f);
            // Called only after _candyList exists, because SetGreyColor hides every entry of it.
            base.Init(newShowUnlockTool, unlockTool);
            // Set after base.Init, so clicks are enabled when Init returns.
            _isCanClick = true;
        }

        public override bool CheckIsToolIn(string toolName)
        {
           // Matches the exact tool name only. A null toolName throws instead of returning false.
           return toolName.Equals("棒棒糖");
        }

        /// <summary>
        /// ranking is 1-based. Ranking 3 copies _candyList[2] (child 0), and any value outside 1 to
        /// 3 throws. With the effect on, ranking 1 shows the sugar effect at scale 0.25 and the
        /// others at 0.2. The copy is parented under this shelf.
        /// </summary>
        public GameObject GenerateCandy(int ranking,bool isNeedEffect=true)
        {
            if (isNeedEffect)
            {
                EffectPlayer.Play("糖果展示");
                if (ranking == 1)
                {
                    _sugarShow.transform.localScale=new Vector3(0.25f,0.25f,0.25f);
                }
                else
                {
                    _sugarShow.transform.localScale=new Vector3(0.2f,0.2f,0.2f);
                }
            }
            return GameObject.Instantiate(_candyList[ranking - 1], transform);
        }

        public void HideSugarEffect()
        {
            EffectPlayer.Hide("糖果展示");
        }

        public void  ShowFlowerTag()
        {
            _flowerTagBaseWight?.ShowFlowerBarWithoutScale();
        }

        public void HideFlowerTag()
        {
            _flowerTagBaseWight?.HideFlowerBar();
        }
        ///////解锁逻辑/////////
        protected override void SetGreyColor()
        {
            // Both lists are rebuilt on each call. Renderer.materials hands back this renderer's
            // own material instances.
            _changeColorMatList = new List<Material>();
            _changeColorMeshList = new List<MeshRenderer>();
            // Four renderers in all: the first child of _handleGo and its first three children.
            _changeColorMeshList.Add(_handleGo.transform.GetChild(0).GetComponent<MeshRenderer>());
            _changeColorMeshList.Add(_handleGo.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>());
            _changeColorMeshList.Add(_handleGo.transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>());
            _changeColorMeshList.Add(_handleGo.transform.GetChild(0).GetChild(2).GetComponent<MeshRenderer>());
            for (int i = 0; i < _changeColorMeshList.Count; i++)
            {
                _changeColorMatList.Add(_changeColorMeshList[i].materials[0]);
            }
            // Only the first renderer's material becomes _normalMat.
            _normalMat = _changeColorMatList[0];
            //隐藏糖果模型的所有模型
            for (int i = 0; i < _candyList.Count; i++)
            {
                _candyList[i].gameObject.SetActive(false);
            }
            // The tag widget is built once, and later calls reuse it.
            if (_flowerTagBaseWight == null)
            {
                var tag=BaseView.FindObject("道具价格标签", transform).transform;
                tag.gameObject.SetActive(true);
                var price = BaseView.FindObject("道具价格标签/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>();
                // The price comes from the HlSuperMarketTool row keyed by _furnitureName.
                var stuOutSideCostTable = Finder.Get<HlSuperMarketTool>(_furnitureName);
                var priceNum = stuOutSideCostTable.Price;
                _flowerTagBaseWight=AddWidget<HLFlowerTagBaseWight>(tag);
                _flowerTagBaseWight.SetMainCamArea("超市");
                _flowerTagBaseWight.InitFlowerBar(tag, price, priceNum);
                // When the tag invokes this callback after payment, the shelf unlocks and the
                // scene loads.
                _flowerTagBaseWight.reduceCallBack = ReduceFlowerCallBack;
            }
            _flowerTagBaseWight.ShowFlowerBarWithoutScale();
            //花朵不够的话
            if (!_gameProxy.HlCheckFlowerIsEnough(_flowerTagBaseWight.price))
            {
                //设置标签灰度
                _flowerTagBaseWight.SetGreyColor();
                //1.设置成灰色材质
                var colorMat = AppCore.Res.Load<Material>("homelandsupermarket.seg/material/candyunlockmat.mat");
                // One grey material serves all four renderers. The load result is read at once
                // through Result.
                var _unlockMat= new List<Material>() { colorMat.Result};
                for (int i = 0; i < _changeColorMeshList.Count; i++)
                {
                    // Replaces every material slot of the renderer with the single grey material.
                    _changeColorMeshList[i].SetMaterials(_unlockMat);
                }
            }
        }

        /// <summary>
        /// The order matters. The tag is shut first, then SetNormalColor shows the candies, and
        /// only then does EnterCandyRoom change scene.
        /// </summary>
        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            //这边关闭牌子
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            SetNormalColor();
            EnterCandyRoom();
        }

        /// <summary>
        /// 进入糖果屋
        /// </summary>
        private void EnterCandyRoom()
        {
            // The save notification goes out before a sprite is picked and before the scene is
            // left.
            AppCore.Facade.SendNotification("hlsupermarketspritecmds_save_mission_data");
            // With no preset id, a sprite without a mission wins over one with a mission. For
            // example, a mission-free sprite at 5 units beats a mission sprite at 2 units. If
            // neither is found, _spriteId stays null and null is passed on.
            if (_spriteId == null)
            {
                var spriteWidgetWithMission = FindOneSprite(true);
                var spriteWidgetWithOutMission = FindOneSprite(false);
                if (spriteWidgetWithOutMission != null)
                {
                    _superMarketProxy.SetCurrentFollowSprite(spriteWidgetWithOutMission);
                }
                else if(spriteWidgetWithMission!=null)
                {
                    _superMarketProxy.SetCurrentFollowSprite(spriteWidgetWithMission);
                }
                if (_superMarketProxy.CurrentFollowSprite != null)
                {
                    _superMarketProxy.CurrentFollowSprite.ForceMoveOutSideSpriteInSide();
                    _spriteId = _superMarketProxy.CurrentFollowSprite.spriteId;
                }
            }
            // Proxy data is saved before the scene load below.
            _superMarketProxy.SaveData();
            AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).SetTempSuperMarketToCandySprite( _spriteId);
            AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy)).LoadSceneNotUnloadSegmentCatalog("homelandcandysprite.seg/homelandcandysprite.unity");
            if (_isAutoClick)
            {
                _isAutoClick = false;
                _spriteId = null;
            }
        }

        /// <summary>
        /// Returns the nearest sprite that is inside and whose mission state matches
        /// isFindWithMission, or null for a null or empty list. Sprites 1000 units or farther away
        /// are never picked, because the starting best distance is 1000.
        /// </summary>
        private WheelBarrowAndSpriteWidget FindOneSprite(bool isFindWithMission)
        {
            var recycleBagList =    _superMarketProxy.spriteList;
            //不符合条件直接为空
            WheelBarrowAndSpriteWidget findSpriteWidget=null;
            if (recycleBagList != null && recycleBagList.Count > 0)
            {
                var selfDis = 1000f;
                for (int i = 0; i < recycleBagList.Count; i++)
                {
                    // A helper is skipped when null, outside, or when its mission state does not
                    // match isFindWithMission.
                    if (!(recycleBagList[i] != null && !recycleBagList[i].isOutSide && (isFindWithMission ? recycleBagList[i].isHasMission : !recycleBagList[i].isHasMission))) continue;
                    var dis = Vector3.Distance(recycleBagList[i].transform.position, transform.position);
                    // Uses >= so that when two distances are equal the earlier list entry is kept.
                    if (dis >= selfDis) continue;
                    findSpriteWidget = recycleBagList[i];
                    selfDis = dis;
                }
            }
            return findSpriteWidget;
        }
        //往糖果屋去
        /// <summary>
        /// 自动点击,往对应的糖果屋去
        /// </summary>
        /// <param name="spriteId"></param>
        public void AutoClick(string spriteId)
        {
            // With the id preset, EnterCandyRoom skips its search and uses this sprite.
            _spriteId = spriteId;
            CheckFlowerUnlock(true);
        }

        protected override void SetNormalColor()
        {
            //显示糖果模型的所有模型
            for (int i = 0; i < _candyList.Count; i++)
            {
                _candyList[i].gameObject.SetActive(true);
            }
            
            // Turns off the shelf's own box collider once it is unlocked.
            _selfBoxCol.enabled = false;
            base.SetNormalColor();
        }

        protected override void ClickDown(PointerEventData data)
        {
            // No sound and no base press handling while interaction is blocked. ClickUp then sees
            // _isClickDown unset and returns.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClickDown) return;
            base.ClickUp(data);
            // Unlike the drink shelf, each click that gets past these checks calls
            // CheckFlowerUnlock, whatever the lock state.
            if (CheckIsIgnoreClick(data.position)) return;
            CheckFlowerUnlock(true);
        }

        protected override void PlayFlowerEnough()
        {
            // Clears _isCanClick before paying, which blocks further clicks during the cost animation.
            _isCanClick = false;
            base.PlayFlowerEnough();
            // Sends the price so the flower count in the title bar is reduced.
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            // The trail end is a point just left of and above the tag's flower bar (-0.16, +0.05
            // in world units). It is projected to the screen by the main camera, mapped back to
            // world space by the UI camera, and flattened to z 0.
            var trailEndPos = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position + new Vector3(-0.16f,0.05f, 0));
            trailEndPos = AppCore.UI.UICamera.ScreenToWorldPoint(trailEndPos);
            trailEndPos.z = 0;
            // Payload order: price, trail end position, tool type string, tag widget.
            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", new object[]{_flowerTagBaseWight.price,trailEndPos,"超市道具", _flowerTagBaseWight});
        }

    }
}
