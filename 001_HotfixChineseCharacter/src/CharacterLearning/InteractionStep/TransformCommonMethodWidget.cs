/*
 * Gives a transform a set of helpers: snapping or tweening it onto another transform, listing its
 * direct children, and sending it along a three-point arcing path. The transform is the widget's
 * own unless tf is set. Every tween is linked to tf's GameObject with SetLink, so it is killed
 * when that object is destroyed, and DOKill stops the tweens whose target is tf.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class TransformCommonMethodWidget : BaseWidget
    {
        /// <summary>
        /// If this is null at Initialize, it is set to the widget's own transform.
        /// </summary>
        public Transform tf;

        protected override void Initialize()
        {
            base.Initialize();
            if (tf == null)
            {
                tf = transform;
            }
        }

        public void SetToTarget(Transform target)
        {
            tf.position = target.position;
            tf.rotation = target.rotation;
            // localScale is copied as a local value, so the result matches the target's world
            // scale only under parents with the same scale.
            tf.localScale = target.localScale;
        }

        public void DOKill()
        {
            tf.DOKill();
        }

        public Sequence DoChangeToTarget(Transform target, float time, TweenCallback complete = null,
            Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            // Move, rotate and scale start together through Append and Join, and each lasts time
            // seconds. The complete callback, added with AppendCallback, runs after all three end.
            Sequence seq = DOTween.Sequence();
            seq.Append(
                tf.DOMove(target.position, time).SetEase(moveEase).SetLink(tf.gameObject)); // `.SetLink(tf.gameObject)` 避免Ondestory时还有动作导致无法释放
            seq.Join(
                tf.DORotateQuaternion(target.rotation, time).SetEase(rotateEase).SetLink(tf.gameObject));
            seq.Join(
                tf.DOScale(target.localScale, time).SetEase(scaleEase).SetLink(tf.gameObject));

            // SetTarget(tf) lets DOKill on tf stop this sequence as well.
            seq.SetLink(tf.gameObject).SetTarget(tf);

            if (complete != null)
            {
                seq.AppendCallback(complete);
            }

            return seq;
        }

        /// <summary>
        /// 获取所有子物体
        /// </summary>
        /// <param name="isPositive">获取顺序</param>
        /// <returns></returns>
        public List<Transform> GetChildrenTransforms(bool isPositive = true)
        {
            // Returns null, not an empty list, when there are no children, so callers must check
            // for null.
            if (tf.childCount == 0)
            {
                return null;
            }

            List<Transform> list = new List<Transform>();
            // Lists direct children only. With isPositive false the order is reversed; for
            // example, children A, B, C give C, B, A.
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    list.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (int i = tf.childCount - 1; i >= 0; i--)
                {
                    list.Add(tf.GetChild(i));
                }
            }

            return list;
        }

        public List<Vector3> GetChildrenVectors()
        {
            // Like GetChildrenTransforms, returns null when there are no children.
            if (tf.childCount == 0)
            {
                return null;
            }

            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < tf.childCount; i++)
            {
                // World positions, in sibling order.
                list.Add(tf.GetChild(i).position);
            }

            return list;
        }

        public Tween DoPathToTargetPos(Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f,
            TweenCallback complete = null,
            Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            Vector3[] path = new Vector3[3];
            path[0] = tf.position;
            path[2] = endPos;
            // The middle control point sits rate of the way from start to end, lifted by upHeight.
            // For example, start (0, 0, 0), end (4, 0, 0), rate 0.5 and upHeight 1.5 give (2, 1.5,
            // 0).
            path[1] = (path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight;
            // The callback is wrapped so that a null complete is skipped.
            return tf.DOPath(path, time, pathType).SetEase(ease).SetLink(tf.gameObject).OnComplete(delegate()
            {
                if (complete != null)
                {
                    complete();
                }
            });
        }

        public Tween DoPathLookToTargetPos(Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f,
            TweenCallback complete = null,
            Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            Vector3[] path = new Vector3[3];
            path[0] = tf.position;
            path[2] = endPos;
            path[1] = (path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight;
            // Uses the same path as DoPathToTargetPos, but SetLookAt(0.01f) turns tf to face a
            // point 0.01 further along the path as it moves.
            return tf.DOPath(path, time, pathType).SetEase(ease).SetLookAt(0.01f).SetLink(tf.gameObject)
                .OnComplete(delegate()
                {
                    if (complete != null)
                    {
                        complete();
                    }
                });
        }

        protected TransformCommonMethodWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
