/*
 * A confirm button that stays scaled to zero until ShowButton grows it in with a sound. When
 * pressed, it sends a confirm notification and plays a click sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SentenceSureButtonWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/sentencesurebutton.prefab";

        private Button _button;

        protected override void Initialize()
        {
            transform.localScale = Vector3.zero;
            _button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            // Unity's overloaded null check is also true for a destroyed GameObject, and in that
            // case the listeners are left alone.
            if (gameObject == null)
            {
                return;
            }
            _button.onClick.RemoveAllListeners();
        }

        public void ShowButton()
        {
            // Input stays off during the 0.3 second grow and comes back only when the tween
            // completes, so the button can't be pressed while half-scaled.
            _button.interactable = false;
            transform.DOScale(1f, 0.3f).SetLink(gameObject).OnComplete(delegate 
            {
                _button.interactable = true;
            });
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01017.ogg", Token);
        }

        public void SetButtonInteractable(bool interactable)
        {
            _button.interactable = interactable;
        }

        void OnClickButton()
        {
            AppCore.Facade.SendNotification("spritetraincommoncmds_click_sentence_sure_button");
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01002.ogg", Token);
        }

        protected SentenceSureButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
        }
    }
}
