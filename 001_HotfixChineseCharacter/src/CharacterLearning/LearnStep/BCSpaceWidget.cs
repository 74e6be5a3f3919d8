/*
 * Base container for a group of obstacle items. Start turns every item's collider on, and
 * SetInCardPanelState copies one flag onto every item. Both do nothing while _items is null.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCSpaceWidget : BaseWidget
    {
        /// <summary>
        /// This class never assigns the array, so with no items both loops are skipped.
        /// </summary>
        protected BCObstacleItemWidget[] _items;
        protected BCSpaceWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            
        }

        /// <summary>
        /// Empty hook at this level; the index is not used here.
        /// </summary>
        public virtual void Init(int index)
        {
        }

        public virtual void Start()
        {
            if (_items == null)
            {
                return;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetColliderEnable(true);
            }
        }

        public virtual void SetInCardPanelState(bool enable)
        {
            if (_items == null)
            {
                return;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].isShowCardPanel = enable;
            }
        }
    }
}
