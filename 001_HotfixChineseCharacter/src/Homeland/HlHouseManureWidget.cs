/*
 * Hosts the fertilizer tool as a furniture item. SetNormalState creates the tool widget on its
 * child object and hands it the effect plane found under this furniture. SetIsCanInteractive
 * passes the interactive state on to the tool. ShowNew and ShowNewWithDelay play the new-item
 * effect and switch to the new state on scene timeouts.
 */
using System;
using System.Collections.Generic;
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseManureWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Stays null until SetNormalState runs, so it is null-checked before use.
        /// </summary>
        public HlHouseManureToolWidget manureToolWidget;

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The tag and the normal-state child are assigned before the base initialisation is
            // awaited.
            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();
            _normalState = transform.GetChild(0);
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
        }

        public override async UniTask SetNormalState()
        {
            manureToolWidget = AddWidget<HlHouseManureToolWidget>(BaseView
                .FindObject("正常/种植区_种植道具_肥料", transform).transform);
            manureToolWidget.InitTool(toolName, BaseView.FindObject("FertilizerEffectPlane_Holder", transform).gameObject);
            await base.SetNormalState().SuppressCancellationThrow();
            // The widget can be disposed while the base state change is awaited, and it is then
            // left inactive.
            if (IsDisposed)
            {
                return;
            }

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns a fixed 0.6 and ignores the base return value. The switch to the new state waits
        /// 0.1 seconds on the scene timer.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SetNewState(); 
            }, 0.1f);
            return 0.6f;
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            if (manureToolWidget != null)
            {
                manureToolWidget.SetIsCanInteractive(isCanInteractive);
            }
        }

        /// <summary>
        /// The effect plays at once, 1.45 units below this object and with 5.0 as its second
        /// argument. ShowNew runs after delayTime and plays its own effect at the object's
        /// position.
        /// </summary>
        public void ShowNewWithDelay(float delayTime)
        {
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { ShowNew(); }, delayTime);
            ShowNewEffect(transform.position + Vector3.down * 1.45f, 5.0f);
        }

        protected HlHouseManureWidget(Transform transform) : base(transform)
        {
        }
    }
}
