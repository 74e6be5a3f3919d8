/*
 * Binds an item widget to its attached prefab copy and returns that copy to its starting placement
 * each time the item is shown again.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Medicine { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        protected HsBiSheng0204ItemWidget(Transform transform) : base(transform) { }
        public void SetItem(Transform item)
        {
            Medicine = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;
            // These values, captured after the reset, are what ShowItem restores. Restoring them
            // undoes the move and the scale to zero that the block applies on a correct answer.
            _oriScle = Medicine.localScale;
            _oriPos = Medicine.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Medicine.localPosition = _oriPos;
            Medicine.localScale = _oriScle;
            // The copy is reactivated and placed before base.ShowItem runs.
            Medicine.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
