/*
 * Shows a word card caught while fishing. SetWord writes the word into the card's text child, and
 * ShowThisItem starts loading the word's voice clip without waiting for it, then runs the base
 * reveal. FlyToPos plays a disappear effect and sound, hides the card, unregisters it from the
 * fishing widget and destroys it two seconds later. SetWord has to run before ShowThisItem for any
 * audio to play, because PlayWordAudio does nothing while the stored word is null or empty.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkCardItemWidget : HlParkFishingItemBaseWidget
    {
        /// <summary>
        /// Looked up again on every SetWord call, from the text child under the card's "记忆翻字-字卡"
        /// object.
        /// </summary>
        protected TMPro.TextMeshPro _textMeshPro;
        private string _readWord;
        private AudioClip _wordAudioClip;

        protected HlParkCardItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetWord(string word)
        {
            _readWord = word;
            //在组件子物体下获取组件
            _textMeshPro = BaseView.FindObject("记忆翻字-字卡/Text (TMP)", transform).GetComponent<TMPro.TextMeshPro>();
            XPI.Log.Info($"word:{word}==={_textMeshPro.name}", Color.red);
            _textMeshPro.text = _readWord;
        }

        public async void PlayWordAudio()
        {
            if (!string.IsNullOrEmpty(_readWord))
            {
                (bool isSuccess, AudioClip audioClip) =
                    await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(_readWord)
                        .SuppressCancellationThrow();
                // When the load is cancelled, the suppressed tuple carries a default, null clip
                // instead of throwing, so it falls into the null check below.
                _wordAudioClip = audioClip;
                if (_wordAudioClip == null)
                {
                    XPI.Log.Info($"未加载到音频：{_readWord}", Color.red);
                    return;
                }

                Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
            }
        }

        public override float ShowThisItem()
        {
            // Not awaited: the voice starts whenever loading finishes, while the base reveal and
            // its 1.2-second wait are returned at once.
            PlayWordAudio();
            return base.ShowThisItem();
        }

        /// <summary>
        /// Returns 0, so the caller waits no flight time. The card leaves the fishing widget's item
        /// list immediately, but the GameObject stays alive two more seconds for the disappear
        /// effect and sound.
        /// </summary>
        public override float FlyToPos()
        {
            App.Main.EffectManager.HideHolders(_showEffect.name, _showEffect);
            GameObject effect = BaseView.FindObject("DisappearEffect", transform);
            App.Main.EffectManager.ShowHolders(effect.name, effect.gameObject);
            BaseView.FindObject("记忆翻字-字卡", transform).SetActive(false);
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgxzty029.ogg");
            Object.Destroy(gameObject, 2f);
            _fishingWidget.RemoveFishingItem(this.gameObject);
            return 0;
        }

        /// <summary>
        /// Replaces the base landing logic instead of calling it: a card only goes back to layer 0.
        /// It never becomes draggable, shows a shadow or enables an obstacle.
        /// </summary>
        public override void ReinitInGround()
        {
            ChineseCharacterUtility.ChangeLayer(transform, 0);
        }
    }
}
