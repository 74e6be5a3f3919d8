/*
 * Pairs a left and a right page item found under 通用Panel. InitPage passes each one its own
 * FinishFoodBookData, and CheckIsUnlock asks both to re-check their unlock state.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBookPageWidget : BaseWidget
    {
        private HlHousePageItemWidget _leftPageItem;
        private HlHouseBookClickWidget _leftClick;

        private HlHousePageItemWidget _rightPageItem;
        private HlHouseBookClickWidget _rightClick;

        public void InitPage(FinishFoodBookData leftData, FinishFoodBookData righrData)
        {
            _leftPageItem.InitPageItem(leftData);
            _rightPageItem.InitPageItem(righrData);
        }
        /// <summary>
        /// 检查是否已解锁
        /// </summary>
        public void CheckIsUnlock()
        {
            _leftPageItem.CheckInUnlock();
            _rightPageItem.CheckInUnlock();
        }

        protected HlHouseBookPageWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both page items are created here, so InitPage and CheckIsUnlock depend on this
            // having run first.
            _leftPageItem = this.AddWidget<HlHousePageItemWidget>(BaseView.FindObject("通用Panel/左页面", transform).transform);
            _rightPageItem = this.AddWidget<HlHousePageItemWidget>(BaseView.FindObject("通用Panel/右页面", transform).transform);
        }

    }
}
