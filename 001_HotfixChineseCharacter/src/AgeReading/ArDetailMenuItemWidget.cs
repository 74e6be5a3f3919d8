/*
 * Draws one tab of the detail menu strip: a title, a highlight image and a colour pair set by
 * InitData, with a width derived from the title length. A click plays the title's voice clip and
 * reports the tab's index to the owner's callback; the clip is downloaded once per URL and cached.
 * CheckIsSelectState is how the owner turns the highlight on or off, and it posts the select
 * notification only when the tab goes from unselected to selected.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading {
    public class ArDetailMenuItemWidget : ArOptionItemBaseWidget {
        #region 变量

        /// <summary>
        /// This tab's position in the group; sent to the click callback and compared in
        /// CheckIsSelectState.
        /// </summary>
        private int _barIndex;
        /// <summary>
        /// Tracks the highlight, so CheckIsSelectState restyles the tab only on a change.
        /// </summary>
        private bool _isSelect = false;
        private int _normalSize = 40;//默认字体大小
        private int _chooseSize = 53;//当前字体大小 

        private Color _normalColor;
        private Color _chooseColor;

        private Action<int> _clickCallback;

        private string _audioUrl;
        /// <summary>
        /// Cached clip for _audioUrl; cleared when InitData receives a different URL.
        /// </summary>
        private AudioClip _audioClip;

        private Image _chooseImage;
        private TMP_Text _titleText;
        private RectTransform _titleRectTrans;
        
        #endregion

        protected ArDetailMenuItemWidget(Transform transform) : base(transform) {
        }
        
        protected override void InitFinder() {
            base.InitFinder();
            _chooseImage = transform.GetComponent<Image>();
            _titleText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
            _titleRectTrans = _titleText.transform.GetComponent<RectTransform>();
        }

        #region 方法
        public void InitData(string title, string audioUrl, int barIndex,Color normalColor, Color chooseColor) {
            // The same URL keeps the downloaded clip, so a reused tab does not fetch it again.
            if (_audioUrl != audioUrl) {
                _audioUrl = audioUrl;
                _audioClip = null;
            }
            
            _barIndex = barIndex;
            _titleText.text = title;
            _normalColor = normalColor;
            _chooseColor = chooseColor;
            _titleText.color = normalColor;
            // Every InitData call leaves the tab unselected and in the normal colour.
            _isSelect = false;
            _chooseImage.enabled = false;
        }

        /// <summary>
        /// Titles of 1 or 2 characters give 250 and 3 give 300; each further character adds 40, so
        /// 5 characters give 380 and an empty title gives 180.
        /// </summary>
        public void UpdateItemRect() {
            var maxWidth = _titleText.text.Length switch {
                1 => 250,
                2 => 250,
                3 => 300,
                _ => 300 + (_titleText.text.Length - 3) * 40
            };
            _itemRectTrans.sizeDelta = new Vector2(maxWidth, _itemRectTrans.sizeDelta.y);
        }

        public bool CheckIsActive() {
            return gameObject.activeSelf;
        }

        /// <summary>
        /// The group collects this 分割线 object as the tab's divider.
        /// </summary>
        public GameObject GetLeft() {
            return FindObject("分割线", transform);
        }
        public GameObject GetRight() {
            return FindObject("分割线右", transform);
        }

        public override void HideItem() {
            if (!gameObject.activeSelf) {
                return;
            }
            base.HideItem();
        }

        public void SetClickCallback(Action<int> clickCallback) {
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// PlayVoice is not awaited, so the callback runs while the clip may still be loading.
        /// </summary>
        protected override void OnClickAction() {
            base.OnClickAction();
            PlayVoice();
            _clickCallback?.Invoke(_barIndex);
        }

        /// <summary>
        /// Fetches the clip only on first play and names it after the current title. Nothing plays
        /// if the item is disposed during the fetch or nothing comes back.
        /// </summary>
        private async void PlayVoice() {
            if (_audioUrl.IsNullOrEmpty() == false) {
                if (_audioClip == null) {
                    _audioClip = await AgeReadingProxy.GetOnlineAudio(_audioUrl, null);
                    if (IsDisposed || _audioClip == null) {
                        return;
                    }
                    _audioClip.name = _titleText.text;
                }
                Audio.Voice.Play(_titleText.text, _audioClip);
            }
        }

        /// <summary>
        /// Returns whether this tab matches barIndex and sets its look to match. Repeated calls
        /// with the same index change nothing, and the notification goes out only on becoming
        /// selected with isChangeContent true.
        /// </summary>
        public bool CheckIsSelectState(int barIndex, bool isChangeContent = true) {
            if (barIndex == _barIndex) {
                if (_isSelect) {
                    //已处于当前状态则直接返回true
                    return true;
                }
                else {
                    _isSelect = true;
                    _chooseImage.enabled = true;
                    _titleText.color = _chooseColor;
                    if (isChangeContent) {
                        AppCore.Facade.SendNotification("armainpanelcmds_select_detail_menu_item",_barIndex);
                    }

                    return true;
                }
            }
            else {
                if (_isSelect) {
                    _isSelect = false;
                    _chooseImage.enabled = false;
                    _titleText.color = _normalColor;
                }
                return false;
            }
        }
        #endregion
    }
}
