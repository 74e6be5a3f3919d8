/*
 * A speed-choice button for picture-book reading: its speed is fixed at startup from the
 * GameObject's own name, and a click reports that speed through the callback set by InitCallback.
 * CheckSelectState shows the "选中" child only when the given speed equals this button's speed.
 * Choosing any speed other than 默认 needs VIP, and a non-VIP click opens the VIP window instead of
 * reporting.
 */
using System;
using Hotfix;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArBookChangeButtonWidget : ArNormalClickBaseWidget
    {
        public AgeReadingProxy.PicBookReadSpeed _readSpeed;

        protected override void Initialize()
        {
            base.Initialize();
            // The scene object's name decides the speed: "慢速" and "快速" map to their enum members,
            // and any other name, a misspelt one included, falls back to 默认.
            switch (transform.name)
            {
                case "慢速":
                    _readSpeed = AgeReadingProxy.PicBookReadSpeed.慢速;
                    break;
                case "快速":
                    _readSpeed = AgeReadingProxy.PicBookReadSpeed.快速;
                    break;
                default:
                    _readSpeed = AgeReadingProxy.PicBookReadSpeed.默认;
                    break;
            }
        }

        private Action<AgeReadingProxy.PicBookReadSpeed> _clickCallback;

        public void InitCallback(Action<AgeReadingProxy.PicBookReadSpeed> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // Only 默认 is free. For a non-VIP user, the proxy flag marks that the VIP panel is
            // open, and the notification carries the success and close commands that the VIP
            // window reports back with. The callback is skipped, so the speed does not change.
            if (_readSpeed != AgeReadingProxy.PicBookReadSpeed.默认)
            {
                if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsVip() == false)
                {
                    AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy")._isInVipPanel = true;

                    AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读,
                        "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");

                    return;
                }
            }

            _clickCallback?.Invoke(_readSpeed);
        }

        private GameObject _selectObj;
        public void CheckSelectState(AgeReadingProxy.PicBookReadSpeed selectReadSpeed)
        {
            if (selectReadSpeed == _readSpeed)
            {
                _selectObj.SetActive(true);
            }
            else
            {
                _selectObj.SetActive(false);
            }
        }
        
        #region Init

        protected ArBookChangeButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            _selectObj = BaseView.FindObject("选中", transform);
        }

        #endregion
    }
}
