/*
 * Implements one selectable entry in the history detail menu, tied to a single play module type.
 * It keeps its starting background and icon sprites as its normal look. When CheckIsSelectState
 * matches its type, it bolds and whitens the title, sends a selection notification, and loads the
 * selected sprites asynchronously the first time, reusing them afterward. A click reports its type
 * to the callback from SetClickCallback. The menu group then passes that type back out to every
 * item.
 */
using Cysharp.Threading.Tasks;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArHistoryDetailMenuItemWidget : ArOptionItemBaseWidget
    {
        private AgeReadingProxy.PlayModuleType _moduleType;
        private bool _isSelect = false;
        /// <summary>
        /// This is the title colour for the unselected state, restored whenever the item loses
        /// selection.
        /// </summary>
        private Color _normalColor = new Color(0.792f, 0.631f, 0.439f, 1f);
        /// <summary>
        /// The normal sprites are captured in InitData. The chosen sprites stay null until the
        /// first selection loads them, and are cached from then on.
        /// </summary>
        private Sprite _normalBgSprite = null;
        private Sprite _chooseBgSprite = null;
        private Sprite _normalIconSprite = null;
        private Sprite _chooseIconSprite = null;
        private Action<AgeReadingProxy.PlayModuleType> _clickCallback;
        
        private Image _bgImage;
        private Image _iconImage;
        private TMP_Text _titleText;

        protected ArHistoryDetailMenuItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _bgImage = gameObject.GetComponent<Image>();
            _iconImage = BaseView.FindObject("Icon", transform).GetComponent<Image>();
            _titleText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }

        public void InitData(AgeReadingProxy.PlayModuleType moduleType)
        {
            _moduleType = moduleType;
            // Whatever sprites are present at this moment become the look that SetImageNormalState
            // restores, so InitData must run before the item is first selected.
            _normalBgSprite = _bgImage.sprite;
            _normalIconSprite = _iconImage.sprite;
        }

        public bool CheckIsShow(AgeReadingProxy.PlayModuleType moduleType)
        {
            return _moduleType == moduleType;
        }

        public override void HideItem()
        {
            // Skips the base hide when the object is already inactive, so InitGroup can call this
            // on every refresh without repeating the base hide.
            if (!gameObject.activeSelf)
            {
                return;
            }

            base.HideItem();
        }

        public void SetClickCallback(Action<AgeReadingProxy.PlayModuleType> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        protected override void OnClickAction()
        {
            base.OnClickAction();
            _clickCallback?.Invoke(_moduleType);
        }

        /// <summary>
        /// Returns whether this item matches the given type. Visual changes and the notification
        /// happen only on a state change, so repeating the same type sends nothing more.
        /// </summary>
        public bool CheckIsSelectState(AgeReadingProxy.PlayModuleType playModuleType)
        {
            if (_moduleType == playModuleType)
            {
                if (_isSelect)
                {
                    return true;
                }

                _isSelect = true;
                SetImageSelectState();
                // The title shows the enum name itself, wrapped in a TextMeshPro bold tag while
                // selected.
                _titleText.text = $"<b>{_moduleType}</b>";
                _titleText.color = Color.white;
                // The panel listens for this notification to switch the content group to the same
                // module type.
                AppCore.Facade.SendNotification("armainpanelcmds_select_history_detail_menu_item", _moduleType);
                return true;
            }
            else
            {
                if (!_isSelect)
                {
                    return false;
                }

                _isSelect = false;
                SetImageNormalState();
                _titleText.text = $"{_moduleType}";
                _titleText.color = _normalColor;
                return false;
            }
        }

        /// <summary>
        /// Because this is async void, the caller does not wait for it. The title changes at once,
        /// while the sprites change once loading finishes. Each load stops early if the widget is
        /// disposed or Token is cancelled, leaving the old sprites in place.
        /// </summary>
        private async void SetImageSelectState()
        {
            if (_chooseBgSprite == null)
            {
                var (cancel, res) = await AppCore.Res
                    .LoadAsync<Sprite>("agereading.seg/ui/historydetailpanel/底板_选中.png",
                        Token).AsUniTask().SuppressCancellationThrow();
                if (IsDisposed || cancel)
                {
                    return;
                }
                _chooseBgSprite = res.Result;
            }

            if (_chooseIconSprite == null)
            {
                var path = "";
                switch (_moduleType)
                {
                    case AgeReadingProxy.PlayModuleType.视频:
                        path = "agereading.seg/ui/historydetailpanel/视频图标_选中.png";
                        break;
                    case AgeReadingProxy.PlayModuleType.音频:
                        path = "agereading.seg/ui/historydetailpanel/音频图标_选中.png";
                        break;
                    // Any module type other than 视频 and 音频 falls through to the 绘本 icon.
                    default:
                        path = "agereading.seg/ui/historydetailpanel/绘本图标_选中.png";
                        break;
                }

                var (cancel, res) = await AppCore.Res.LoadAsync<Sprite>(path, Token)
                    .AsUniTask().SuppressCancellationThrow();
                if (IsDisposed || cancel)
                {
                    return;
                }
                _chooseIconSprite = res.Result;
            }

            _bgImage.sprite = _chooseBgSprite;
            _iconImage.sprite = _chooseIconSprite;
        }

        private void SetImageNormalState()
        {
            _bgImage.sprite = _normalBgSprite;
            _iconImage.sprite = _normalIconSprite;
        }
    }
}
