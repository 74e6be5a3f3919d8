/*
 * Builds and advances the word-step progress bar. OnInitData takes the word array from the view's
 * data[0], loads the item prefab and creates one ProgressItemWidget per word under the bar,
 * highlighting the first. Each update notice marks the current item finished with a check and the
 * finish color, then highlights the next one. A false argument also counts a flower.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_WordStepProgressBarMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_WordStepProgressBarMediator";
        private readonly UI_Frm_WordStepProgressBarView _view;

        public UI_Frm_WordStepProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WordStepProgressBarView;
        }

        /// <summary>
        /// Index of the item now highlighted; it reaches _maxLength once every item has been marked
        /// finished.
        /// </summary>
        private int _currentCount;
        private int _maxLength;
        private int _flowerCount;
        private ProgressItemWidget[] _itemWidgets;
        /// <summary>
        /// Highlight color for the current item; finished items switch to _finishColor.
        /// </summary>
        private readonly Color _currentColor = new Color(1, 0.7569f, 0.1765f, 1);
        private readonly Color _finishColor = new Color(0.5177f, 0.8235f, 0.3569f, 1);

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("wordstepprogressbarcmds_update_progress_bar");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "wordstepprogressbarcmds_update_progress_bar")
            {
                UpdateInfo((bool)args[0]);
            }
        }

        public override void OnInitData()
        {
            Init((string[])_view.data[0]);
        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }

        //初始化 传入所有单词
        private async void Init(string[] words)
        {
            _maxLength = words.Length;
            _itemWidgets = new ProgressItemWidget[_maxLength];
            var res = await AppCore.Res.LoadAsync<GameObject>(ProgressItemWidget.AB, this.Token);
            // The mediator may be torn down while the prefab loads; stop before touching its view.
            if (Destroyed)
            {
                return;
            }

            // If the load fails the array stays filled with nulls, but the first-item highlight
            // below still runs.
            if (res.IsLoaded)
            {
                for (int i = 0; i < _maxLength; i++)
                {
                    var itemWidget = AddWidget<ProgressItemWidget>(UnityEngine.Object.Instantiate(res.Result, _view.Bar_RectTransform).transform);
                    itemWidget.Init(words[i]);
                    _itemWidgets[i] = itemWidget;
                }
            }
            _itemWidgets[0].SetBgColor(_currentColor);
            _itemWidgets[0].SetTextColor(Color.white);
            _view.Bar.SetActive(true);
        }


        //点击按钮后，更新进度条内容
        private void UpdateInfo(bool isSkip)
        {
            // Ignores updates after every item is finished, so extra notices cannot index past the
            // array.
            if (_currentCount > _maxLength - 1)
            {
                return;
            }
            if (!isSkip)
            {
                _flowerCount++;
            }
            _itemWidgets[_currentCount].ShowCheckIcon();
            _itemWidgets[_currentCount].SetBgColor(_finishColor);
            _currentCount++;
            // With 3 words, the third update finishes index 2, moves _currentCount to 3 and skips
            // this highlight; a fourth update is then stopped by the guard above.
            if (_currentCount <= _maxLength - 1)
            {
                _itemWidgets[_currentCount].SetBgColor(_currentColor);
                _itemWidgets[_currentCount].SetTextColor(Color.white);
            }
        }
    }
}
