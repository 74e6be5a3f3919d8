/*
 * Holds the axe instance for one item, together with the axe's resting placement. SetItem fixes
 * that placement and records it. ShowItem restores it, because the block reparents, tweens and
 * hides the axe during its answer animation.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0503ItemWidget : HsGameItemBaseWidget
    {
        public Transform Axe { get; private set; }

        private Vector3 _origPos;
        private Vector3 _origRot;
        private float _origScale;

        protected HsMengMu0503ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Axe = item;
            item.localPosition = new Vector3(0, -55, 0);
            item.localEulerAngles = new Vector3(-1.072f, 187.39f, 42.083f);
            item.localScale = Vector3.one * 263.2f;
            _origPos = Axe.localPosition;
            _origRot = Axe.localEulerAngles;
            // Only the x scale is stored; ShowItem restores it as a uniform scale.
            _origScale = Axe.localScale.x;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            Axe.gameObject.SetActive(true);
            // Puts the axe back under this item, because the block moved it under the game prefab.
            Axe.parent = transform;
            Axe.localPosition = _origPos;
            Axe.localEulerAngles = _origRot;
            Axe.localScale = Vector3.one * _origScale;
            base.ShowItem();
        }
    }
}
