/*
 * Wraps the moon model: it looks up its animator, effects and anchor points and gives the
 * interaction controller show, hide and animation helpers that also restart effects and play
 * sounds. InitFinder fills the properties, and Initialize collects the spawn points and the eat
 * effect. PlayIdle, PlayTalk and Hide hide the eat effect, and PlayEat shows it.
 */
using UnityEngine;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class MoonControl : BaseWidgetWithSObject
    {
        #region Property

        public Transform MoonTrans{ get; private set; }
        public Animator Anim{ get; private set; }
        public GameObject ChangeEffect{ get; private set; }
        public GameObject ShowHideEffectObj{ get; private set; }
        public Transform EatPoint{ get; private set; }
        #endregion

        /// <summary>
        /// Spawn points where each round's thing appears, indexed by the controller's interaction
        /// index.
        /// </summary>
        public System.Collections.Generic.List<Transform> changeThingsPoint = new System.Collections.Generic.List<Transform>();
        private App.Main.EffectHolder _eatEffect;

        protected override void Initialize()
        {
            base.Initialize();
            var thingPointBase = BaseView.FindObject("变成物品点", transform).transform;
            // The change-point container must have at least three children.
            for (int i = 0; i < 3; i++)
            {
                changeThingsPoint.Add(thingPointBase.GetChild(i));
            }

            _eatEffect = BaseView.FindObject("汉字新字教学@月_NOani_0/月亮_1/月亮_2/月亮_3/月亮_4/月亮_7/月亮_11/EatEffect", transform).GetComponent<App.Main.EffectHolder>();
        }

        public void ShowInScale()
        {
            // From() tweens the scale from 0 back to its current value, so the moon pops in with
            // an overshoot.
            transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
            gameObject.SetActive(true);
        }

        public void Show(bool showEffect = false)
        {
            // Only the animated model is toggled; this widget's own object stays active.
            Anim.gameObject.SetActive(true);

            if (showEffect)
            {
                // Turning the effect off and on restarts it even if it is already playing.
                ChangeEffect.SetActive(false);
                ChangeEffect.SetActive(true);
                ChangeEffect.GetComponent<EffectHolder>().Show();
                Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00804.ogg");
            }
        }

        /// <summary>
        /// With showEffect true it plays the vanish effect silently; by default, as ChangeToThings
        /// calls it, it plays the change effect with a sound.
        /// </summary>
        public void Hide(bool showEffect = false)
        {
            Anim.gameObject.SetActive(false);

            if (showEffect)
            {
                ShowHideEffectObj.SetActive(false);
                ShowHideEffectObj.SetActive(true);
            }
            else
            {
                ChangeEffect.SetActive(false);
                ChangeEffect.SetActive(true);
                ChangeEffect.GetComponent<EffectHolder>().Show();
                Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            }
            
            _eatEffect.Hide();
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            _eatEffect.Hide();
        }

        public void PlayEat()
        {
            Anim.SetTrigger("Eat");
            _eatEffect.Show();
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00809.ogg");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
            _eatEffect.Hide();
        }
        
        #region finder
        protected MoonControl(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            
            MoonTrans = transform;
            Anim = BaseView.FindObject("汉字新字教学@月_NOani_0", transform).GetComponent<Animator>();
            ChangeEffect = BaseView.FindObject("变身特效", transform);
            ShowHideEffectObj = BaseView.FindObject("牛消失特效", transform);
            EatPoint = BaseView.FindObject("汉字新字教学@月_NOani_0/EatPoint" , transform).transform;
        }
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
