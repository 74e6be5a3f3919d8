/*
 * Handles the search input. A button press or a keyboard edit finished with Done asks the common
 * proxy to check the network and then calls OnClickSearchCallback. Both routes are throttled to
 * one search every half second. The callback validates the text and broadcasts it as a search
 * notification. An empty field falls back to the placeholder text, which the panel sets to the
 * last searched word. A frame loop added by StartCheckCurrentState watches input focus and calls
 * Select once each time focus is gained, and StopCheckCurrentState removes that loop. A null check
 * makes repeated start or stop calls do nothing.
 */
using System;
using System.Text.RegularExpressions;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 搜索栏
    /// </summary>
    public class ArSearchFiledWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _searchButton;
        private float _searchTime;
        /// <summary>
        /// Owner object for the frame loop; it is disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private ITimeHandler _updateCheck;
        /// <summary>
        /// Last seen focus state, so Select and the log run only when focus changes.
        /// </summary>
        private bool _isSelect;
        private InputField _inputField;
        private Text _placeholderText;

        /// <summary>
        /// Matches any character outside ASCII, the 4E00–9FA5 CJK range, whitespace and the listed
        /// punctuation. A match rejects the input.
        /// </summary>
        private string _pattern = "[^\\u0000-\\u007F\\u4E00-\\u9FA5\\s,.!?;:，。《》()\\\"\"'{}<>]";

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
            _searchButton = AddWidget<ArNormalClickBaseWidget>(FindObject("搜索栏/搜索栏", transform).transform);
            _searchButton.SetClickCallback(StartSearch);
            _inputField.onEndEdit.AddListener(StartSearch);

            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
        }

        public void StartCheckCurrentState()
        {
            if (_updateCheck == null)
                _updateCheck = SGlobal.CurrentScene.Time.AddFrameLoop(_refSObject, UpdateCheck, true);
        }

        private void UpdateCheck(float t)
        {
            if (_inputField.isFocused)
            {
                SetSelectState();
                return;
            }

            SetUnSelectState();
        }


        private void SetSelectState()
        {
            if (_isSelect) return;

            _isSelect = true;
            XPI.Log.Info("+++设置光标 选中状态");
            _inputField.Select();
        }

        private void SetUnSelectState()
        {
            if (!_isSelect) return;

            _isSelect = false;
            XPI.Log.Info("---设置光标 未选中状态");
        }

        public void StopCheckCurrentState()
        {
            if (_updateCheck == null) return;

            SGlobal.CurrentScene.Time.Remove(_updateCheck);
            _updateCheck = null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _inputField.onEndEdit.RemoveListener(StartSearch);
            _refSObject?.Dispose();
        }

        private void StartSearch()
        {
            // Shares _searchTime with the keyboard overload, so button and keyboard together start
            // at most one search per 0.5 s.
            if (Time.time - _searchTime < 0.5f) return;
            _searchTime = Time.time;
            _ageReadingCommonProxy.CheckNetState(OnClickSearchCallback);
        }

        private void StartSearch(string word)
        {
            // Ending the edit does not search when there is no on-screen keyboard, or when the
            // edit ended other than by Done, e.g. when it was cancelled or lost focus.
            if (_inputField.touchScreenKeyboard == null) return;
            if (_inputField.touchScreenKeyboard.status != TouchScreenKeyboard.Status.Done) return;
            if (Time.time - _searchTime < 0.5f) return;
            _searchTime = Time.time;
            _ageReadingCommonProxy.CheckNetState(OnClickSearchCallback);
        }

        private void OnClickSearchCallback()
        {
            var replaceWord = _inputField.text;
            // Empty input reuses the placeholder, which holds the previous search word; if the
            // placeholder is empty too, nothing happens.
            if (replaceWord.IsNullOrEmpty())
            {
                replaceWord = _placeholderText.text;
                if (replaceWord.IsNullOrEmpty())
                {
                    XPI.Log.Info("搜索内容是空的 不做处理");
                    return;
                }
            }
            else
            {
                // Input made only of whitespace is cleared, and a toast asks for a keyword.
                if (string.IsNullOrEmpty(_inputField.text.Trim()))
                {
                    _inputField.text = "";
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "请输入关键词");
                    return;
                }

                if (Regex.IsMatch(replaceWord, _pattern))
                {
                    _inputField.text = "";
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "输入异常字符，请重新输入");
                    return;
                }
            }


            // The untrimmed text is sent, and the field is cleared afterwards.
            AppCore.Facade.SendNotification("armainpanelcmds_start_search_item", replaceWord);
            _inputField.text = "";
        }

        public void UpdatePlaceholderText(string text)
        {
            _placeholderText.text = text;
        }



        protected ArSearchFiledWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _inputField = FindObject("搜索栏/InputField (Legacy)", transform).GetComponent<InputField>();
            _placeholderText = FindObject("搜索栏/InputField (Legacy)/Placeholder", transform).GetComponent<Text>();
        }
    }
}
