/*
 * Runs a turret widget that fires typed bullets along a generated arc at an enemy. InitFinder
 * caches the animator, the bullet spawn point and the landing marker from fixed child paths.
 * InitGun must run before Fire, because it creates the bullet map and the path widget and
 * pre-creates the 平底锅 bullet. Fire creates other bullet widgets lazily, places the landing marker
 * and builds the path. It then plays the sound, trigger and move with timing that depends on the
 * type. PlayAttacked and GetHitPos pick one of two feedback variants by the isBen flag.
 */
using System;
using System.Collections.Generic;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandAttackGunWidget : BaseWidget
    {
        /// <summary>
        /// One bullet widget per type, created on first use and reused afterwards; null until
        /// InitGun runs.
        /// </summary>
        private Dictionary<HlLandAttackWidget.AttackBulletType, HlLandAttackBulletBaseWidget> _bulletDic;
        private EffectPlayer _effectPlayer;
        private HlLandBulletPathWidget _pathWidget;

        //炮的动画组件
        private Animator _gunAnimator;

        // 发射子弹的位置
        private Transform _bulletPoint;

        private GameObject _pathPrefab;

        //子弹的落点位置
        private Transform _bulletFallPoint;

        protected HlLandAttackGunWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _gunAnimator = BaseView.FindObject("汉字@城墙炮台_主场景_NOani_0", transform).GetComponent<Animator>();
            _bulletPoint = BaseView
                .FindObject("汉字@城墙炮台_主场景_NOani_0/dp_000/dp_001/dp_002/dp_003/dp_005/炮弹生成点", transform).transform;
            _pathPrefab = BaseView.FindObject(
                "汉字@城墙炮台_主场景_NOani_0/dp_000/dp_001/dp_002/dp_003/dp_005/炮弹生成点/路径节点", transform);
            _bulletFallPoint = BaseView.FindObject("汉字@城墙炮台_主场景_NOani_0/特效落点位置", transform).transform;
        }

        public void InitGun(EffectPlayer effectPlayer)
        {
            // Each call builds a new map, so calling InitGun again drops any bullet entries cached
            // earlier.
            _bulletDic = new Dictionary<HlLandAttackWidget.AttackBulletType, HlLandAttackBulletBaseWidget>();
            _effectPlayer = effectPlayer;
            _pathWidget = AddWidget<HlLandBulletPathWidget>(transform);
            if (!_bulletDic.ContainsKey(HlLandAttackWidget.AttackBulletType.平底锅))
            {
                _bulletDic.Add(HlLandAttackWidget.AttackBulletType.平底锅,
                    AddWidget<HlLandAttackBulletBaseWidget>(BaseView
                        .FindObject($"{HlLandAttackWidget.AttackBulletType.平底锅}", _bulletPoint).transform));
                _bulletDic[HlLandAttackWidget.AttackBulletType.平底锅]
                    .InitBullet(_effectPlayer, HlLandAttackWidget.AttackBulletType.平底锅);
            }
        }

        /// <summary>
        /// The method is async void, so callers cannot await it; they learn of completion only
        /// through showEndCallback, which is handed to MoveBullet.
        /// </summary>
        public async void Fire(HlLandAttackWidget.AttackBulletType bulletType,
            HlLandEnemyBaseWidget enemy, Action showEndCallback)
        {
            if (!_bulletDic.ContainsKey(bulletType))
            {
                // A bullet widget is bound to the child of the spawn point whose name equals the
                // enum value's text.
                _bulletDic.Add(bulletType,
                    AddWidget<HlLandAttackBulletBaseWidget>(BaseView
                        .FindObject($"{bulletType}", _bulletPoint).transform));
                _bulletDic[bulletType]
                    .InitBullet(_effectPlayer, bulletType);
            }

            //子弹的生成位置
            var bulletPos = _bulletDic[bulletType].GetBulletPos();
            //敌人的位置
            var enemyPos = enemy.GetEnemyPos(bulletType);
            // This is the arc's control point: horizontally midway, vertically weighted 70% toward
            // the muzzle; bullet (0,10,0) and enemy (4,0,2) give (2,7,1).
            var centerPos = new Vector3((bulletPos.x + enemyPos.x) * 0.5f, 0.7f * bulletPos.y + 0.3f * enemyPos.y,
                (bulletPos.z + enemyPos.z) * 0.5f);
            _bulletFallPoint.transform.position = enemy.GetFallPos(bulletType);
            // The path runs from muzzle to enemy through centerPos, with 20 passed as the last
            // argument; MoveBullet later reads it through GetPathPos.
            _pathWidget.GeneratePath(bulletPos, enemyPos,
                centerPos, 20);

            // 闪电这个特殊处理
            if (bulletType == HlLandAttackWidget.AttackBulletType.闪电)
            {
                // For lightning, the sound and flash effect start before the trigger, and the
                // bullet leaves 0.1 s later.
                PlayFireSound(bulletType);
                //需要提前播放射击特效
                _bulletDic[bulletType].PrePlayFlashEffect();
                _gunAnimator.SetTrigger("发射");

                await UniTask.DelaySeconds(0.1f);
                // If the widget was disposed during the delay, the bullet never moves and
                // showEndCallback is not invoked by this method.
                if (IsDisposed)
                {
                    return;
                }

                _bulletDic[bulletType].MoveBullet(_pathWidget.GetPathPos(), enemy, showEndCallback);
                return;
            }

            // 射线也是特殊处理
            if (bulletType == HlLandAttackWidget.AttackBulletType.射线)
            {
                // The ray has no delay: sound, trigger and movement all start in the same frame.
                PlayFireSound(bulletType);
                _gunAnimator.SetTrigger("发射");
                _bulletDic[bulletType].MoveBullet(_pathWidget.GetPathPos(), enemy, showEndCallback);
                return;
            }

            // Other types wait 0.17 s before the sound and trigger, then another 0.17 s before
            // moving, 0.34 s in total.
            await UniTask.DelaySeconds(0.17f);
            if (IsDisposed)
            {
                return;
            }

            PlayFireSound(bulletType);
            _gunAnimator.SetTrigger("发射");

            await UniTask.DelaySeconds(0.17f);
            if (IsDisposed)
            {
                return;
            }

            _bulletDic[bulletType].MoveBullet(_pathWidget.GetPathPos(), enemy, showEndCallback);
        }


        //播放子弹的射击声
        private void PlayFireSound(HlLandAttackWidget.AttackBulletType bulletType)
        {
            // Types without a case here fire silently.
            switch (bulletType)
            {
                case HlLandAttackWidget.AttackBulletType.导弹:
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03036.ogg", false);
                    break;
                case HlLandAttackWidget.AttackBulletType.平底锅:
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03038.ogg", false);
                    break;
                case HlLandAttackWidget.AttackBulletType.大拳头:
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03044.ogg", false);
                    break;
                case HlLandAttackWidget.AttackBulletType.闪电:
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03040.ogg", false);
                    break;
                case HlLandAttackWidget.AttackBulletType.射线:
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03042.ogg", false);
                    break;
            }
        }


        public void PlayAttacked(bool isBen)
        {
            // A true isBen gives 火球反馈特效 with its sound; false gives 水球反馈特效 with a different sound.
            if (isBen)
            {
                Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03052.ogg", false);
                _effectPlayer.Play("火球反馈特效");
                return;
            }

            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03053.ogg", false);
            _effectPlayer.Play("水球反馈特效");
        }

        public Vector3 GetHitPos(bool isBen)
        {
            if (isBen)
            {
                // The feedback point is looked up on every call rather than cached in InitFinder.
                return BaseView.FindObject($"汉字@城墙炮台_主场景_NOani_0/火球受击反馈点", transform).transform.position;
            }

            return BaseView.FindObject($"汉字@城墙炮台_主场景_NOani_0/水球受击反馈点", transform).transform.position;
        }
    }
}
