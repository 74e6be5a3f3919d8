/*
 * Aims the dragon and reports which card lies in front of it. Unless paused, each Update casts a
 * 20-unit ray along the dragon's forward axis and keeps the first hit whose collider name contains
 * hitInfoName. It then shows the green effect on a hit or the red one on a miss. CheckState maps
 * the stored transform to a card in the widget's _cardList and ignores isOffset. PlayHappy starts
 * the exit: after 2.8 s the widget's DisEffect appears and the dragon hides.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class DragonController039 : BaseWidgetWithSObject
    {
        public Vector3 offset = new Vector3(0.7f, 0, 0);
        public string hitInfoName = "卡片";
        private Interaction_0x53cd_Widget _widget;
        private Transform _card;

        public GameObject WindEffect { get; private set; }
        public GameObject DisEffect { get; private set; }
        public Animator Anim { get; private set; }

        public DragonController039 SetData(Interaction_0x53cd_Widget widget)
        {
            _widget = widget;
            DisEffect = widget.DisEffect;
            return this;
        }

        public void Init()
        {
            // Grows the dragon to scale 1.5 over 0.3 s. The tween is linked to the object, so it
            // dies with it.
            transform.DOScale(1.5f, .3f).SetLink(transform.gameObject);
        }

        public (int, CardController039) CheckState(bool isOffset)
        {
            if (_card != null)
            {
                // A match needs the hit transform to be the card's own root transform.
                // RaycastHit.transform gives the rigidbody's transform if there is one, otherwise
                // the collider's. A hit that resolves to some other transform yields (0, null).
                foreach (var v in _widget._cardList)
                {
                    if (_card == v.transform)
                    {
                        return (1, v);
                    }
                }
            }

            return (0, null);
        }

        private void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        public void PlayFire()
        {
            // Turning the effect off before on restarts it even while it is still playing.
            WindEffect.SetActive(false);
            WindEffect.SetActive(true);
            Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14703.ogg");
            PlayAnimState("Fire");
        }

        public void PlayHappy()
        {
            PlayAnimState("Happy");
            Dis();
        }

        public void PlayTalk()
        {
            PlayAnimState("Talk");
        }

        public void PlayIdle()
        {
            PlayAnimState("Idle");
        }

        private void Dis()
        {
            ChineseCharacterUtility.Invoke(RefSObject, 2.8f, () =>
            {
                DisEffect.SetActive(true);
                gameObject.SetActive(false);
            });
        }

        public void Update(bool isPause)
        {
            if (isPause) return;

            // RaycastAll does not sort its hits by distance. The card kept is the first matching
            // entry in the array, which is not necessarily the nearest.
            var raycastHits = Physics.RaycastAll(new Ray(transform.position, transform.forward), 20f);
            bool tempState = false;
            for (int i = 0; i < raycastHits.Length; i++)
            {
                if (raycastHits[i].collider.name.Contains(hitInfoName))
                {
                    tempState = true;
                    _card = raycastHits[i].transform;
                    break;
                }
            }

            if (tempState)
            {
                _widget.RedEffect.SetActive(false);
                _widget.GreenEffect.SetActive(true);
            }
            else
            {
                _widget.GreenEffect.SetActive(false);
                _widget.RedEffect.SetActive(true);
                // Clearing _card makes CheckState return (0, null) after a frame with no card in
                // line.
                _card = null;
            }
        }

        protected DragonController039(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WindEffect = BaseView.FindObject("汉字新字教学@尾火虎_汉字-反_NOani_0/bone_ctrl/Spine1/ribcage/head/吹风特效", transform);
            Anim = BaseView.FindObject("汉字新字教学@尾火虎_汉字-反_NOani_0", transform).GetComponent<Animator>();
        }
    }
}
