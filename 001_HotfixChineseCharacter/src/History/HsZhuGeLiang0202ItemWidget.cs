/*
 * Wraps an answer item whose visual is a 扫把 instance, placed in the same fixed pose and scale as
 * the water can and used as the shake target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform SaoBa { get; private set; }

        protected HsZhuGeLiang0202ItemWidget(Transform transform):base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            SaoBa = item;
            item.localPosition = new Vector3(-18, -50, 123);
            item.localEulerAngles = new Vector3(-25, -30, 15);
           item.localScale= Vector3.one * 490;
            _shakeTran = item;
        }
    }
}
