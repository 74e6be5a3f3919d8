/*
 * Item widget that takes a spawned child transform as its visible effect, gives it a fixed local
 * pose and scale, and makes it the shake target; showing the item switches that child on again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsBiSheng0402ItemWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// Call this before ShowItem, which reads Effect.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect = item;
            
            item.localPosition = new Vector3(-12.30f,8.80f,16.00f);
            item.localEulerAngles = new Vector3(-60.738f,79.58701f,-80.89201f);
            item.localScale = 336 * Vector3.one;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
