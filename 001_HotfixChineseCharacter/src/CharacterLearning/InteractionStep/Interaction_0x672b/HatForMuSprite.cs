/*
 * Wraps one hat object for the catching game, tagged with its slot index by InitType. ResetHat and
 * HatFallDown both leave the hat reparented at local (0, -100, 0). HatFallDown first hides the
 * hat's first child and replays its second child, then restores both after a one-second delay
 * scheduled on RefSObject. OnDispose cancels that delay if it is still pending.
 */
using DG.Tweening;
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class HatForMuSprite : BaseWidgetWithSObject
    {
        public Transform Hat { get; private set; }
        
        public int type;
        public bool isOnHead;

        protected HatForMuSprite(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Hat = transform;
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            Hat = transform;
        }

        public void InitType(int index)
        {
            type = index;
        }

        public void ResetHat(Transform p)
        {
            // Killing tweens first stops a running move from pulling the hat away after it is
            // reparented.
            Hat.DOKill();
            Hat.SetParent(p);
            Hat.localPosition = new Vector3(0, -100, 0);
        }
        
        public void FindOutside(Transform outParent) { }

        public void HatFallDown(Transform parent)
        {
            transform.GetChild(0).localScale = Vector3.zero;
            // Turning the child off before turning it on restarts it, even if it is still active
            // from an earlier fall.
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                transform.GetChild(1).gameObject.SetActive(false);
                transform.SetParent(parent);
                transform.GetChild(0).localScale = Vector3.one;
                transform.localPosition = new Vector3(0, -100, 0);
            });
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
        }
    }
}
