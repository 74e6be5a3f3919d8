/*
 * Mediator for the story-combat window. OnInitData adds an EnterButtonGroupWidget and writes the
 * sprite name from StoryCombatProxy into the view. Four notices are then routed either to that
 * widget or to scale tweens on the view's SpriteName object. Notices that use the widget rely on
 * OnInitData having run first.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    // 本代码由XPInit生成, 可以修改，重新生成会保留

    public class UI_Wnd_StoryCombatMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_StoryCombatMediator";
        readonly UI_Wnd_StoryCombatView _view;
        TMPro.TextMeshProUGUI _spriteNameText;
        EnterButtonGroupWidget _enterButtonGroupWidget;

        public UI_Wnd_StoryCombatMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast leaves _view null when the component is not a UI_Wnd_StoryCombatView.
            _view = viewComponent as UI_Wnd_StoryCombatView;
        }

        #region 消息处理
        public override List<string> ListenNotices()
        {
            // Each name listed here needs a matching case in HandleNotices, or it is received and
            // ignored.
            return new List<string>
            {
                "segmentcmds_show_sprite_island",
                "storycombatcmds_show_sprite_name",
                "storycombatcmds_hide_sprite_name",
                "segmentcmds_show_sprite_island_fly_out_effect"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "segmentcmds_show_sprite_island":
                    _enterButtonGroupWidget.Show();
                    break;
                case "storycombatcmds_show_sprite_name":
                    ShowSpriteName();
                    break;
                case "storycombatcmds_hide_sprite_name":
                    HideSpriteName();
                    break;
                case "segmentcmds_show_sprite_island_fly_out_effect":
                    // Expects a Camera at args[0] and a boxed Vector3 at args[1]; a missing or
                    // non-Vector3 second argument throws on unboxing.
                    _enterButtonGroupWidget.ShowSpriteTrailFlyOutEffect(args[0] as Camera, (Vector3)args[1]);
                    break;
            }
        }
        #endregion

        /// <summary>Called after object created</summary>
        public override void OnInitData()
        {
            Init();
        }

        /// <summary>
        /// There is no await in this method, so it runs to completion within OnInitData.
        /// </summary>
        async void Init()
        {
            _enterButtonGroupWidget = AddWidget<EnterButtonGroupWidget>(_view.transform);
            _enterButtonGroupWidget.Init();
            SetSpriteName();
        }

        void SetSpriteName()
        {
            _spriteNameText = _view.SpriteName.transform.Find("Text (TMP)").GetComponent<TMPro.TextMeshProUGUI>();
            var spriteName = AppCore.Facade.GetProxy<StoryCombatProxy>(nameof(StoryCombatProxy)).GetSpriteName();
            _spriteNameText.text = spriteName;
            // Names longer than three characters get the smaller font. Example: four characters
            // give 60, three give 75.
            _spriteNameText.fontSize = spriteName.Length > 3 ? 60 : 75;
        }

        void ShowSpriteName()
        {
            var tf = _view.SpriteName.transform;
            // Starting from zero scale makes each show grow from nothing to full size over 0.5 s.
            tf.localScale = Vector3.zero;
            tf.gameObject.SetActive(true);
            tf.DOScale(Vector3.one, 0.5f).SetLink(tf.gameObject);
        }

        void HideSpriteName()
        {
            var tf = _view.SpriteName.transform;
            // Hiding only scales to zero; the object stays active, and ShowSpriteName resets the
            // scale the next time.
            tf.DOScale(Vector3.zero, 0.5f).SetLink(tf.gameObject);
        }
    }

}
