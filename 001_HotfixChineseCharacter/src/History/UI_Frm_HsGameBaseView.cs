/*
 * Window view for the base history-story game screen, loaded from the AB prefab path. InitMediator
 * builds its mediator and attaches it through PureMVCUtil, and InitFinder looks up the SafeArea
 * child.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using Animancer;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 状态预加载UI页面
    /// --Hotfix连接到Mediator控制器，Mediator连接到ViewBase视图基类
    /// </summary>
    public class UI_Frm_HsGameBaseView : WindowView
    {  
        /// <summary>
        /// AB资源路径（你必须要填写此字段）
        /// </summary>
        new public const string AB = "historystory.seg/prefab/ui_frm_hsgamebase.prefab";
        /// <summary>
        /// Null until InitFinder runs; the mediator parents the loaded tip panel under it.
        /// </summary>
        public Transform SafeArea { get; private set; }
        
        /// <summary>
        /// 初始化Mediator（你必须要填写此方法）
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Frm_HsGameBaseMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// 初始化需要用到的所有组件（你必须要填写此方法）
        /// </summary>
        protected override void InitFinder()
        {
            SafeArea = BaseView.FindObject("SafeArea", transform).transform;
        }
    }
    
}
