/*
 * Base for option-bar widgets that gives subclasses the AgeReadingProxy and AgeReadingCommonProxy.
 * Each property looks up its proxy from the facade by name on first read and caches it, and looks
 * again only while the cached value is null.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 用于代码结构整理
    /// 子组件的管理工具
    /// </summary>
    public class ArOptionBarBaseWidget : BaseWidget
    {
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;

        public AgeReadingProxy AgeReadingProxy
        {
            get
            {
                if (_ageReadingProxy == null)
                {
                    _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
                }
                return _ageReadingProxy;
            }
        }

        public AgeReadingCommonProxy ArCommonProxy
        {
            get
            {
                if (_ageReadingCommonProxy == null)
                {
                    _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
                }
                return _ageReadingCommonProxy;
            }
        }

        /// <summary>
        /// Protected, so only subclasses create this widget.
        /// </summary>
        protected ArOptionBarBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
