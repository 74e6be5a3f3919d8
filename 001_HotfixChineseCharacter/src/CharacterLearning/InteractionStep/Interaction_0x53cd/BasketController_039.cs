/*
 * Treats each direct child of this transform as a slot and uses the fly-in effect object to mark
 * where a card lands. Check returns the first slot with no children and stores it in _effectTrans,
 * which DuangEffect later reads. DuangEffect moves the effect into that slot and plays a
 * squash-and-stretch bounce on the whole container. Check must therefore run before DuangEffect.
 * If every slot is full, Check returns the last slot and leaves _effectTrans as it was.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class BasketController_039 : BaseWidgetWithSObject
    {
        public GameObject CardInEffect { get; private set; }
        /// <summary>
        /// Set only by Check, and only when it finds an empty slot.
        /// </summary>
        private Transform _effectTrans;

        protected BasketController_039(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CardInEffect = BaseView.FindObject("照片飞入效果", this.transform);
        }

        public Transform Check()
        {
            var childNum = this.transform.childCount;
            for (var i = 0; i < childNum; i++)
            {
                // A slot counts as free when it has no children.
                if (transform.GetChild(i).childCount == 0)
                {
                    _effectTrans = transform.GetChild(i);
                    return _effectTrans;
                }
            }
            // Every slot is full, so after 0.5 s all children of the last slot except its final
            // one are hidden; the loop bound of childCount - 1 keeps that final child visible.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                for (var i = 0; i < transform.GetChild(childNum - 1).childCount - 1; i++)
                {
                    transform.GetChild(childNum - 1).GetChild(i).gameObject.SetActive(false);
                }
            });
            // Needs at least one slot: with no children, childNum - 1 is -1.
            return transform.GetChild(childNum - 1);
        }

        public void DuangEffect()
        {
            // The effect is switched off before being moved and reset, so switching it back on
            // restarts it in the new slot.
            CardInEffect.SetActive(false);
            CardInEffect.transform.SetParent(_effectTrans);
            Interaction_0x5df2.Extension.Reset(CardInEffect.transform);
            CardInEffect.SetActive(true);

            // The scale goes to (0.9, 1.25) over 0.15 s, then springs back to 1 over 0.3 s.
            // Linking the tweens to this gameObject ties their lifetime to it.
            DOTween.Sequence().SetLink(this.gameObject)
                .Append(transform.DOScale(new Vector3(0.9f, 1.25f, 1), 0.15f).SetEase(Ease.OutQuad).SetLink(this.gameObject))
                .Append(transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack).SetLink(this.gameObject));
        }
    }
}
