#region 模板信息

// 模板类: Widget

#endregion

using System;
using System.Collections.Generic;
using App.Main;
using App.Main.Effects;
using static Hotfix.AppCore;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ScrollView = UnityEngine.UI.ScrollRect;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Plays one attack of a bullet toward an enemy, in the style chosen by AttackBulletType.
    /// InitBullet must run first: it records the bullet's resting local pose and, for some types,
    /// looks up and caches animators, particle systems or effect objects. MoveBullet then stores
    /// the target enemy, turns the path length into a flight time and starts a per-type async
    /// routine. Each routine tweens the bullet with DOTween and waits with UniTask, checking
    /// IsDisposed after every wait. It then calls the enemy's hit method, which returns how long to
    /// wait before showEndCallback runs, and HideBullet schedules the return to the recorded pose.
    /// </summary>
    public class HlLandAttackBulletBaseWidget : BaseWidget
    {
        /// <summary>
        /// Animator on the 平底锅 model, looked up only once in InitBullet. Its attack clip calls
        /// PlayAnimaAction through an animation event at 0.2333 s.
        /// </summary>
        private Animator _bulletAnimator;
        /// <summary>
        /// Stored by InitBullet; MoveBullet, GetBulletPos and HideBullet all branch on it.
        /// </summary>
        private HlLandAttackWidget.AttackBulletType _bulletType;
        /// <summary>
        /// Local position HideBullet restores after each attack; for 平底锅 it is forced to zero.
        /// </summary>
        private Vector3 _oriPos;
        private Vector3 _oriLocalAngle;
        /// <summary>
        /// Supplied by InitBullet; effects are played and hidden by name through it.
        /// </summary>
        private EffectPlayer _effectPlayer;
        /// <summary>
        /// Cached on first use and then reused. For 导弹 it is the missile effect's animator, for 平底锅
        /// the trail effect's animator; both are driven by the "出现" bool.
        /// </summary>
        private Animator _effectAnimator;
        /// <summary>
        /// Set by MoveBullet. It stays null until the first MoveBullet, which is why the
        /// animation-event handlers check it.
        /// </summary>
        private HlLandEnemyBaseWidget _enemy;
        /// <summary>
        /// Particle systems under 雷劈特效, cached by PreInitFlash; GenerateMesh gives both renderers
        /// the same quad mesh.
        /// </summary>
        private ParticleSystem _flashSys;
        private ParticleSystem _fuGuangSys;

        /// <summary>
        /// Inactive object holding the latest generated mesh. GenerateMesh destroys the previous
        /// one, so one exists at a time.
        /// </summary>
        private GameObject _testPanel;

        /// <summary>
        /// Reparented to the bullet's parent, so it stays at the launch point while the bullet
        /// flies and is not deactivated along with the bullet.
        /// </summary>
        private GameObject _rayFocusEffect;

        #region 公共方法

        /// <summary>
        /// Captures the pose first, so call this while the bullet sits at its resting position. The
        /// 平底锅 animator is looked up only while the field is null, so repeated calls do not
        /// register the animation event twice.
        /// </summary>
        public void InitBullet(EffectPlayer effectPlayer, HlLandAttackWidget.AttackBulletType bulletType)
        {
            _effectPlayer = effectPlayer;
            _bulletType = bulletType;
            _oriPos = transform.localPosition;
            _oriLocalAngle = transform.localEulerAngles;
            if (bulletType == HlLandAttackWidget.AttackBulletType.平底锅)
            {
                if (_bulletAnimator == null)
                {
                    _bulletAnimator = BaseView.FindObject("汉字@平底锅_主场景_NOani_0",
                            transform)
                        .GetComponent<Animator>();
                    _bulletAnimator.AddAnimationEvent("平底锅_主场景_攻击", 0.23333333f, PlayAnimaAction);
                }

                // Replaces the position captured above, so resets bring the pot to its parent's
                // origin.
                _oriPos = Vector3.zero;
                // Fires the pot animation right away, while _enemy may still be null;
                // PlayAnimaAction checks for that.
                PlayAnima();
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.闪电)
            {
                PreInitFlash();
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.射线)
            {
                PreIniyRay();
            }
        }

        /// <summary>
        /// For 平底锅 the bullet is hidden and snapped back to its resting position before the world
        /// position is read. Other types return their current world position unchanged.
        /// </summary>
        public Vector3 GetBulletPos()
        {
            if (_bulletType == HlLandAttackWidget.AttackBulletType.平底锅)
            {
                gameObject.SetActive(false);
                transform.localPosition = _oriPos;
            }

            return transform.position;
        }

        /// <summary>
        /// Copies the points into an array for DOPath and sums the segment lengths. For example,
        /// points (0,0,0), (3,4,0), (3,4,11) give 5 + 11 = 16 units: 1.45 s at speed 11, or 1.0 s
        /// at the 大拳头 speed of 16.
        /// </summary>
        public void MoveBullet(List<Vector3> paths, HlLandEnemyBaseWidget enemy, Action showEndCallback)
        {
            _enemy = enemy;
            var speed = 11f;
            if (_bulletType == HlLandAttackWidget.AttackBulletType.大拳头)
            {
                speed = 16f;
            }

            var allDis = 0f;
            var path = new Vector3[paths.Count];
            var moveTime = 0f;
            for (var i = 0; i < paths.Count; i++)
            {
                path[i] = paths[i];
                if (i > 0)
                {
                    allDis += Vector3.Distance(path[i - 1], path[i]);
                }
            }

            moveTime = allDis / speed;
            // Floor for very short paths. A single point, or an empty list, gives distance 0 and
            // so 0.15 s.
            if (moveTime < 0.15f)
            {
                moveTime = 0.15f;
            }

            // Any other bullet type starts nothing, and showEndCallback is never called.
            switch (_bulletType)
            {
                case HlLandAttackWidget.AttackBulletType.导弹:
                    PlayMissile(path, moveTime, showEndCallback);
                    break;
                case HlLandAttackWidget.AttackBulletType.平底锅:
                    PlayPot(path, moveTime, showEndCallback);
                    break;
                case HlLandAttackWidget.AttackBulletType.大拳头:
                    PlayFist(path, moveTime, showEndCallback);
                    break;
                case HlLandAttackWidget.AttackBulletType.闪电:
                    Voice.Play("homelandmainland.seg/audio/voice/vjld02060.ogg");
                    PlayFlash(path, moveTime, showEndCallback);
                    break;
                case HlLandAttackWidget.AttackBulletType.射线:
                    Voice.Play("homelandmainland.seg/audio/voice/vjld02061.ogg");
                    PlayRay(path, moveTime, showEndCallback);
                    break;
            }
        }

        /// <summary>
        /// The effect is played and its animator found only on the first launch. The "出现" bool is
        /// switched off before arrival, so the fade overlaps the flight.
        /// </summary>
        private async void PlayMissile(Vector3[] path, float moveTime, Action showEndCallback)
        {
            if (_effectAnimator == null)
            {
                _effectPlayer.Play("导弹攻击特效");
                _effectAnimator = BaseView.FindObject("导弹攻击特效",
                        transform)
                    .GetComponent<Animator>();
            }

            _effectAnimator.SetBool("出现", true);
            transform.DOPath(path, moveTime).SetEase(Ease.InQuad)
                .SetLink(gameObject).SetLookAt(0.01f, Vector3.forward, Vector3.up);
            gameObject.SetActive(true);
            var fadeOutTime = 0f;
            var lastAnimTime = 0f;
            // Short flight: switches off after 0.05 s, then waits moveTime - 0.1, so the impact
            // comes at moveTime - 0.05. At the 0.15 s minimum that is 0.05 + 0.05 = 0.1 s.
            if (moveTime <= 0.3f)
            {
                lastAnimTime = 0.1f;
                await UniTask.DelaySeconds(0.05f);
                if (IsDisposed)
                {
                    return;
                }

                _effectAnimator.SetBool("出现", false);
                await UniTask.DelaySeconds(moveTime - lastAnimTime);
            }
            else
            {
                // Long flight: waits moveTime - 0.3, switches off, then waits 0.2 s, so the impact
                // comes at moveTime - 0.1. For 1.0 s that is 0.7 + 0.2 = 0.9 s.
                fadeOutTime = 0.2f;
                lastAnimTime = 0.1f;
                await UniTask.DelaySeconds(moveTime - fadeOutTime - lastAnimTime);
                if (IsDisposed)
                {
                    return;
                }

                _effectAnimator.SetBool("出现", false);
                await UniTask.DelaySeconds(fadeOutTime);
            }

            if (IsDisposed)
            {
                return;
            }

            Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03037.ogg");
            _effectPlayer.Play("导弹攻击反馈特效");
            // Hides the missile model at once; the reset to the resting pose follows 2 s later.
            HideBullet(2f);

            // HitEnemy returns the seconds to wait, so the callback fires after the enemy's
            // reaction.
            await UniTask.DelaySeconds(_enemy.HitEnemy());

            if (IsDisposed)
            {
                return;
            }

            showEndCallback?.Invoke();
        }

        /// <summary>
        /// Hiding the trail before playing it again restarts the effect on each launch. The trail
        /// animator sits under a deep path in the pot model and is found once.
        /// </summary>
        private async void PlayPot(Vector3[] path, float moveTime, Action showEndCallback)
        {
            _effectPlayer.Hide("平底锅攻击特效");
            _effectPlayer.Hide("平底锅拖尾特效");
            _effectPlayer.Play("平底锅拖尾特效");
            if (_effectAnimator == null)
            {
                _effectAnimator = BaseView.FindObject("汉字@平底锅_主场景_NOani_0/pdg_000/pdg_001/pdg_002/pdg_003/pdg_004/平底锅拖尾特效", transform).GetComponent<Animator>();
            }

            _effectAnimator.SetBool("出现", true);
            transform.DOPath(path, moveTime).SetEase(Ease.InQuad)
                .SetLink(gameObject);
            gameObject.SetActive(true);
            await UniTask.DelaySeconds(moveTime);
            if (IsDisposed)
            {
                return;
            }

            Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03039.ogg");
            // The bullet deactivates 0.567 s after arrival, while this routine keeps waiting.
            HideBullet(0.567f);
            _effectPlayer.Play("平底锅攻击特效");
            // Triggers the attack clip again. Its event at 0.2333 s calls the enemy's
            // PlayAnimaAction, and the 0.24 s wait below lands just after that point, before the
            // enemy's reset. After arrival the routine lasts 0.24 + 0.727 = 0.967 s.
            PlayAnima();
            await UniTask.DelaySeconds(0.19f  + 0.05f);

            if (IsDisposed)
            {
                return;
            }
            ResetAnimaAction();
            await UniTask.DelaySeconds(0.727f);

            if (IsDisposed)
            {
                return;
            }

            showEndCallback?.Invoke();
        }

        /// <summary>
        /// Animation-event target. It does nothing before MoveBullet has set an enemy.
        /// </summary>
        private void PlayAnimaAction()
        {
            if (_enemy == null)
            {
                return;
            }

            _enemy.PlayAnimaAction();
        }
        
        private void ResetAnimaAction()
        {
            if (_enemy == null)
            {
                return;
            }

            _enemy.ResetAnimaAction();
        }

        /// <summary>
        /// Asks for a camera move lasting the flight time, aimed at a point 2 units right of the
        /// enemy. The scale grows to 2 from 50% to 95% of the flight; for 1.0 s that is from 0.5 s
        /// to 0.95 s.
        /// </summary>
        private async void PlayFist(Vector3[] path, float moveTime, Action showEndCallback)
        {
            AppCore.Facade.SendNotification("homelandmainlandcmds_move_camera", moveTime, _enemy.transform.position + 2 * Vector3.right);
            transform.DOScale(2f, 0.45f * moveTime).SetDelay(0.5f * moveTime).SetLink(gameObject);
            transform.DOPath(path, moveTime).SetEase(Ease.InQuad)
                .SetLink(gameObject);
            gameObject.SetActive(true);
            await UniTask.DelaySeconds( 0.1f);
            if (IsDisposed)
            {
                return;
            }

            // The fist effect object is switched on 0.1 s into the flight. moveTime is at least
            // 0.15, so the next wait is at least 0.05 s.
            BaseView.FindObject("汉字@拳头_主场景_NOani_0/qt_000/qt_001/qt_002/拳头攻击特效", transform)
                .SetActive(true);
            
            await UniTask.DelaySeconds(moveTime - 0.1f);
            if (IsDisposed)
            {
                return;
            }
            Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03045.ogg");
            // An enemy that CheckIsDie reports as dying gets PlayFistHit with this transform
            // instead of HitEnemy. Either call returns the wait time.
            if (_enemy.CheckIsDie())
            {
                await UniTask.DelaySeconds(_enemy.PlayFistHit(transform));
            }
            else
            {
                await UniTask.DelaySeconds(_enemy.HitEnemy());
            }

            if (IsDisposed)
            {
                return;
            }

            BaseView.FindObject("汉字@拳头_主场景_NOani_0/qt_000/qt_001/qt_002/拳头攻击特效", transform)
                .SetActive(false);
            // The default HideBullet branch also resets localScale, undoing the DOScale above.
            HideBullet(0.06f);

            showEndCallback?.Invoke();
        }

        /// <summary>
        /// Plays both lightning effects so their particle systems can be looked up and cached, then
        /// hides them until PrePlayFlashEffect and PlayFlash show them.
        /// </summary>
        private void PreInitFlash()
        {
            _effectPlayer.Play("雷能量聚集特效");
            _effectPlayer.Play("雷劈特效");
            _flashSys = BaseView.FindObject("雷劈特效/Eff_zhushandian",
                    transform)
                .GetComponent<ParticleSystem>();
            _fuGuangSys = BaseView.FindObject("雷劈特效/Eff_fuguang",
                    transform)
                .GetComponent<ParticleSystem>();
            _effectPlayer.Hide("雷能量聚集特效");
            _effectPlayer.Hide("雷劈特效");
        }

        /// <summary>
        /// Shows the bullet and starts the gathering effect ahead of the strike.
        /// </summary>
        public void PrePlayFlashEffect()
        {
            gameObject.SetActive(true);
            _effectPlayer.Play("雷能量聚集特效");
        }

        /// <summary>
        /// Builds a quad in coordinates relative to the bullet, from its position to the enemy's.
        /// The half-height is a quarter of the horizontal distance. With the enemy offset (8,2,0):
        /// width 8, offset 2, vertices (0,-2), (0,2), (8,4), (8,0). An enemy straight above or
        /// below gives width 0 and a quad with no height.
        /// </summary>
        private void GenerateMesh()
        {
            // 构建网格对象
            Mesh mesh = new Mesh();
            var startPos = Vector3.zero;
            var endPos = _enemy.transform.position - this.transform.position;
            var width = Mathf.Abs(endPos.x - startPos.x);
            // 网格顶点
            Vector3[] vertices = new Vector3[4];
            // 网格连线规则
            int[] triangles = new int[6];
            // 网格的UV坐标(UV:顶点的二维坐标，uv坐标最大值为1)
            Vector2[] uv = new Vector2[4];
            var offset = width / 2 / 2;
            vertices[0] = new Vector3(startPos.x, startPos.y - offset, startPos.z);
            vertices[1] = new Vector3(startPos.x, startPos.y + offset, startPos.z);
            vertices[2] = new Vector3(endPos.x, endPos.y + offset, endPos.z);
            vertices[3] = new Vector3(endPos.x, endPos.y - offset, endPos.z);
            //设置链接顺序
            triangles[0] = 0;
            // The two triangles 0-1-2 and 0-2-3 share the diagonal 0-2 and together cover the
            // quad.
            triangles[1] = 1;
            triangles[2] = 2;
            triangles[3] = 0;
            triangles[4] = 2;
            triangles[5] = 3;
            //所有顶点的法线对象，法线的方向是垂直于平面的！
            Vector3[] normals = new Vector3[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = Vector3.forward;
            }
            //顶点uv坐标，范围[0, 1]
            uv[0] = new Vector2(0, 0);
            uv[1] = new Vector2(1, 0);
            uv[2] = new Vector2(1, 1);
            uv[3] = new Vector2(0, 1);
            // 附加到对象
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uv;
            mesh.normals = normals;
            if (_testPanel != null)
            {
                GameObject.Destroy(_testPanel);
            }
            _testPanel = new GameObject("闪电测试面板");
            var meshFilter = _testPanel.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;
            _testPanel.AddComponent<MeshRenderer>();
            _testPanel.transform.position = transform.position;
            _testPanel.SetActive(false);
            // Both particle renderers draw with this one mesh, stretched toward the enemy.
            _flashSys.GetComponent<ParticleSystemRenderer>().mesh = mesh;
            _fuGuangSys.GetComponent<ParticleSystemRenderer>().mesh = mesh;
        }

        /// <summary>
        /// Ignores path and moveTime; the bullet does not travel. The mesh is rebuilt from the
        /// current positions, so _enemy and the cached particle systems must already be set. The
        /// impact comes after a fixed 0.65 s.
        /// </summary>
        private async void PlayFlash(Vector3[] path, float moveTime, Action showEndCallback)
        {
            GenerateMesh();
            _effectPlayer.Play("雷劈特效");
            gameObject.SetActive(true);
            await UniTask.DelaySeconds(0.65f);

            if (IsDisposed)
            {
                return;
            }

            Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03041.ogg");
            Facade.SendNotification("homelandmainlandcmds_shake_camera");
            _effectPlayer.Play("角色雷劈反馈特效");
            var time = _enemy.HitEnemy();
            // The same duration from HitEnemy drives both the material change and the wait below.
            _enemy.ChangeMatAfterFlash(time);

            await UniTask.DelaySeconds(time);

            if (IsDisposed)
            {
                return;
            }

            HideBullet();

            showEndCallback?.Invoke();
            // The lightning effects are hidden only after the callback has run.
            _effectPlayer.Hide("雷能量聚集特效");
            _effectPlayer.Hide("雷劈特效");
        }

        /// <summary>
        /// Plays both ray effects, takes the gathering effect and moves it onto the bullet's
        /// parent.
        /// </summary>
        private void PreIniyRay()
        {
            _effectPlayer.Play("彩虹炮能量聚集特效");
            _effectPlayer.Play("彩虹射线特效");
            _rayFocusEffect = BaseView.FindObject("彩虹炮能量聚集特效", transform);
            _rayFocusEffect.transform.SetParent(transform.parent);
        }

        private async void PlayRay(Vector3[] path, float moveTime, Action showEndCallback)
        {
            // Switching it off and on restarts the gathering effect.
            _rayFocusEffect.SetActive(false);
            _rayFocusEffect.SetActive(true);
            await UniTask.DelaySeconds(0.2f);
            if (IsDisposed)
            {
                return;
            }

            // Overrides the computed time: the ray always flies 0.4 s linearly, so it hits 0.6 s
            // after the call.
            moveTime = 0.4f;
            transform.DOPath(path, moveTime).SetEase(Ease.Linear)
                .SetLink(gameObject);
            gameObject.SetActive(true);
            await UniTask.DelaySeconds(moveTime);
            if (IsDisposed)
            {
                return;
            }

            Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03043.ogg");
            _effectPlayer.Play("彩虹炮反馈特效");
            Facade.SendNotification("homelandmainlandcmds_shake_camera");
            await UniTask.DelaySeconds(_enemy.HitEnemy());
            if (IsDisposed)
            {
                return;
            }

            HideBullet();
            showEndCallback?.Invoke();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Hides parts at once and schedules, on the current scene's timer, the deactivation and
        /// return to the recorded pose after delayTime.
        /// </summary>
        private void HideBullet(float delayTime = 0f)
        {
            switch (_bulletType)
            {
                case HlLandAttackWidget.AttackBulletType.导弹:
                    // The missile model is hidden now and shown again inside the timeout, together
                    // with the deactivation, so the next launch starts with it visible.
                    BaseView.FindObject("汉字主版本_精灵岛主场景_保卫精灵岛_导弹",
                            transform)
                        .SetActive(false);
                    SGlobal.CurrentScene.Time.AddTimeout(
                        SGlobal.CurrentScene, () =>
                        {
                            gameObject.SetActive(false);
                            BaseView.FindObject("汉字主版本_精灵岛主场景_保卫精灵岛_导弹",
                                    transform)
                                .SetActive(true);
                            transform.localPosition = _oriPos;
                            transform.localEulerAngles = _oriLocalAngle;
                        }, delayTime);
                    break;
                case HlLandAttackWidget.AttackBulletType.平底锅:
                    // Starts the trail fade now; the pot itself deactivates after the delay.
                    _effectAnimator.SetBool("出现", false);
                    SGlobal.CurrentScene.Time.AddTimeout(
                        SGlobal.CurrentScene, () =>
                        {
                            gameObject.SetActive(false);
                            transform.localPosition = _oriPos;
                            transform.localEulerAngles = _oriLocalAngle;
                        }, delayTime);
                    break;
                default:
                    SGlobal.CurrentScene.Time.AddTimeout(
                        SGlobal.CurrentScene, () =>
                        {
                            gameObject.SetActive(false);
                            transform.localPosition = _oriPos;
                            transform.localEulerAngles = _oriLocalAngle;
                            // Only this branch restores scale, which the 大拳头 routine changes.
                            transform.localScale = Vector3.one;
                        }, delayTime);
                    break;
            }
        }

        /// <summary>
        /// _bulletAnimator is set only for 平底锅, and only the pot paths call this.
        /// </summary>
        private void PlayAnima()
        {
            _bulletAnimator.SetTrigger("表现");
        }
        #endregion

        #region 声明代码

        protected HlLandAttackBulletBaseWidget(Transform transform) : base(transform){} 

        /// <summary>
        /// Adds nothing to the base lookup setup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
