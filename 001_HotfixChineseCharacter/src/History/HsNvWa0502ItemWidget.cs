/*
 * Holds one item transform and its named child, and points the inherited shake fields at that
 * item.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0502ItemWidget : HsGameItemBaseWidget
    {
        public Transform ZhangAiWu { get; private set; }
        public Transform ItemPos { get; private set; }

        protected HsNvWa0502ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ZhangAiWu = item;
            // Find returns null when no child has this name, so ItemPos may be null.
            ItemPos = item.Find("字");
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
