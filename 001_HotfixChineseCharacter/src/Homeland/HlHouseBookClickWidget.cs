/*
 * Builds and drives the click areas laid over one recipe page. Initialize wraps the child named
 * 成品菜点击区 as the finished-dish area. For each child from index 1 onward, it wraps that child's
 * children into a list keyed by the child index, and the key is the ingredient count that group
 * serves. SetClickCallback hands one callback to every area. SetCurrentData hides the group shown
 * before, then shows the finished-dish area and the group whose key equals the number of
 * ingredients, naming each area after one ingredient.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBookClickWidget : BaseWidget
    {
        /// <summary>
        /// 当前成品菜的数据
        /// </summary>
        private FinishFoodBookData _bookData;
        /// <summary>
        /// 成品菜点击区
        /// </summary>
        private HlHouseBookClickItemWidget _finishFoodClickItem;
        /// <summary>
        /// 记录当前显示的成品菜点击区有几个钥匙
        /// </summary>
        private int _currentInt;
        /// <summary>
        /// 点击区字典
        /// </summary>
        private Dictionary<int, List<HlHouseBookClickItemWidget>> _clickItemDic;

        protected override void Initialize()
        {
            base.Initialize();
            _clickItemDic = new Dictionary<int, List<HlHouseBookClickItemWidget>>();
            _finishFoodClickItem = this.AddWidget<HlHouseBookClickItemWidget>(BaseView.FindObject("成品菜点击区", transform).transform);
            _finishFoodClickItem.SetIsFinishFood();
            //遍历组件
            for (int i = 1; i < transform.childCount; i++)
            {
                // The key is the sibling index, so a transform with children 0 to 3 gets keys 1, 2
                // and 3.
                _clickItemDic.Add(i, new List<HlHouseBookClickItemWidget>());

                for (int j = 0; j < transform.GetChild(i).childCount; j++)
                {
                    _clickItemDic[i].Add(this.AddWidget<HlHouseBookClickItemWidget>(transform.GetChild(i).GetChild(j)));
                }
            }
        }
        public void SetClickCallback(Action<HlHouseBookClickItemWidget> clickCallback)
        {
            _finishFoodClickItem.SetClickCallback(clickCallback);

            // Initialize adds keys from 1 upward with no gaps, so Count plus one bounds the loop:
            // with three groups it visits 1, 2 and 3.
            int index = _clickItemDic.Count;
            index++;
            for (int i = 1; i < index; i++)
            {
                for (int j = 0; j < _clickItemDic[i].Count; j++)
                {
                    _clickItemDic[i][j].SetClickCallback(clickCallback);
                }
            }

        }

        /// <summary>
        /// 设置当前数据,更新
        /// </summary>
        /// <param name="bookData"></param>
        public void SetCurrentData(FinishFoodBookData bookData)
        {
            // Hiding runs first, so a null bookData leaves the earlier areas hidden and keeps the
            // previous _bookData.
            ResetCurentClick();
            if (bookData == null)
            {
                return;
            }
            _bookData = bookData;
            _finishFoodClickItem.SetName(_bookData.finishFoodName);
            _finishFoodClickItem.ShowItem();
            _finishFoodClickItem.SetBookData(_bookData);
            // The ingredient count picks the group, so three ingredients show the list under key
            // 3. A count with no key throws on lookup, and foodIngredients needs at least as many
            // entries as that group has areas.
            _currentInt = _bookData.foodIngredients.Length;
            for (int i = 0; i < _clickItemDic[_currentInt].Count; i++)
            {
                _clickItemDic[_currentInt][i].SetName(_bookData.foodIngredients[i]);
                _clickItemDic[_currentInt][i].ShowItem();
                _clickItemDic[_currentInt][i].SetBookData(_bookData);
            }

        }

        /// <summary>
        /// 重置当前显示的状态
        /// </summary>
        private void ResetCurentClick()
        {
            // _currentInt is 0 until data has been shown and again after each reset, so those
            // calls have nothing to hide.
            if (_finishFoodClickItem == null || _currentInt == 0)
            {
                return;
            }
            _finishFoodClickItem.HideItem();

            for (int i = 0; i < _clickItemDic[_currentInt].Count; i++)
            {
                _clickItemDic[_currentInt][i].HideItem();
            }
            _currentInt = 0;
        }

        protected HlHouseBookClickWidget(Transform transform) : base(transform)
        {
        }
    }
}
