/*
 * A pooled fruit that falls from a start point onto one or two clouds, bouncing off each along a
 * three-point curved path, and reports to a callback once it lands. It can also arc into the well
 * through FallToWell. Every tween completion first checks that the object is still active in the
 * hierarchy, so a fruit deactivated mid-flight neither continues nor fires its callback. The type
 * field is taken from the object name, and a per-frame update keeps the fruit's rotation at zero.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{

    public class FallingFruitItem : ItemInPoolBaseWidget
    {
        public Transform Fruit { get; private set; }
        public Transform OriParent { get; private set; }
        /// <summary>
        /// 0, 1 or 2, set in Initialize from markers in the object name.
        /// </summary>
        public int type = 2;
        /// <summary>
        /// 0 while falling, set to 1 when the final bounce ends.
        /// </summary>
        public float state;
        /// <summary>
        /// Movement speed in world units per second; duration is the length of one bounce arc in
        /// seconds.
        /// </summary>
        public float speed = 7f;
        public float duration = 0.428f;
        protected FallingFruitItem(Transform transform) : base(transform)
        {
        }

        public override void ResetItem()
        {
            // DOKill(false) stops any running tweens without completing them, so their OnComplete
            // callbacks do not run on a fruit that is being reset.
            Fruit.DOKill(false);
            Fruit.parent = OriParent;
            // Parks the fruit 100 units below its pool parent once it has been reparented.
            Fruit.localPosition = Vector3.up * -100;
            base.ResetItem();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Fruit = transform;
            OriParent = transform.parent;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Names containing the first marker give 0, names containing the second give 1, and
            // anything else gives 2. The first marker is checked first when a name contains both.
            if (transform.name.Contains("橘子"))
            {
                type = 0;
            }
            else if (transform.name.Contains("桃子"))
            {
                type = 1;
            }
            else
            {
                type = 2;
            }
            // Update runs every frame to cancel any rotation inherited from animated parents.
            gameObject.HandleUpdateEvent(Update);
        }

        public float GetFallDuration0(Vector3 startP, Vector3[] poses)
        {
            // Time to the first cloud plus two bounce arcs, matching a three-pose fall. For
            // example, distance 7 at speed 7 gives 1 + 0.856 = 1.856 s; GetFallDuration1 adds only
            // one arc, giving 1.428 s.
            return Vector3.Distance(startP, poses[0]) / speed + duration * 2;
        }

        public float GetFallDuration1(Vector3 startP, Vector3[] poses)
        {
            return Vector3.Distance(startP, poses[0]) / speed + duration;
        }
        public void Fall(Vector3 startP, CloudCatchControl[] clouds, Vector3[] poses, System.Action<FallingFruitItem> finishCallback)
        {
            state = 0;
            Fruit.position = startP;
            // The descent time is the distance to poses[0] divided by speed, while the target is
            // the first cloud's fall point; the GetFallDuration helpers use the same distance.
            Fruit.DOMove(clouds[0].FruitFallPos.position, Vector3.Distance(startP, poses[0]) / speed).SetEase(Ease.Linear).SetLink(Fruit.gameObject).OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    Audio.Sound.Play("z_0x4e95.seg/audio/sound/sfxcgxzjin11001.ogg", false);
                    // A squash to 0.9 height that yoyos back, 0.12 s each way.
                    Fruit.DOScale(new Vector3(1, 0.9f, 1), 0.12f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetLink(Fruit.gameObject);
                    clouds[0].Duang();
                    Vector3[] wps = new Vector3[3];
                    wps[0] = Fruit.position;
                    wps[2] = poses[1];
                    // The control point sits 70% of the way to the next pose and one unit higher.
                    // For example, from (0,0,0) to (10,0,0) it is (7,1,0).
                    wps[1] = (wps[2] - wps[0]) * 0.7f + Vector3.up + wps[0];
                    Fruit.DOPath(wps, duration).SetEase(Ease.Linear).SetLink(Fruit.gameObject)
                    .OnComplete(() =>
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            // Three poses mean a second cloud bounce toward poses[2]; any other
                            // length ends after the first bounce, and poses needs at least two
                            // entries.
                            if (poses.Length == 3)
                            {
                                Audio.Sound.Play("z_0x4e95.seg/audio/sound/sfxcgxzjin11001.ogg", false);
                                clouds[1].Duang();
                                wps = new Vector3[3];
                                wps[0] = Fruit.position;
                                wps[2] = poses[2];
                                wps[1] = (wps[2] - wps[0]) * 0.7f + Vector3.up * 0.8f + wps[0];
                                Fruit.DOPath(wps, duration).SetEase(Ease.Linear).SetLink(Fruit.gameObject)
                                .OnComplete(() =>
                                {
                                    if (gameObject.activeInHierarchy)
                                    {
                                        state = 1;
                                        finishCallback?.Invoke(this);
                                        // The callback is cleared after firing, so it runs at most
                                        // once per Fall.
                                        finishCallback = null;
                                    }
                                });
                            }
                            else
                            {
                                state = 1;
                                finishCallback?.Invoke(this);
                                finishCallback = null;
                            }
                        }
                    });
                }
            });
        }

        void Update()
        {
            Fruit.eulerAngles = Vector3.zero;
        }
        public void FindOutside(Transform outParent)
        {
            // Replaces the parent captured in InitFinder with a specific pool under outParent, so
            // ResetItem and ResetParent return the fruit there.
            OriParent = FindObject("[抛水果]/水果池们/山竹池", outParent).transform;
        }

        public void ResetParent()
        {
            Fruit.SetParent(OriParent);
        }
        public void FallToWell(Vector3 pos, System.Action<FallingFruitItem> cb)
        {
            Vector3[] wps = new Vector3[3];
            wps[0] = Fruit.position;
            wps[2] = pos;
            wps[1] = (wps[2] - wps[0]) * 0.7f + Vector3.up + wps[0];
            // Duration is 1.5 times the distance divided by speed. For example, distance 7 at
            // speed 7 takes 1.5 s.
            Fruit.DOPath(wps, Vector3.Distance(wps[0], wps[2]) * 1.5f / speed).SetEase(Ease.Linear).SetLink(Fruit.gameObject)
            .OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    cb(this);
                }
            });
        }
    }

}
