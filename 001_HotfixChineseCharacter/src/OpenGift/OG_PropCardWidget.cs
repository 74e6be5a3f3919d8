/*
 * Drives the prize card of the gift-opening flow. Initialize hides the card, reads the prop name
 * from OpenGiftProxy, writes one letter into each child of the card's word group and of the reward
 * broadcast, and sizes the background to the name length. The public methods play separate stages:
 * character effects, flying to a target, reading the name letter by letter, and hiding. Several of
 * them return a duration in seconds so the caller can time the next stage.
 */
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OG_PropCardWidget : BaseWidget
    {
        public RectTransform Card { get; private set; }
        public RectTransform CardBg { get; private set; }
        public RectTransform CardBg2 { get; private set; }
        public Image PropImage { get; private set; }
        public GameObject MarkObj { get; private set; }
        public Transform CardGroup { get; private set; }

        public Animator DuoBaoHeadAni { get; private set; }
        public Animator DuoBaoBodyAni { get; private set; }
        public Animator DiDaAni { get; private set; }
        public GameObject RewardBroadcast { get; private set; }
        public Transform PropNameText { get; private set; }

        private OpenGiftProxy _proxy;
        private string _propName;
        private float _readTime;
        /// <summary>
        /// The local scale of a name letter. PlayJelly squashes and stretches around it and returns
        /// to it.
        /// </summary>
        private Vector3 _oriScale;

        protected override void Initialize()
        {
            _proxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");

            gameObject.SetActive(false);
            transform.localScale = Vector3.zero;

            gameObject.SetLayer(transform.parent.gameObject.layer, true);

            SetPropName();
        }

        /// <summary>
        /// CardGroup needs at least as many children as the name has letters, and each child needs
        /// a "Text (TMP)" child. Letter i goes into child i, and that child is shown; children past
        /// the name keep their current state.
        /// </summary>
        void SetPropName()
        {
            var name = _proxy.GetPropName();
            _propName = name;
            int len = name.Length;
            for (int i = 0; i < len; i++)
            {
                var text = CardGroup.GetChild(i);
                text.Find("Text (TMP)").GetComponent<TextMeshProUGUI>().text = name[i].ToString();
                text.gameObject.SetActive(true);
            }

            SetBgWidth(len);
            SetRewardBoardPropName();
        }

        /// <summary>
        /// The width grows by 120 per extra letter: four letters give 707 and five give 827, and
        /// any other length falls back to 527. The inner plate is always 59 narrower, and the
        /// heights stay at 636 and 417.
        /// </summary>
        void SetBgWidth(int length)
        {
            switch (length)
            {
                case 4:
                    CardBg.sizeDelta = new Vector2(707, 636);
                    CardBg2.sizeDelta = new Vector2(648, 417);
                    break;
                case 5:
                    CardBg.sizeDelta = new Vector2(827, 636);
                    CardBg2.sizeDelta = new Vector2(768, 417);
                    break;
                default:
                    CardBg.sizeDelta = new Vector2(527, 636);
                    CardBg2.sizeDelta = new Vector2(468, 417);
                    break;
            }
        }

        public void SetSprite(Sprite sprite)
        {
            PropImage.sprite = sprite;
        }


        void SetRewardBoardPropName()
        {
            int len = _propName.Length;
            for (int i = 0; i < len; i++)
            {
                var text = PropNameText.GetChild(i);
                text.GetComponent<TextMeshProUGUI>().text = _propName[i].ToString();
                text.gameObject.SetActive(true);

                // This is overwritten on every pass, so the last letter's scale becomes the base
                // for every letter's animation.
                _oriScale = text.localScale;
            }
        }

        /// <summary>
        /// Showing only activates the broadcast. Hiding scales it to zero over 0.5 s and leaves it
        /// active.
        /// </summary>
        public void ShowBroadcast(bool isShow = true)
        {
            if (isShow)
            {
                RewardBroadcast.SetActive(isShow);
            }
            else
            {
                RewardBroadcast.transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Splits readtime evenly across the name; for example, 3 s over 3 letters gives 1 s each.
        /// Each child of PropNameText is then highlighted in turn, and each highlight is awaited
        /// before the next starts. The disposed checks around each await stop the loop once the
        /// widget is gone.
        /// </summary>
        public async UniTaskVoid PlayPropVoice(float readtime)
        {
            _readTime = readtime / _propName.Length;
            if (IsDisposed == false && PropNameText != null)
            {
                if (PropNameText.childCount > 0)
                {
                    for (int i = 0; i < PropNameText.childCount; i++)
                    {
                        if (IsDisposed || PropNameText == null) break;
                        var text = PropNameText.GetChild(i);
                        if (text != null)
                        {
                            await PlayJelly(text, _readTime);
                        }
                        if (IsDisposed) break;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the letter in a rich-text color tag, then squashes, stretches and settles it over
        /// 42.8%, 28.5% and 28.5% of readtime. These add up to 99.8%, so the scale chain ends just
        /// before the wait; with 1 s the steps take 0.428, 0.285 and 0.285 s.
        /// </summary>
        async UniTask PlayJelly(Transform text, float readtime)
        {
            var textMesh = text.GetComponent<TextMeshProUGUI>();
            var originalText = textMesh.text;

            textMesh.text = $"<color=#F13418>{originalText}</color>";
            text.DOScale(new Vector3(_oriScale.x * 1.15f, _oriScale.y * 0.85f, _oriScale.z), readtime * 0.428f).SetLink(text.gameObject).OnComplete(() =>
            {
                text.DOScale(new Vector3(_oriScale.x * 0.85f, _oriScale.y * 1.15f, _oriScale.z), readtime * 0.285f).SetLink(text.gameObject).OnComplete(() =>
                {
                    text.DOScale(_oriScale, readtime * 0.285f).SetLink(text.gameObject);
                });
            });
            // The wait runs in scaled time and can be cancelled through Token. The cancellation is
            // swallowed, so the original text below is still restored.
            await UniTask.DelaySeconds(readtime, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            textMesh.text = originalText;
        }

        /// <summary>
        /// Moves the card along a curve to targetPos while scaling it to showScale over the same
        /// duration, and plays a second sound on arrival. The return value is just duration.
        /// </summary>
        public float DoFlyToSpriteLand(Vector3 targetPos, float duration, float showScale)
        {
            Sound.Play("_com/audio/sound/sfxcgty01039.ogg");
            CurveMover.Move(Card.gameObject, targetPos, Vector3.up, duration, null, 0.5f, Ease.OutCubic);
            Card.DOScale(showScale, duration).SetLink(Card.gameObject).SetEase(Ease.OutQuint).OnComplete(() =>
            {
                Sound.Play("_com/audio/sound/sfxcgty01040.ogg");
            });

            return duration;
        }

        public void HideCard(float duration)
        {
            Card.DOScale(Vector3.zero, duration).SetLink(Card.gameObject).SetEase(Ease.OutQuint);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }


        /// <summary>
        /// Turns on both characters and two effects, then plays a voice after 1 s and a sound after
        /// 2.5 s. The fixed 3.67 s return value is what the caller waits on, not the sequence
        /// length.
        /// </summary>
        public float ShowCharacter()
        {
            Sound.Play("opengiftcommon.seg/audio/sound/sfxcggg01140.ogg");
            DuoBaoBodyAni.gameObject.SetActive(true);
            DiDaAni.gameObject.SetActive(true);

            EffectPlayer.Play("向字卡注入能量");
            EffectPlayer.Play("字卡注入能量反馈");

            DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
            {
                Audio.Voice.Play("opengiftcommon.seg/audio/voice/vhzty00023.ogg");

            })
            .SetLink(gameObject)
            .AppendInterval(1.5f).AppendCallback(() =>
            {
                Sound.Play("opengiftcommon.seg/audio/sound/sfxcggg01141.ogg");
            })
            .SetLink(gameObject);


            return 3.67f;
        }

        /// <summary>
        /// Leaves only the prop image visible: it clears the image material and sets the image to
        /// 1.5 times unit scale.
        /// </summary>
        public void RemoveOutline()
        {
            MarkObj.SetActive(false);
            CardBg.gameObject.SetActive(false);
            CardGroup.gameObject.SetActive(false);

            PropImage.material = null;
            PropImage.transform.localScale = Vector3.one * 1.5f;
        }

        protected OG_PropCardWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Every path must exist under this transform, because each lookup result is used
        /// immediately.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Card = BaseView.FindObject("卡片", transform).GetComponent<RectTransform>();
            CardBg = BaseView.FindObject("卡片/底板", transform).GetComponent<RectTransform>();
            CardBg2 = BaseView.FindObject("卡片/底板/底纹底板", transform).GetComponent<RectTransform>();
            PropImage = BaseView.FindObject("卡片/图", transform).GetComponent<Image>();
            MarkObj = BaseView.FindObject("卡片/问号", transform);
            CardGroup = BaseView.FindObject("卡片/词卡", transform).transform;

            DiDaAni = BaseView.FindObject("角色/太一_NOani_0", transform).GetComponent<Animator>();
            DuoBaoBodyAni = BaseView.FindObject("角色/汉字@新多宝_日常服_NOani_0", transform).GetComponent<Animator>();
            DuoBaoHeadAni = BaseView.FindObject("角色/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0", transform).GetComponent<Animator>();

            RewardBroadcast = BaseView.FindObject("卡片/图/RewardBroadcast", transform);
            PropNameText = BaseView.FindObject("卡片/图/RewardBroadcast/_name", transform).transform;
        }
    }
}
