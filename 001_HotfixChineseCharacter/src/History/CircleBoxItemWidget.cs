/*
 * Box item that carries a word card. SetCard parents the card, records its pose and makes it the
 * base's _shakeTran. ShowItem restores that pose before the base shows the item.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class CircleBoxItemWidget: HsGameItemBaseWidget
    {
        public const string AB = "historystory.seg/prefab/box/circleboxitem.prefab";
        public Transform CardTran { get; private set; }
        public TextMeshPro UIText { get; private set; }
        private Vector3 _oriLoCardPos;
        private Vector3 _oriLoCardScale;

        protected CircleBoxItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetCard(Transform card)
        {
            // The card sits at the item's origin, turned 90° on x and 180° on y.
            CardTran = card;
            UIText = card.GetComponentInChildren<TextMeshPro>();
            CardTran.SetParent(transform);
            CardTran.localPosition = Vector3.zero;
            CardTran.localEulerAngles = new Vector3(90f, 180f, 0f);
            _oriLoCardPos = CardTran.localPosition;
            _oriLoCardScale = CardTran.localScale;
            _shakeTran = CardTran;
        }

        public override void Init(string word)
        {
            // The text is set only if SetCard ran first; otherwise UIText is null and only the
            // base gets the word.
            base.Init(word);
            if (UIText != null) UIText.text = word;
        }

        public override void ShowItem()
        {
            if (CardTran != null)
            {
                CardTran.localPosition = _oriLoCardPos;
                CardTran.localScale = _oriLoCardScale;
                CardTran.gameObject.SetActive(true);
            }

            base.ShowItem();
        }
    }
}
