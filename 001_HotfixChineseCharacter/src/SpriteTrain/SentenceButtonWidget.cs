/*
 * Shows a sentence's listen button, which the caller reveals with a refresh effect and fills with
 * the sentence to replay. A click sends a notification carrying the stored sentence, at most once
 * per 1.5 seconds. PlayAudio only animates the sound-wave icon for the given time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SentenceButtonWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/sentencebutton.prefab";

        private PlayAudioIconWidget _audioIcon;

        private Button _button;

        private Vector3 _scale;

        private GameObject _refreshedEffect;

        private float _timer;

        /// <summary>
        /// Sentence sent with the replay notification. It is null until ShowListenItem runs.
        /// </summary>
        private string _currentSentences;

        protected override void Initialize()
        {
            var laBaParent = BaseView.FindObject("LaBaParent", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(laBaParent.transform);
            GameObject[] soundWaves = { laBaParent.transform.Find("LaBa1").gameObject, laBaParent.transform.Find("LaBa2").gameObject };
            _audioIcon.SetSoundWaves(soundWaves);

            // The prefab's scale is recorded before hiding so that ShowListenItem can restore it.
            // Hiding scales the object to zero instead of deactivating it.
            _scale = transform.localScale;
            HideListenItem();

            _button.onClick.AddListener(OnPlayAudioButtonDown);
        }

        public void ShowListenItem(string sentence)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            App.Main.EffectManager.PlayHolders(_refreshedEffect.name, _refreshedEffect);

            _currentSentences = sentence;
            transform.localScale = _scale;
        }

        public void HideListenItem()
        {
            transform.localScale = Vector3.zero;
        }

        public void PlayAudio(float time)
        {
            _audioIcon.Play(time);
        }

        public void OnPlayAudioButtonDown()
        {
            // _timer starts at 0, and any click within 1.5 seconds of the last accepted one is
            // dropped. For example, after a click accepted at 10.0, a click at 11.2 is ignored and
            // one at 11.6 passes.
            if (Time.realtimeSinceStartup - _timer < 1.5f)
            {
                return;
            }
            _timer = Time.realtimeSinceStartup;
            AppCore.Facade.SendNotification("spritetraincommoncmds_specila_play_word_audio",
                _currentSentences);
        }

        protected SentenceButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _button = BaseView.FindObject("LaBaParent", transform).GetComponent<Button>();
            _refreshedEffect = BaseView.FindObject("通用变身效果01_UI层", transform);
        }
    }
}
