/*
 * Ties an item widget to one scene obstacle and its child hide point. It points the base shake
 * settings at that obstacle and slides the obstacle one local unit left, or back right.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform Obstacle { get; private set; }

        public Transform RabbitHidePoint { get; private set; }

        public int[] _nextPositionIDArray = new int[] { 1, 4, 5 };

        protected HsMengMu0304ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Obstacle = item;
            RabbitHidePoint = item.Find("兔子位置");
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0.3f);
            _shakeVibrato = 15;
            _shakeTran = item;
        }

        /// <summary>
        /// The tween is relative and blendable, so a reveal followed by a return leaves the
        /// obstacle where it began.
        /// </summary>
        public void MoveObstacle(bool isBack=false)
        {
            Obstacle.transform.DOBlendableLocalMoveBy(isBack ? Vector3.right * 1 : Vector3.left * 1, 0.5f).SetLink(Obstacle.gameObject);
        }
    }
}
