/*
 * A card that pops up showing a scanned word and then flies to a target with a trail effect.
 * Initialize records the start position and sets the scale to zero. Stop restores both and hides
 * the card, and Show calls Stop first so every show begins from that origin. Fly follows Show,
 * moving the card to the target while scaling it from 1.3 back to 1.
 */
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ScanShowCardWidget : BaseWidget
    {
        /// <summary>
        /// World position captured in Initialize, which Stop uses to return the card.
        /// </summary>
        private Vector3 _originPos;
        protected ScanShowCardWidget(Transform trans) : base(trans)
        {
        }

        public GameObject word;
        public GameObject effectHolder;
        public TextMeshProUGUI word_Text;

        protected override void InitFinder()
        {
            base.InitFinder();
            word = BaseView.FindObject("蓝色字卡/Word", transform);
            word_Text = word.GetComponent<TextMeshProUGUI>();
            effectHolder = BaseView.FindObject("蓝色字卡/字卡拖尾_Holder", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _originPos = transform.position;
            transform.localScale = Vector3.zero;
        }
        

        public void Stop()
        {
            // Kills any running move and scale tweens first so they cannot overwrite the reset
            // below.
            transform.DOKill();
            gameObject.SetActive(false);
            transform.position = _originPos;
            transform.localScale = Vector3.zero;
        }

        public void Show(string wordStr,float duration)
        {
            Stop();
            // The trail stays off while the card grows in place and is switched on only in Fly.
            effectHolder.SetActive(false);
            gameObject.SetActive(true);
            word_Text.text = wordStr;
            // Grows from zero to 1.3 over the given duration.
            transform.DOScale(Vector3.one * 1.3f, duration).SetLink(gameObject);
        }

        public void Fly(Vector3 target, float duration)
        {
            effectHolder.SetActive(true);
            EffectManager.ShowHolders(effectHolder.name, effectHolder);
            EffectManager.PlayHolders(effectHolder.name, effectHolder);
            transform.DOMove(target, duration).SetLink(gameObject);
            transform.DOScale(Vector3.one, duration).SetLink(gameObject);
        }
    }
}
