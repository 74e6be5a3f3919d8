/*
 * A pooled star that rides a moving slot and, when hit, shines and sends its inner string-less
 * part flying to the progress bar. Initialize caches the material, the inner part's local position
 * and the star's first parent, and ResetItem uses them to put every piece back before reuse.
 * JumpToTouchStarControl calls Shine and then MoveTo on a hit.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class StarToTouchItem : ItemInPoolBaseWidget
    {
        public Transform Star { get; private set; }
        public Transform StarWithoutString { get; private set; }
        public Renderer StarRenderer { get; private set; }
        public Transform OriParent { get; private set; }
        public GameObject ShineEffect { get; private set; }

        public GameObject TailEffect { get; private set; }

        private GameObject _starWithoutStringModel;
        private Vector3 _oriStarWithoutStringLocalPos;

        /// <summary>
        /// An instance material from StarRenderer.material, so _Transitions changes affect this
        /// star only.
        /// </summary>
        private Material _mat;

        private CharacterSetWidget _csw;

        protected StarToTouchItem(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            Star = transform;
            StarWithoutString = BaseView.FindObject("星星不带绳子", transform).transform;
            StarRenderer = BaseView.FindObject("星星不带绳子/新汉字-新字教学-第8课道具-星星", transform)
                .GetComponent<Renderer>();
            ShineEffect = BaseView.FindObject("星星不带绳子/新汉字-新字教学-第8课道具-星星/星星点亮特效", transform);
            TailEffect = BaseView.FindObject("星星不带绳子/新汉字-新字教学-第8课道具-星星/星星拖尾", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _mat = StarRenderer.material;

            if (null != StarWithoutString)
            {
                _starWithoutStringModel = StarWithoutString.GetChild(0).gameObject;
                _oriStarWithoutStringLocalPos = StarWithoutString.localPosition;
            }

            OriParent = transform.parent;

            ShineEffect.SetActive(false);
            TailEffect.SetActive(false);
        }

        public void InitCharacterEffect(string c)
        {
            // The character widget is made only once per star, so later calls with another
            // character leave it unchanged.
            if (_csw == null)
            {
                Transform t = transform.Find("星星不带绳子/新汉字-新字教学-第8课道具-星星/字");
                if (t != null)
                {
                    _csw = AddWidget<CharacterSetWidget>(t);
                    _csw.SetCharacter(c, ColorType.粉色);
                }
            }
        }

        public override void ResetItem()
        {
            base.ResetItem();
            TailEffect.SetActive(false);
            // Undoes the 0-to-1 tween from Shine.
            _mat.SetFloat("_Transitions", 0);


            // Reattaches the inner part that MoveTo detached, at its cached position and full
            // scale, on layer 0.
            StarWithoutString.SetParent(transform);
            StarWithoutString.localPosition = _oriStarWithoutStringLocalPos;
            StarWithoutString.localScale = Vector3.one;
            _starWithoutStringModel.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(StarWithoutString, 0);


            Star.SetParent(OriParent);
            Star.localPosition = Vector3.zero;

            ShineEffect.SetActive(false);
            // Re-enables the collider that Shine turned off, so the star can be hit again.
            gameObject.GetComponent<Collider>().enabled = true;
        }

        public void SetParent(Transform p)
        {
            Star.SetParent(p);
            Star.localPosition = Vector3.zero;
        }

        public void Shine()
        {
            // Bounces up 0.2 and back over 0.16 s.
            Star.DOBlendableMoveBy(Vector3.up * 0.2f, 0.08f).SetEase(Ease.Linear).SetLink(Star.gameObject)
                .OnComplete(() =>
                {
                    Star.DOBlendableMoveBy(Vector3.up * -0.2f, 0.08f).SetEase(Ease.Linear).SetLink(Star.gameObject);
                });
            ShineEffect.SetActive(true);
            ShineEffect.GetComponent<EffectHolder>().Show();

            DOTween.To(() => { return 0; }, x => { _mat.SetFloat("_Transitions", x); }, 1, 0.2f).SetLink(gameObject);

            // Disabling the collider stops the same star from being hit twice.
            gameObject.GetComponent<Collider>().enabled = false;
        }

        public void MoveTo(Vector3 pos, Vector3 scale, float d)
        {
            // Layer 13 is set for the flight and reset to 0 in ResetItem.
            ChineseCharacterUtility.ChangeLayer(StarWithoutString, 13);

            StarWithoutString.DOMove(pos, d).SetEase(Ease.Linear).SetLink(StarWithoutString.gameObject).OnComplete(
                () =>
                {
                    if (null != _starWithoutStringModel)
                        _starWithoutStringModel.gameObject.SetActive(false);
                });
            StarWithoutString.DOScale(scale, d).SetEase(Ease.Linear).SetLink(StarWithoutString.gameObject);
            // Reparenting keeps the world position and detaches the part from the star, so the
            // slot no longer carries it while it flies.
            StarWithoutString.SetParent(OriParent);

            TailEffect.SetActive(true);
            TailEffect.GetComponent<EffectHolder>().Show();
        }
    }
}
