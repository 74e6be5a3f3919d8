/*
 * A tappable gift box with a lid and a slot for one gift. InitFinder locates the box parts.
 * Initialize records the base scales, hides the box at zero scale and hooks taps. InitBox loads a
 * numbered texture onto one material shared by the body and the lid, and only then stores the tap
 * callback. Taps reach that callback only while isWork is true. Open and Close, guarded by isOpen,
 * squash the box, move the lid to or from the open point, and show or hide the gift that SetGift
 * placed inside. PlayGetGift and PlayPopGift squash the container.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
   public class GiftBoxItem : BaseWidgetWithSObject
    {
        public Transform Box
        {
            get; private set;
        }
        public Transform Cover
        {
            get; private set;
        }
        public Transform Container
        {
            get; private set;
        }
        public Transform OpenPoint
        {
            get; private set;
        }
        /// <summary>
        /// 礼物在盒子中的位置
        /// </summary>
        public Transform GiftPoint
        {
            get; private set;
        }
        /// <summary>
        /// 礼物落下特效
        /// </summary>
        public GameObject GetGiftEffectObj
        {
            get; private set;
        }
        /// <summary>
        /// InitBox's parameter of the same name shadows this field and does not assign it.
        /// </summary>
        public int index;
        /// <summary>
        /// Filled in Initialize: index 0 is the container's renderer and index 1 is the lid's.
        /// InitBox gives both one material.
        /// </summary>
        public Renderer[] renderers;
        public Texture[] texes;
        public GiftItem gift;
        /// <summary>
        /// OnPointerDown forwards taps only while this is true.
        /// </summary>
        public bool isWork;
        private float _oriScale;
        private float _oriContainerScale;
        /// <summary>
        /// 是否打开
        /// </summary>
        public bool isOpen;
        System.Action<GiftBoxItem> _onDown;
        protected GiftBoxItem(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            renderers = new Renderer[2];
            renderers[0] = Container.GetComponent<MeshRenderer>();
            renderers[1] = Cover.GetComponent<MeshRenderer>();
            // Only the x components are read. Show, Open and Close then scale uniformly, so any
            // non-uniform authored scale becomes uniform.
            _oriScale = Box.localScale.x;
            _oriContainerScale = Container.localScale.x;
            Box.localScale = Vector3.zero;
            gameObject.OnDown(OnPointerDown);
        }
        private void Awake()
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = transform;
            Cover = FindObject("新字教学-第24课场景-汉字外-盒盖子", transform).transform;
            Container = FindObject("新字教学-第24课场景-汉字外-盒子 (1)", transform).transform;
            OpenPoint = FindObject("盖子打开点", transform).transform;
            GiftPoint = FindObject("新字教学-第24课场景-汉字外-盒子 (1)/礼物点", transform).transform;
            GetGiftEffectObj = FindObject("礼物落下特效", transform);
        }

        public void Show()
        {
            Box.DOScale(_oriScale, 0.5f).SetEase(Ease.OutBack).SetLink(Box.gameObject);
        }
        public async void InitBox(int index, Action<GiftBoxItem> onDown)
        {
            // Copies the container's material so the loaded texture does not touch the source
            // material.
            var temp = new Material(renderers[0].material);
            // The file number is index plus 2; for example, index 0 loads the texture ending in
            // 2.jpg.
            var res = await AppCore.Res.LoadAsync<Texture>("z_0x5916.seg/texture/新汉字-新字教学-第24课场景-汉字外-盒子" + (index+2)+".jpg", Token);
            // If loading yields no texture, neither the material nor the tap callback is set.
            if (res != null && res.Result != null)
            {
                temp.SetTexture("_MainTex", res.Result);
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].material = temp;
                }
                _onDown = onDown;
            }
        }
        public void Open()
        {
            if (!isOpen)
            {
                Box.DOKill(true);
                // Timeline: from 0 to 0.15 s the box squashes to (1.15, 0.85, 1.15) times its base
                // scale, and from 0.15 to 0.4 s it springs back. At 0.2 s the lid flies to
                // OpenPoint's world pose over 0.4 s with an overshoot of 2.2, and the gift
                // appears. SetTarget(Box) lets a later Box.DOKill stop the whole sequence.
                DOTween.Sequence().SetLink(gameObject)
                .Append(Box.DOScale(new Vector3(0.15f+1, -0.15f + 1, 0.15f + 1) * _oriScale, 0.15f).SetEase(Ease.OutQuad).SetLink(Box.gameObject))
                .Append(Box.DOScale(Vector3.one * _oriScale, 0.25f).SetEase(Ease.OutBack).SetLink(Box.gameObject))
                .Insert(0.2f, Cover.DOMove(OpenPoint.position, 0.4f).SetEase(Ease.OutBack, 2.2f).SetLink(Box.gameObject))
                .Insert(0.2f, Cover.DORotate(OpenPoint.eulerAngles, 0.4f).SetLink(Box.gameObject))
                .InsertCallback(0.2f, () =>
                {
                    if (gift != null)
                    {
                        gift.gameObject.SetActive(true);
                    }
                })
                .SetTarget(Box);
    
                // Set immediately rather than on completion, so repeated taps during the animation
                // do nothing.
                isOpen = true;
                
                Audio.Sound.Play("z_0x5916.seg/audio/sound/" + "sfxcgxzwai08509.ogg", false);
            }

        }
        public void Close()
        {
            if (isOpen)
            {
                Box.DOKill(true);
                // The lid's closed pose is local zero. It returns there over 0.4 s, and the gift
                // is hidden at 0.35 s, just before the lid lands. The box squashes at 0.4 s and is
                // back to its base scale by 0.8 s.
                DOTween.Sequence().SetLink(gameObject)
                .Append(Cover.DOLocalRotate(Vector3.zero, 0.4f).SetEase(Ease.InSine).SetLink(Box.gameObject))
                .Insert(0f, Cover.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.InBack,20).SetLink(Box.gameObject))
                .Insert(0.4f, Box.DOScale(new Vector3(0.15f+1, -0.15f + 1, 0.15f + 1) * _oriScale, 0.15f).SetEase(Ease.OutQuad).SetLink(Box.gameObject))
                .Insert(0.55f,Box.DOScale(Vector3.one * _oriScale, 0.25f).SetEase(Ease.OutBack).SetLink(Box.gameObject))
                .InsertCallback(0.35f, () =>
                {
                    if (gift != null)
                    {
                        gift.gameObject.SetActive(false);
                    }
                })
                .SetTarget(Box);
                isOpen = false;
            }
        }

        public void SetGift(GiftItem g)
        {
            gift = g;
            // The gift is snapped onto GiftPoint at unit scale. Its active state is left
            // unchanged, and Open and Close toggle it.
            g.Gift.SetParent(GiftPoint);
            g.Gift.localPosition = Vector3.zero;
            g.Gift.localEulerAngles = Vector3.zero;
            g.Gift.localScale = Vector3.one;
        }
        public void PlayWrongEffect()
        {

        }
        public void PlayGetGift(bool showEffect = true)
        {
            if (showEffect)
            {
                // Turning the effect off and then on restarts it even if it is still playing.
                GetGiftEffectObj.SetActive(false);
                GetGiftEffectObj.SetActive(true);
            }
            // The container widens to 1.25 and flattens to 0.9 of its base scale over 0.15 s, then
            // springs back over 0.3 s.
            DOTween.Sequence().SetLink(gameObject)
                .Append(Container.DOScale(new Vector3(_oriContainerScale*1.25f, _oriContainerScale*0.9f, _oriContainerScale), 0.15f).SetEase(Ease.OutQuad).SetLink(Container.gameObject))
                .Append(Container.DOScale(Vector3.one * _oriContainerScale, 0.3f).SetEase(Ease.OutBack).SetLink(Container.gameObject)) ;
        }
        public void PlayPopGift()
        {
            // The opposite squash: the container narrows to 0.9 and stretches to 1.15 in height,
            // then springs back.
            DOTween.Sequence().SetLink(gameObject)
                .Append(Container.DOScale(new Vector3(_oriContainerScale * 0.9f, _oriContainerScale * 1.15f, _oriContainerScale * 0.9f), 0.15f).SetEase(Ease.OutQuad).SetLink(Container.gameObject))
                .Append(Container.DOScale(Vector3.one * _oriContainerScale, 0.3f).SetEase(Ease.OutBack).SetLink(Container.gameObject));
        }
        public void FindOutside(Transform outParent)
        {
            
        }

        public void OnPointerDown()
        {
            if (isWork)
            {
                // Passes this box to the callback stored by InitBox.
                _onDown.Invoke(this);
            }
        }
    }
}
