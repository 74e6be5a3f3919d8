/*
 * Shows one character string in a text component found under a child object, and can hide it, show
 * it, or pop it in with a scale tween. Init writes to the text component that InitFinder resolves,
 * so InitFinder must run first.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class CompleteCharacterItemWidget : BaseWidget
    {
        public const string AB = "settlement.seg/prefab/completecharacteritem.prefab";

        public void Init(string character)
        {
            Character_TextMeshProUGUI.text = character;
        }

        public void IsShow(bool isShow)
        {
            this.gameObject.SetActive(isShow);
        }

        public void ShowByScale()
        {
            this.gameObject.SetActive(true);
            // From() makes the tween start at scale 0 and grow back to the current scale over 0.4
            // seconds, with OutBack overshooting slightly before settling; SetLink kills the tween
            // if this GameObject is destroyed.
            this.transform.DOScale(0, 0.4f).From().SetEase(Ease.OutBack).SetLink(gameObject);
        }
        public GameObject Character { get; private set; }
        public TextMeshProUGUI Character_TextMeshProUGUI { get; private set; }

        protected CompleteCharacterItemWidget(Transform transform):base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder(); 
            Character = FindObject("字", transform);
            Character_TextMeshProUGUI = Character.GetComponent<TextMeshProUGUI>();
        }
    }
}
