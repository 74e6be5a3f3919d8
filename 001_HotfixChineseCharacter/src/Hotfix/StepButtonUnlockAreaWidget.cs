/*
 * Step button that unlocks a named area. On entry the trigger object is switched off, the button
 * is pressed and unlockAreaName is sent with the area-unlock notification. The button then stays
 * pressed, since this class never calls BtnUp.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;


namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 用于解锁区域的踏板按钮 提供名字和 热区两个变量  其中热区是触发按钮一进入的
    /// </summary>
    public class StepButtonUnlockAreaWidget : StepButtonWidget
    {
        /// <summary>预制体资源路径</summary>
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonunlockarea.prefab";

        /// <summary>
        /// 该按钮被车碰到，并触发的 区域名字
        /// </summary>
        public string unlockAreaName;

        #region Life Cycles

        /// <summary>
        /// 策划需求，只能被点击一次
        /// </summary>
        /// <param name="enterTrans"></param>
        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // Disabling the trigger object straight away limits the unlock to a single press.
            _triggerObj.SetActive(false);
            BtnPress();
            Facade.SendNotification("areaunlockcmds_press_unlock_area_button", unlockAreaName);
        }

        #endregion

        #region BindUIComponents

        /// <summary>绑定结构体</summary>
        /// <param name="transform">eg:transform = BaseData.trans</param>
        protected StepButtonUnlockAreaWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
