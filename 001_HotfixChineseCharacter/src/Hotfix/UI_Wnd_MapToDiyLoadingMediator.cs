using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// Mediator for the map-to-workshop loading window; it only starts the wheel animation.
    /// </summary>
    public class UI_Wnd_MapToDiyLoadingMediator : ViewMediator
    {
        // Mediator 的名字
        public new const string NAME = "UI_Wnd_MapToDiyLoadingMediator";

        private readonly UI_Wnd_MapToDiyLoadingView _view;

        public UI_Wnd_MapToDiyLoadingMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_MapToDiyLoadingView;
        }

        /// <summary>
        /// 注册 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRegistered()
        {
            // The Animator is enabled on register; the window listens to no notices.
            _view.wheelAnim.enabled = true;
        }

        /// <summary>
        /// 删掉 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRemoved()
        {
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
