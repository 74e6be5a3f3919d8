/*
 * Moves a slide pole's top along waypoints and then lets it swing to rest. InitFinder collects the
 * children of the waypoint node in hierarchy order. Init creates the list that Moving fills, so
 * Init must come first. Moving runs the path and a tilt together over two seconds, calls
 * callAlligor after one second and calls callBack when the path ends. Rotate then starts
 * SlowToZero.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{ 
    public class PoleController_020 : BaseWidgetWithSObject
    {
        #region UI 控件字段
        public Transform Pole { get; private set; }
        public List<Transform> Paths { get; private set; }
        public float duration = 0.5f;
        public float rotateAngle = 30;
        #endregion

        #region ctor
        /// <param name="transform"></param>
        protected PoleController_020(Transform transform) : base(transform) { }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
            Pole = BaseView.FindObject("滑竿顶点", transform).transform;
            Transform path = BaseView.FindObject("路径点", transform).transform;
            int pathCount = path.childCount;
            Paths = new List<Transform>();
            for (int i = 0; i < pathCount; i++)
            {
                Paths.Add(path.GetChild(i));
            }
        }
        private List<Vector3> _pathVecs;

        public void Init()
        {
            _pathVecs = new List<Vector3>();
        }

        public void Moving(Action callAlligor,Action callBack)
        {
            for (int i = 0; i < Paths.Count; i++)
            {
                // Local positions are appended, not replaced, so the list grows with each call to
                // Moving.
                _pathVecs.Add(Paths[i].localPosition);
            }
            // Fires one second into the two-second path, halfway along.
            DOVirtual.DelayedCall(1, ()=> { callAlligor?.Invoke(); });
            Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06804.ogg", false);
            Pole.DOLocalPath(_pathVecs.ToArray(), 2).SetLink(Pole.gameObject).SetEase(Ease.InQuad).OnComplete(()=> 
            {
                if (null != gameObject)
                {
                    callBack?.Invoke();
                }
            });
            // Tilts to a fixed 30 degrees, not to rotateAngle, with the same duration and ease as
            // the path.
            Pole.DOLocalRotate(new Vector3(0, 0, 30), 2).SetEase(Ease.InQuad).SetLink(Pole.gameObject);
        }
        public void Rotate()
        {
            ChineseCharacterUtility.StartCor(RefSObject, SlowToZero());
        }
        /// <summary>
        /// 缓动摇摆至0
        /// </summary>
        /// <returns></returns>
        private IEnumerator SlowToZero()
        {
            yield return null;
            Pole.DOLocalRotate(new Vector3(0, 0, -rotateAngle), duration).SetLink(Pole.gameObject).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                Pole.DOLocalRotate(new Vector3(0, 0, rotateAngle), duration).SetLink(Pole.gameObject).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    // rotateAngle drops by 5 each round and is not restored. From 30 the swings go
                    // ±30, 25, 20, 15, 10, 5, 0, each round taking twice the duration (1 s by
                    // default), and then a linear tween settles at 0. A later Rotate starts from
                    // the reduced value.
                    if (rotateAngle - 5 < 0)
                    {
                        Pole.DOLocalRotate(new Vector3(0, 0, 0), duration).SetLink(Pole.gameObject).SetEase(Ease.Linear);
                    }
                    else
                    {
                        rotateAngle -= 5;
                        ChineseCharacterUtility.StartCor(RefSObject, SlowToZero());
                    }
                });
            });
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
