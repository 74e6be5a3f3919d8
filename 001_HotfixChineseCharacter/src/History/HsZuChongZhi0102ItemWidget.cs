/*
 * Answer item widget that only adds a Pool transform, set by the block's InitItems and read on a
 * correct answer to place the fish and splash.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0102ItemWidget : HsGameItemBaseWidget
    {
        #region 参数声明

        public Transform Pool { get; private set; }

        #endregion

        #region 系统方法

        protected HsZuChongZhi0102ItemWidget(Transform transform) : base(transform)
        {

        }

        #endregion

        #region 自定义方法

        public void SetPool(Transform pool)
        {
            Pool = pool;
        }

        #endregion
    }
}
