/*
 * Drives one pooled balloon that the player can touch: it holds three colour variants, a pop
 * effect and a collider. Initialize captures the first three children as the colour variants and
 * remembers the original parent. SetBaloonColor picks one variant, and SetParent moves the balloon
 * under another transform. Pop hides every variant, plays the effect and disables the collider.
 * ResetItem undoes both moves and the pop so the pool can hand the item out again.
 */
using App.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class BalloonToTouchItem : ItemInPoolBaseWidget
    {
        public Transform Balloon { get; private set; }
        public Transform OriParent { get; private set; }
        
        
        public GameObject[] balloonObs;
        public GameObject popEffectObj;
        protected BalloonToTouchItem(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Balloon = transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Assumes the transform has at least three children, with the colour variants in the
            // first three slots.
            balloonObs = new[]
            {
                transform.GetChild(0).gameObject,
                transform.GetChild(1).gameObject,
                transform.GetChild(2).gameObject,
            };
            // Captured once here so ResetItem can return the balloon after SetParent has moved it
            // elsewhere.
            OriParent = transform.parent;
            popEffectObj = BaseView.FindObject("气球爆炸", transform);
            popEffectObj.SetActive(false);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Balloon.SetParent(OriParent);
            Balloon.localPosition = Vector3.zero;
            popEffectObj.SetActive(false);
            // Re-enables the collider that Pop turns off, so a recycled balloon can be touched
            // again.
            gameObject.GetComponent<Collider>().enabled = true;
        }

        public void SetBaloonColor(int index)
        {
            // Only the variant at index stays active; an index outside 0–2 leaves all three
            // hidden.
            for (int i = 0; i < balloonObs.Length; i++)
            {
                balloonObs[i].SetActive(i==index);
            }
        }

        public void SetParent(Transform p)
        {
            Balloon.SetParent(p);
            Balloon.localPosition = Vector3.zero;
        }

        public void Pop()
        {
            for (int i = 0; i < balloonObs.Length; i++)
            {
                balloonObs[i].SetActive(false);
            }
            popEffectObj.SetActive(true);
            popEffectObj.GetComponent<EffectHolder>().Show();
            // Disabling the collider stops a popped balloon from registering further touches until
            // ResetItem runs.
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }
}
