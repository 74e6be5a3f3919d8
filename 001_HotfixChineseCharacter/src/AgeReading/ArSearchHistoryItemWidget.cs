/*
 * One history entry. It shows its word and moves itself to the front of the layout each time it
 * receives a word. A click starts a search for the full word.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArSearchHistoryItemWidget : ArMainContentItemWidget
    {
        private Text _wordText;
        private string _word;

        public void InitItemData(string word)
        {
            _word = word;
            transform.SetAsFirstSibling();
            SetItemState();
        }

        public void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }

        public void Update(string word)
        {
            _word = word;
            transform.SetAsFirstSibling();
            SetItemState();
        }

        private void SetItemState()
        {
            // Words over six characters show their first six plus an ellipsis, at a fixed width of
            // 340. Shorter words get 40 plus 40 per character, e.g. two characters → 120.
            if (_word.Length > 6)
            {
                _wordText.text = _word.Substring(0, 6) + "...";
                _itemRectTrans.sizeDelta = new Vector2(340f, _itemRectTrans.sizeDelta.y);
            }
            else
            {
                _wordText.text = _word;
                _itemRectTrans.sizeDelta = new Vector2(40 + _wordText.text.Length * 40, _itemRectTrans.sizeDelta.y);
            }
        }

        protected override void OnClickAction()
        {
            // Sends the full word, not the truncated label.
            AppCore.Facade.SendNotification("armainpanelcmds_start_search_item", _word);
        }


        protected ArSearchHistoryItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordText = FindObject("Text (Legacy)", transform).GetComponent<Text>();
        }

    }
}
