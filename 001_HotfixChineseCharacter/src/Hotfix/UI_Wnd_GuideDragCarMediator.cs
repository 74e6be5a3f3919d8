/*
 * Loops a pointer hint for the drag-the-car guide window. Once the mediator is registered, the
 * view's pointer slides back and forth. Removing the mediator stops it. The only tween lives on
 * the pointer transform, so killing it on removal is all the cleanup this needs.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_GuideDragCarMediator : ViewMediator
    {
        // Mediator 的名字
        public new const string NAME = "UI_Wnd_GuideDragCarMediator";

        private readonly UI_Wnd_GuideDragCarView _view;

        public UI_Wnd_GuideDragCarMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GuideDragCarView;
        }

        /// <summary>
        /// 注册 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRegistered()
        {
            // Moves the pointer 100 units right over 0.55 s and back again, forever (-1 loops,
            // Yoyo). It is blendable, so it adds to any other move tween on the same transform.
            _view.pointer.DOBlendableMoveBy(Vector3.right * 100, 0.55f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// 删掉 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRemoved()
        {
            _view.pointer.DOKill();
        }

        /// <summary>
        /// 注册监听 Notice
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return null;
        }

        /// <summary>
        /// 处理收到的 Notice
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }
    }
}
