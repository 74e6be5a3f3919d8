/*
 * Drives one tab button in the main menu bar. InitFinder caches the icons, title text and selected
 * background under "普通图". Call UpdateBarIndex before InitItemData, because the click sound is
 * chosen from _barIndex at that point. LoadItem fetches the colored and gray tab icons, and
 * CheckIsSelectState is called on every tab with the chosen index to switch selected and
 * unselected looks. A click reports the index through the registered callback and plays the tab's
 * voice clip; OnDispose destroys the loaded textures.
 */
namespace Hotfix.ChineseCharacter.AgeReading
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using XPI;

    public class ArMainMenuItemWidget : ArOptionItemBaseWidget
    {
        private int _barIndex;
        private bool _isSelect;
        private Color _normalColor;
        private Color _chooseColor;

        /// <summary>
        /// The selected font size, 28, is smaller than the normal size, 30.
        /// </summary>
        private int _normalSize = 30;
        private int _chooseSize = 28;
        
        public int BarIndex
        {
            get { return _barIndex; }
        }

        private Action<int, bool> _clickCallback;
        private AgeReadingAreaData _ageReadingAreaData;

        private string _clickSoundPath;

        private Texture2D _texture;
        private Texture2D _texture2;
        private AudioClip _tempClip;

        private RawImage _normalIcon;
        private RawImage _chooseIcon;
        private TMP_Text _titleText;
        private GameObject _chooseBgObj;

        /// <summary>
        /// Requires InitFinder to have run, since _titleText is used directly; the title starts in
        /// the normal color.
        /// </summary>
        public void InitItemData(AgeReadingAreaData ageReadingAreaData, Color normalColor, Color chooseColor,
            int allCount)
        {
            _ageReadingAreaData = ageReadingAreaData;
            _normalColor = normalColor;
            _chooseColor = chooseColor;

            _titleText.text = _ageReadingAreaData.style.fieldData.title;
            _titleText.color = _normalColor;
            SetAudioPath(allCount);
            _isIgnoreClickSound = true;
        }

        /// <summary>
        /// Picks a sound by the tab's distance from the nearer end of the bar, checking the
        /// branches in order. With allCount 7: index 0 or 6 gets 01007, 5 gets 01008, 4 gets 01009
        /// (4 == 7-3), and 3 gets 01010; with allCount 10, index 4 or 5 falls through to 01011.
        /// </summary>
        private void SetAudioPath(int allCount)
        {
            if (_barIndex == 0 || _barIndex == allCount - 1)
            {
                _clickSoundPath = "agereading.seg/audio/sound/sfxcgtz01007.ogg";
            }
            else if ((_barIndex == 1) | (_barIndex == allCount - 2))
            {
                _clickSoundPath = "agereading.seg/audio/sound/sfxcgtz01008.ogg";
            }
            else if (_barIndex == 2 || _barIndex == allCount - 3)
            {
                _clickSoundPath = "agereading.seg/audio/sound/sfxcgtz01009.ogg";
            }
            else if (_barIndex == 3 || _barIndex == allCount - 4)
            {
                _clickSoundPath = "agereading.seg/audio/sound/sfxcgtz01010.ogg";
            }
            else
                _clickSoundPath = "agereading.seg/audio/sound/sfxcgtz01011.ogg";
        }

        /// <summary>
        /// Sets the index that SetAudioPath, the click callback and CheckIsSelectState all compare
        /// against.
        /// </summary>
        public void UpdateBarIndex(int index)
        {
            _barIndex = index;
        }

        public void SetClickCallback(Action<int, bool> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// Runs only while "普通图" is inactive, so after one successful load later calls do nothing.
        /// If either texture fails, is cancelled, or the widget is disposed, the method returns
        /// with "普通图" still hidden and the placeholder shown, so the next call retries both loads.
        /// </summary>
        public async UniTask LoadItem(bool isChoose = false)
        {
	        var go = FindObject("普通图", transform);
	        if (!go.activeSelf)
	        {
		        bool isBlockingLoadSpriteEnd;
		        (isBlockingLoadSpriteEnd, _texture) = await AgeReadingProxy.ageReadingCommonProxy
			           .LoadServerTexture(_ageReadingAreaData.style.fieldData.tabIcon,
				            _ageReadingAreaData.style.fieldData.title).SuppressCancellationThrow();
		        if (IsDisposed || isBlockingLoadSpriteEnd || _texture == null)
			        return;

		        // The colored tabIcon goes on the selected icon; the gray tabGrayIcon below goes
		        // on the unselected icon.
		        _chooseIcon.texture = _texture;

		        bool isBlockingLoadGrayIconEnd;
		        (isBlockingLoadGrayIconEnd, _texture2) = await AgeReadingProxy.ageReadingCommonProxy
			           .LoadServerTexture(_ageReadingAreaData.style.fieldData.tabGrayIcon,
				            _ageReadingAreaData.style.fieldData.title).SuppressCancellationThrow();
		        if (IsDisposed || isBlockingLoadGrayIconEnd || _texture2 == null)
			        return;

		        _normalIcon.texture = _texture2;

		        FindObject("普通图", transform).SetActive(true);
		        FindObject("缺省图", transform).SetActive(false);
	        }
        }

        /// <summary>
        /// Destroys the textures held by both RawImages and by the cached fields, then nulls each
        /// reference.
        /// </summary>
        private void ReleaseAssets()
        {
            if (_chooseIcon != null)
            {
                if (_chooseIcon.texture != null)
                {
                    GameObject.Destroy(_chooseIcon.texture);
                }

                _chooseIcon.texture = null;
            }

            if (_normalIcon != null)
            {
                if (_normalIcon.texture != null)
                {
                    GameObject.Destroy(_normalIcon.texture);
                }

                _normalIcon.texture = null;
            }

            if (_texture != null)
            {
                GameObject.Destroy(_texture);
                _texture = null;
            }

            if (_texture2 != null)
            {
                GameObject.Destroy(_texture2);
                _texture2 = null;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ReleaseAssets();
        }

        protected override void OnClickAction()
        {
            base.OnClickAction();
            // The callback receives this tab's index and false before the voice clip starts.
            _clickCallback?.Invoke(_barIndex, false);
            PlayVoice();
        }

        /// <summary>
        /// The clip is downloaded on the first click and cached in _tempClip, named after the
        /// title, for later clicks. If the widget is disposed during the download or no clip comes
        /// back, nothing plays and the next click tries again.
        /// </summary>
        private async void PlayVoice()
        {
            if (_tempClip == null)
            {
                _tempClip = 
                    await AgeReadingProxy
                        .GetOnlineAudio(_ageReadingAreaData.style.fieldData.audioUrl);
                if (IsDisposed || _tempClip == null)
                    return;
                _tempClip.name = _ageReadingAreaData.style.fieldData.title;
            }

            Audio.Voice.Play(_ageReadingAreaData.style.fieldData.title, _tempClip); 
        }

        //是否选中该子项
        public bool CheckIsSelectState(int barIndex, bool isChangeContent = true, bool isIgnoreSound = false)
        {
            if (barIndex == _barIndex)
            {
                if (_isSelect)
                {
                    return true;
                }
                else
                {
                    if (!isIgnoreSound)
                        Audio.Sound.Play(_clickSoundPath);
                    _isSelect = true;
                    _normalIcon.gameObject.SetActive(false);
                    _chooseIcon.gameObject.SetActive(true);
                    _chooseBgObj.SetActive(true);

                    _titleText.color = _chooseColor;
                    _titleText.fontSize = _chooseSize;
                    if (isChangeContent)
                        AppCore.Facade.SendNotification("armainpanelcmds_select_main_menu_item",_barIndex);
                    return true;
                }
            }
            else
            {
                if (_isSelect)
                {
                    _isSelect = false;
                    _normalIcon.gameObject.SetActive(true);
                    _chooseIcon.gameObject.SetActive(false);

                    _chooseBgObj.SetActive(false);
                    _titleText.color = _normalColor;
                    _titleText.fontSize = _normalSize;
                }

                return false;
            }
        }

        protected override bool NeedCheckNetwork()
        {
            return false;
        }

        public string GetCurrentTitle()
        {
            return _ageReadingAreaData.style.fieldData.title;
        }

        public bool CheckIsReadHistoryBar()
        {
            return _ageReadingAreaData.moduleCode == "ChineseReadHistory";
        }

        /// <summary>
        /// Matches by the displayed title text. On a match it shows or hides this tab according to
        /// hasChoose and returns itself; otherwise it returns null, so callers can scan the tabs
        /// for the one named moduleName.
        /// </summary>
        public ArMainMenuItemWidget CheckIsChoose(string moduleName, bool hasChoose)
        {
            if (_titleText.text == moduleName)
            {
                if (hasChoose)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }

                return this;
            }
            else
            {
                return null;
            }
        }


        protected ArMainMenuItemWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this._normalIcon =
                FindObject("普通图/未选中图标", transform)
                    .GetComponent<RawImage>();
            this._chooseIcon =
                FindObject("普通图/选中图标", transform).GetComponent<RawImage>();
            this._titleText =
                FindObject("普通图/TtitleText(TMP)", transform).GetComponent<TMP_Text>();
            this._chooseBgObj =
                FindObject("普通图/选中背景", transform);
        }
    }
}
