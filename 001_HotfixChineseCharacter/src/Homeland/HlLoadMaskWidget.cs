/*
 * Plays two kinds of full-screen transition over a scene change: a sprite mask that dissolves in
 * and out by tweening the "_Dissolution" float on its material, and a plain black image that fades
 * its alpha. Each full sequence covers the screen, calls the first callback while fully covered,
 * then uncovers and calls the second. ShowLoadingMask and HideLoadingMask split the black fade
 * into two separate calls. InitFinder must have located Mask and BlackMask before any of these
 * methods run. Every tween is linked to a GameObject through SetLink, so DOTween kills it when
 * that object is destroyed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.Audio;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    // view
    public class HlLoadMaskWidget : BaseWidget
    {
        protected Material _loadingMat;

        public const string AB = "homeland.seg/prefab/hlloadmask.prefab";

        public void StartShowLoadingMask(string spritePath, Action inMaskCallback, Action maskShowEndCallback)
        {
            // The sprite is loaded only on the first call, and the material is captured at the
            // same time. Later calls reuse both, so spritePath is ignored on them.
            if (Mask_Image.sprite == null)
            {
                Mask_Image.sprite = AppCore.Res.Load<Sprite>(spritePath).Result;
                
                _loadingMat = Mask_Image.material;
            }

            // This resets the value to 0.66, the same value the outro returns to, so every run
            // starts from the same state. Timeline: 0.66 to 0 over 0.5s, then inMaskCallback, a
            // 0.25s delay, and 0 back to 0.66 over 0.5s. The end callback fires about 1.25s after
            // the start.
            _loadingMat.SetFloat("_Dissolution", 0.66f);
            
            //敬请期待二字出现
            Mask.SetActive(true);
            
            Sound.Play("homeland.seg/audio/sound/sfxcgjld02033.ogg");
            
            // mask出现效果
            _loadingMat.DOFloat(0, "_Dissolution", 0.5f).SetEase(Ease.Linear).OnComplete(delegate()
            {
                //mask出现结束，调用回调切换场景
                inMaskCallback?.Invoke();
            
                // This second sound plays only after inMaskCallback has returned.
                Sound.Play("homeland.seg/audio/sound/sfxcgjld02034.ogg");
            
                //mask消失效果
                _loadingMat.DOFloat(0.66f, "_Dissolution", 0.5f).SetEase(Ease.Linear).SetDelay(0.25f).OnComplete((() =>
                {
                    //隐藏mask
                    Mask.SetActive(false);
                    
                    // Here the end callback runs after Mask is deactivated, which is the reverse
                    // of the order in ShowBlackMask.
                    maskShowEndCallback?.Invoke();
                })).SetLink(gameObject);
            }).SetLink(gameObject);
        }
        
        /// <summary>  ///  显示过场黑色背景
        /// 
        /// </summary>
        /// <param name="inMaskCallback">遮罩完全遮住后的回调</param>
        /// <param name="maskShowEndCallback">遮罩渐消息后调用</param>
        public void ShowBlackMask(Action inMaskCallback, Action maskShowEndCallback)
        {
            BlackMask.SetActive(true);
            
            Color hideColor = new Color(0,0,0,0);
            Color showColor = new Color(0,0,0,1);
            var image = BlackMask.GetComponent<Image>();
            
            // Forcing alpha to 0 makes the fade always start from transparent, even if an earlier
            // fade left the image opaque. The whole sequence takes 0.125s + 0.125s = 0.25s.
            image.color = hideColor;
            
            // mask出现效果
            image.DOColor(showColor,0.125f).OnComplete( () =>
            {
                //mask出现结束，调用回调切换场景
                inMaskCallback?.Invoke();

                //mask消失效果
                image.DOColor(hideColor, 0.125f).OnComplete( () =>
                {
                    // This runs while BlackMask is still active, so the callback sees the mask
                    // object enabled.
                    maskShowEndCallback?.Invoke();
                    //隐藏mask
                    BlackMask.SetActive(false);
                }).SetLink(BlackMask);
                
            }).SetLink(BlackMask);
        }
        
        /// <summary>
        /// This is only the fade-in half, taking 0.25s from transparent to opaque. It leaves
        /// BlackMask active and opaque, so it is meant to be followed by HideLoadingMask.
        /// </summary>
        public void ShowLoadingMask(Action endCallback)
        {
            BlackMask.SetActive(true);

            Image image = BlackMask.GetComponent<Image>();
            Color hideColor = new Color(0, 0, 0, 0);
            Color showColor = new Color(0, 0, 0, 1);
            image.color = hideColor;
            image.DOColor(showColor, 0.25f).OnComplete( () =>
            {
                endCallback?.Invoke();
            }).SetLink(BlackMask);
        }
        
        /// <summary>
        /// The fade starts from whatever color the image currently has and does not activate
        /// BlackMask. With the defaults it fades out over 0.25s with no delay. When it finishes,
        /// the callback runs first and then the object is hidden.
        /// </summary>
        public void HideLoadingMask(Action endCallback, float delayTime = 0,float time = 0.25f)
        { 
            Image image = BlackMask.GetComponent<Image>();
            Color hideColor = new Color(0, 0, 0, 0);
            image.DOColor(hideColor, time).SetDelay(delayTime).OnComplete( () =>
            {
                endCallback?.Invoke();
                
                BlackMask.SetActive(false);
            }).SetLink(BlackMask);
        }

        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject BlackMask { get; private set; }
        public Image BlackMask_Image { get; private set; }

        protected HlLoadMaskWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The children are found by the names "Mask" and "BlackMask" under this widget's
        /// transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            BlackMask = BaseView.FindObject("BlackMask", transform);
            BlackMask_Image = BlackMask.GetComponent<Image>();
        }
    }
}
