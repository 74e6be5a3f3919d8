/*
 * Configures a dessert-themed battery: it overrides the base battery's angle, drag angle and
 * rotation-limit values, and finds its model, muzzle, bullet spawn point, auto-fire object, fire
 * effects and bullet under its own transform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DessertBatteryWidget : BaseBatteryWidget
    {
        public const string AB = "unittestingmagicpotiondessert.seg/prefab/dessertbattery.prefab";

        protected override void LoadBatteryValue()
        {
            AngleX = -1.5f;
            AngleY = 1.5f;
            DragAngleX = -2.5f;
            DragAngleY = 1;
            RotLimitX = new Vector2(0, 17);
            RotLimitY = new Vector2(-55, 55);
        }

        protected DessertBatteryWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BatteryModel = BaseView.FindObject("汉字测试@糖果炮_NOani_0", transform);
            Muzzle = BaseView.FindObject("汉字测试@糖果炮_NOani_0/paotai01_01/paotai01_02/paotai01_03/paotai01_04/paotai01_07", transform);
            // The muzzle end is searched under Muzzle, and the carnival hit effect under
            // CarnivalFireEffect, so those two lookups must stay ahead of the lookups that depend
            // on them.
            var muzzleEnd = BaseView.FindObject("paotai01_08", Muzzle.transform).transform;
            BulletSpawnPos = BaseView.FindObject("炮弹生成点", muzzleEnd);
            AutoFireObj = BaseView.FindObject("自动攻击控制器啊", muzzleEnd);
            NormalFireEffect = BaseView.FindObject("糖果炮_普通开火", muzzleEnd);
            CarnivalFireEffect = BaseView.FindObject("糖果炮_升级攻击", muzzleEnd);
            CarnivalFireHitEffect = BaseView.FindObject("糖果炮_升级击中", CarnivalFireEffect.transform);
            // Bullet is taken by child index 1, so it relies on the prefab's child order.
            Bullet = transform.GetChild(1).gameObject;
        }
    }
}
