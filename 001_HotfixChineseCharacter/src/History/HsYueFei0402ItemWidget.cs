/*
 * Answer item widget that holds the effect copy given by the block, placing it at the widget's
 * origin with a fixed pose and using it as the shake target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        
        protected HsYueFei0402ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = new Vector3(-7,181,36);
            item.localScale = Vector3.one * 126;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Re-shows the effect hidden when the answer was right.
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
