/*
 * Base class for parent-center pages: its public calls show or hide the page object and then
 * forward to protected virtual hooks, all empty here, for subclasses to fill in. Select activates
 * the object and then calls Enter, and UnSelect deactivates it and then calls OnDisable.
 * CloseCenter, ReLoad and Refresh forward to Exit, LoadData and RefreshView.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 所有家长中心里的widget基类
    /// </summary>
    public class ParentCenterViewBaseWidget : BaseWidget
    {
        /// <summary>
        /// 选中，显示页面并执行Enter
        /// </summary>
        public void Select()
        {
            // The object is activated before Enter, so the hook runs on an already active page.
            gameObject.SetActive(true);
            Enter();
        }

        /// <summary>
        /// 家长中心关闭时执行的方法
        /// </summary>
        public void CloseCenter()
        {
            Exit();
        }

        /// <summary>
        /// 取消选中，隐藏页面并执行OnDisable
        /// </summary>
        public void UnSelect()
        {
            gameObject.SetActive(false);
            OnDisable();
        }

        /// <summary>
        /// 处理网络链接情况
        /// </summary>
        /// <param name="isConnect"></param>
        public virtual void ChangeNetConnect(bool isConnect)
        {
        }

        public void ReLoad()
        {
            LoadData();
        }

        public void Refresh()
        {
            RefreshView();
        }

        protected ParentCenterViewBaseWidget(Transform trans) : base(trans)
        {
        }

        protected virtual void Enter()
        {

        }

        protected virtual void Exit()
        {
        }

        protected virtual void RefreshView()
        {
        }

        protected virtual void LoadData()
        {
        }
        
        protected virtual void OnDisable()
        {
        }
    }
}
