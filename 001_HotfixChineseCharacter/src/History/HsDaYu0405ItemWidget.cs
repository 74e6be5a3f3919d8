/*
 * Item widget that holds a ruler copy as its Effect and puts that copy back in its original pose
 * each time the item is shown.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0405ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRotation;

        protected HsDaYu0405ItemWidget(Transform transform) : base(transform)
        {
            
        }

        public void SetItem(Transform item) {
            Effect = item;
            Effect.localPosition = new Vector3(75.00f, -70.00f, -22.00f);
            Effect.localEulerAngles = new Vector3(0.00f, 180.00f, -46.00f);
            Effect.localScale = Vector3.one * 140f;
            // The fixed pose is recorded right after it is set, so ShowItem can undo the scaling,
            // turning and moving done on a right answer.
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            _oriRotation = Effect.localRotation;
            _shakeTran = item;
        }

        public override void ShowItem() {
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.localRotation = _oriRotation;
            // The copy is switched back on before base.ShowItem because the right-answer flight
            // turns it off when it lands.
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
