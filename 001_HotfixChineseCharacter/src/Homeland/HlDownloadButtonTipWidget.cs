/*
 * Drives the tip under the download button in three looks: original, waiting, and downloading with
 * a percentage bar. Each Set…State method clears the bar and the label and then toggles the child
 * objects. _currentState changes only in SetOriState and SetDownloadingState. SetFillValue uses
 * _currentState to switch into the downloading look before it writes progress, so callers can feed
 * progress values directly.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 类注释：下载绿色按钮底部提示展示问题组件
    /// </summary>
    public partial class HlDownloadButtonTipWidget : BaseWidget
    {
        /// <summary>
        /// These are values for _currentState. SetWaitState has no constant of its own.
        /// </summary>
        private const int StateOri = 1;
        private const int StateDownloading = 2;

        private int _currentState;
        private int _fillValue;

        /// <summary>
        /// This is the bundle path of the tip prefab.
        /// </summary>
        public const string AB = "homelandspeiteatlas.seg/prefab/hldownloadbuttontip.prefab";

        public void ShowTip()
        {
            gameObject.SetActive(true);
            SetOriState();
        }

        public void ShowTipInWaiting()
        {
            gameObject.SetActive(true);
            SetWaitState();
        }

        public void HideTip()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 开启下载状态
        /// </summary>
        public void SetOriState()
        {
            FillText.SetActive(true);
            DownloadingProgress_Image.fillAmount = 0;
            FillText_TextMeshProUGUI.text = "";
            _fillValue = 0;
            CompleteDownload.SetActive(false);
            WaitDownload.SetActive(false);
            _currentState = StateOri;
        }

        /// <summary>
        /// 开启等待状态
        /// </summary>
        public void SetWaitState()
        {
            FillText.SetActive(false);
            DownloadingProgress_Image.fillAmount = 0;
            FillText_TextMeshProUGUI.text = "";
            _fillValue = 0;
            CompleteDownload.SetActive(false);
            WaitDownload.SetActive(true);
        }
        /// <summary>
        /// 开启正在下载状态
        /// </summary>
        public void SetDownloadingState()
        {
            FillText.SetActive(true);
            DownloadingProgress_Image.fillAmount = 0;
            FillText_TextMeshProUGUI.text = "";
            _fillValue = 0;
            CompleteDownload.SetActive(false);
            WaitDownload.SetActive(false);
            _currentState = StateDownloading;
        }
        /// <summary>
        /// The value is expected as a fraction. Values above 1 are clamped to 1, and negative
        /// values pass through unchanged.
        /// </summary>
        public void SetFillValue(float value)
        {
            if (value > 1)
            {
                value = 1;
            }
            // The first progress call after any other state resets the bar and label through
            // SetDownloadingState. Later calls skip this reset.
            if (_currentState != StateDownloading)
            {
                SetDownloadingState();
            }
            // The percent is floored. For example, 0.456 becomes 45, while 1 becomes 100 and is
            // then capped to 99 below. So the label never reads 100% even when the bar is full.
            _fillValue = Mathf.FloorToInt(value * 100);
            DownloadingProgress_Image.fillAmount = value;
            if (_fillValue > 99)
            {
                _fillValue = 99;
            }
            FillText_TextMeshProUGUI.text = _fillValue.ToString() + "%";
        }
    }
}
