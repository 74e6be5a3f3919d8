/*
 * Drives a UI Image's fill amount as a segmented progress bar with a fixed number of nodes.
 * InitProgressData stores the image and node count and builds a table from node index to fill
 * amount. SetTargetCountValue or SetLastCountValue then sets the current fill and the value to
 * animate to, and MoveProgressImage tweens to it with DOTween. InitProgressData must run before
 * any method that reads the table or the image.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class NodeProgressData
    {
        public int toolIndex;
        public Image progressImage;
        public int nodeCount;
        public float nextValue;
        /// <summary>
        /// Maps node index to fill amount; key 0 is always 0, and keys up to nodeCount exist only
        /// for counts 2 to 5.
        /// </summary>
        private Dictionary<int, float> _progressFillValueDic;

        public NodeProgressData()
        {
        }

        public void InitProgressData(int tIndex, Image proIma, int nCount)
        {
            toolIndex = tIndex;
            progressImage = proIma;
            nodeCount = nCount;
            SetProgressValue();
        }

        private void SetProgressValue()
        {
            _progressFillValueDic = new Dictionary<int, float>();
            _progressFillValueDic.Add(0, 0);

            // Any other nodeCount leaves only key 0, so SetTargetCountValue then logs an error and
            // returns, and SetLastCountValue throws on the missing key.
            switch (nodeCount)
            {
                case 2:
                    _progressFillValueDic.Add(1, 0.5f);
                    _progressFillValueDic.Add(2, 0.9f);
                    break;
                case 3:
                    _progressFillValueDic.Add(1, 0.35f);
                    _progressFillValueDic.Add(2, 0.65f);
                    _progressFillValueDic.Add(3, 0.95f);
                    break;
                case 4:
                    _progressFillValueDic.Add(1, 0.27f);
                    _progressFillValueDic.Add(2, 0.5f);
                    _progressFillValueDic.Add(3, 0.75f);
                    _progressFillValueDic.Add(4, 0.96f);
                    break;
                case 5:
                    _progressFillValueDic.Add(1, 0.21f);
                    _progressFillValueDic.Add(2, 0.41f);
                    _progressFillValueDic.Add(3, 0.6f);
                    _progressFillValueDic.Add(4, 0.8f);
                    _progressFillValueDic.Add(5, 0.98f);
                    break;
            }
        }

        public void SetTargetCountValue(int targetCount)
        {
            // Shows the segment ending at node targetCount: with 3 nodes and targetCount 2 the
            // fill jumps to 0.35 and nextValue becomes 0.65.
            var startCount = targetCount - 1;
            if (!_progressFillValueDic.ContainsKey(startCount) || !_progressFillValueDic.ContainsKey(targetCount))
            {
                Log.Error($"{progressImage.transform.parent}不存在目标节点数：{startCount} or {targetCount} 检查检查");
                return;
            }

            progressImage.fillAmount = _progressFillValueDic[startCount];
            nextValue = _progressFillValueDic[targetCount];
        }

        public void SetLastCountValue()
        {
            // Final segment runs from the last node's value to a full bar, for example 0.96 to 1
            // with 4 nodes.
            progressImage.fillAmount = _progressFillValueDic[nodeCount];
            nextValue = 1f;
        }

        public void SetFullState()
        {
            progressImage.fillAmount = 1;
        }

        public void SetEmptyState()
        {
            progressImage.fillAmount = 0;
        }

        public void MoveProgressImage(float duration, System.Action endCallback)
        {
            // SetLink ties the tween to the image's GameObject, so the tween is killed if that
            // object is destroyed.
            progressImage.DOFillAmount(nextValue, duration)
            .SetLink(progressImage.gameObject)
            .OnComplete(() =>
            {
                endCallback?.Invoke();
            });
        }
    }
}
