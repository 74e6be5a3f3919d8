/*
 * A list entry for adding a baby; InitFinder binds the entry's own button and two children, and
 * InitView keeps exactly one of the two children visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 列表添加宝宝Widget
    /// </summary>
    public class AddBabyItemWidget : BaseWidget
    {
        
        #region 自动化工具生成
        public GameObject AddBabyVipObj { get; private set; }

        public GameObject AddBabySignObj { get; private set; }

        public Button Self_Button { get; private set; }
        #endregion

        public AddBabyItemWidget(Transform trans) : base(trans)
        {
        }

        protected AddBabyItemWidget(Transform trans, object parent) : base(trans, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            #region 自动化工具生成
            
            var trans = transform;
            Self_Button = trans.GetComponent<Button>();
            AddBabyVipObj = FindObject("vip", trans);
            AddBabySignObj = FindObject("加号", trans);
            #endregion

        }

        /// <summary>
        /// isVip true shows 加号 and hides the vip object; false does the reverse.
        /// </summary>
        public void InitView(bool isVip)
        {
            AddBabyVipObj.SetActive(!isVip);
            
            AddBabySignObj.SetActive(isVip);
        }
    }

}
