/*
 * Sets up the ocean battery widget. It gives fixed aim and drag steps and rotation limits, then
 * finds its model parts in the prefab hierarchy. It follows the same order as the grass widget,
 * with different paths and effect names. The muzzle is found first, because most later lookups
 * search beneath it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class OceanBatteryWidget : BaseBatteryWidget
    {
        /// <summary>
        /// 资源地址
        /// </summary>
        public const string AB = "unittestingmagicpotionocean.seg/prefab/oceanbattery.prefab";


        protected override void LoadBatteryValue()
        {
            AngleX = -0.5f;
            AngleY = 1.5f;
            DragAngleX = -0.5f;
            DragAngleY = 1f;
            // Compared with the grass widget, X here spans a wider range, -50 to 30 (80 units
            // against 38), and its drag step is smaller (-0.5).
            RotLimitX = new Vector2(-50, 30);
            RotLimitY = new Vector2(-60, 60);
        }

        protected OceanBatteryWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BatteryModel = BaseView.FindObject("汉字测试@章鱼炮_NOani_0 (1)", transform);
            Muzzle = BaseView.FindObject("汉字测试@章鱼炮_NOani_0 (1)/paotai03_01/paotai03_02/paotai03_03/paotai_xuanzhuan", transform);
            // The spawn point, auto-fire controller and fire effects are searched under the
            // rotating muzzle node.
            var muzzleTrans = Muzzle.transform;
            BulletSpawnPos = BaseView.FindObject("炮弹生成点", muzzleTrans);
            AutoFireObj = BaseView.FindObject("自动攻击控制器啊", muzzleTrans);
            NormalFireEffect = BaseView.FindObject("章鱼炮_普通开火", muzzleTrans);
            CarnivalFireEffect = BaseView.FindObject("章鱼炮_升级攻击", muzzleTrans);
            // The hit effect is nested under the upgraded fire effect, so this lookup must come
            // after CarnivalFireEffect is assigned.
            CarnivalFireHitEffect = BaseView.FindObject("章鱼炮_升级击中", CarnivalFireEffect.transform);
            // The bullet is taken by child index 1 of the root, so it depends on the prefab
            // keeping its child order.
            Bullet = transform.GetChild(1).gameObject;
        }
    }
}
