/*
 * Handles what enters the bird game's cleanup trigger. For a collider whose name contains 障碍物, it
 * lowers _count, disables that collider's capsule, and shrinks then destroys the first child of
 * the collider's parent. It also activates EndTrigger while _count is still zero or more. When the
 * collider named 终点发生触发器 enters, it invokes the end callback set in Init. InitFinder finds
 * EndTrigger by a path from the parent transform.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    /// <summary>
    /// 鸟游戏机关触发器
    /// </summary>
    public class Niao_Bird_DeleteTrigger : BaseWidgetWithSObject
    {
        private Action _endCallBack;

        /// <summary>
        /// Starts at 3, so the first three obstacles give 2, 1 and 0 and each activates EndTrigger;
        /// a fourth gives -1 and skips SetActive.
        /// </summary>
        private int _count = 3;

        /// <summary>
        /// 终止触发器
        /// </summary>
        public GameObject EndTrigger { get; private set; }

        protected Niao_Bird_DeleteTrigger(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void Init(Action endCallBack)
        {
            _endCallBack = endCallBack;
        }
        
        void OnTriggerEnter(object obj)
        {
            var col = (Collider) obj;
            if (col.name.Contains("障碍物"))
            {
                _count -= 1;
                // Disabling the capsule stops the same obstacle from entering again and being
                // counted twice.
                col.GetComponent<CapsuleCollider>().enabled = false;
                DeleteObj(col.transform);
                if (_count >=0 )
                {
                    EndTrigger.SetActive(true);
                }
            }
            else if (col.name == "终点发生触发器")
            {
                _endCallBack?.Invoke();
            }
        }

        public void DeleteObj(Transform tf)
        {
            // Removes the parent's first child rather than the collider's own object, so the
            // collider object and its siblings stay in the scene.
            var targetTf = tf.parent.GetChild(0);
            // Scales to zero over 0.2 s, then destroys the object; SetLink kills the tween if the
            // object is destroyed first.
            targetTf.DOScale(0f, 0.2f).SetLink(targetTf.gameObject).OnComplete(() =>
            {
                if (targetTf.gameObject != null)
                {
                    GameObject.Destroy(targetTf.gameObject);
                }
            });
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FindOutside(transform.parent);
        }
        
        public void FindOutside(Transform outParent)
        {
            // Looks this up from the parent passed in, not from this trigger's own transform.
            EndTrigger = FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点发生触发器",outParent);
        }
    }
}
