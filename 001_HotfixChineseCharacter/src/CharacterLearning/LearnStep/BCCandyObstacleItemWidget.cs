/*
 * Makes a candy obstacle shake when a car or dragged piece hits it: Init subscribes
 * OnCollisionEnter to the object's collision event, OnDispose unsubscribes it, and each matching
 * hit restarts a short scale shake.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCCandyObstacleItemWidget : BCObstacleItemWidget
    {
        private int _count;

        protected BCCandyObstacleItemWidget(Transform transform) : base(transform)
        {

        }

        public override void Init()
        {
            base.Init();

            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        protected override void OnCollisionEnter(object obj)
        {
            string name = ((Collision)obj).gameObject.name;
            if (name.Contains("CarItem") || name.Contains("DragItem"))
            {
                // Any running tween is killed and the scale reset first, so repeated hits restart
                // from normal size instead of stacking shakes.
                transform.DOKill();
                transform.localScale = Vector3.one;
                transform.DOShakeScale(0.3f, 0.1f).SetLink(gameObject);
            }
        }
    }
}
