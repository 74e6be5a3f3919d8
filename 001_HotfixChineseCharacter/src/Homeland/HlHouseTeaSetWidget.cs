/*
 * Drives a tea set object in the scene. InitTeaSet activates it, clears the lock flag and attaches
 * a teapot child widget, passing it the set's transform name, a drag position and a pouring
 * callback. Later calls switch to the normal view, set the teapot's drag and interaction flags,
 * and play a timed unlock effect through the house proxy.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using Cinemachine;
using DG.Tweening;
using UnityEngine.AI;
using XPI;
using static ILRuntime.Redstone.SGlobal;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseTeaSetWidget : BaseWidget
    {
        private string _toolName;

        private bool _isNew;

        private GameObject _normalState;
        private GameObject _damageState;
        
        private HlHouseTeaPotWidget
            _teaPotWidget;

        public void InitTeaSet(List<string> newUnlock, List<string> unloclTool, Vector3 dragPos, Action<bool> teaPotPouringCupCallback)
        {
            // The transform name is passed to the teapot as the tool name.
            _toolName = transform.name;
            _isLock = false;
            gameObject.SetActive(true);

            // This must run before SetNormalState or SetIsCanInteractive, because both use the
            // teapot widget without a null check.
            _teaPotWidget = AddWidget<HlHouseTeaPotWidget>(FindObject("正常/汉字主版本-精灵之家-客厅-茶壶", transform).transform);
            _teaPotWidget.InitTeaPot(_toolName, dragPos, teaPotPouringCupCallback);
            Log.Info("初始化茶壶  islock：" + _isLock);
        }

        public void SetNormalState()
        {
            // Only the first call looks up the normal-state child and applies an opaque white
            // _Color block to the teapot renderer. Later calls only switch the states.
            if (_normalState == null)
            {
                _normalState = FindObject("正常", transform);
                MaterialPropertyBlock mpb = new MaterialPropertyBlock();
                mpb.SetColor("_Color", new Color(1, 1, 1, 1));
                _teaPotWidget.transform.GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
            }

            _teaPotWidget.SetIsCanDrag(true);
            _damageState?.SetActive(false);
            _normalState.SetActive(true);
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _teaPotWidget.SetIsCanInteractive(isCan);
        }

        private void ShowNewEffect()
        {
            int t = Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ShowNewUnlockEffect(transform.position, 1f);

            // A result of -1 means the proxy gave no effect handle, so no hide is scheduled.
            if (t == -1) return;

            CurrentScene.Time.AddTimeout(CurrentScene, () => { Facade.GetProxy<HlHouseProxy>("HlHouseProxy").HideNewUnlockEffect(t); },
                1.5f);
        }

        /// <summary>
        /// 显示new动画
        /// </summary>
        public float ShowNew()
        {
            ShowNewEffect();

            CurrentScene.Time.AddTimeout(CurrentScene, () => { gameObject.SetActive(true); }, 0.1f);


            // This is a fixed value, separate from the 0.1 s activation delay and the 1.5 s effect
            // timeout.
            return 0.6f;
        }

        /// <summary>
        /// It starts true, and InitTeaSet clears it.
        /// </summary>
        private bool _isLock = true;

        protected HlHouseTeaSetWidget(Transform transform)
            : base(transform)
        {
        }

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
