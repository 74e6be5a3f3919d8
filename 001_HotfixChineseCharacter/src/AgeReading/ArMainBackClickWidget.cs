/*
 * Back button of the age-reading main panel: a click and the Escape key both run OnClickBack,
 * which drops the Escape binding, reports the module finished through SharjahEventProxy and asks
 * for the main map to open.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainBackClickWidget : ArNormalClickBaseWidget
    {
        private bool _isShowPanel = false;
        
        protected ArMainBackClickWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Sets _isIgnoreSound for this button.
            _isIgnoreSound = true;
        }

        protected override bool OnPressEscape()
        {
            OnClickBack();
            return true;
        }

        public void UpdateBackButtonPos(float offset)
        {
            // Position is fixed at x 80, y -77; offset only shifts x, e.g. 40 gives x 120.
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(80 + offset, -77);
        }
        
        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            OnClickBack();
        }
        
        private void OnClickBack()
        {
            UnBindEscapeHandle();
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendFinishModule(SharjahEventProxy.ModuleType.分龄阅读);
            //notify open main map
            AppCore.Facade.SendNotification("appcmd_open_map");
        }
    }
}
