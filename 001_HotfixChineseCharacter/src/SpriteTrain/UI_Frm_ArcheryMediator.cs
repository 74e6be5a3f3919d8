/*
 * The archery mediator keeps its view cast from the view component. It passes both the notice list
 * and notice handling straight to the listen base mediator, adding nothing of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.SpriteTrain {
    /// <summary>
    /// 弓箭场景中介者
    /// </summary>
    public class UI_Frm_ArcheryMediator : UI_Frm_SpriteTrainListenBaseMediator {
        /// <summary>
        /// `new` hides the base NAME so that this mediator is constructed under its own name.
        /// </summary>
        public new const string NAME = "UI_Frm_ArcheryMediator";

        readonly UI_Frm_ArcheryView _view;

        /// <summary> 构造函数 </summary>
        public UI_Frm_ArcheryMediator(object viewComponent) : base(NAME, viewComponent) {
            // `as` yields null if the component is not a UI_Frm_ArcheryView.
            _view = viewComponent as UI_Frm_ArcheryView;
        }

        /// <summary>
        /// 监听
        /// </summary>
        public override List<string> ListenNotices() {
            return base.ListenNotices();
        }

        /// <summary>
        /// 监听消息
        /// </summary>
        public override void HandleNotices(string name, object[] args) {
            base.HandleNotices(name, args);
        }
    }
}
