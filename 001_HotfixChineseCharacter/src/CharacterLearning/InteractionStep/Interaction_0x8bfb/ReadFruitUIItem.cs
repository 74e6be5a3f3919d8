/*
 * Wraps one fruit icon on the prompt panel, holding its fruit type and a shake-hint widget that
 * Initialize attaches. ShowUI scales the icon from zero to full size over 0.2 and then passes the
 * callback to the shake widget's SetDuangMethod.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class ReadFruitUIItem : BaseWidgetWithSObject
    {
        public ReadFruitManType fruitManType;
        public DragShakeTipHint_Widget shakeTipHint;

        protected ReadFruitUIItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            shakeTipHint = AddWidget<DragShakeTipHint_Widget>(transform);
        }

        public void ShowUI(TweenCallback callback = null)
        {
            transform.localScale = Vector3.zero;
            // SetLink ties the scale tween to this icon's GameObject.
            transform.DOScale(1, 0.2f).SetLink(this.gameObject).OnComplete(() =>
            {
                shakeTipHint.SetDuangMethod(() => {
                    callback?.Invoke();
                    } );
            });
        }
    }
}
