/*
 * Acts as the furniture slot that holds the scissor tool. InitFurniture finds the tag and the
 * normal-state child before the base setup. SetNormalState builds and initialises the
 * HlHouseScissorToolWidget on that child. Interactivity and tint are forwarded to the tool, and
 * the new-unlock effects are timed with scene timeouts.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseScissorWidget : HlHouseFurnitureBaseWidget
    {
        public HlHouseScissorToolWidget houseScissorToolWidget;

        protected HlHouseScissorWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // These are set before awaiting the base so they are already in place when it runs.
            _tag = BaseView.FindObject("标签",transform);
            AddTagInteractive();
            _normalState = transform.GetChild(0);
            await base.InitFurniture(newShowUnlockTool, unlockTool);
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // A MaterialPropertyBlock tints the scissor mesh without creating a separate material
            // instance.
            var propertyBlock = new MaterialPropertyBlock();
            propertyBlock.SetColor("_Color", color);
            BaseView.FindObject("正常/种植区_种植道具_剪刀/汉字@剪刀_NOani_0/剪刀",transform).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(propertyBlock);
        }

        public override async UniTask SetNormalState()
        {
            houseScissorToolWidget = AddWidget<HlHouseScissorToolWidget>(_normalState);
            houseScissorToolWidget.InitTool(toolName,_isLock);
            await base.SetNormalState();
            // If the widget was disposed during the await, it is left inactive.
            if(IsDisposed) return;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns 0.6 as the reveal time for the caller. The new state itself is applied 0.1 s
        /// later.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position,2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,delegate
            {
                SetNewState();
            },0.1f,true);
            
            return 0.6f;
        }

        public void ShowNewWithDelay(float delayTime)
        {
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { ShowNew(); }, delayTime, true);
            // This effect plays right away, 1.45 units lower and at scale 5. ShowNew adds its own
            // effect only after delayTime.
            ShowNewEffect(transform.position+Vector3.down*1.45f,5f);
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // The tool is null until SetNormalState has run, so only the furniture is updated
            // before then.
            if (houseScissorToolWidget != null)
            {
                houseScissorToolWidget.SetIsCanInteractive(isCanInteractive);
            }
        }

        public void ShowObj()
        {
            if (_isLock)
            {
                return;
            }
            gameObject.SetActive(true);
        }
    }
}
