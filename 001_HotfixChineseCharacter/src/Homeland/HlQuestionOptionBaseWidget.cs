/*
 * Shows one answer character on a button. InitOption sets the text, resets scale, sprite and
 * animator, and wires the button to pass Word to the bar's callback after a click sound. The bar
 * locks or unlocks it through SetIsCanClick and, after a choice, calls SetRightState to swap in
 * the right-answer sprite or SetWrongState to shake and shrink it.
 */
using System;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlQuestionOptionBaseWidget : BaseWidget
    {
        /// <summary>
        /// The bar compares this to the clicked word and the target word.
        /// </summary>
        public string Word { get; private set; }

        private Action<string> _clickCallback;

        // 选项按钮
        private Button _optionButton;

        private TMP_Text _optionWord;

        public void InitOption(Sprite norSprite, string word, Action<string> clickCallback)
        {
            Word = word;

            // 设置面板字符串
            _optionWord.text = Word;
            // 设置点击响应
            _clickCallback = clickCallback;
            // 将按钮的缩放调回从父物体继承到的缩放
            transform.localScale = Vector3.one;
            // Removed again in OnDispose.
            _optionButton.onClick.AddListener(OnClickCallback);

            transform.GetComponent<Image>().sprite = norSprite;
            // Re-enabled because SetWrongState turns the animator off.
            transform.GetComponent<Animator>().enabled = true;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_optionButton != null)
            {
                _optionButton.onClick.RemoveListener(OnClickCallback);
            }
        }

        public void SetIsCanClick(bool isCan)
        {
            // Turns off only the Button component; the option stays visible.
            _optionButton.enabled = isCan;
        }

        private void OnClickCallback()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // 回调这个选项的汉字
            _clickCallback?.Invoke(Word);
        }

        public virtual async void SetRightState()
        {
            // 正确底板
            var res = await AppCore.Res.LoadAsync<Sprite>("_segment/ui/答题/正确底板裁剪.png", Token);
            // The load can finish after disposal, so the sprite is set only if loaded and the
            // widget is still alive.
            if (res.IsLoaded && !IsDisposed)
            {
                transform.GetComponent<Image>().sprite = res.Result;
            }
        }

        public virtual void SetWrongState()
        {
            // Animator off so it does not override the shake; DOKill drops earlier tweens on this
            // transform.
            transform.GetComponent<Animator>().enabled = false;
            transform.DOKill();
            // 错误
            var dir = Vector3.forward;
            float t = 0.06f;
            // Rotates +10, -20, +20, -10 degrees around z, ending at the start angle after 0.36 s,
            // then scales to 0 in 0.2 s.
            DOTween.Sequence()
                .Append(transform.DOBlendableLocalRotateBy(dir * 10, t).SetEase(Ease.Linear))
                .Append(transform.DOBlendableLocalRotateBy(dir * -10 * 2, t * 2).SetEase(Ease.Linear))
                .Append(transform.DOBlendableLocalRotateBy(dir * 10 * 2, t * 2).SetEase(Ease.Linear))
                .Append(transform.DOBlendableLocalRotateBy(dir * -10, t).SetEase(Ease.Linear))
                .Append(transform.DOScale(0, 0.2f))
                .SetLink(gameObject);
        }

        #region 节点处理

        protected HlQuestionOptionBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Button, Image and Animator are all read from the option's root object.
            _optionButton = transform.GetComponent<Button>();
            _optionWord = transform.GetChild(0).GetComponent<TMP_Text>();
        }

        #endregion
    }
}
