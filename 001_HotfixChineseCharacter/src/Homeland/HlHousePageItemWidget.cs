/*
 * Fills one recipe slot of a book page with the dish picture and title and an ingredient group
 * chosen by ingredient count (children 1 to 4), then greys out whatever the player has not
 * reached. InitPageItem lays out the slot and calls CheckInUnlock, which can also run alone to
 * refresh only the grey state for the same data.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePageItemWidget : BaseWidget
    {
        private FinishFoodBookData _currentData;
        /// <summary>
        /// Cloned once from a loaded asset and shared by the food image and the ingredient icons.
        /// </summary>
        private Material _greyMat;
        /// <summary>
        /// Ingredient group active for the current data; the next InitPageItem hides it first.
        /// </summary>
        private Transform _currentFoodIngredientTrans;

        private GameProxy _gameProxy;

        public void InitPageItem(FinishFoodBookData data)
        {
            if (_currentFoodIngredientTrans)
            {
                _currentFoodIngredientTrans.gameObject.SetActive(false);
            }

            _currentData = data;
            // A null entry leaves an empty slot, and CheckInUnlock then returns at once.
            if (data == null)
            {
                _foodImage.gameObject.SetActive(false);
                _foodTitleImage.gameObject.SetActive(false);
                return;
            }

            _foodImage.gameObject.SetActive(true);
            _foodTitleImage.gameObject.SetActive(true);


            if (_greyMat == null)
            {
                Material prefab = AppCore.Res.Load<Material>("_segment#homeland/material/toolgrey.mat").Result;
                _greyMat = new Material(prefab);
            }

            data.GenerateSprite();
            _foodImage.sprite = data.finishFoodSprite;
            _foodTitleImage.sprite = data.finishFoodNameTitleSprite;

            int foodIngredientCount = data.foodIngredientSprites.Count;
            switch (foodIngredientCount)
            {
                case 1:
                    _currentFoodIngredientTrans = _oneTrans;
                    break;
                case 2:
                    _currentFoodIngredientTrans = _twoTrans;
                    break;
                case 3:
                    _currentFoodIngredientTrans = _threeTrans;
                    break;
                case 4:
                    _currentFoodIngredientTrans = _fourTrans;
                    break;
                default:
                    Log.Error("食材数量超标");
                    break;
            }

            _currentFoodIngredientTrans.gameObject.SetActive(true);
            // Children 0 to count−1 of a group hold the icons and children count to 2*count−1 the
            // names; with 3 ingredients, icon 1 is child 1 and its name is child 4.
            for (int i = 0; i < foodIngredientCount; i++)
            {
                _currentFoodIngredientTrans.GetChild(i).GetChild(0).GetComponent<Image>().sprite =
                    data.foodIngredientSprites[i];
                Image nameImage = _currentFoodIngredientTrans.GetChild(i + foodIngredientCount).GetChild(0)
                    .GetComponent<Image>();
                nameImage.sprite = data.foodIngredientNameSprites[i];
                nameImage.SetNativeSize();
            }

            CheckInUnlock();
        }

        public void CheckInUnlock()
        {
            if (_currentData == null)
            {
                return;
            }


            if (_gameProxy == null)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            }

            // The dish stays grey until finished, and each icon stays grey until
            // HlCheckIsGiftToolUnlock reports it unlocked.
            if (_gameProxy.HlCheckFoodIsFinished(_currentData.finishFoodName))
            {
                _foodImage.material = null;
            }
            else
            {
                _foodImage.material = _greyMat;
            }

            // This walks foodIngredients, so its length must match the sprite count that picked
            // the group.
            for (int i = 0; i < _currentData.foodIngredients.Length; i++)
            {
                if (_gameProxy.HlCheckIsGiftToolUnlock(_currentData.foodIngredients[i]))
                {
                    _currentFoodIngredientTrans.GetChild(i).GetChild(0).GetComponent<Image>().material = null;
                }
                else
                {
                    _currentFoodIngredientTrans.GetChild(i).GetChild(0).GetComponent<Image>().material = _greyMat;
                }
            }
        }

        #region

        private Image _foodImage;
        private Image _foodTitleImage;


        private Transform _oneTrans;
        private Transform _twoTrans;
        private Transform _threeTrans;
        private Transform _fourTrans;

        protected HlHousePageItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _foodImage = FindObject("菜品/菜品").GetComponent<Image>();
            _foodTitleImage = FindObject("菜名/菜名").GetComponent<Image>();
            _oneTrans = FindObject("1").transform;
            _twoTrans = FindObject("2").transform;
            _threeTrans = FindObject("3").transform;
            _fourTrans = FindObject("4").transform;
        }

        #endregion
    }
}
