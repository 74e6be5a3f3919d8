/*
 * Shows a panel in the UI that follows a fixed point in the 3D scene and lists ingredient items,
 * counting how many have been matched. ShowPanel fills the items, places the panel and registers
 * UpdateCheck to run every update, which keeps the panel over the point as the camera moves.
 * HidePanel unregisters it and hides the panel. Between the two, UpdateFoodIngredients counts
 * matches and CheckIsSuccess reports when every item has one.
 */
namespace Hotfix.ChineseCharacter.Homeland {
    using ILRuntime.Redstone;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using XPI;


    public class HlHousePushPanelWidget : BaseWidget {
        HlHousePushPanelItemWidget[] _items;
        Camera _mainCamera;
        Camera _uiCamera;
        Vector3 _targetPos;
        Vector3 _tempPos;
        int _successTime;

        protected override void Initialize() {
            base.Initialize();
            // The first two children are not items; a panel with 5 children gets 3 items.
            _items = new HlHousePushPanelItemWidget[transform.childCount - 2];
            for (int a = 0; a < _items.Length; a++) {
                _items[a] = this.AddWidget<HlHousePushPanelItemWidget>(transform.GetChild(a + 2));
            }
            _targetPos = new Vector3(-0.1f, 1.6f, 2.3f);
            _mainCamera = AppCore.Facade.GetProxy<HlHouseProxy>(nameof(HlHouseProxy)).mainCamera;
            _uiCamera = AppCore.UI.UICamera;
        }

        /// <summary>
        /// foodIngredients needs at least as many entries as there are items; extra entries are
        /// ignored. Each showing restarts the match count at zero.
        /// </summary>
        public void ShowPanel(string[] foodIngredients) {
            for (int a = 0; a < _items.Length; a++) {
                _items[a].InitItem(foodIngredients[a]);
            }

            _successTime = 0;

            // Projects the point to the screen with the scene camera, then into the UI camera's
            // world at z 0.
            _tempPos = _mainCamera.WorldToScreenPoint(_targetPos);
            _tempPos = _uiCamera.ScreenToWorldPoint(_tempPos);
            _tempPos.z = 0;
            transform.position = _tempPos;

            gameObject.SetActive(true);
            gameObject.HandleUpdateEvent(UpdateCheck);
        }

        void UpdateCheck() {
            _tempPos = _mainCamera.WorldToScreenPoint(_targetPos);
            _tempPos = _uiCamera.ScreenToWorldPoint(_tempPos);
            _tempPos.z = 0;
            transform.position = _tempPos;
        }

        /// <summary>
        /// Stops at the first item whose check returns 1, which counts a success, or 2, which
        /// counts nothing; other results move on to the next item.
        /// </summary>
        public void UpdateFoodIngredients(string foodIngredient) {
            int a = 0;
            for (int b = 0; b < _items.Length; b++) {
                a = _items[b].CheckIsThisItem(foodIngredient);
                if (a == 1) {
                    _successTime++;
                    break;
                }
                if (a == 2) {
                    break;
                }
            }
        }

        /// <summary>
        /// True once the count reaches the item count; with 3 items, three counted matches are
        /// needed.
        /// </summary>
        public bool CheckIsSuccess() {
            if (_successTime == _items.Length) {
                return true;
            }
            return false;
        }

        public void HidePanel() {
            for (int a = 0; a < _items.Length; a++) {
                _items[a].HideItem();
            }
            gameObject.UnHandleUpdateEvent(UpdateCheck);
            gameObject.SetActive(false);
        }

        protected HlHousePushPanelWidget(Transform transform) : base(transform) {
        }
    }
}
