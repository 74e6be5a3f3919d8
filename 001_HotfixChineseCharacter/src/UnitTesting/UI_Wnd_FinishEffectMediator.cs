/*
 * Listens for a single notice. When it arrives, the mediator fits the finish effect to narrow
 * screens, plays a sound and passes the effect object to the effect manager to show. The view is
 * cast from the constructor argument. If that argument is not a UI_Wnd_FinishEffectView, _view is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_FinishEffectMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FinishEffectMediator";
        readonly UI_Wnd_FinishEffectView _view;

        public UI_Wnd_FinishEffectMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FinishEffectView;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("segmentunittestingcmds_show_finish_effect");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "segmentunittestingcmds_show_finish_effect")
            {
                ShowEffect();
            }
        }

        private void ShowEffect()
        {
            var trans = _view.Jie_suan_te_xiao_RectTransform;
            // The check is width/height minus 0.05, compared with 4:3. For example, 1024x768 gives
            // 1.333 - 0.05 = 1.283, which passes, so the bottom offset becomes 200 and the scale
            // 1.3.
            if ((float)Screen.width / Screen.height - 0.05f <= (float)4 / 3)
            {
                trans.offsetMin = new Vector2(trans.offsetMin.x, 200);
                trans.localScale = Vector3.one * 1.3f;
            }
            // This check runs after the 4:3 check, so a ratio at or below 1.05 passes both and
            // keeps the later offset of 400. Portrait 1080x1920 is an example: 0.5625 - 0.05 =
            // 0.5125.
            if ((float)Screen.width / Screen.height - 0.05f <= 1f)
            {
                trans.offsetMin = new Vector2(trans.offsetMin.x, 400);
                trans.localScale = Vector3.one * 1.3f;
            }
            Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg", false);
            App.Main.EffectManager.ShowHolders(_view.Jie_suan_te_xiao.name, _view.Jie_suan_te_xiao);
        }
    }
}
