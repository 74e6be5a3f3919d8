/*
 * A collectible compass that, once picked up, sends a trail effect to an assigned obstacle and
 * removes it. index must be set before InitCompass. InitCompass uses it to choose two rotation
 * vectors, adds a hint widget, and stores the obstacle and a replacement object. PlayGetCaught
 * turns off the collider and runs a coroutine that flies the trail along the child "wps" points to
 * the obstacle. The coroutine then triggers the obstacle's disappear effect, hides the obstacle,
 * and reports itself and the replacement object through the callback.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class CompassItem : BaseWidgetWithSObject
    {
        public Transform CompassTrans { get; private set; }

        public GameObject Compass { get; private set; }
        public int index;

        public Transform TargetObstacle { get; private set; }
        
        public GameObject ChangeToPlane { get; private set; } 

        public Transform Effect { get; private set; }

        public Collider Coll { get; private set; }

        protected CompassItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CompassTrans = transform;
            // The first child is the visible compass, which is hidden at pickup while this root
            // stays active for the trail effect.
            Compass = transform.GetChild(0).gameObject;
            Coll = gameObject.GetComponent<Collider>();
            Effect = FindObject("拖尾特效", transform).transform;
        }
        
        public NoOperationHintControlWidget hint;
        
        /// <summary>
        /// Both vectors default to an X of 70, and InitCompass may override them according to
        /// index.
        /// </summary>
        public Vector3 characterRot=new Vector3(70,0,0);
        public Vector3 characterRot2=new Vector3(70,0,0);
        protected override void Initialize()
        {
            base.Initialize();
            CompassTrans.localScale = Vector3.zero;
        }

        public void Show()
        {
            CompassTrans.DOScale(1, 0.3f).SetLink(CompassTrans.gameObject);
            gameObject.SetActive(true);
        }

        private Action<CompassItem, GameObject> _onDestroyObstacle;


        public void InitCompass(Action<CompassItem, GameObject> onDestroyObstacle, Transform ob, GameObject plane)
        {
            _onDestroyObstacle = onDestroyObstacle;
            // Index 0 keeps 70 and 70, index 1 uses 53 and 53, index 2 uses 53 and 60, and any
            // other index uses 72 and 76.79301.
            switch (index)
            {
                case 0:
                    break;
                case 1:
                    characterRot.x=characterRot2.x=53;
                    break;
                case 2:
                    characterRot.x=53;
                    characterRot2.x=60;
                    break;
                default:
                       characterRot.x=72;
                       characterRot2.x=76.79301f;
                    break;
            }
            hint = AddWidget<NoOperationHintControlWidget>(transform);
            TargetObstacle = ob;
            ChangeToPlane = plane;
        }

        public void PlayGetCaught()
        {
            // The collider is disabled before the coroutine starts so that the pickup cannot be
            // detected a second time while the animation runs.
            Coll.enabled = false;
            ChineseCharacterUtility.StartCor(RefSObject, GoDestroyObstacle());
        }

        IEnumerator GoDestroyObstacle()
        {
            Audio.Sound.Play("z_0x5357.seg/audio/sound/sfxcgxznan03702.ogg");
            Compass.SetActive(false);
            var wps = FindObject("wps", transform).transform;
            // The path is the "wps" position, then each of its children in order, then the
            // obstacle. With three children it holds five points.
            var path = new Vector3[wps.childCount + 2];
            path[0] = wps.position;
            path[path.Length - 1] = TargetObstacle.position;
            // The end point uses the start height, so the trail stays level rather than dropping
            // to the obstacle's pivot.
            path[path.Length - 1].y = path[0].y;
            for (var l = 0; l < wps.childCount; l++)
            {
                path[l + 1] = wps.GetChild(l).position;
            }

            // The duration is 0.2 times the squared straight-line distance, clamped to between 0.5
            // and 1 s. A distance of 2 gives 0.8 s, a distance of 1 gives 0.2, raised to 0.5, and
            // a distance of 3 gives 1.8, capped at 1. The intermediate waypoints do not count.
            float fol = (path[0] - path[path.Length - 1]).sqrMagnitude * 0.2f;
            fol = fol > 1 ? 1 : fol;
            fol = fol < 0.5f ? 0.5f : fol;
            Effect.DOPath(path, fol, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(Effect.gameObject);
            Effect.gameObject.SetActive(true);
            // Waits as long as the path tween, so the obstacle vanishes just as the trail reaches
            // it.
            yield return Coro.Wait(fol);
            Effect.transform.DOScale(0, 0.3f).SetLink(Effect.gameObject);
            GameObject td = FindObject("消失特效", TargetObstacle);
            // The disappear effect is moved up to the obstacle's parent so that it stays visible
            // when the obstacle itself is deactivated.
            td.transform.SetParent(TargetObstacle.parent);
            td.SetActive(true);
            TargetObstacle.gameObject.SetActive(false);
            // The callback runs only after the obstacle has been hidden.
            _onDestroyObstacle?.Invoke(this, ChangeToPlane);
            yield return Coro.Wait(0.3f);
            // Hides the trail once its 0.3 s shrink has finished.
            Effect.gameObject.SetActive(false);
        }

        public void StartHint()
        {
            hint.StartHint();
        }

        public void StopHint()
        {
            hint.StopHint();
        }
    }
}
