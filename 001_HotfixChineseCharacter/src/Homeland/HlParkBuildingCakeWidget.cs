/*
 * Runs a clickable park building. A press scales the building up and plays a sound. A release that
 * passes every guard sends an interaction through ParkProxy, shows the click mask and clears a
 * temporary sprite on HomelandProxy. After a delay it loads a scene segment. Initialization wires
 * the tag child's interaction before the base setup and applies the interactive state after it.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBuildingCakeWidget : HlParkBuildingBaseWidget
    {
        protected HlParkBuildingCakeWidget(Transform transform) : base(transform)
        { }

        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            // The tag is found and given interaction before the base initialization is awaited, so
            // it is already in place when SetInteractiveState runs at the end.
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();
            // SuppressCancellationThrow turns a cancelled base initialization into a normal
            // return, so SetInteractiveState still runs.
            await base.InitFurniture(parkAreaType, isLock, isNewGet).SuppressCancellationThrow();
            SetInteractiveState(gameObject);
        }
        
        
        public override async UniTask SetNormalState()
        {
            // Clicking is switched on before the base normal-state setup is awaited.
            SetIsCanClick(true);
            await base.SetNormalState().SuppressCancellationThrow();
        }


        protected override void ClickDown(PointerEventData data)
        {
            // A press on a building that cannot interact is dropped entirely, with no sound and no
            // scaling.
            if (!CheckIsCanInteractive())
                return;
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // The building grows to 1.1 times its original scale over 0.125 seconds. SetLink ties
            // the tween to the GameObject so the tween is killed when the object is destroyed.
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            // A release with no press in progress is ignored before the base handler runs.
            if (!_isClicking)
                return;
            base.ClickUp(data);
            // Releases rejected at the pointer position, or made while a click mask is open, send
            // nothing.
            if (CheckIsIgnoreClick(data.position))
                return;
            if(ParkProxy.hasOpenClickMask)
                return;
            // Both branches send the same tool name; the extra true flag is added only when the
            // target mission sprite check passes.
            if (ParkProxy.CheckTargetMissionTypeSprite(toolName, true))
            {
                ParkProxy.SendInteractive(toolName,true);
            }
            else
            {
                ParkProxy.SendInteractive(toolName);
            }
            AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempParkSpriteToCakeSprite("空");
            // The delay is the value ReadToolName returns for this tool under 公园. When it elapses,
            // the scene segment is loaded through AssetUtilityProxy.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
                assetUtilityProxy.LoadSceneNotUnloadSegmentCatalog("homelandcakesprite.seg/homelandcakesprite.unity");
                
            }, AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(toolName, HlBuildingType.公园, false), true);
        }
    }
}
