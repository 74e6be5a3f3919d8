/*
 * Holds the spear instance for one answer item. SetItem places the spear at a fixed local pose and
 * records it, and ShowItem restores that pose before base display. The restore undoes changes such
 * as the zero scale the block applies on a correct answer. The block reads isLeft to choose the
 * strike side.
 */
using DG.Tweening;
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0103ItemWidget : HsGameItemBaseWidget
    {
        public bool isLeft;
        public Transform Effect { get; private set; }
        public Animator Anim {  get; private set; }
        
        private UnityEngine.Vector3 _oriPos;
        private UnityEngine.Vector3 _oriAngle;
        private UnityEngine.Vector3 _oriScale;

        protected HsQiJiGuang0103ItemWidget(Transform transform) : base(transform)
        { 
      
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Anim = item.GetComponentInChildren<Animator>();
            //初始位置
            Effect.localPosition = new Vector3(14, -47, 50);
            Effect.localEulerAngles = new Vector3(-50, -84, 0);
            Effect.localScale = Vector3.one * 1.4f;
            //拖拽后再设置归位
            _oriPos = Effect.localPosition;
            _oriScale = Effect.localScale;
            _oriAngle = Effect.localEulerAngles;

            // Points the base class's _shakeTran at the spear instance.
            _shakeTran = item;
            
        }
        
        public override void ShowItem()
        {
            // Expects SetItem to have run, since Effect is only assigned there.
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScale;
            Effect.localEulerAngles = _oriAngle;
            base.ShowItem();
        }
    }
}
