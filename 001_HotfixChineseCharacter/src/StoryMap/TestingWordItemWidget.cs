/*
 * Shows one word in a test list: InitFinder finds the Word child's TextMeshPro label, SetWord sets
 * its text and SetActive shows or hides the whole item.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class TestingWordItemWidget : BaseWidget
    {
        public const string AB = "storymapuiaddition.seg/prefab/testingworditem.prefab";
        public GameObject Word { get; private set; }
public TextMeshProUGUI Word_TextMeshProUGUI { get; private set; }

        protected TestingWordItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Word = BaseView.FindObject("Word", transform);
            Word_TextMeshProUGUI = Word.GetComponent<TextMeshProUGUI>();
        }

        public void SetWord(string word)
        {
            Word_TextMeshProUGUI.text = word;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
