/*
 * Two Transform extension helpers: one lists a transform's direct children in forward or reverse
 * order, and the other builds a DOTween sequence that moves, rotates and scales a transform onto
 * another's pose.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public static class Extension
    {
        public static List<Transform> GetChildrenTransforms(this Transform tf,bool isPositive=true)
        {
            // Returns null rather than an empty list for a childless transform, so callers must
            // check before use.
            if (tf.childCount == 0)
            {
                return null;
            }
            List<Transform> childs = new List<Transform>();
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    childs.Add(tf.GetChild(i));
                }
            }
            else
            {
                // Reverse order: with children A, B and C the result is C, B, A.
                for (int i = tf.childCount-1; i >= 0; i--)
                {
                    childs.Add(tf.GetChild(i));
                }
            }

            return childs;
        }
        
          public static Sequence DoChangeToTarget(this Transform tf, Transform target, float time,TweenCallback complete = null,Ease moveEase= Ease.Unset,Ease rotateEase= Ease.Unset,Ease scaleEase= Ease.Unset)
        {
            Sequence seq = DOTween.Sequence();
            // Move, rotation and scale are joined, so all three run in parallel over the same
            // time. Scale tweens localScale to the target's localScale, not its world scale.
            seq.Append( tf.DOMove(target.position, time).SetEase(moveEase));
            seq.Join(tf.DORotateQuaternion(target.rotation, time).SetEase(rotateEase));
            seq.Join(tf.DOScale(target.localScale, time).SetEase(scaleEase));
            // The callback is appended after the joined tweens, so it fires once all three have
            // finished.
            if (complete != null) seq.AppendCallback(complete);
            return seq;
        }
    }
}
