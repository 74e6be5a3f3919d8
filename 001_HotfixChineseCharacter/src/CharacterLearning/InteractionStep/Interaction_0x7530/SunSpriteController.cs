/*
 * Wraps one sun sprite instance. It looks up a stick object, the Animator and the
 * SkinnedMeshRenderer inside the sprite's own hierarchy. Init stores a callback and hooks
 * trigger-enter and per-frame update events on the sprite's GameObject. Entering a collider whose
 * name contains hitName plays the glow effect and reports true; a name containing nHitName stops
 * the effect and reports false. Once the sprite falls below a local y of -7.3, it kills its tweens
 * and destroys itself.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class SunSpriteController : BaseWidgetWithSObject
    {
        protected SunSpriteController(Transform transform) : base(transform)
        {
        }

        public GameObject LightAreaEffect { get; private set; }

        public GameObject Stick { get; private set; }

        public Animator Anim { get; private set; }

        public SkinnedMeshRenderer SKMR { get; private set; }

        /// <summary>
        /// Substring matched against the name of each collider the sprite enters. A match plays the
        /// glow effect and passes true to the callback; nHitName does the opposite with false.
        /// </summary>
        public string hitName = "HitOne";

        public string nHitName = "HitTwo";

        private System.Action<bool> _callBack;

        protected override void InitFinder()
        {
            base.InitFinder();
            Stick = BaseView.FindObject(
                "汉字新字教学@日精灵_NOani_0/日精灵_1/日精灵_2/日精灵_3/日精灵_4/日精灵_5/汉字新字教学@节气-豆豆类_汉字田_拿棍子待机_dj (4)",
                this.transform);
            Anim = BaseView.FindObject("汉字新字教学@日精灵_NOani_0", this.transform).GetComponent<Animator>();
            SKMR = BaseView.FindObject("汉字新字教学@日精灵_NOani_0/日精灵", this.transform)
                .GetComponent<SkinnedMeshRenderer>();
        }

        public void FindOutside(Transform outParent)
        {
            LightAreaEffect = BaseView.FindObject("目标区域发光特效", outParent);
        }

        public void Init(System.Action<bool> callBack)
        {
            _callBack = callBack;
            // The trigger and update hooks are only attached in Init, so a sprite that never
            // receives Init neither reports hits nor removes itself.
            this.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            var bgTrans = this.transform.parent.parent;
            LightAreaEffect = GameObject.Find("目标区域发光特效");
            this.gameObject.HandleUpdateEvent(Update);
        }

        public void Update()
        {
            // The position is read locally to the sprite's parent. For example, a sprite at local
            // y -7.4 is removed on that frame, and one at -7.3 is not.
            if (this.transform.localPosition.y < -7.3f)
            {
                // SunSpritePointController gives each spawned sprite's tweens the instance's
                // GameObject name as their id. Killing by that name stops the fall tween before
                // the object is destroyed.
                DOTween.Kill(this.gameObject.name);
                Object.Destroy(this.gameObject);
            }
        }

        private void OnTriggerEnter(object other)
        {
            // Both checks run on every enter, so a collider whose name contained both substrings
            // would play and then stop the effect, and fire the callback twice.
            if (((Collider)other).gameObject.name.Contains(hitName))
            {
                LightAreaEffect.GetComponent<EffectHolder>().Play();
                _callBack?.Invoke(true);
            }

            if (((Collider)other).name.Contains(nHitName))
            {
                LightAreaEffect.GetComponent<EffectHolder>().Stop();
                _callBack?.Invoke(false);
            }
        }
        
        public void PlayTalk()
        {
            this.Anim.SetTrigger("Talk");
        }
        
        public void PlayIdle()
        {
            this.Anim.SetTrigger("Idle");
        }

        private void OnDestroy()
        {
            // The effect object is only hidden when it was found.
            if (null != LightAreaEffect)
            {
                LightAreaEffect.SetActive(false);
            }
        }
        
        public void ShowStick()
        {
            Stick.SetActive(true);
        }
    }
}
