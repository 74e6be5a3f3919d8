/*
 * Drives one menu toggle in the parent center. When the toggle state really changes, it notifies
 * the app with its page type and on/off state, restyles its title text, and on TV makes itself the
 * remote controller's default and cursor item. InitFinder must run before Initialize, because
 * Initialize reads the toggle and OnValueChanged uses the title text that InitFinder finds.
 * InitData sets the page type that is sent with each notification.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class ParentCenterMenuItem : BaseWidget
    {
        /// <summary>
        /// 菜单对应的家长中心页面枚举
        /// </summary>
        public ParentCenterPages pageType;
        
        /// <summary>
        ///  选中的颜色
        /// </summary>
        private readonly Color _selectedColor = new Color32(63, 87, 66, 255);
        /// <summary>
        /// 未选中的颜色
        /// </summary>
        private readonly Color _unselectedColor = new Color32(220, 241, 217, 255);
        /// <summary>
        /// 菜单对象
        /// </summary>
        private GameObject _menuObj;
        /// <summary>
        /// 菜单文本对象
        /// </summary>
        private TMPro.TMP_Text _menuText;
        /// <summary>
        /// 选中的toggle
        /// </summary>
        private Toggle _toggle;
        public Toggle ItemToggle
        {
            get
            {
                if (_toggle)
                {
                    _toggle = transform.GetComponent<Toggle>();
                }
                return _toggle;
            }
        }

        private bool _isOnFlag;
        
        
        #region 初始化
        public void InitData(ParentCenterPages type)
        {
            pageType = type;
        }
        
        protected ParentCenterMenuItem(Transform trans) : base(trans)
        {
        }
        protected override void Initialize()
        {
            if (ItemToggle != null)
            {
                ItemToggle.onValueChanged.AddListener(OnValueChanged);
                
                // The flag is seeded with the opposite of the current state so that the next call
                // passes the no-change check, which applies the initial styling and notifications
                // once.
                _isOnFlag = !_toggle.isOn;
                OnValueChanged(_toggle.isOn);
            }
        }
        protected override void InitFinder()
        {
            _menuObj = FindObject("title", transform);
            _menuText = _menuObj.GetComponent<TMPro.TMP_Text>();
            _toggle = transform.GetComponent<Toggle>();
        }
        protected override void OnDispose()
        {
            if (ItemToggle != null)
            {
                // This removes every listener on the toggle, not only the one added in Initialize.
                ItemToggle.onValueChanged.RemoveAllListeners();
            }
        }
        #endregion
        
        /// <summary>
        /// 事件切换处理
        /// </summary>
        /// <param name="isOn"></param>
        private void OnValueChanged(bool isOn)
        {
            if (isOn == _isOnFlag) // 状态不变时返回
            {
                return;
            }


            _isOnFlag = isOn;
            

            // On TV, a selected item becomes the remote controller's default item, and the cursor
            // is hidden while mouse mode is on.
            if (ChineseCharacterUtility.IsTV() && isOn)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", "UI_Wnd_ParentCenterMediator",
                    gameObject);

                if (RemoteControlManager.MouseMode)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }


            // This is sent for deselection as well as selection, so listeners get the on/off state
            // together with the page type.
            AppCore.Facade.SendNotification("appcmd_click_parent_center_menu", pageType, isOn);
            // 切换文本颜色
            if (isOn)
            {
                _menuText.color = _selectedColor;
                _menuText.fontStyle = TMPro.FontStyles.Bold;
                _menuText.fontSize = 55;
            }
            else
            {
                _menuText.color = _unselectedColor;
                _menuText.fontStyle = TMPro.FontStyles.Normal;
                _menuText.fontSize = 48;
            }

            if (!ChineseCharacterUtility.IsTV())
                return;

            if(!isOn) // 不是选中都不做处理
                return;

            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_default_item",
                "UI_Wnd_ParentCenterMediator", this.gameObject);
        }
    }
}
