/*
 * Marks one tip position by index. ShowItem records the index and activates it. While active,
 * CheckIsSelect switches it to the selected look when the given index matches and to the
 * unselected look otherwise. HideItem restores the unselected look before deactivating.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 绘本朗读提示组件
    /// </summary>
    public class ArBookContentTipWidget : BaseWidget
    {
        private int _index;
        private GameObject _normalObj;
        private GameObject _selectObj;

        public void ShowItem(int index)
        {
            _index = index;
            gameObject.SetActive(true);
        }
        public void HideItem()
        {
            _selectObj.SetActive(false);
            _normalObj.SetActive(true);
            gameObject.SetActive(false);
        }
        public void CheckIsSelect(int index)
        {
            // Inactive tips ignore selection changes, so they keep the unselected look that
            // HideItem set.
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (_index == index)
            {
                _selectObj.SetActive(true);
                _normalObj.SetActive(false);
            }
            else
            {
                _selectObj.SetActive(false);
                _normalObj.SetActive(true);
            }
        }        
        protected override void InitFinder()
        {
            base.InitFinder();
            _normalObj = FindObject("未选中", transform);
            _selectObj = FindObject("选中", transform);            
        }

        protected ArBookContentTipWidget(Transform transform) : base(transform)
        {
         
        }
    }
}
