/*
 * Base class for a battery widget. It exposes current and aimed camera angles, X and Y angle
 * limits, and references to model, muzzle, spawn point, bullet and fire-effect objects. Each of
 * these has a protected setter, so only subclasses can assign them. Initialize hides the bullet
 * first and then calls the LoadBatteryValue hook.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class BaseBatteryWidget : BaseWidget
    {
        /// <summary>
        /// 当前相机旋角度
        /// </summary>
        public float AngleX { get; protected set; }

        /// <summary>
        /// 当前相机上下角度
        /// </summary>
        public float AngleY { get; protected set; }

        /// <summary>
        /// 瞄准的相机旋转角度
        /// </summary>
        public float DragAngleX { get; protected set; }

        /// <summary>
        /// 瞄准的相机上下度
        /// </summary>
        public float DragAngleY { get; protected set; }

        /// <summary>
        /// x角度限制
        /// </summary>
        public Vector2 RotLimitX { get; protected set; }

        /// <summary>
        /// y角度限制
        /// </summary>
        public Vector2 RotLimitY { get; protected set; }

        protected override void Initialize()
        {
            // Bullet is dereferenced here, so a subclass must assign it before Initialize runs, or
            // a NullReferenceException is thrown.
            Bullet.SetActive(false);
            LoadBatteryValue();
        }

        /// <summary>
        /// Empty hook for subclasses; it runs after the bullet has been hidden.
        /// </summary>
        protected virtual void LoadBatteryValue()
        {
        }

        public GameObject BatteryModel { get; protected set; }
        public GameObject Muzzle { get; protected set; }
        public GameObject BulletSpawnPos { get; protected set; }

        /// <summary>
        /// 聚焦时自动发射对象
        /// </summary>
        public GameObject AutoFireObj { get; protected set; }

        /// <summary>
        /// 子弹对象
        /// </summary>
        public GameObject Bullet { get; protected set; }

        public GameObject CarnivalFireEffect { get; protected set; }
        public GameObject CarnivalFireHitEffect { get; protected set; }
        public GameObject NormalFireEffect { get; protected set; }

        /// <summary>
        /// Protected, so only derived widgets can be constructed, each wrapping the given
        /// transform.
        /// </summary>
        protected BaseBatteryWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Adds nothing yet; subclasses that override it should keep calling the base lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
