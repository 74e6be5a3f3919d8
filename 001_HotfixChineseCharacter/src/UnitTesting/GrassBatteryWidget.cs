/*
 * Sets up the grass battery widget. LoadBatteryValue gives fixed aim steps, drag steps and
 * rotation limits. InitFinder finds the model, muzzle, bullet spawn point, auto-fire controller,
 * fire effects and bullet template at fixed paths in the prefab. The muzzle must be found first,
 * because most later lookups search beneath it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class GrassBatteryWidget : BaseBatteryWidget
    {
        /// <summary>
        /// 资源地址
        /// </summary>
        public const string AB = "unittestingmagicpotiongrass.seg/prefab/grassbattery.prefab";


        protected override void LoadBatteryValue()
        {
            AngleX = -0.5f;
            AngleY = 1.5f;
            DragAngleX = -1.5f;
            DragAngleY = 1f;
            // Compared with the ocean widget, the X range here is narrower (-18 to 20) and the X
            // drag step is larger (-1.5).
            RotLimitX = new Vector2(-18, 20);
            RotLimitY = new Vector2(-60, 60);
        }

        protected GrassBatteryWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BatteryModel = BaseView.FindObject("汉字测试@水枪炮_NOani_0", transform);
            Muzzle = BaseView.FindObject("汉字测试@水枪炮_NOani_0/paotai02_01/paotai02_02/paotai02_03/paotai02_04", transform);
            // The spawn point, auto-fire controller and both fire effects are searched under the
            // muzzle, not the widget root.
            var muzzleTrans = Muzzle.transform;
            BulletSpawnPos = BaseView.FindObject("炮弹生成点", muzzleTrans);
            AutoFireObj = BaseView.FindObject("自动攻击控制器啊", muzzleTrans);
            NormalFireEffect = BaseView.FindObject("水枪_普通开火", muzzleTrans);
            CarnivalFireEffect = BaseView.FindObject("水枪_升级攻击", muzzleTrans);
            // The hit effect sits under the upgraded fire effect, so it can only be found after
            // CarnivalFireEffect is set.
            CarnivalFireHitEffect = BaseView.FindObject("水枪_升级击中", CarnivalFireEffect.transform);
            // The bullet is taken by position as the root's second child (index 1), so reordering
            // the prefab's children changes which object is used.
            Bullet = transform.GetChild(1).gameObject;
        }
    }
}
