/*
 * Fades a panel made of its root Image and the Image on each direct child in or out together,
 * using DOTween. InitFinder collects the images, so it must have run before InitPanel or either
 * fade. InitPanel hides the panel at once with a zero-length fade.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackBackPanelWidget : BaseWidget
    {
        /// <summary>
        /// Index 0 holds the root's Image and index i holds child i-1's, so a root with two
        /// children gives a length of three.
        /// </summary>
        Image[] _backImages;
        public void InitPanel()
        {
            FadeHidePanel(0,null);
        }

        public void FadeShowPanel(float fadeTime, Action completeCallback)
        {
            gameObject.SetActive(true);
            bool isShown = false;
            for (int i = 0; i < _backImages.Length; i++)
            {
                // Shared flag so the callback runs only once, on the first image to finish.
                _backImages[i].DOFade(1, fadeTime).SetLink(gameObject).OnComplete(()=> 
                {
                    if (isShown) return;
                    isShown = true;
                    completeCallback?.Invoke();
                });
            }
        }
        /// <summary>
        /// The fades share one flag, so completeCallback runs and the object deactivates only once,
        /// when the first image finishes; the array always has at least the root entry.
        /// </summary>
        public void FadeHidePanel(float fadeTime = 0.5f, Action completeCallback = null)
        {
            bool isHide = false;
            for (int i = 0; i < _backImages.Length; i++)
            {
                _backImages[i].DOFade(0, fadeTime).SetLink(gameObject).OnComplete(() =>
                {
                    if (isHide) return;
                    isHide= true;
                    completeCallback?.Invoke();
                    gameObject.SetActive(false);
                });
            }
        }
        protected HlAttackBackPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _backImages = new Image[transform.childCount+1];
            _backImages[0] = transform.GetComponent<Image>();
            for (int i = 1; i < _backImages.Length; i++)
            {
                _backImages[i] = transform.GetChild(i-1).GetComponent<Image>();
            }
        }
    }
}
