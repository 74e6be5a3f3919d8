/*
 * Drives one card on the belt. Initialize loads three back textures and Init picks one of them,
 * avoiding the previous pick, then hooks the trigger. MoveToGap runs a shrink-then-slide sequence
 * toward basketXValue that hides the card when it arrives, and StopMove and ContinueMove pause and
 * resume that sequence. A card leaves the belt either through MoveToBasket, which reparents it
 * under the basket and plays a jump, spin and shrink, or through a trigger contact that stops the
 * slide and starts its animator. _state is 1 while paused, 2 after a trigger hit and 3 after the
 * basket move; Init must run before MoveToGap because it caches _thisTrans.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class CardController039 : BaseWidgetWithSObject
    {
        public BasketController_039 basketCtrl;
        public Texture[] texes;
        public float moveToBasketTime = 0.6f;
        public float animSpeed = 0.45f;
        public string shaderProperty = "_MainTex1";
        public float basketXValue = 3.3f;
        private bool _isMoveToBasket;
        private Transform _thisTrans;
        private int _state;
        private Tween _moveT;
        private float _oriX;
        private int _num;

        public int State
        {
            get => _state;
            private set => _state = value;
        }

        public GameObject WindEffect { get; private set; }
        public BoxCollider Box { get; private set; }
        public SkinnedMeshRenderer Mr { get; private set; }
        public Animator Anim { get; private set; }

        /// <summary>
        /// Mr is assigned in InitFinder, so that must already have run. The word texture is drawn
        /// onto the card mesh in the color parsed from the hex string, which replaces the white
        /// default.
        /// </summary>
        public CardController039 SetData(BasketController_039 basketCtrl, Interaction_0x53cd_Widget widget, string word)
        {
            this.basketCtrl = basketCtrl;
            var color = Color.white;
            ColorUtility.TryParseHtmlString("#FB8E39", out color);
            widget.CreatCharacterTexture_Widget.SetWordColor(color);
            widget.CreatCharacterTexture_Widget.Create(word, Mr, true);
            return this;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Each load is awaited synchronously through Result, so the three textures are ready
            // before Init indexes into texes.
            texes = new[]
            {
                AppCore.Res.Load<Texture>("z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反01.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反02.jpg").Result,
                AppCore.Res.Load<Texture>("z_0x53cd.seg/texture/新汉字-新字教学-第39课场景-汉字反03.jpg").Result
            };
            // Tying OnDisable to destruction kills the movement sequence when the card object is
            // destroyed.
            gameObject.HandleOnDestroyEvent(OnDisable);
        }

        public void Init(int num, int tempNum, System.Action<int> randomNumCallBack)
        {
            _num = num;
            _thisTrans = transform;
            var randomNum = Random.Range(0, texes.Length);
            // Worked example with three textures: if the caller's previous pick tempNum is 2 and
            // the roll is 2, the result is (2 + 1) % 3 = 0. If the roll is 1, the result is 1. The
            // callback reports the pick so the caller can pass it back next time and keep two
            // cards in a row from sharing a back.
            tempNum = tempNum == randomNum ? (tempNum + 1) % texes.Length : randomNum;
            randomNumCallBack?.Invoke(tempNum);
            Mr.materials[0].SetTexture(shaderProperty, texes[tempNum]);
            gameObject.HandleOnTriggerEnterEvent(ob => { OnTriggerEnter((Collider)ob); });
        }

        public void MoveToGap(Interaction_0x53cd_Widget.Data data, int state)
        {
            _oriX = _thisTrans.position.x;
            _state = state;
            // The sequence first scales the card to 0.85 over 0.3 s and then slides it linearly to
            // basketXValue over data.moveTime. Finally it deactivates the card, so a card that is
            // never sent to the basket disappears at the end of the slide.
            var seq = DOTween.Sequence().SetLink(gameObject);
            seq.Append(_thisTrans.DOScale(0.85f, 0.3f).SetLink(gameObject)).Append(_thisTrans
                    .DOMoveX(basketXValue, data.moveTime, false)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .AppendCallback(() => { gameObject.SetActive(false); });

            _moveT = seq;
        }

        public void MoveToBasket()
        {
            // Disabling the collider and setting _isMoveToBasket makes OnTriggerEnter ignore any
            // later contact.
            _state = 3;
            Box.enabled = false;
            _isMoveToBasket = true;
            // Kill(false) stops the slide where it is, so the sequence's hide callback never runs.
            _moveT?.Kill(false);
            _thisTrans.SetParent(basketCtrl.Check());
            WindEffect.SetActive(true);
            Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14702.ogg");
            // The jump, the -540 degree spin and the shrink all last moveToBasketTime, so they end
            // together. The jump target is local to the transform returned by basketCtrl.Check().
            _thisTrans.DOLocalJump(new Vector3(0, 0.2f, 0.22f), 1f, 1, moveToBasketTime, false).SetEase(Ease.Linear)
                .SetLink(_thisTrans.gameObject);
            _thisTrans.DOBlendableRotateBy(new Vector3(0, 0, -540), moveToBasketTime, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
            _thisTrans.DOScale(0.8f, moveToBasketTime).SetLink(_thisTrans.gameObject).OnComplete(() =>
            {
                basketCtrl.DuangEffect();
            });
        }

        private void OnTriggerEnter(Collider other)
        {
            // Contacts are ignored while the card is paused (state 1) or already heading to the
            // basket.
            if (_isMoveToBasket || _state == 1) return;
            Box.enabled = false;
            _state = 2;
            _moveT?.Kill(false);
            Anim.enabled = true;
            Anim.speed = animSpeed;
            // The delay is scaled by the animation speed so the first child hides at the same
            // point of the clip. With animSpeed 0.45 that is 0.3 / 0.45 ≈ 0.67 s.
            ChineseCharacterUtility.Invoke(RefSObject, 0.3f / animSpeed, () =>
            {
                _thisTrans.GetChild(0).gameObject.SetActive(false);
            });
        }

        public void StopMove()
        {
            _state = 1;
            // Pause keeps the sequence position, so PlayForward in ContinueMove resumes from
            // there.
            _moveT?.Pause();
        }

        public void ContinueMove()
        {
            _state = 0;
            _moveT?.PlayForward();
        }

        private void OnDisable()
        {
            _moveT?.Kill(false);
        }

        protected CardController039(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WindEffect = BaseView.FindObject("照片吹起特效", transform);
            Box = gameObject.GetComponent<BoxCollider>();
            Mr = BaseView.FindObject("汉字新字教学@照片_NOani_0/卡片01", transform)
                .GetComponent<SkinnedMeshRenderer>();
            Anim = BaseView.FindObject("汉字新字教学@照片_NOani_0", transform)
                .GetComponent<Animator>();
        }
    }
}
