/*
 * One entry in a list of learnable words. It shows the same word in a normal label and a selected
 * label, switches between those two children to show selection, and passes itself to a callback
 * when clicked. InitFinder finds the children by name or path, and Init fills both labels from a
 * WordLibrary row. Clicks do nothing until SetClickCallback has attached the handler.
 */
using System;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class LearningWordItemWidget : BaseWidget
    {
        public WordLibrary WordLibraryData { get; private set; }

        public GameObject NormalWord { get; private set; }

        public TextMeshProUGUI NormalWord_TextMeshProUGUI { get; private set; }

        public GameObject Line { get; private set; }

        public Image Line_Image { get; private set; }

        public GameObject Selected { get; private set; }

        public Image Selected_Image { get; private set; }

        public GameObject Word { get; private set; }

        public TextMeshProUGUI Word_TextMeshProUGUI { get; private set; }

        private System.Action<LearningWordItemWidget> _clickCallback;

        protected LearningWordItemWidget(Transform transform) : base(transform)
        {
        }

        public void Init(WordLibrary wordLibraryData)
        {
            WordLibraryData = wordLibraryData;
            // Both labels get the same WORD text, so switching between normal and selected never
            // changes the word shown.
            string word = wordLibraryData.WORD;
            Word_TextMeshProUGUI.text = word;
            NormalWord_TextMeshProUGUI.text = word;
        }

        public void SetClickCallback(System.Action<LearningWordItemWidget> callback)
        {
            _clickCallback = callback;
            // The click handler is attached here rather than in Initialize, so an item that never
            // gets a callback has no click hookup at all.
            gameObject.OnClick(OnClickButton);
        }

        public void OnClickButton()
        {
            _clickCallback?.Invoke(this);
        }

        public void SelectedStatus()
        {
            // The two states exclude each other: selecting hides the normal label and unselecting
            // hides the selected node; Line is not touched.
            NormalWord.SetActive(false);
            Selected.SetActive(true);
        }

        public void UnSelectedStatus()
        {
            Selected.SetActive(false);
            NormalWord.SetActive(true);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            NormalWord = BaseView.FindObject("未选中", transform);
            NormalWord_TextMeshProUGUI = NormalWord.GetComponent<TextMeshProUGUI>();
            Line = BaseView.FindObject("线", transform);
            Line_Image = Line.GetComponent<Image>();
            Selected = BaseView.FindObject("选中", transform);
            Selected_Image = Selected.GetComponent<Image>();
            // The selected label is found through the selected node's path, so it is visible only
            // while Selected is active.
            Word = BaseView.FindObject("选中/字", transform);
            Word_TextMeshProUGUI = Word.GetComponent<TextMeshProUGUI>();
        }
    }
}
