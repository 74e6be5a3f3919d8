/*
 * Wraps one answer-option GameObject and records its starting local position and the color of the
 * first Image among its children. Callers shrink or pulse the bubble with DOTween scale tweens
 * tied to a cancellation token and swap that Image's color for feedback. Reset puts position,
 * scale and color back to the recorded state.
 */
using System;
using System.Threading;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class OptionBubble
    {
        GameObject _bubble;
        Vector3 _originLocalPos;
        Color _originColor;

        public GameObject Bubble => _bubble;

        /// <summary>
        /// The baseline is captured here, so the bubble must already be at its resting position and
        /// color when it is wrapped.
        /// </summary>
        public OptionBubble(GameObject bubble)
        {
            _bubble = bubble;
            _originLocalPos = bubble.transform.localPosition;
            _originColor = bubble.GetComponentInChildren<Image>().color;
        }


        public async UniTask ShakeHide(CancellationToken token)
        {
            await _bubble.transform.DOScale(Vector3.zero, 0.3f).SetToken(token).GetAwaiter();
        }

        public void ToErrorColor()
        {
            _bubble.GetComponentInChildren<Image>().color = new Color(0.9882353f, 0.5254902f, 0.5254902f);
        }

        public void ToCorrectColor()
        {
            _bubble.GetComponentInChildren<Image>().color = new Color(0.5176471f, 0.8235294f, 0.3647059f);
        }

        public void Reset()
        {
            _bubble.transform.localPosition = _originLocalPos;
            _bubble.transform.localScale = Vector3.one;
            _bubble.GetComponentInChildren<Image>().color = _originColor;
        }

        /// <summary>
        /// Four yoyo loops of 0.08 seconds scale to 0.8 and back twice, so the bubble ends at its
        /// starting scale.
        /// </summary>
        public void PlayGuide(CancellationToken token)
        {
            _bubble.transform.DOScale(0.8f, 0.08f)
                .SetLoops(4, LoopType.Yoyo)
                .SetToken(token)
                .GetAwaiter();
        }
    }
}
