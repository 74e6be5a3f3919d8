/*
 * Records the scene prop a widget stands for and makes that prop the target of the inherited shake
 * settings.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform Item { get; private set; }
        protected HsMengMu0203ItemWidget(Transform transform) : base(transform) { }

        public void SetItem(Transform item)
        {
            Item = item;
            _shakeVec3 = new Vector3(0.3f,0.3f,0);
            _shakeTran = item;
        }
    }
}
