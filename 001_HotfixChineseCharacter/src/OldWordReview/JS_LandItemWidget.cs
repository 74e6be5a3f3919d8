/*
 * Each tile shows one word and forwards clicks on it to a callback, which receives the word text
 * and the tile. It can also show a right or error sign and play a breaking sequence. InitFinder
 * looks up the text, sandpit renderer and the two effect objects by name, and Initialize reads
 * _wordText, so the finder must run first. SpawnWord grows the word from zero scale and only then
 * accepts clicks. Clicks are ignored while the centre-control flag is set. ShowText, HideWord and
 * DoBroken later hide or replace what the tile shows.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class JS_LandItemWidget : BaseWidget
    {
        private        Transform            _wordTf;   
        /// <summary>
        /// Set to true only when SpawnWord's scale-in tween completes, so a click during the 0.15 s
        /// grow-in does nothing.
        /// </summary>
        private        bool                 _isCanClick;
        /// <summary>
        /// While true, Onclick returns early; it changes only through SetCenterCtrlState.
        /// </summary>
        private        bool                 _isCenterCtrl;
        /// <summary>
        /// Public slot number that the mediator passes to the character's DoRight when this tile is
        /// answered correctly.
        /// </summary>
        public         int                  index;
        private        System.Action<string, JS_LandItemWidget> _clickCallback;
        
        private GameObject     _signJudge;
        private TextMeshPro    _wordText;
        private MeshRenderer   _sandpitRenderer;
        private GameObject     _textShowEffect;
        private GameObject     _brokenEffect;
    
        protected override void Initialize()
        {
            base.Initialize();
            _wordTf = _wordText.transform;
            _wordTf.gameObject.SetActive(true);
            // Starting at zero scale lets SpawnWord's DOScale grow the word from nothing.
            _wordTf.localScale = Vector3.zero;
        }
    
        public void SpawnWord(string word, System.Action<string, JS_LandItemWidget> clickCallback)
        {
            _wordText.text = word;
            _clickCallback = clickCallback;
            // OutBack overshoots slightly before settling at scale 1; linking to the word object
            // ends the tween if that object is destroyed.
            _wordTf.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetLink(_wordTf.gameObject).OnComplete(() =>
            {
                _isCanClick = true;
            });
            
            App.Main.EffectManager.ShowHolders(_textShowEffect.name, _textShowEffect);
            // The appear effect is hidden again after a fixed 3 s, and the sequence is linked to
            // the effect object.
            DOTween.Sequence().AppendInterval(3f).AppendCallback(() =>
            {
                App.Main.EffectManager.HideHolders(_textShowEffect.name, _textShowEffect);
            }).SetLink(_textShowEffect);

            gameObject.OnClick(Onclick);
        }
        
        /// <summary>
        /// With isCreate false, this toggles the text and its parent together. With isCreate true,
        /// it loads the right or error prefab chosen by rightImage and places an instance beside
        /// the text.
        /// </summary>
        public async UniTaskVoid ShowText(bool isShowText = true, bool isCreate = false, bool rightImage = false)
        {
            _wordText.gameObject.SetActive(isShowText);

            if (isCreate)
            {
                string           path = "";
                if (rightImage)
                {
                    path = ("oldwordreviewcommon.seg/prefab/right.prefab");
                }
                else
                {
                    path = ("oldwordreviewcommon.seg/prefab/error.prefab");
                }
                // Cancellation through Token comes back as a flag instead of an exception. The
                // disposal check after the await stops the code from touching a widget that was
                // torn down during the load.
                var (isCanceled, res) = await AppCore.Res.LoadAsync<GameObject>(path, Token).AsUniTask(true).SuppressCancellationThrow();
                if (IsDisposed) return;
                if (!isCanceled && res != null && res.Result != null)
                {
                    // The sign is parented to the text's parent, at half scale and rotated 270° on
                    // X. The reference replaces whatever _signJudge held before.
                    _signJudge = Object.Instantiate(res.Result, _wordText.transform.parent);
                    _signJudge.transform.localScale = Vector3.one * 0.5f;
                    _signJudge.transform.localEulerAngles = new Vector3(270,0f, 0f);
                    _signJudge.transform.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
            else
            {
                _wordText.transform.parent.gameObject.SetActive(isShowText);
            }
           
        }
    
        private void Onclick()
        {
            if (!_isCanClick || _isCenterCtrl) return;
            // Two tweens make a pulse: up to 1.2 over 0.15 s, then back to 1 after a 0.15 s delay,
            // so about 0.3 s in all.
            transform.DOScale(Vector3.one * 1.2f, 0.15f).SetLink(gameObject);
            transform.DOScale(Vector3.one, 0.15f).SetDelay(0.15f).SetLink(gameObject);
            _clickCallback?.Invoke(_wordText.text, this);
            
        }

        public void SetCenterCtrlState(bool enable)
        {
            // The flag updates only while the word, or an existing sign, is active in the
            // hierarchy; otherwise it keeps its previous value.
            if (_wordTf.gameObject.activeInHierarchy)
            { 
                _isCenterCtrl =  enable;
            }
            
            
            if (_signJudge != null)
            {
                if (_signJudge.gameObject.activeInHierarchy)
                {
                    _isCenterCtrl =  enable;
                }
            }
        }
    
        public void DoBroken()
        {
            _wordTf.gameObject.SetActive(false);
            if (_signJudge != null)
            {
                _signJudge.SetActive(false);
            }
            
            MeshRenderer meshRenderer = transform.GetComponent<MeshRenderer>();
            // Timeline: the material's _Transitions value goes to 1 over 0.45 s. At 0.45 s the
            // tile mesh hides, the sound plays and the break effect shows. At 0.95 s the sandpit
            // appears and the effect hides.
            DOTween.Sequence().AppendCallback(() =>
            {
                meshRenderer.material.DOFloat(1.0f, "_Transitions", 0.45f).SetLink(gameObject);
            }).AppendInterval(0.45f).AppendCallback(() =>
            {
                meshRenderer.enabled = false;
                Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01030.ogg");
                App.Main.EffectManager.ShowHolders(_brokenEffect.name, _brokenEffect);
            }).AppendInterval(0.5f).AppendCallback(() =>
            {
                _sandpitRenderer.gameObject.SetActive(true);
                App.Main.EffectManager.HideHolders(_brokenEffect.name, _brokenEffect);
            }).SetLink(gameObject);
            
        }

        public void HideWord()
        {
            // Both shrink over the same 0.15 s; the sign is handled only if ShowText created one.
            _wordTf.DOScale(Vector3.zero, 0.15f).SetLink(gameObject);
            if (_signJudge != null)
            {
                _signJudge.transform.DOScale(Vector3.zero, 0.15f).SetLink(_signJudge);
            }
        }
        
        protected  JS_LandItemWidget(Transform transform)  : base(transform)
        {
        } 
        
        protected override void InitFinder()
        {
            base.InitFinder();
            _wordText =  BaseView.FindObject("Text (TMP)", transform).GetComponent<TextMeshPro>();
            _sandpitRenderer =  BaseView.FindObject("汉字幼儿园-操场-小猪回家-沙坑", transform).GetComponent<MeshRenderer>();
            _textShowEffect =  BaseView.FindObject("垫子出现特效", transform);
            _brokenEffect =  BaseView.FindObject("垫子碎开特效", transform);
        }
    }
}
