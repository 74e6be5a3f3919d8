/*
 * Builds one of four learning cards under this widget's transform, choosing the prefab by the
 * transform's name, and then drives the card's feedback effects. Init loads the card
 * asynchronously through LoadPrefab, fills its back-side text, and for every kind except the image
 * card also sets up the front character's TextMeshPro. The card kind chosen during loading is
 * stored in _cardType. FlipOver, PlayStar, CheckUse and the highlight methods all branch on that
 * value. The prefab paths are virtual, so subclasses can swap the assets while keeping the same
 * layout and animation logic.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using App.Main;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CardItemBase : BaseWidget
    {
        protected string _text;
        private GameObject _hitEffect = null;

        protected Tween _shineTween;

        protected TextMeshPro _backTMP;
        protected CardType _cardType;

        protected Collider _collider = null;
        protected Color _oriColor;
        
        public TextMeshPro CharacterTMP { get; private set; }
        protected GameObject _cardObj;
        
        protected CardItemBase(Transform trans) : base(trans)
        {
        }

        public async UniTask Init(string word, string pinyin, string term, string sentence,Texture texture)
        {
            // The collider is re-enabled on every Init. CheckUse later treats the collider's
            // enabled state as "still usable".
            _collider = transform.GetComponent<Collider>();
            _collider.enabled = true;

            // A name that matches none of the cases loads nothing, so _cardObj stays null and
            // _cardType keeps its default. The image branch never calls InitTextMeshPro, so
            // CharacterTMP stays null for image cards.
            switch (transform.name)
            {
                case "左上":
                    // SuppressCancellationThrow turns cancellation into a normal return. The
                    // IsDisposed checks after each await are therefore what stop work on a widget
                    // that was torn down mid-load.
                    await InitImageCard(texture).SuppressCancellationThrow();
                    break;
                case "左下":
                    await InitTermCard(term).SuppressCancellationThrow();
                    if (!IsDisposed)
                    {
                        InitTextMeshPro(word);
                    }
                    break;
                case "右上":
                    await InitWordCard(word, pinyin).SuppressCancellationThrow();
                    if (!IsDisposed)
                    {
                        InitTextMeshPro(word);
                    }
                    break;
                case "右下":
                    await InitSentenceCard(term, sentence).SuppressCancellationThrow();
                    if (!IsDisposed)
                    {
                        InitTextMeshPro(word);
                    }
                    break;
            }

            if (IsDisposed)
            {
                return;
            }
            
            if (_cardObj != null)
            {
                // The effect is looked up only after loading, because it lives inside the
                // instantiated prefab. If it is absent, ShowHitEffect silently does nothing.
                var t = _cardObj.transform.Find("通用放置反馈01_场景层");
                if (t != null)
                {
                    _hitEffect = t.gameObject;
                }
            }
        }
        //碰撞后的特效
        public void ShowHitEffect()
        {
            if (_hitEffect == null)
            {
                return;
            }

            // The 3 s sequence below hides the effect again. SetLink ties the tween to the effect
            // object, so the tween is killed if that object is destroyed first.
            EffectManager.ShowHolders(_hitEffect.name, _hitEffect);


            DOTween.Sequence().AppendInterval(3).AppendCallback(() => { _hitEffect.SetActive(false); })
                .SetLink(_hitEffect);
        }
        protected virtual async UniTask InitImageCard(Texture texture)
        {
            _cardType = CardType.图片卡;
            // On cancellation the suppressed tuple's Result is null, which the check below treats
            // like a failed load.
            var cardObj = (await LoadPrefab(GetImageCardPath(),transform).SuppressCancellationThrow()).Result;
            if (IsDisposed || cardObj == null)
            {
                return;
            }

            if (texture !=null)
            {
                // The texture goes on the first child's renderer. Unity's renderer.material
                // returns a per-renderer instance, so other cards sharing the asset are
                // unaffected.
                var meshRenderer = cardObj.transform.GetChild(0).GetComponent<MeshRenderer>();
                meshRenderer.material.SetTexture("_MainTex", texture);
            }
            // _cardObj is assigned only after setup succeeds, so a disposed or failed load leaves
            // it null.
            _cardObj = cardObj;
        }
        protected virtual string GetImageCardPath()
        {
            return "learnstepdragcard.seg/prefab/imagecard.prefab";
        }
        protected virtual async UniTask InitWordCard(string word, string pinyin)
        {
            _cardType = CardType.字卡;
            var cardObj = (await LoadPrefab(GetWordCardPath(), transform).SuppressCancellationThrow()).Result;
            if (IsDisposed || cardObj == null)
            {
                return;
            }

            var father = cardObj.transform.Find("背面");
            // The back side's first child holds the word and its second child holds the pinyin.
            // PlayStar relies on this same child order under the parent of _backTMP.
            _backTMP = father.GetChild(0).GetComponent<TextMeshPro>();
            _backTMP.text = word;

            var bottomTMP = father.GetChild(1).GetComponent<TextMeshPro>();
            bottomTMP.text = pinyin;

            _cardObj = cardObj;
        }
        protected virtual string GetWordCardPath()
        {
            return "learnstepdragcard.seg/prefab/wordcard.prefab";
        }

        protected virtual async UniTask InitTermCard(string term)
        {
            _cardType = CardType.组词卡;
            var cardObj = (await LoadPrefab(GetTermCardPath(), transform).SuppressCancellationThrow()).Result;
            if (IsDisposed || cardObj == null)
            {
                return;
            }

            var father = cardObj.transform.Find("背面");
            _backTMP = father.GetChild(0).GetComponent<TextMeshPro>();
            // _text keeps the plain string, free of colour tags. ChangeTextColor and ShowFinalText
            // rebuild markup from it, so they only make sense for term and sentence cards.
            _text = _backTMP.text = term;
            var rt = _backTMP.GetComponent<RectTransform>();
            // A two-character term gets the larger 4.5 font. Any other length drops to 3.5 with a
            // slightly shifted anchor.
            if (term.Length == 2)
            {
                _backTMP.fontSize = 4.5f;
                rt.anchoredPosition = new Vector2(1.63f, 0.3f);
            }
            else
            {
                _backTMP.fontSize = 3.5f;
                rt.anchoredPosition = new Vector2(1.54f, 0.298f);
            }
            _cardObj = cardObj;
        }
        protected virtual string GetTermCardPath()
        {
            return "learnstepdragcard.seg/prefab/termcard.prefab";
        }

        protected virtual async UniTask InitSentenceCard(string term, string sentence)
        {
            _cardType = CardType.句子卡;
            var cardObj = (await LoadPrefab(GetSentenceCardPath(), transform).SuppressCancellationThrow()).Result;
            if (IsDisposed || cardObj == null)
            {
                return;
            }

            var father = cardObj.transform.Find("背面");
            _backTMP = father.GetChild(0).GetComponent<TextMeshPro>();
            _text = _backTMP.text = sentence;
            var rt = _backTMP.GetComponent<RectTransform>();
            _backTMP.fontSize = 4.3f;
            // Sentences of up to 10 characters stay on one unwrapped line. Longer ones wrap inside
            // the 3x3 rect and sit higher, at y 0.28.
            if (sentence.Length <= 10)
            {
                _backTMP.enableWordWrapping = false;
                rt.anchoredPosition = new Vector2(-1.5f, 0.07f);
            }
            else
            {
                rt.anchoredPosition = new Vector2(-1.5f, 0.28f);
            }
            rt.sizeDelta = new Vector2(3f, 3f);

            _cardObj = cardObj;
        }

        protected virtual string GetSentenceCardPath()
        {
            return "learnstepdragcard.seg/prefab/sentencecard.prefab";
        }

        private void InitTextMeshPro(string word)
        {
            if (_cardObj == null)
                return;
            // The original colour is recorded here so SetCharacterOriginal can restore it after
            // SetCharacterOutColor greys the text. The font-material dilate and outline values
            // give the white outline its visible width.
            CharacterTMP = _cardObj.transform.Find("正面字").GetComponent<TextMeshPro>();
            CharacterTMP.text = word;
            _oriColor = CharacterTMP.color;
            CharacterTMP.outlineColor = Color.white;
            var mat = CharacterTMP.fontMaterial;
            mat.SetFloat("_FaceDilate", .25f);
            mat.SetFloat("_OutlineWidth", 0.3f);
        }

        public void ShowCard()
        {
            if (_cardObj)
            {
                _cardObj.SetActive(true);
            }
        }

        /// <summary>
        /// Requires CharacterTMP, which means a non-image card that finished loading.
        /// </summary>
        public void SetCharacterOriginal()
        {
            CharacterTMP.color = _oriColor;
            CharacterTMP.outlineColor = Color.white;
        }

        public void SetCharacterOutColor()
        {
            // The grey outline is 0.7725 and the fill is a lighter 0.925 on all three channels,
            // keeping alpha at 1.
            float graylv = 0.77254903f;
            var col = Color.white;
            col.r = col.g = col.b = graylv;
            CharacterTMP.outlineColor = col;
            graylv = 0.9254902f;
            col.r = col.g = col.b = graylv;
            CharacterTMP.color = col;
        }

        public void FlipOver()
        {
            // The sound plays for every kind, but an image card has no matching case and so does
            // not rotate. The blendable relative rotation lets a second flip add another -180
            // degrees, rather than fight the first.
            Audio.Sound.Play("learnstep.seg/audio/sound/sfxcgxzty035.ogg");
            switch (_cardType)
            {
                case CardType.字卡:
                    transform.DOBlendableLocalRotateBy(Vector3.up * -180, 0.3f, RotateMode.FastBeyond360)
                        .SetLink(gameObject);
                    break;
                case CardType.组词卡:
                case CardType.句子卡:
                    transform.DOBlendableLocalRotateBy(Vector3.right * -180, 0.3f, RotateMode.FastBeyond360)
                        .SetLink(gameObject);
                    break;
            }
        }

        public CardType GetCardType()
        {
            return _cardType;
        }

        public void ColliderEnable(bool active)
        {
            _collider.enabled = active;
        }

        public bool CheckUse()
        {
            // An image card is never usable, and other cards become unusable once
            // ColliderEnable(false) is called.
            return _cardType != CardType.图片卡 && _collider.enabled;
        }

        public void ShineCharacter()
        {
            var tmp = _backTMP;
            var ahead = CharacterTMP.text;
            var ori = tmp.text;
            char[] oris = ori.ToCharArray();
            char[] aheads = ahead.ToCharArray();
            // The split below keys on the first character of the card's character. Every occurrence of it is
            // dropped from the pieces, and characters after its first occurrence go to texts[2].
            char com = aheads[0];
            // Example: the character "山" on the back text "高山流水" gives texts ["高", "山", "流水"]. If
            // the character never occurs, the whole text lands in texts[0] and the coloured piece
            // is appended at the end.
            string[] texts = new[] {"", ahead, ""};
            int index = 0;
            for (int i = 0; i < oris.Length; i++)
            {
                if (oris[i] == com)
                {
                    if (index == 0)
                    {
                        index = 2;
                    }
                }
                else
                {
                    texts[index] = $"{texts[index]}{oris[i]}";
                }
            }

            // Converting the current colour to hex lets the "off" frames use the same colour-tag
            // structure as the red frames.
            string oriColor = ColorUtility.ToHtmlStringRGB(tmp.color);

            // Flashes the text red (#D93636) twice against its original colour, at 0.2 s then 0.18
            // s steps, and finally restores the exact original string. The character must be non-empty,
            // because aheads[0] is read unconditionally.
            DOTween.Sequence().AppendCallback(() => { tmp.text = texts[0] + "<color=#" + oriColor + ">" + texts[1] + "</color>" + texts[2]; })
                .AppendInterval(0.2f)
                .AppendCallback(() => { tmp.text = texts[0]+ "<color=#D93636>" + texts[1] + "</color>" +texts[2]; })
                .AppendInterval(0.18f)
                .AppendCallback(() => { tmp.text = texts[0]+ "<color=#" + oriColor + ">" + texts[1] + "</color>" +texts[2]; })
                .AppendInterval(0.18f)
                .AppendCallback(() => { tmp.text = texts[0]+ "<color=#D93636>" + texts[1] + "</color>" +texts[2]; })
                .AppendInterval(0.18f).AppendCallback(() => { tmp.text = ori; })
                .SetLink(tmp.gameObject);
        }

        public void PlayStar(StarAnimationWidget starWidget, float duration)
        {
            Vector3 pos;
            switch (_cardType)
            {
                case CardType.句子卡:
                    // The star position comes from the back side's second child.
                    pos = _backTMP.transform.parent.GetChild(1).position;
                    // The final character is left out of the star text. The per-character duration
                    // still divides by the full length, for example 3 s over 10 characters gives
                    // 0.3 s each.
                    var talkStr = _backTMP.text.Substring(0, _backTMP.text.Length - 1);
                    starWidget.oneCharacterDuration = duration / _backTMP.text.Length;
                    starWidget.InitStar(ChangeTextColor,ShowFinalText);
                    if (_backTMP.text.Length <= 10)
                    {
                        starWidget.Play(pos, talkStr, 9, 0.425f);
                    }
                    else
                    {
                        // Long, wrapped sentences start 0.25 higher with a -0.45 line offset,
                        // matching the raised layout chosen in InitSentenceCard.
                        pos.y += 0.25f;
                        starWidget.SetTextLine(-0.45f);
                        starWidget.Play(pos, talkStr, 9, 0.425f);
                    }
                    break;
                case CardType.组词卡:
                    pos = _backTMP.transform.parent.GetChild(1).position;
                    starWidget.oneCharacterDuration = duration / _backTMP.text.Length;
                    starWidget.InitStar(ChangeTextColor,ShowFinalText);
                    // Terms longer than two characters use the 3 and 0.27 play arguments;
                    // two-character terms use 2 and 0.45.
                    if (_backTMP.text.Length > 2)
                    {
                        starWidget.Play(pos, _backTMP.text, 3, 0.27f);
                    }
                    else
                    {
                        starWidget.Play(pos, _backTMP.text, 2, 0.45f);
                    }
                    break;
            }
        }

        public void ChangeTextColor(int index)
        {
            // index is zero-based and must be below _text.Length. For example, "大山" with index 0
            // yields "<color=#C83053>大</color>山".
            _backTMP.text = $"<color=#C83053>{_text.Substring(0, index + 1)}</color>{_text.Substring(index + 1)}";
        }

        public void ShowFinalText()
        {
            _backTMP.text = $"<color=#C83053>{_text}</color>";
        }

        public void Shine()
        {
            if (CharacterTMP != null)
            {
                // The tween is built once and kept, because autokill is off. Later calls only
                // restart it. One loop lasts 0.76 s: 0.28 up to 110 %, 0.1 hold, 0.28 back, 0.1
                // hold.
                if (_shineTween == null)
                {
                    var tf = CharacterTMP.transform;
                    // The base scale is captured when the tween is first built, so later calls
                    // scale relative to that scale.
                    var ori = tf.localScale;
                    _shineTween = DOTween.Sequence()
                        .Append(tf.DOScale(ori * 1.1f, 0.28f).SetEase(Ease.Linear).SetLink(CharacterTMP.gameObject))
                        .AppendInterval(0.1f)
                        .Append(tf.DOScale(ori, 0.28f).SetEase(Ease.Linear).SetLink(CharacterTMP.gameObject))
                        .AppendInterval(0.1f)
                        .SetAutoKill(false)
                        .SetLoops(-1).Pause()
                        .SetLink(CharacterTMP.gameObject);
                }

                // Goto with play set to true rewinds and resumes the paused looping sequence.
                _shineTween.Goto(0, true);
            }
        }

        public void StopShine()
        {
            if (_shineTween != null)
            {
                // Rewinding to 0 before pausing returns the character to its base scale instead of
                // freezing it mid-pulse.
                _shineTween.Goto(0, false);
                _shineTween.Pause();
            }
        }
        
        protected async UniTask<GameObject> LoadPrefab(string path, Transform parent)
        {
            // Token cancels the load when the widget goes away. A load that is unfinished, or that
            // completes after disposal, yields null, and so does a missing parent.
            var resRequest = await AppCore.Res.LoadAsync<GameObject>(path,Token);
            if (!resRequest.IsLoaded||IsDisposed)
            {
                return null;
            }

            if (parent == null) return null;
            return Object.Instantiate(resRequest.Result, parent);
        }
    }
}
