/*
 * Base class for scene prop widgets. Subclasses override the empty hooks to react to trigger entry
 * and to switch their pathfinding obstacles on or off when asked.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PropItemBaseWidget : BaseWidget
    {
        protected PropItemBaseWidget(Transform transform) : base(transform)
        {
        }

        protected virtual void OnOnTriggerEnter(object obj)
        {
            
        }

        /// <summary>
        /// 场景内一些道具触发会改变寻路
        /// </summary>
        public virtual void PropObstacleSwitch(bool enable)
        {
            
        }
    }
}
