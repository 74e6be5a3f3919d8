/*
 * Plays a potted flower's animation once when a collider whose name contains 场景精灵检测 enters this
 * object's trigger, then resets it after a timeout of 5. During playback the Animator stays
 * enabled and the BoxCollider is disabled, so the effect cannot retrigger until SetBoxEnable
 * reverses both.
 */
using System;
using ILRuntime.Redstone;

using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 进入区域动画花
    /// </summary>
    public class HlHouseNormalEnterAreaFlowerWidget : HlHouseNormalClickToolBaseWidget
    {
        private BoxCollider _boxCollider;

        private Animator _animator;
        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = transform.GetComponent<BoxCollider>();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            // The Animator lives on a named child, not on this object.
            _animator = BaseView.FindObject("汉字@花_盆栽花_NOani_0", transform).GetComponent<Animator>();
        }

        private void OnTriggerEnter(object trigger)
        {
            if ((trigger as Collider).name.Contains("场景精灵检测"))
            {
                // Here the Animator's enabled flag works as the "currently playing" marker.
                if (!_animator.enabled)
                {
                    _boxCollider.enabled = false;
                    _animator.enabled = true;
                    _animator.Play("", 0, 0f);
                    // SetBoxEnable switches the Animator off again, so the next entry starts from
                    // a disabled Animator.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetBoxEnable, 5);
                }
            }
        }

        private void SetBoxEnable()
        {
            _animator.enabled = false;
            _boxCollider.enabled = true;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (gameObject != null)
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        protected HlHouseNormalEnterAreaFlowerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
