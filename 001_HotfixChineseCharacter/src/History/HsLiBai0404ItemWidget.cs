/*
 * Wraps one option's box in the scene. It caches the box's Yuanbao, effects and Animator, drives
 * open, close and hide, and restores the Yuanbao each time the item is shown.
 */
using App;
using DG.Tweening;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    //李白0404
    public class HsLiBai0404ItemWidget : HsGameItemBaseWidget
    {
        private Animator _boxAnim;

        private Vector3 _oriScle;
        private Vector3 _oriPos;
        public Transform Box { get; private set; }
        public Transform Yuanbao { get; private set; }
        public GameObject OpenEffect { get; private set; }
        public GameObject DispearEffect { get; private set; }
        protected HsLiBai0404ItemWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Must run before the other methods, since they all read what it caches. The Yuanbao's
        /// scale and position are stored here because the block later shrinks it to zero and moves
        /// it.
        /// </summary>
        public void SetItem(Transform item)
        {
            Box = item;
            Yuanbao = item.Find("元宝");
            OpenEffect = item.Find("箱子打开特效").gameObject;
            DispearEffect = item.Find("通用变身效果01_场景层").gameObject;
            _oriScle = Yuanbao.localScale;
            _oriPos = Yuanbao.localPosition;
            _boxAnim = Box.GetComponent<Animator>();
        }

        public override void ShowItem()
        {
            Yuanbao.localPosition = _oriPos;
            Yuanbao.localScale = _oriScle;
            base.ShowItem();
        }

        public void OpenBox()
        {
            _boxAnim.SetTrigger("Open");
            EffectManager.PlayHolders(OpenEffect.name, OpenEffect);
        }

        public void CloseBox()
        {
            _boxAnim.SetTrigger("Close");
        }

        public void HideBox()
        {
            // The effect is a child of the box, so it is reparented first. Otherwise shrinking the
            // box to zero would shrink the effect with it.
            DispearEffect.transform.SetParent(Box.parent);
            DispearEffect.SetActive(true);
            Box.DOScale(0, 0.3f).SetLink(Box.gameObject);
        }
    }
}
