/*
 * One ingredient slot of a push panel, showing the ingredient's sprite and a mask that
 * CheckIsThisItem turns on the first time the slot's ingredient is matched, until HideItem clears
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePushPanelItemWidget : BaseWidget
    {
        private string _foodIngredient;
        private Image _foodIngredientImage;
        private GameObject _mask;
        protected override void Initialize()
        {
            base.Initialize();
            _foodIngredientImage = FindObject("食材").GetComponent<Image>();
            _mask = FindObject("遮罩");
        }

        public void InitItem(string foodIngredient)
        {
            // The sprite is loaded only when the ingredient changes, so reusing a slot for the
            // same ingredient skips the load.
            if (_foodIngredient != foodIngredient)
            {
                _foodIngredient = foodIngredient;
                Log.Info("初始化食材：tran:"+transform.name + _foodIngredient);
                _foodIngredientImage.sprite = AppCore.Res.Load<Sprite>("homelandspritehouse.seg/ui/食谱弹窗/食材/" + foodIngredient + ".png").Result;
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 是否匹配上这个食材
        /// </summary>
        /// <param name="foodIngredient"></param>
        /// <returns>0-不存在 1-第一次匹配遮罩上 2-存在 更新过程</returns>
        public int CheckIsThisItem(string foodIngredient)
        {
            if (_foodIngredient == foodIngredient)
            {
                Log.Info("更新了菜："+foodIngredient);
                // activeInHierarchy is false while the item itself is inactive, so a hidden item
                // reports a first match.
                if (_mask.activeInHierarchy) return 2;
                
                _mask.SetActive(true);
                return 1;
            }

            return 0;
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
            _mask.SetActive(false);
        }

        protected HlHousePushPanelItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
