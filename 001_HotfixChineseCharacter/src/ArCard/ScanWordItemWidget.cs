/*
 * One slot in a list of scanned words, showing either a blue card with the word or an empty card.
 * SetWord and ClearWord store the word and switch which card is visible. Pressing the blue card
 * passes this item to the callback given to Init. The button listener is added in Initialize and
 * removed in OnDispose.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ScanWordItemWidget : BaseWidget
    {
        public const string AB = "arcard.seg/prefab/scanworditem.prefab";
        public GameObject ScanWord { get; private set; }
        public Button ScanWord_Button { get; private set; }
        public GameObject Word { get; private set; }
        public TextMeshProUGUI Word_TextMeshProUGUI { get; private set; }
        public GameObject NoWord { get; private set; }
        public Image NoWord_Image { get; private set; }
        protected ScanWordItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ScanWord = BaseView.FindObject("蓝色字卡", transform);
            ScanWord_Button = ScanWord.GetComponent<Button>();
            Word = BaseView.FindObject("蓝色字卡/Word", transform);
            Word_TextMeshProUGUI = Word.GetComponent<TextMeshProUGUI>();
            NoWord = BaseView.FindObject("空字卡", transform);
            NoWord_Image = NoWord.GetComponent<Image>();
        }

        /// <summary>
        /// Current word: an empty string after ClearWord, and null before SetWord or ClearWord has
        /// been called.
        /// </summary>
        private string _word;

        public string WordStr => _word;

        /// <summary>
        /// Set by Init; if Init was never called, the null-conditional invoke means clicks do
        /// nothing.
        /// </summary>
        private Action<ScanWordItemWidget> _onClickCallback;

        protected override void Initialize()
        {
            base.Initialize();
            ScanWord_Button.onClick.AddListener(OnClickDelete);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes every listener on the button, not just OnClickDelete.
            ScanWord_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="action">点击删除回调</param>
        public void Init(Action<ScanWordItemWidget> action)
        {
            _onClickCallback = action;
        }

        private void OnClickDelete()
        {
            _onClickCallback?.Invoke(this);
        }

        private void SetWordState(bool isClear)
        {
            NoWord.SetActive(isClear);
            ScanWord.SetActive(!isClear);
            // The text is updated even when the word is cleared, so the hidden label holds an
            // empty string.
            Word_TextMeshProUGUI.text = _word;
        }

        public void ClearWord()
        {
            _word = "";
            SetWordState(true);
        }

        public void SetWord(string word)
        {
            _word = word;
            SetWordState(false);
        }

        public bool CheckHasWord()
        {
            // True only for a non-empty word; both null and an empty string count as no word.
            return !string.IsNullOrEmpty(_word);
        }
    }
}
