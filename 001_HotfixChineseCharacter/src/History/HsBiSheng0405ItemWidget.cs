/*
 * Item widget that gives its effect child a fixed local pose and scale and records that scale.
 * ShowItem restores it after the block shrinks the effect to zero on a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0405ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScale;

        protected HsBiSheng0405ItemWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetItem(Transform item)
        {
            Effect = item;
            
            Effect.localPosition = new Vector3(-6f,28f,84f);
            Effect.localEulerAngles = new Vector3(-75.06001f,-83.72601f,83.937f);

            Effect.localScale = Vector3.one * 560;
            _oriScale = Effect.localScale;
            _shakeTran = item;

        }

        public override void ShowItem()
        {
            Effect.localScale = _oriScale;
            base.ShowItem();
        }
    }
}
