/*
 * Cube-box item that holds a word card. SetCard parents and poses the card and records that pose,
 * and Init writes the word onto it. ShowItem restores the pose and reactivates the card before the
 * base shows the item.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class CubeBoxItemWidget : HsGameItemBaseWidget
    {
        public const string AB = "historystory.seg/prefab/box/cubeboxitem.prefab";
        public Transform CardTran { get; private set; }
        public TextMeshPro UIText { get; private set; }

        protected CubeBoxItemWidget(Transform transform) : base(transform)
        {
        }
        private Vector3 _oriLoCardPos;
        private Vector3 _oriLoCardScale;

        public void SetCard(Transform card)
        {
            CardTran = card;
            UIText = card.GetComponentInChildren<TextMeshPro>();
            CardTran.SetParent(transform);
            // The card sits 8.8 units above the item, turned 180° on y; ShowItem restores this
            // pose.
            CardTran.localPosition = new Vector3(0f, 8.8f, 0f);
            CardTran.localEulerAngles = new Vector3(0f, 180f, 0f);
            _oriLoCardPos = CardTran.localPosition;
            _oriLoCardScale = CardTran.localScale;
            _shakeTran = CardTran;
        }

        public override void Init(string word)
        {
            base.Init(word);
            // Needs SetCard first, or UIText is null and only the base receives the word.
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
