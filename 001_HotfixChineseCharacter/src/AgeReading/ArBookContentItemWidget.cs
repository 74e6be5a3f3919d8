/*
 * Shows one line of picture-book text, colours its keywords orange and turns its characters blue
 * one by one as they are read. A frame loop created in Initialize drives OnUpdate; ShowText loads
 * an LrcContent and sets the per-character interval from its audio length. StartReading resets the
 * index and timer and starts the loop, and Pause freezes progress without stopping it. Reset and
 * HideItem stop the loop and restore the plain words, and OnDispose removes the loop from the
 * scene timer.
 */
using System;
using UnityEngine;
using TMPro;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 绘本朗读内容
    /// </summary>
    public class ArBookContentItemWidget : ArOptionItemBaseWidget
    {
        private string[] _keyWord;
        private string[] _colorText;        
        private char[] _targetWords;
        private float _timer;
        private int _readIndex;
        private string _tempString;
        private LrcContent _lrcData;
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Scaled seconds per character; it keeps 0.2, or the last value, when the line's audio
        /// length is not positive.
        /// </summary>
        private float _rate = 0.2f;
        private float _readSpeed = 1f;
        private bool _isInPause = true;
        private bool _isPlayReading;
        private RectTransform _itemRect;
        private TMP_Text _text;
        private RectTransform _textRect;

        protected override void Initialize()
        {
            base.Initialize();
            // The loop runs only between StartReading and a call to ShowText, Reset or HideItem,
            // which stop it.
            _timeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, false);
        }
        protected override void OnDispose()
        {
            base.OnDispose();         
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }
        }     
        public void InitItemRect(float width, string[] keyWord)
        {
            _itemRect.sizeDelta = new Vector2(width, _itemRect.sizeDelta.y);
            _keyWord = keyWord;
            // With a null keyWord, _colorText is left as it was, but CheckKeyWord returns early
            // because _keyWord is null.
            if (keyWord != null)
            {
                _colorText = new string[keyWord.Length];
                for (int i = 0; i < _colorText.Length; i++)
                {
                    // Each coloured string sits at the same index as its keyword, which
                    // CheckKeyWord relies on.
                    _colorText[i] = "<color=#FB5C1E>" + keyWord[i] + "</color>";
                }
            }           
        }      
        public void UpdateReadSpeed(float readSpeed)
        {
            _readSpeed = readSpeed;
        }
        public void ShowText(LrcContent lrcData)
        {
            _lrcData = lrcData;
            _targetWords = lrcData.words.ToCharArray();
            _text.text = CheckKeyWord(lrcData.words);
            _text.text = lrcData.words;
            if (lrcData.audioLength > 0)
            {
                // Spreads the audio evenly over the characters, e.g. an audio length of 6 over 3
                // characters gives an interval of 2.
                _rate = lrcData.audioLength/_targetWords.Length;
            }
            _timeHandler.Stop();
            gameObject.SetActive(true);
        }
        public void Reset()
        {
            _isPlayReading = false;
            _text.text = _lrcData.words;
            _timeHandler.Stop();
        }
        /// <summary>
        /// Replacements run in keyword order on whatever string is passed, including one that
        /// already holds the blue reading tag.
        /// </summary>
        private string CheckKeyWord(string word)
        {
            if (_keyWord == null)
            {
                return word;
            }
            for (int i = 0; i < _colorText.Length; i++)
            {
                word = word.Replace(_keyWord[i], _colorText[i]);
            }
            return word;
        }      
        public override void HideItem()
        {
            base.HideItem();
            _isPlayReading = false;
            _timeHandler.Stop();
            _text.text = _lrcData.words;           
        }      
        public void StartReading(float readSpeed)
        {
            _readSpeed = readSpeed;
            _isPlayReading = true;
            _isInPause = false;
            _readIndex = 0;
            _timer = 0;
            _timeHandler.Start();
        }
        public void Pause(bool isPause)
        {
            _isInPause = isPause;
        }
        private void OnUpdate(float t)
        {
            if (!_isPlayReading || _isInPause)
            {
                return;
            }
            // The speed scales elapsed time, so a speed of 2 reaches the interval in half the real
            // time.
            _timer += t * _readSpeed;
            if (_timer < _rate)
            {
                return;
            }
            // The timer restarts from zero rather than keeping the overshoot, so at most one
            // character advances per frame.
            _timer = 0;
            _readIndex++;
            // The closing tag goes after the character whose index equals _readIndex, e.g. "abc"
            // with _readIndex 1 gives "<color=#4671F6>ab</color>c"; when _readIndex reaches the
            // length no closing tag is added and the whole line is blue.
            _tempString = "<color=#4671F6>";
            for (int i = 0; i < _targetWords.Length; i++)
            {
                _tempString += _targetWords[i].ToString();                
                if (_readIndex == i)
                {
                    _tempString += "</color>";
                }
            }
            _text.text = CheckKeyWord(_tempString);
            // Reading ends here, but the frame loop keeps running and OnUpdate returns early until
            // the loop is stopped.
            if (_readIndex >= _targetWords.Length)
            {
                _isPlayReading = false;            
            }
        }      
        protected override void InitFinder()
        {
            base.InitFinder();
            _itemRect = transform.GetComponent<RectTransform>();
            _text = FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
            // Auto sizing keeps the font between 30 and 50 so longer lines fit the width set in
            // InitItemRect.
            _text.enableAutoSizing = true;
            _text.fontSizeMin = 30;
            _text.fontSizeMax = 50;
            _textRect = _text.GetComponent<RectTransform>();
        }
        protected ArBookContentItemWidget(Transform transform) : base(transform)
        {
            
        }
        

    }

}
