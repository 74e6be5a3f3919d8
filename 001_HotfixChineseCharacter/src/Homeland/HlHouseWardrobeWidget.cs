/*
 * Drives a wardrobe piece of furniture in the home scene. Once unlocked, it registers as a
 * tool-mission furniture and builds its own click collider. Pressing it plays a sound and scales
 * it up. Releasing it sends an interaction, waits ReadToolName seconds and then loads the wardrobe
 * scene, passing along the id of a nearby sprite if there is one. Dropping a sprite on it loads
 * the same scene straight away with that sprite's id. ShowNew turns the broken model into the
 * normal one shortly after playing an unlock effect.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using static Hotfix.AppCore;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseWardrobeWidget : HlHouseFurnitureBaseWidget
    {
        private Transform _putSpriteParent;
        private GameObject _sitBoxCollider;
        private HlHouseWardrobeCapItemWidget _capItemWidget;

        protected HlHouseWardrobeWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _putSpriteParent = BaseView.FindObject("正常/落地点位", transform).transform;
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();

            // SuppressCancellationThrow swallows cancellation, so the widget can be disposed when
            // the await resumes; the check below guards against that.
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();

            // 衣柜用了手动初始化，所以要晚于父类的初始化
            if (IsDisposed)
                return;
            if (_isLock == false)
            {
                HouseProxy.AddToolMissionFurniture(this, null);
                
                // The view-check collider is only looked up for an unlocked wardrobe.
                _checkBoxCollider = BaseView.FindObject("正常/检测区/视界检查区", transform).GetComponent<BoxCollider>();
            }
        }

        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                _normalCheckObj = BaseView.FindObject("正常/检测区", transform);
                _sitBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_卧室_家具_衣柜_无进度条", transform);
                // The collider is added to the root at runtime. With center (0,0.5,-1.2) and size
                // (2.67,3,0.5), it spans x −1.335..1.335, y −1..2 and z −1.45..−0.95 in local
                // space.
                var collider = gameObject.AddComponent<BoxCollider>();
                collider.center =new Vector3(0,0.5f,-1.2f);
                collider.size = new Vector3(2.67f, 3f, 0.5f);
                SetInteractiveState(gameObject);
                SetIsCanClick(true); //由于手动初始化框体 所以强制点击为true 由状态来控制是否道具入库
                _sitBoxCollider.SetActive(true);
                // The cap display is created and initialised only on this first normal setup.
                _capItemWidget = AddWidget<HlHouseWardrobeCapItemWidget>(BaseView.FindObject("正常/帽子展示", transform).transform);
                _capItemWidget.Init();

            }
            // The base normal setup runs after the wardrobe's own objects exist.
            await base.SetNormalState().SuppressCancellationThrow();
        }

        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            // Hiding the sit collider stops another sprite from being dropped on the wardrobe
            // while the scene changes.
            _sitBoxCollider.SetActive(false);
            ReadToolName();
            // The sprite is snapped to the landing point with zero local position and rotation and
            // unit scale.
            sprite.transform.SetParent(_putSpriteParent);
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale = Vector3.one;
            ChangeScene(sprite.SpriteId);
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // The wardrobe scales to 1.1 times its original scale (for example 1 becomes 1.1) over
            // 0.125 with linear easing.
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Only a release after a press on the wardrobe opens it, and a release that
        /// CheckIsIgnoreClick rejects does nothing.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!opb)
            {
                return;
            }
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }
            _sitBoxCollider.SetActive(false);
            // The two-argument call is used only when the tool name matches a target-mission
            // sprite.
            if (HouseProxy.CheckTargetMissionTypeSprite(toolName))
            {
                HouseProxy.SendInteractive(toolName, true);
            }
            else
            {
                HouseProxy.SendInteractive(toolName);
            }
            JumpToWardrobe();
        }

        private async UniTask JumpToWardrobe()
        {
            string spriteID = null;
            //检查一下有没有
            var spriteWidget = Facade.GetProxy<HlHouseProxy>("HlHouseProxy").GetWardrobeSprite(toolName, transform.position);
            if (spriteWidget != null)
            {
                spriteID = spriteWidget.SpriteId;
            }

            // ReadToolName's return value is used as the delay, in seconds, before the scene
            // changes.
            await UniTask.WaitForSeconds(ReadToolName()).SuppressCancellationThrow();
            if(IsDisposed)
                return;

            ChangeScene(spriteID);
        }
        private void ChangeScene(string spriteID)
        {
            //监控精灵从精灵之家 到衣柜
            var proxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            // Reports the sprite finish for the home module, asks for game data to be sent and
            // stores the sprite id in HomelandProxy. The wardrobe scene is then loaded with the
            // segments from GetWardrobeSegments.
            proxy.SendSpriteFinish(SharjahEventProxy.SpriteHomeModule.精灵之家);

            Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            HomelandProxy proxy2 = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            proxy2.SetTempSpriteId(spriteID);
            List<string> savedSegments = Facade.GetProxy<SegmentProxy>("SegmentProxy").GetWardrobeSegments();
            Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSceneNotUnloadSegmentCatalog("homelandwardrobe.seg/homelandwardrobe.unity",
                savedSegments.ToArray(),
                ProjectID.Main);
        }

        public override float ShowNew()
        {
            _isLock = false;

            // The effect is placed 0.3 below the wardrobe.
            ShowNewEffect(transform.position + Vector3.down * 0.3f, 2.5f);
            
            // After 0.1 the broken model is swapped for the normal one and the normal setup starts
            // without being awaited. The caller gets 0.6 back straight away.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => 
            {
                BaseView.FindObject("正常", transform).SetActive(true);
                BaseView.FindObject("破损", transform).SetActive(false);
                SetNormalState();
                ReadTag();
            }, 0.1f, true);
            return 0.6f;
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);

            // The sit collider follows interactivity only for an unlocked wardrobe whose normal
            // setup has run; before that it is null.
            if(_isLock == false && _sitBoxCollider != null)
                _sitBoxCollider.SetActive(isCanInteractive);
        }



        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
