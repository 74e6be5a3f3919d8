/*
 * Renders one word cell of the word table: a background and text whose look follows the word's
 * learning state, plus a download overlay that shows progress or a waiting sign. Refresh
 * classifies the word from WordTableProxy's lists and reads its download value.
 * DownloadStateUpdate re-reads that value to move the overlay between start, wait and hidden
 * states. A click passes several gates and plays a scale tween under a mask, then opens the VIP
 * window, opens study for a downloaded word, or requests a download. Init must supply the proxies
 * before Refresh, and SetStyle supplies the sprites and colours.
 */
using System;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtWordWidget: BaseWidget
    {
        public string word;
        private WordStyle _style;
        private WordTableProxy _proxy;
        private WordDownloadProxy _downloadProxy;
        private StorageGuideDataProxy _guideProxy;
        private SegmentProxy _segmentProxy;
        
        private Button _button;
        private Image _bg;
        private TMP_Text _text;
        private WordType _theType;
        
        /// <summary>
        /// Assigning a different value restyles the cell through OnWordTypeChange, which also
        /// stores it; assigning the same value does nothing.
        /// </summary>
        public WordType TheType
        {
            get => _theType;
            set
            {
                if (value != _theType)
                    OnWordTypeChange(value);
            }
        }

        /// <summary>
        /// Last value read from GetDownloadValue: -1 is handled as no entry, 2 as waiting, and
        /// anything else as a fill fraction.
        /// </summary>
        private float _tempValue;
        /// <summary>
        /// Cached result of IsDownloadWord. Once it is true, clicks open study directly and
        /// DownloadStateUpdate stops tracking; Refresh resets it.
        /// </summary>
        private bool _isDownload;
        /// <summary>
        /// True while the download proxy holds a value for this word; clicks then only play a tip
        /// audio.
        /// </summary>
        private bool _isDownloading;
        
        private GameObject _downloadObj;
        private GameObject _waitSignObj;
        private GameObject _fillObj;
        private Image _fillImage;
        private TMP_Text _fillText;
        private DownloadButtonTipState _downloadState;
        private int _value;
        private SegmentDownloadWidget _downloadWidget;
        
        protected override void Initialize()
        {
            base.Initialize();
            // The segment download widget sits on this same transform; SetWaitState later gives it
            // the word's segment and DownloadFinish.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
        }

        protected override void OnDispose()
        {
            // Skips cleanup when the GameObject is already gone.
            if(gameObject == null) return;
            _button.onClick.RemoveAllListeners();
            _downloadWidget?.ClearCallback();
        }

        public void Init(WordTableProxy proxy,WordDownloadProxy downloadProxy)
        {
            _proxy = proxy;
            _downloadProxy = downloadProxy;
            _button.onClick.AddListener(OnClickCallBack);
        }

        public void Refresh(string word,WordType compareType)
        {
            this.word = word;
            _text.text = word;
            _isDownload = false;
            _isDownloading = false;
            // The lists are checked in priority order, so a word in both the skip list and the
            // wrong list shows as 已跳过.
            if (_proxy.skipWordList.Contains(word))
                TheType = WordType.已跳过;
            else if (_proxy.wrongWordsList.Contains(word))
                TheType = WordType.学错字;
            else if (_proxy.learnedWordsList.Contains(word))
                TheType = WordType.已学习;
            else
                TheType = WordType.未学习;
            // compareType 全部 shows every cell; any other value shows only cells of that state.
            if (compareType == WordType.全部 || compareType == _theType)
                this.gameObject.SetActive(true);
            else
                this.gameObject.SetActive(false);
            // Same value handling as DownloadStateUpdate, but without its transition checks: -1
            // hides the overlay, 2 shows the wait state, and anything else shows progress.
            _tempValue = _downloadProxy.GetDownloadValue(word);
            if (_tempValue == -1)
            {
                HideDownloadObject();
                return;
            }
            _isDownloading = true;
            if (_tempValue == 2)
            {
                SetWaitState();
                return;
            }
            // SetStartDownloadState resets the fill to 0, so the real value is applied right after
            // it.
            SetStartDownloadState();
            SetFillValue(_tempValue);
        }
        
        public void OnClickCallBack()
        {
            if(_proxy == null) 
                _proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
            // The gates run in order: TV click allowance, a 0.2 click interval, the skip tip
            // having been shown, and an in-progress download, which only plays a tip audio.
            if (!_proxy.IsCanClickOnTV()) return;
            if (!_proxy.IsInClickTime(0.2f)) return;
            if (_guideProxy == null) _guideProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            if (!_guideProxy.HasShowSkipTip) return;
            if (_isDownloading)
            {
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_play_tip_audio");
                return;
            }
            // The click scale uses the configured curve from ComplexData, or a constant curve when
            // ComplexData is null.
            var curve = AppCore.ComplexData != null 
                ? AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve) 
                : AnimationCurve.Constant(0, 1, 0);
            // The mask blocks input during the 0.2 second scale and is closed first thing in
            // OnComplete; SetLink ties the tween to this GameObject.
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
            transform.DOScale(1.2f, 0.2f).SetEase(curve).SetLink(gameObject).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendChineseTable(SharjahEventProxy.ChineseTableModule.汉字);
                _proxy.autoWord = null;
                // Words outside freeWords need VIP, and this check comes before any download
                // check.
                if (!_proxy.isVip && !_proxy.freeWords.Contains(word))
                {
                    AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_字表);
                    return;
                }
                // The cached flag skips the segment check; otherwise IsDownloadWord performs the
                // check and caches the result.
                if (_isDownload)
                {
                    AppCore.Facade.SendNotification("wordtablecmds_table_to_study_window", word);
                    return;
                }
                if (IsDownloadWord())
                {
                    AppCore.Facade.SendNotification("wordtablecmds_table_to_study_window", word);
                    return;
                }
                // Records this word as autoWord only when the download proxy reports no download
                // state and autoWord is still null; the download request is sent regardless.
                if (_downloadProxy.IsWordDownloadStateNone() && _proxy.autoWord == null)
                    _proxy.autoWord = word;
                AppCore.Facade.SendNotification("wordtablecmds_start_download", word);
            });
        }

        private bool IsDownloadWord()
        {
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var downloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            // The word counts as downloaded when its target segment needs no update, and the
            // result is cached in _isDownload.
            _isDownload = !downloadProxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(word));
            return _isDownload;
        }

        public void SetStyle(WordStyle style)
        {
            _style = style;
            // Takes the cell's current background sprite as the unlearned sprite, writing it into
            // the passed style. OnWordTypeChange leaves the sprite alone until a style exists, so
            // the background still holds its initial sprite the first time this runs.
            _style.unlearnedSprite = _bg.sprite;
            OnWordTypeChange(_theType);
        }
        
        private void OnWordTypeChange(WordType wordType)
        {
            // Without a style only the type is recorded; SetStyle applies the look later.
            if (_style != null)
            {
                // WordType.全部, or any value without a case, leaves the sprite and colour
                // unchanged.
                switch (wordType)
                {
                    case WordType.学错字:
                        _bg.sprite = _style.wrongSprite;
                        _text.color = _style.wrongWordColor;
                        break;
                    case WordType.已学习:
                        _bg.sprite = _style.learnedSprite;
                        _text.color = _style.learnedWordColor;
                        break;
                    case WordType.未学习:
                        _bg.sprite = _style.unlearnedSprite;
                        _text.color = _style.unlearnedWordColor;
                        break;
                    case WordType.已跳过:
                        _bg.sprite = _style.skipSprite;
                        _text.color = _style.skipWordColor;
                        break;
                }
            }
            _theType = wordType;
        }

        public void SetStartDownloadState()
        {
            _downloadState = DownloadButtonTipState.开始状态;
            SetObjActive(_downloadObj, true);
            SetObjActive(_waitSignObj, false);
            SetObjActive(_fillObj, true);
            if(_fillImage != null)
                SetObjActive(_fillImage.gameObject, true);
            if(_fillText != null)
                SetObjActive(_fillText.gameObject, true);
            // Dims the background to alpha 0.6 and the text to 0.3 while keeping the text's RGB;
            // HideDownloadObject restores full alpha.
            _bg.color = new Color(1,  1, 1, 0.6f);
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 0.3f);
            SetFillValue(0);
        }

        /// <summary>
        /// Passing isCloseFill as false keeps the progress bar visible; the percentage text is
        /// hidden either way.
        /// </summary>
        public void SetWaitState(bool isCloseFill = true)
        {
            _downloadState = DownloadButtonTipState.等待中;
            SetObjActive(_downloadObj, true);
            SetObjActive(_waitSignObj, true);
            if(isCloseFill)
                SetObjActive(_fillObj, false);
            if (isCloseFill && _fillImage != null)
                SetObjActive(_fillImage.gameObject, false);
            if(_fillText != null)
                SetObjActive(_fillText.gameObject, false);
            _bg.color = new Color(1, 1, 1, 0.6f);
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 0.6f);
            SetFillValue(0);
            // Registers DownloadFinish for this word's segment, so the cell reacts when that
            // segment's download ends.
            _downloadWidget?.Init(new[] { _segmentProxy.GetTargetWordSegmentName(word) }, null, null, DownloadFinish);
        }

        private void DownloadFinish(Exception ex)
        {
            // The exception is not inspected; the word is removed from the download proxy and the
            // overlay state is re-read.
            _downloadProxy.RemoveWord(word);
            DownloadStateUpdate();
        }
        
        public void SetFillValue(float value)
        {
            // Values above 1 are clamped. The text is floored and capped at 99: 0.996 gives 99.6,
            // floored to 99, and 1.0 gives 100, capped to 99, so it never reads 100%.
            if (value > 1) value = 1;
            if (_fillImage != null)
                _fillImage.fillAmount = value;
            if (_fillText != null)
            {
                _value = Mathf.FloorToInt(value * 100);
                if (_value > 99) _value = 99;
                _fillText.text = $"{_value}%";
            }
        }
        
        public void HideDownloadObject()
        {
            // Returns early when the overlay is already in state None, so repeated calls touch
            // neither the colours nor the widget callback.
            if (_downloadState == DownloadButtonTipState.None) return;
            _downloadObj.SetActive(false);
            _downloadState = DownloadButtonTipState.None;
            _bg.color = Color.white;
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 1f);
            _downloadWidget?.ClearCallback();
        }
        
        public void DownloadStateUpdate()
        {
            // No tracking is needed once the word is known to be downloaded, and nothing can be
            // done before Refresh and Init.
            if (_isDownload) return;
            if (word == null || _proxy == null)
                return;
            // Skips the value lookup when this cell shows no download and the proxy reports no
            // download state at all.
            if (!_isDownloading && _downloadState == DownloadButtonTipState.None && _downloadProxy.IsWordDownloadStateNone())
                 return;
            _tempValue = _downloadProxy.GetDownloadValue(word);
            if (_tempValue == -1)
            {
                // A cell that was downloading and now has no entry has finished, so the segment
                // check re-runs and caches _isDownload before the overlay is hidden.
                if (_isDownloading )
                {
                    _isDownloading = false;
                    IsDownloadWord();
                }
                HideDownloadObject();
                return;
            }
            _isDownloading = true;
            if (_tempValue == 2)
            {
                // Each state is entered only on a change, because SetWaitState re-registers the
                // download callback and SetStartDownloadState resets the fill to 0.
                if (_downloadState != DownloadButtonTipState.等待中)
                {
                    SetWaitState();
                }
            }
            else
            {
                if (_downloadState != DownloadButtonTipState.开始状态)
                {
                    SetStartDownloadState();
                }
                SetFillValue(_tempValue);
            }
        }

        private void SetObjActive(GameObject obj,bool value)
        {
            // Null objects and calls that would not change the state are ignored.
            if(obj == null) return;
            if (value == obj.activeSelf) return;
            obj.SetActive(value);
        }
        
        protected WtWordWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
            _bg = transform.GetComponent<Image>();
            _text = transform.GetComponentInChildren<TMP_Text>();
            // _downloadObj must be found first, because the wait sign and progress objects are
            // looked up beneath it.
            _downloadObj = BaseView.FindObject("下载", transform);
            _waitSignObj = BaseView.FindObject("等待", _downloadObj.transform);
            _fillObj = BaseView.FindObject("下载进度", _downloadObj.transform);
            _fillImage = BaseView.FindObject("下载进度/Fill", _downloadObj.transform).GetComponent<Image>();
            _fillText = BaseView.FindObject("下载进度/Text", _downloadObj.transform).GetComponent<TMP_Text>();
        }
    }
}
