/*
 * Holds the scene tool linked to an option and makes that tool its _shakeTran, with a 0.3 X/Y
 * shake vector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform ToolTran { get; private set; }

        protected HsLiBing0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ToolTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
