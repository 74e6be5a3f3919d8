/*
 * A fruit icon on the command panel that holds its fruit type and a shake-hint helper attached to
 * the same transform. InitUI must run before ShowUI, since it creates that helper. ShowUI pops the
 * icon's scale from 0 to 1 over 0.2 s, then passes the callback on to the helper's SetDuangMethod
 * rather than calling it directly.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public class SitFruitUIItem_Widget :BaseWidget
    {
        public ZuoFruitManType fruitManType;
        public DragShakeTipHint_Widget dragShakeTipHintW;

        protected SitFruitUIItem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void InitUI(int type)
        {
            fruitManType = (ZuoFruitManType)type;
            dragShakeTipHintW=this.AddWidget<DragShakeTipHint_Widget>(transform);
        }

        public void ShowUI(TweenCallback callback=null)
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.2f).OnComplete(delegate
            {
                dragShakeTipHintW.SetDuangMethod(()=>
                {
                    callback?.Invoke();
                });
            }).SetLink(gameObject);
        }
    }
}
