/*
 * Balloon that shows one word. InitFinder finds its refresh and burst effects among the balloon's
 * children. Init looks up the Word text once, sets it, and plays the refresh effect and sound only
 * for a non-empty word. Clearing the balloon with null or an empty string is therefore silent.
 */
using UnityEngine;
using TMPro;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TBalloonHitBalloonWidget : BaseWidget
    {
        public GameObject refreshEffect;
        public GameObject brokenEffect;
        private TMP_Text _text;

        protected TBalloonHitBalloonWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            refreshEffect = BaseView.FindObject("通用变身效果01_场景层", transform);
            brokenEffect = BaseView.FindObject("通用泡泡破裂", transform);
        }

        public void Init(string word)
        {
            if (_text == null)
            {
                _text = transform.Find("Word").GetComponent<TMP_Text>();
            }

            _text.text = word;
            if (!string.IsNullOrEmpty(word))
            {
                App.Main.EffectManager.PlayHolders(refreshEffect.name, refreshEffect);
                Audio.Sound.PlayAsync("spritetrainballoonhit.seg/audio/sound/sfxcgszb01073.ogg", Token);
            }
        }
    }
}
