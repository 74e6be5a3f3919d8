/*
 * Links an answer item to its scissor transform, which also becomes the target it shakes with
 * amplitude (0.5, 0.5, 0).
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Scissor { get; private set; }//剪刀
        protected HsCaoChong0404ItemWidget(Transform transform) : base(transform) { }
        public void SetItem(Transform item)
        {
            this.Scissor = item;
            _shakeVec3 = new Vector3(0.5f, 0.5f, 0);
            _shakeTran = item;
        }
    }
}
