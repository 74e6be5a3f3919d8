/*
 * Drives the gift box character. The box is hidden at zero scale on setup, scaled in, and animated
 * to talk or idle. It is then spun down out of sight and reopened as a static box that shows its
 * gifts. Initialize finds an effect object and then runs Start, which records the authored scale
 * that Show and PlayOut restore, so Show before Initialize would tween to zero. The swallow game's
 * finish sequence calls PlayOut, SetOutBoxObjLayer, ShowGifts, ChangeBackLayer and HideGiftEffect
 * in that order. The layer methods move objects to layer 12 and back to 0.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class BoxForGiftControl : BaseWidgetWithSObject
    {
        #region var
        public Transform Box { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject OutBoxObj { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }
        public Transform BoxShowPoint { get; private set; }
        public GameObject Gifts { get; private set; }
        /// <summary>
        /// Spelled differently from DisappearEffectObj and holds a separate object. Initialize and
        /// FindOutside both assign it and GoDown plays it, while Hide activates DisappearEffectObj
        /// instead.
        /// </summary>
        public GameObject DisapearEffectObj { get; private set; }
        public GameObject OpenEffectObj { get; private set; }


        private Vector3 _oriScale;

        protected BoxForGiftControl(Transform transform) : base(transform)
        {
        }
        #endregion

        #region override
        protected override void Initialize()
        {
            base.Initialize();

            DisapearEffectObj = BaseView.FindObject("通用变身效果01_场景层", transform.parent);
            DisapearEffectObj.SetActive(false);
            // The effect is played and stopped at once while inactive; GoDown later activates it
            // and plays it again.
            DisapearEffectObj.GetComponent<EffectHolder>().Play();
            DisapearEffectObj.GetComponent<EffectHolder>().Stop();
            Start();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = transform;
            Anim = BaseView.FindObject("24课-盒子拟人_NOani_0", transform).GetComponent<Animator>();
            OutBoxObj = BaseView.FindObject("24课-盒子_NOani_0", transform);
            Gifts = BaseView.FindObject("24课-盒子_NOani_0/内容", transform);
            OpenEffectObj = BaseView.FindObject("通用展示效果01_场景层", transform.GetChild(1));
        }
        #endregion

        #region unity
        private void Start()
        {
            // Must run before the scale is zeroed, because this field is the only copy of the
            // authored scale.
            _oriScale = Box.localScale;
            Box.localScale = Vector3.zero;
        }
        #endregion

        #region function
        public void FindOutside(Transform outParent)
        {
            DisappearEffectObj = BaseView.FindObject("牛消失特效", outParent);
            BoxShowPoint = BaseView.FindObject("[洞洞吃一切]/洞EndPoint", outParent).transform;
            // If this runs after Initialize, it replaces the object Initialize found, and GoDown
            // then plays this one instead.
            DisapearEffectObj = BaseView.FindObject("礼物（拟人）消失特效", outParent);
        }

        public void Show()
        {
            Box.DOScale(_oriScale, 0.3f).SetLink(Box.gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            DisappearEffectObj.SetActive(true);
        }

        public void GoDown()
        {
            ChineseCharacterUtility.ChangeLayer(DisapearEffectObj.transform, 12);
            DisapearEffectObj.SetActive(true);
            DisapearEffectObj.GetComponent<EffectHolder>().Play();
            Box.DOScale(0, 0.4f).SetLink(Box.gameObject);
            // Adds two full turns (720 degrees) about the up axis over the same 0.4 s as the
            // shrink. FastBeyond360 keeps the whole rotation rather than reducing it to an
            // equivalent 0 degrees. The blendable form lets it combine with other rotation tweens.
            Box.DOBlendableRotateBy(Vector3.up * 360 * 2, 0.4f, RotateMode.FastBeyond360).SetLink(Box.gameObject);
            Audio.Sound.Play("z_0x91cc.seg/audio/sound/sfxcgxzli08403.ogg", false);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayOut()
        {
            // Restores full size at once, since GoDown left the box at scale 0, and then swaps the
            // animated model for the static box.
            Box.localScale = _oriScale;
            Anim.gameObject.SetActive(false);
            OutBoxObj.SetActive(true);
            // The open sound and the open effect wait 0.6, while the sfxcgxzli08404 sound below
            // plays immediately.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Sound.Play("z_0x91cc.seg/audio/sound/sfxcgxzli08402.ogg", false);
                OpenEffectObj.GetComponent<EffectHolder>().Play();
            }, 0.6f);
            Audio.Sound.Play("z_0x91cc.seg/audio/sound/sfxcgxzli08404.ogg", false);
        }

        public void SetOutBoxObjLayer()
        {
            ChineseCharacterUtility.ChangeLayer(OutBoxObj.transform, 12);
        }

        public void ShowGifts()
        {
            Gifts.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(Gifts.transform, 12);
            Audio.Sound.Play("z_0x91cc.seg/audio/sound/sfxcgxzli08405.ogg", false);
        }

        public void HideGiftEffect()
        {
            OpenEffectObj.SetActive(false);
        }

        public void ChangeBackLayer()
        {
            ChineseCharacterUtility.ChangeLayer(OutBoxObj.transform, 0);
        }
        #endregion
    }
}
