/*
 * Builds a report window that sums every item's right and wrong counts from WordTableCommonProxy.
 * It shows the overall accuracy, lists each distinct wrong word in reusable text slots, and names
 * the weakest play type if its score is below 80. OnInitData must run before OnShowed, because it
 * creates the slot list and fetches the proxy. The close button returns to the word table through
 * the proxy.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Wnd_WordTableReportMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_WordTableReportMediator";

        private readonly UI_Wnd_WordTableReportView _view;

        private List<TMP_Text> _wordTexts;
        private List<string> _wrongWords;
        private WordTableCommonProxy _wordtableCommonProxy;
        
        //构造函数
        public UI_Wnd_WordTableReportMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_WordTableReportView;
        }

        /// <summary>
        /// No notices are registered, so HandleNotices has nothing to receive.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _wordTexts = new List<TMP_Text>();
            // The template word object's own text becomes the first slot, so new clones are only
            // needed beyond one word.
            _wordTexts.Add(_view.WordObj.GetComponentInChildren<TMP_Text>());
            _wrongWords = new List<string>();
            _wordtableCommonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
            // The pause handler is subscribed here and unsubscribed in OnRemoved, which keeps the
            // two in pairs.
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public override void OnShowed()
        {
            var wordSum = 0;
            var wrongSum = 0;
            var adviceItem = 0;
            // The starting value 80 is the threshold. Only items scoring below it are recorded,
            // the lowest one wins, and on a tie the earlier item is kept.
            var adviceRadio = 80f;
            _wrongWords = new List<string>();
            for (int i = 0; i < _wordtableCommonProxy.itemDatas.Count; i++)
            {
                var itemData = _wordtableCommonProxy.itemDatas[i];
                // Item score is floor((1 - wrong/total) * 100). For example, 3 wrong of 10 gives
                // 70, which is below 80. An item with totalSum 0 scores 100.
                var radio = Mathf.FloorToInt((1 - (itemData.totalSum == 0
                    ? 0
                    : itemData.wrongSum * 1f / itemData.totalSum)) * 100);
                if (radio < adviceRadio)
                {
                    adviceRadio = radio;
                    adviceItem = i;
                }
                wordSum += itemData.totalSum;
                wrongSum += itemData.wrongSum;
                for (int j = 0; j < itemData.wrongWords.Length; j++)
                {
                    // Words are compared by their string form, so a word wrong in several items is
                    // listed once, in first-seen order.
                    if(!_wrongWords.Contains(itemData.wrongWords[j].ToString()))
                        _wrongWords.Add(itemData.wrongWords[j].ToString());
                }
            }

            if (_wrongWords.Count > 0)
            {
                _view.NoWrongObj.SetActive(false);
                _view.WrongObj.SetActive(true);
                // The slot list only grows, by cloning WordObj under Content. Slots left over from
                // a longer earlier list are hidden below rather than destroyed.
                if (_wordTexts.Count < _wrongWords.Count)
                {
                    var count = _wrongWords.Count - _wordTexts.Count;
                    for (int i = 0; i < count; i++)
                    {
                        var obj = UnityEngine.Object.Instantiate(_view.WordObj, _view.Content);
                        _wordTexts.Add(obj.GetComponentInChildren<TMP_Text>());
                    }
                }

                for (int i = 0; i < _wordTexts.Count; i++)
                {
                    if (i < _wrongWords.Count)
                    {
                        // Shows or hides the slot's parent object, not just the text.
                        _wordTexts[i].transform.parent.gameObject.SetActive(true);
                        _wordTexts[i].text = _wrongWords[i];
                    }
                    else
                    {
                        _wordTexts[i].transform.parent.gameObject.SetActive(false);
                    }
                }

                // Rows are the word count in groups of four, rounded up. Height is rows*118 +
                // (rows-1)*6 + 20, so 5 words give 2 rows and a height of 262.
                var size = Mathf.CeilToInt(_wrongWords.Count / 4f);
                _view.Content.sizeDelta = new Vector2(_view.Content.sizeDelta.x, size * (168 - 50) + (size - 1) * 6 + 20);
            }
            else
            {
                _view.NoWrongObj.SetActive(true);
                _view.WrongObj.SetActive(false);
            }

            // Accuracy is pooled over all items rather than averaged per item. With no words at
            // all, it shows 100%.
            var accuracy = 1 - (wordSum == 0 ? 0 : wrongSum * 1f / wordSum);
            _view.Accuracy_Text.text = $"{Mathf.FloorToInt(accuracy*100)}<size=60>%</size>";

            if (adviceRadio < 80)
            {
                // adviceItem is only meaningful here, because it is set only when an item scored
                // below 80.
                _view.Advice_Text.text =
                    $"宝宝在<color=#FD366DFF><b>{GetItemName(_wordtableCommonProxy.itemDatas[adviceItem].playType)}</b></color>环节较为薄弱，建议加强复习，攻克难关！";
            }
            else
            {
                _view.Advice_Text.text = $"宝宝各项能力都较为优秀，通过《{AppCore.GetText("100004")}》进行学习，让宝宝的各项能力更上一层楼吧！";
            }
            _view.gameObject.SetActive(true);
            ((Transform)_view.data[0]).SetParent(_view.transform);
        }

        private string GetItemName(PlayType playType)
        {
            switch (playType)
            {
                case PlayType.Listen:
                    return "听音辨字";
                case PlayType.Look:
                    return "看字辨音";
                case PlayType.Read:
                    return "跟读";
                case PlayType.WordGroup:
                    return "组词";
                case PlayType.WordStone:
                    return "造句";
                default:
                    // Any play type not listed above falls back to the writing label.
                    return "写字";
            }
        }

        public void OnApplicationPause(object obj)
        {
            // Acts only when the bool argument is false. If the scroll position has gone past
            // either end of its 0–1 range, Content is snapped back to that end.
            if (!(bool)obj)
            {
                if (_view.Scroll.verticalNormalizedPosition < 0)
                {
                    _view.Content.anchoredPosition3D = Vector3.zero;
                }
                else if (_view.Scroll.verticalNormalizedPosition > 1)
                {
                    _view.Content.anchoredPosition3D = new Vector3(0, _view.Content.sizeDelta.y -390f, 0);
                }
            }
        }

        private void OnClickCloseButton()
        {
            _wordtableCommonProxy.BackToWordTable();
        }
    }
}
