/*
 * Mediates the wardrobe's main UI window, switching it between two modes: a sprite bar, and a
 * decorative menu whose labels choose the kind of item being edited. OnInitData creates the
 * subtitle, decorative menu and sprite bar widgets and requests safe-area adaptation;
 * HandleNotices then maps incoming notices onto those widgets. UISwitch is the one place that
 * flips modes: it writes isShowSpriteBar and decorateType on HlWardrobeProxy and sends the view
 * and animation notices. _lastOpenLabel remembers the chosen label, so reopening the menu returns
 * to it.
 */
using App.Main;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_WardrobeUiContainerMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_WardrobeUiContainerMediator";
        readonly UI_Frm_WardrobeUiContainerView _view;
        /// <summary>
        /// Label the menu last opened on. It is null until one is chosen, and it goes back to null
        /// when SelectNextLabel or SelectPriorLabel returns nothing.
        /// </summary>
        private HlWardrobeDecorativeLabelWidget _lastOpenLabel;
        private HlWardrobeDecorativeMenuWidget _decorativeMenuWidget;
        private HlWardrobeSpriteBarWidget _spriteBarWidget;
        private HlWardrobeSubTitleMainWidget _subTitleMainWidget;
        private HlWardrobeProxy _proxy;

        public UI_Frm_WardrobeUiContainerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WardrobeUiContainerView;
        }

        /// <summary>
        /// HandleNotices only receives the names listed here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("homelandcmds_reset_sprite_to_ui_bar");
            notices.Add("homelandcmds_show_sprite_bar");
            notices.Add("homelandcmds_hide_sprite_bar");
            notices.Add("homelandwardrobecmds_sET_scroll_rect_rate");
            notices.Add("homelandwardrobecmds_decorative_guide_switch");
            notices.Add("homelandwardrobecmds_change_decorative_label");
            notices.Add("homelandwardrobecmds_click_mask_switch");
            notices.Add(HomelandWardrobeCmds.SHOW_SUBTITLE);
            notices.Add(HomelandWardrobeCmds.HIDE_SUBTITLE);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcmds_reset_sprite_to_ui_bar":
                    // The null-conditional calls on these widgets make a notice that arrives
                    // before OnInitData do nothing instead of throwing.
                    _spriteBarWidget?.ResetSpriteToUiBar((string) args[0]);
                    break;
                case "homelandcmds_show_sprite_bar":
                    OnClickSpriteButtonShow();
                    break;
                case HomelandCmds.HIDE_SPRITEBAR:
                    // args[0] is the isChangeAnima flag. An optional args[1] gives the label to
                    // open; without it, UISwitch reuses the remembered label or picks one.
                    if (args.Length > 1)
                    {
                        OnClickSpriteButtonHide((bool) args[0], (HlWardrobeDecorativeLabelWidget) args[1]);
                        break;
                    }
                    OnClickSpriteButtonHide((bool) args[0]);
                    break;
                case HomelandWardrobeCmds.SET_SCROLL_RECT_RATE:
                    SetScrollRectRate((float) args[0]);
                    break;
                case HomelandWardrobeCmds.DECORATIVE_GUIDE_SWITCH:
                    DecorativeGuideSwitch((bool) args[0]);
                    break;
                case HomelandWardrobeCmds.CHANGE_DECORATIVE_LABEL:
                    ChangeDecorativeLabel((bool) args[0]);
                    break;
                case HomelandWardrobeCmds.CLICK_MASK_SWITCH:
                    _view.ClickMask.SetActive((bool) args[0]);
                    break;
                case HomelandWardrobeCmds.SHOW_SUBTITLE:
                    // args[0] is the pop key and args[1] the position to show it at.
                    _subTitleMainWidget?.ShowToolPop((string) args[0], (Vector3)args[1], true, false);
                    break;
                case HomelandWardrobeCmds.HIDE_SUBTITLE:
                    // With a key, only that pop hides; with no args, every pop hides.
                    if (args.Length != 0)
                    {
                        _subTitleMainWidget?.HidePop((string)args[0]);
                        break;
                    }
                    _subTitleMainWidget?.HideAllPop();
                    break;
            }
        }

        public override void OnInitData()
        {
            _proxy = AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME);
            // Each widget is bound to a child object found by the view's InitFinder, so those
            // lookups must have succeeded before this runs.
            _subTitleMainWidget = AddWidget<HlWardrobeSubTitleMainWidget>(_view.Subtitle.transform);
            _decorativeMenuWidget = AddWidget<HlWardrobeDecorativeMenuWidget>(_view.DecorativeMenu.transform);
            _decorativeMenuWidget.Init();
            _spriteBarWidget = AddWidget<HlWardrobeSpriteBarWidget>(_view.SpriteBarMove.transform);
            _spriteBarWidget.Init(_view.ButtonLeftEdge.transform,_view.transform);
            UpdateAdaptiveContainer();
        }

        private void UpdateAdaptiveContainer()
        {
            // The SafeAreaAdaptiveContainer sits on DecorativeMenu's parent, the SafeArea object
            // in the view's paths. That object is the common parent of the menu, the sprite bar
            // and the left-edge button.
            AppCore.Facade.SendNotification(ScreenAdaptiveCmds.ADAPT_UI,
                _view.DecorativeMenu.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// Opening the sprite bar returns early and leaves _lastOpenLabel unchanged. Closing it
        /// picks the label in this order: the one passed in, else _lastOpenLabel, else a random
        /// label that is then remembered. Example: the first close with no label picks random label
        /// A; a later close with no label reopens A; a close that passes B switches to B and
        /// remembers it.
        /// </summary>
        private void UISwitch(bool isOpenSpriteBar,HlWardrobeDecorativeLabelWidget decorativeLabelWidget = null,bool isChangeAnima = true)
        {
            _proxy.isShowSpriteBar = isOpenSpriteBar;
            if (isOpenSpriteBar)
            {
                // Sprite-bar mode resets the sprite to the common idle animation and hides every
                // subtitle pop.
                AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_TO_SPRITE_ANIMATION,SpriteAnimationType.通用_待机);
                _subTitleMainWidget.HideAllPop();
                SendNotification(HomelandWardrobeCmds.CHANGE_TO_SPRITE_VIEW);
                _spriteBarWidget.ShowSpriteBar();
                _decorativeMenuWidget.Hide();
                return;
            }

            if (decorativeLabelWidget == null)
            {
                if (_lastOpenLabel == null)
                {
                    decorativeLabelWidget = _decorativeMenuWidget.GetRandomLabel();
                    _lastOpenLabel = decorativeLabelWidget;
                }
                else
                {
                    decorativeLabelWidget = _lastOpenLabel;
                }
            }
            else
            {
                _lastOpenLabel = decorativeLabelWidget;
            }
            // At this point _lastOpenLabel and decorativeLabelWidget are the same label in every
            // branch.
            _proxy.decorateType = _lastOpenLabel.spriteDecorateType;
            // When isChangeAnima is false, the current sprite animation stays while the view and
            // menu still switch.
            if (isChangeAnima)
            {
                OnChangeLabelCallback_SpriteAnima();
            }
            OnChangeLabelCallback_View();
            _decorativeMenuWidget.Show(decorativeLabelWidget);
            _spriteBarWidget.HideSpriteBar();
        }

        private void OnClickSpriteButtonShow()
        {
            UISwitch(true);
        }
        private void OnClickSpriteButtonHide(bool isChangeAnima)
        {
            UISwitch(false,null,isChangeAnima);
        }
        private void OnClickSpriteButtonHide(bool isChangeAnima,HlWardrobeDecorativeLabelWidget decorativeLabelWidget)
        {
            UISwitch(false,decorativeLabelWidget,isChangeAnima);
        }
        
        private void SetScrollRectRate(float rate)
        {
            _decorativeMenuWidget.SetScrollRectRate(rate);
        }

        /// <summary>
        /// The flag comes straight from the notice: true starts the menu guide, always with
        /// argument false, and false stops it.
        /// </summary>
        private void DecorativeGuideSwitch(bool isStartGuide)
        {
            if (isStartGuide)
            {
                _decorativeMenuWidget.StartGuide(false);
            }
            else
            {
                _decorativeMenuWidget.StopGuide();
            }
        }

        /// <summary>
        /// Steps to the next or prior label. When the widget returns null, the remembered label is
        /// cleared and no notices go out. Unlike UISwitch, this sends the view notice before the
        /// animation notice.
        /// </summary>
        private void ChangeDecorativeLabel(bool isMoveNext)
        {
            if (isMoveNext)
            {
                _lastOpenLabel = _decorativeMenuWidget.SelectNextLabel();
            }
            else
            {
                _lastOpenLabel = _decorativeMenuWidget.SelectPriorLabel();
            }
            if (_lastOpenLabel == null)
            {
                return;
            }
            _proxy.decorateType = _lastOpenLabel.spriteDecorateType;
            OnChangeLabelCallback_View();
            OnChangeLabelCallback_SpriteAnima();
        }

        /// <summary>
        /// The notice carries the current decorateType, so callers set it on the proxy first.
        /// </summary>
        private void OnChangeLabelCallback_View()
        {
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_TO_DECORATIVE_VIEW,_proxy.decorateType);
        }
        private void OnChangeLabelCallback_SpriteAnima()
        {
            // Hats and headwear use the normal idle pose; stickers use the still idle pose. Other
            // types keep the current animation.
            switch (_proxy.decorateType)
            {
                case SpriteDecorateType.帽子:
                case SpriteDecorateType.头饰:
                    AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_TO_SPRITE_ANIMATION,SpriteAnimationType.通用_待机);
                    break;
                case SpriteDecorateType.贴贴纸:
                    AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_TO_SPRITE_ANIMATION,SpriteAnimationType.衣橱_静止待机);
                    break;
            }
        }

        /// <summary>
        /// Widgets are added in OnInitData, so this stays empty.
        /// </summary>
        public override void OnInitWidget() { }

        protected override void OnRegistered()
        {
        }
        protected override void OnRemoved()
        {
        }
    }
}
