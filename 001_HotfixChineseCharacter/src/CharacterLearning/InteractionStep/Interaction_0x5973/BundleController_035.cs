/*
 * Controls one note's visual. Init writes the character into the TextMeshPro on the first child
 * and preloads the tail-effect holder, which InitFinder assigns. Show and Hide reset and toggle
 * the object. SetBunddleIcon toggles the icon Image, and SetTailEffect shows and plays, or hides,
 * the trail effect.
 */
using XPI;
using UnityEngine;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
   public class BundleController_035 : BaseWidgetWithSObject
   {
        public Image bunddleIcon;
        //女字拖尾特效
        public GameObject TailEffect
        {
            get;
            private set;
        }

        private Transform _thisTrans;

        private GameObject _thisGo;

        private bool _isInitEff;

        public void Init(string character)
        {
            _thisTrans = this.transform;
            _thisGo = this.gameObject;
            // Any value assigned in the inspector is replaced by the Image on this object, so
            // SetBunddleIcon always toggles this object's own icon.
            bunddleIcon=transform.GetComponent<Image>();
            transform.GetChild(0).GetComponent<TextMeshPro>().text = character;

            App.Main.EffectManager.PreloadHolders("女字拖尾特效", TailEffect);
        }

        public void SetBunddleIcon(bool isActive)
        {
            bunddleIcon.enabled = isActive;
        }

        public void SetTailEffect(bool isActive)
        {
            if (isActive)
            {
                // One-time setup on the first show. It puts the effect on layer 5 and hides
                // children 0, 1 and 3 of its first child. If the holder has no children yet,
                // _isInitEff stays false and the setup is tried again on the next show.
                if (!_isInitEff && TailEffect.transform.childCount > 0)
                {
                    ChineseCharacterUtility.ChangeLayer(TailEffect.transform, 5);
                    var eff = TailEffect.transform.GetChild(0);
                    eff.GetChild(0).gameObject.SetActive(false);
                    eff.GetChild(1).gameObject.SetActive(false);
                    eff.GetChild(3).gameObject.SetActive(false);
                    _isInitEff = true;
                }
                // Show and then Play are both called, so the trail restarts each time it is turned
                // on.
                App.Main.EffectManager.ShowHolders("女字拖尾特效", TailEffect);
                App.Main.EffectManager.PlayHolders("女字拖尾特效", TailEffect);
            }
            else
            {
                App.Main.EffectManager.HideHolders("女字拖尾特效", TailEffect);
            }
        }

        public void Show()
        {
            // Resetting to the parent's origin puts back a note that an earlier flight or float
            // tween moved.
            _thisTrans.localPosition = Vector3.zero;
            _thisGo.SetActive(true);
        }

        public void Hide()
        {
            _thisGo.SetActive(false);
        }

        public void HideEffect()
        {
        }

        public void ShowEffect()
        {
        }

        protected BundleController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.TailEffect = BaseView.FindObject("女音符/女字拖尾特效", this.transform);
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
