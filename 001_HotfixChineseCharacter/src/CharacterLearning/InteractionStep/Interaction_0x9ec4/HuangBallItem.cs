/*
 * Controls one pooled paint ball. InitBall attaches it to a shot machine's ShotPos, grows it in,
 * and then arms its collider and trail. BallFly sends it on an arced DOTween path toward a target
 * point, and OnTriggerEnter decides from the collider name how the shot ends. Duck, barrier,
 * ground and targeted water hits explode the ball, reset the machine's current ball, and recycle
 * the pooled item after 1.0 s. hitDuckItem and isHitBarrier are public and hold the shot's result.
 */
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class HuangBallItem : BaseWidgetWithSObject
    {
        public GameObject BrokenEF { get; private set; }
        public GameObject ShotDragEF { get; private set; }

        protected HuangBallItem(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BrokenEF = BaseView.FindObject($"染色球破裂颜料特效", transform);
            ShotDragEF = BaseView.FindObject($"染色球发光拖尾特效", transform);
        }

        private SphereCollider _collider;
        private ItemInPoolBaseWidget _ballItem;
        public bool isHitBarrier = false;
        public YellowDuckItem hitDuckItem = null;
        /// <summary>
        /// The value -100 on every axis is a sentinel meaning that no target has been set. Only
        /// BallFly replaces it, and the water branch checks for it.
        /// </summary>
        private Vector3 _hitPos = Vector3.one * -100;
        private YellowShotMachine _yellowShotMachine;
        private YellowDuckItem[] _duckItems;

        protected override void Initialize()
        {
            base.Initialize();
            _collider = gameObject.GetComponent<SphereCollider>();
        }

        public void InitBall(YellowShotMachine shotMachine, ItemInPoolBaseWidget ballItem, YellowDuckItem[] duckItems,
            TweenCallback callback = null)
        {
            _ballItem = ballItem;
            _duckItems = duckItems;
            _yellowShotMachine = shotMachine;
            // Clears the per-shot result so that a reused ball does not carry the previous shot's
            // duck, barrier flag or target.
            hitDuckItem = null;
            isHitBarrier = false;
            _hitPos = Vector3.one * -100;
            transform.SetParent(shotMachine.ShotPos);
            transform.localPosition = Vector3.zero;
            // The ball starts at scale zero and grows to full size in 0.2 s. The collider, the
            // trail and the callback are switched on only when that grow completes.
            transform.localScale = Vector3.zero;
            // Restores the visual child that BallExplore shrank to zero on the previous shot.
            transform.GetChild(0).localScale = Vector3.one;
            transform.DOScale(Vector3.one, 0.2f).SetLink(transform.gameObject).OnComplete(() =>
            {
                _collider.enabled = true;
                if (ShotDragEF)
                {
                    ShotDragEF.SetActive(true);
                }

                callback?.Invoke();
            });

            // Every shot registers the trigger handler again. OnTriggerEnter removes the
            // MonoOnTrigger component after a duck, barrier, ground or water hit so the next shot
            // does not stack handlers.
            gameObject.OnTrigger(OnTriggerEnter);
        }

        public void OnTriggerEnter(object collider)
        {
            var other = (Collider)collider;
            if (other.name.Contains("鸭子"))
            {
                hitDuckItem = GetDuckItem(other.name);
                // A name containing the duck marker that matches no entry in _duckItems is
                // ignored. The trigger stays registered, so later contacts are still handled.
                if (hitDuckItem == null)
                {
                    return;
                }

                Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16508.ogg");
                BallExplore();

                hitDuckItem.HitDuckMethod();
                _yellowShotMachine.ResetCurBall();
                // Recycling waits 1.0 s after the explosion, and during that time the broken
                // effect object stays active.
                ChineseCharacterUtility.Invoke(RefSObject, () => _ballItem.Recycle(), 1.0f);
                RemoveTrigger();
                return;
            }
            else if (other.name.Contains("Barrier"))
            {
                //撞到障碍
                Log.Info("碰到障碍，爆炸");
                isHitBarrier = true;
                BronkenRecycleBall();
                _yellowShotMachine.ResetCurBall();
                RemoveTrigger();
                return;
            }
            else if (other.name.Contains("WaterQuad"))
            {
                //撞到水面
                if (_hitPos != Vector3.one * -100)
                {
                    BallExplore();
                    // The splash sound and the water flower at the target appear only when no duck
                    // was recorded for this shot.
                    if (hitDuckItem == null)
                    {
                        Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16509.ogg");
                        _yellowShotMachine.ShowWaterFlower(_hitPos);
                    }

                    _yellowShotMachine.ResetCurBall();
                    ChineseCharacterUtility.Invoke(RefSObject, () => _ballItem.Recycle(), 1.0f);
                }
            }
            else
            {
                //落地
                Log.Info("落地，爆炸");
                // Any collider name that is not a duck, a barrier or the water counts as the
                // ground.
                BronkenRecycleBall();
                _yellowShotMachine.ResetCurBall();
            }

            // Duck and barrier hits return earlier, so their MonoOnTrigger component is removed
            // before they return rather than here.
            RemoveTrigger();
        }

        private void RemoveTrigger()
        {
            MonoOnTrigger trigger = gameObject.GetComponent<MonoOnTrigger>();
            if (trigger == null) return;
            GameObjectExtension.DestroySelf(trigger);
        }

        YellowDuckItem GetDuckItem(string name)
        {
            // Performs a linear search for an exact transform name and returns null when nothing
            // matches. The caller has only checked that the name contains the marker.
            var j = _duckItems.Length;
            for (var i = 0; i < j; i++)
            {
                if (_duckItems[i].transform.name == name)
                {
                    return _duckItems[i];
                }
            }

            return null;
        }

        public void BallExplore()
        {
            if (ShotDragEF)
            {
                ShotDragEF.SetActive(false);
            }

            if (BrokenEF)
            {
                // Deactivating an already active effect before activating it again makes each
                // explosion enable the effect anew instead of leaving it untouched.
                if (BrokenEF.activeInHierarchy)
                {
                    BrokenEF.SetActive(false);
                }

                BrokenEF.SetActive(true);
            }

            // Disabling the collider stops further trigger calls. The visual child is hidden, and
            // DOKill stops the scale and flight tweens on this transform.
            _collider.enabled = false;
            transform.GetChild(0).localScale = Vector3.zero;
            transform.DOKill();
        }

        public void BronkenRecycleBall()
        {
            BallExplore();
            ChineseCharacterUtility.Invoke(RefSObject, () => _ballItem.Recycle(), 1.0f);
        }

        public void BallFly(Transform reParent, Vector3 hitPos, float time)
        {
            transform.SetParent(reParent);
            transform.localScale = Vector3.one;
            // Keeps the target for the water check, then flies along an arc whose peak control
            // point is 55% of the way along and 1.5 units up.
            _hitPos = hitPos;
            ShotDragEF.SetActive(true);
            DoPathToTargetPos(transform, hitPos, 0.55f, 1.5f, time);
        }


        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f,
            float time = 0.5f,
            TweenCallback complete = null, Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            // Builds a three-point arc from the start, a lifted midpoint and the end. For example,
            // start (0,0,0), end (10,0,0), rate 0.55 and upHeight 1.5 give a midpoint of
            // (5.5,1.5,0), and CatmullRom passes through all three points.
            Vector3[] paths = new Vector3[3];
            paths[0] = tf.position;
            paths[2] = endPos;
            paths[1] = ((paths[2] - paths[0]) * rate + paths[0]) + Vector3.up * upHeight;
            return tf.DOPath(paths, time, pathType).SetEase(ease).OnComplete(() => complete?.Invoke()).SetLink(tf.gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
