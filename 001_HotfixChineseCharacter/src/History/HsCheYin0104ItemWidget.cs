/*
 * Item widget that carries one whip: SetItem gives the whip a fixed local pose and records it, and
 * ShowItem puts that pose back before the base shows the item, so a whip the block flew away and
 * shrank to zero returns to its slot.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0104ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// 马鞭的Tran
        /// </summary>
        public Transform Whip { get; private set; }
        /// <summary>
        /// 马鞭的Animator
        /// </summary>
        public Animator WhipAnima { get; private set; }
        /// <summary>
        /// 马鞭的原位置，用作复位
        /// </summary>
        private Vector3 _oriLoWhipPos;
        /// <summary>
        /// 马鞭的原欧拉角
        /// </summary>
        private Vector3 _oriLoWhipEuler;
        /// <summary>
        /// 马鞭原缩放
        /// </summary>
        private Vector3 _oriLoWhipScale;

        protected HsCheYin0104ItemWidget(Transform transform) : base(transform) { }
        /// <summary>
        /// 设置马鞭
        /// </summary>
        /// <param name="item"></param> 马鞭transform
        public void SetItem(Transform item)
        {
            Whip = item;
            // GetComponentInChildren also checks the whip itself and returns null if no Animator
            // is found.
            WhipAnima = item.GetComponentInChildren<Animator>();
            Whip.localPosition = new Vector3(0, 0, -54);
            Whip.localEulerAngles = Vector3.zero;
            Whip.localScale = Vector3.one * 1.4f;

            _oriLoWhipPos = Whip.localPosition;
            _oriLoWhipEuler = Whip.localEulerAngles;
            _oriLoWhipScale = Whip.localScale;
            // The whip itself is handed to the base class's _shakeTran field.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Whip.localPosition = _oriLoWhipPos;
            Whip.localEulerAngles = _oriLoWhipEuler;
            Whip.localScale = _oriLoWhipScale;
            base.ShowItem();
        }
    }
}
