/*
 * Drives one pooled small glowworm that flies across the scene, can be tapped and can be sent to a
 * collection point. Init stores the camera position and two callbacks: a tap calls the hit
 * callback, and each flight ends by calling the out-of-scene callback with false for a plain
 * flight or true after collection. Only the latest movement tween is kept in _flyTween, so a new
 * flight kills the previous one, and pause and resume act on the current one. ResetItem returns
 * the item to its parked state for reuse from the pool.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b
{
    public class LittleGlowwormControl : ItemInPoolBaseWidget
    {
        #region 【Properties】
        public Transform GlowwormTrans { get; private set; }
        public Transform OriParent { get; private set; }
        /// <summary>
        /// True while a FlyTo flight is active and the glowworm can be tapped; collection and reset
        /// clear it.
        /// </summary>
        public bool isWork = false;
        public Collider Coll { get; private set; }
        public GameObject GlowwormObj { get; private set; }
        public GameObject EffectObj { get; private set; }
        public GameObject GlowEffectObj { get; private set; }
        /// <summary>
        /// Position used to build the up direction when the glowworm turns during flight.
        /// </summary>
        private Vector3 _cameraPos;
        private Tween _flyTween;
        private Action<LittleGlowwormControl> _onHit;
        private Action<LittleGlowwormControl, bool> _onOutOfScene;
        #endregion

        #region 【Protected Methods】

        protected LittleGlowwormControl(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            GlowwormTrans = transform;
            Coll = BaseView.FindObject("汉字新字教学@小萤火虫_汉字-虫_飞行-Parent/汉字新字教学@小萤火虫_汉字-虫_飞行/小萤火虫_1/小萤火虫_2/小萤火虫_3", transform).GetComponent<Collider>();
            GlowwormObj = BaseView.FindObject("汉字新字教学@小萤火虫_汉字-虫_飞行-Parent/汉字新字教学@小萤火虫_汉字-虫_飞行", transform);
            EffectObj = BaseView.FindObject("拖尾特效", transform);
            GlowEffectObj = BaseView.FindObject("光点特效", transform);
        }
        protected override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region 【Public Methods】

        public void FindOutside(Transform outParent)
        {
            OriParent = BaseView.FindObject("[收集萤火虫]/萤火虫池", outParent).transform;
        }
        public void Init(Vector3 camPos, Action<LittleGlowwormControl> onHit,
            Action<LittleGlowwormControl, bool> onOutOfScene)
        {
            _cameraPos = camPos;
            _onHit = onHit;
            _onOutOfScene = onOutOfScene;
            // Registers the tap handler on the root object; both effects start off until SetStart
            // or FlyToCollect turns them on.
            gameObject.OnDown(OnPointerDown);
            EffectObj.SetActive(false);
            GlowEffectObj.SetActive(false);
        }
        public override void ResetItem()
        {
            base.ResetItem();
            // Parks the item 100 units below its parent with its collider off, so a reused item is
            // out of sight and cannot be tapped.
            GlowwormTrans.localPosition = Vector3.up * -100;
            GlowwormObj.SetActive(true);
            EffectObj.SetActive(false);
            Coll.enabled = false;
            GlowEffectObj.SetActive(false);
            isWork = false;
        }
        /// <summary>
        /// 小萤火起始位置
        /// </summary>
        public void SetStart(Vector3 pos)
        {
            GlowwormTrans.position = pos;
            EffectObj.SetActive(false);
            GlowEffectObj.SetActive(true);
        }
        public void FlyTo(Vector3 pos, float speed, bool updateLookAt = true)
        {
            isWork = true;
            Coll.enabled = true;
            _flyTween.Kill();
            Vector3[] wps = new[]
            {
                GlowwormTrans.position,
                pos
            };
            // Duration is distance over speed, so the glowworm moves at a constant rate; 10 units
            // at speed 2 takes 5 s.
            var duration = Vector3.Distance(wps[0], wps[1]) / speed;
            if (updateLookAt)
            {
                _flyTween = GlowwormTrans.DOPath(
                        wps,
                        duration,
                        PathType.Linear)
                    .SetEase(Ease.Linear)
                    .SetLink(GlowwormTrans.gameObject)
                    .OnUpdate(() =>
                    {
                        // The look target keeps the start z, so the glowworm turns within its
                        // flight plane, with its up direction pointing toward the camera.
                        GlowwormTrans.LookAt(new Vector3(pos.x, pos.y, wps[0].z), _cameraPos - GlowwormTrans.position);
                    })
                    .OnComplete(() =>
                    {
                        // Reaching the end of a plain flight reports false, meaning the glowworm
                        // left without being collected.
                        ReachEnd(false);
                    });
            }
            else
            {
                _flyTween = GlowwormTrans.DOPath(
                        wps,
                        duration,
                        PathType.Linear)
                    .SetEase(Ease.Linear)
                    .SetLink(GlowwormTrans.gameObject)
                    .OnComplete(() =>
                    {
                        ReachEnd(false);
                    });
                // Without per-frame updates, the glowworm is turned toward the target only once,
                // at the start.
                GlowwormTrans.LookAt(new Vector3(pos.x, pos.y, wps[0].z), -Vector3.forward);
            }
        }

        public void LookAt(Vector3 pos)
        {
            // The same turn as during flight, but using the current z instead of the flight's
            // start z.
            GlowwormTrans.LookAt(new Vector3(pos.x, pos.y, GlowwormTrans.position.z),
                _cameraPos - GlowwormTrans.position);
        }

        public void ReachEnd(bool isCollect)
        {
            _onOutOfScene?.Invoke(this, isCollect);
        }
        public void OnPointerDown()
        {
            _onHit?.Invoke(this);
        }
        public void FlyToCollect(Vector3 pos, float speed)
        {
            // The collider goes off first so a collected glowworm can no longer be tapped.
            Coll.enabled = false;
            isWork = false;
            var duration = Vector3.Distance(pos, GlowwormTrans.position) / speed;

            _flyTween.Kill();
            GlowwormTrans.LookAt(new Vector3(pos.x, pos.y, GlowwormTrans.position.z), -Vector3.forward);
            EffectObj.SetActive(true);
            EffectObj.GetComponent<EffectHolder>().Show();
            _flyTween = GlowwormTrans.DOMove(pos, duration)
                .SetEase(Ease.Linear)
                .SetLink(GlowwormTrans.gameObject)
                .OnComplete(() =>
                {
                    ReachEnd(true);
                });
            // The body and glow are hidden while the trail effect makes the trip, and arrival
            // reports true.
            GlowwormObj.SetActive(false);
            GlowEffectObj.SetActive(false);
        }

        public void PauseMove()
        {
            _flyTween.Pause();
        }

        public void UnpauseMove()
        {
            // Resumes the current flight forward from where PauseMove stopped it.
            _flyTween.PlayForward();
        }
        #endregion
    }
}
