/*
 * Plays a speaker animation by turning two wave images on in sequence and hides or restores them
 * as needed. Each call to PlaySpeakerAni replaces _tokenRing, which separates the new animation
 * from an earlier one. StopSpeakerAni disposes the ring and leaves both waves visible.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Cysharp.Threading.Tasks;

    /// <summary>
    /// 喇叭动画
    /// </summary>
    public class HornWidget : BaseWidget
    {
        private TokenRing _tokenRing;

        public GameObject WaveOne {private set; get;}
        public Image WaveOne_Image {private set; get;}
        public GameObject WaveTwo {private set; get;}
        public Image WaveTwo_Image {private set; get;}
        
        public const string AB = "unittestingdriving.seg/prefab/ui/horn.prefab";

        public HornWidget(Transform transform) : base(transform)
        {

        }

        protected HornWidget(Transform transform, object parent) : base(transform, parent)
        {

        }

        protected override void Initialize()
        {
            _tokenRing = TokenRing.Create();
        }


        public async UniTaskVoid PlaySpeakerAni(bool isLoop)
        {
            _tokenRing?.Dispose();
            _tokenRing = TokenRing.Create();
            // The token comes from the fresh ring, so disposing it in StopSpeakerAni, OnDispose or
            // a later call is tied to this run only.
            var token = _tokenRing.GetToken("PlaySpeakerAni",true);

            // Each pass takes 0.6s, so looping gives 100 passes (about 60s) and a single play
            // gives 2 passes (1.2s).
            for (var i = 0 ; i < (isLoop ? 100 : 2) ; i++)
            {
                WaveOne.SetActive(false);
                WaveTwo.SetActive(false);
                await UniTask.DelaySeconds(0.2f, false, PlayerLoopTiming.Update, token);
                WaveOne.SetActive(true);
                await UniTask.DelaySeconds(0.2f, false, PlayerLoopTiming.Update, token);
                WaveTwo.SetActive(true);
                await UniTask.DelaySeconds(0.2f, false, PlayerLoopTiming.Update, token);
            }

        }

        public async UniTaskVoid StopSpeakerAni()
        {
            // The ring is not recreated here, and a later PlaySpeakerAni creates its own before
            // taking a token.
            _tokenRing?.Dispose();
            WaveOne.SetActive(true);
            WaveTwo.SetActive(true);
            await UniTask.CompletedTask;
        }

        protected override void OnDispose()
        {
            _tokenRing?.Dispose();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaveOne = BaseView.FindObject("_WaveOne",transform);
            WaveOne_Image = WaveOne.GetComponent<UnityEngine.UI.Image>();
            WaveTwo = BaseView.FindObject("_WaveTwo",transform);
            WaveTwo_Image = WaveTwo.GetComponent<UnityEngine.UI.Image>();

        }
    }
}
