/*
 * Shows a looping tap hint and a click area at a screen position when told to, and reports taps
 * back as a notification. The mediator listens for two notification names. The show notice carries
 * a Vector2 that places both the effect and the click area. It then starts a looping sequence that
 * blinks the effect. The hide notice stops that loop and hides both objects. The view only finds
 * the two objects and creates the mediator.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class UI_Wnd_ShowClickEffectMediator : ViewMediator
    {
        #region Identity
        /// <summary>
        /// Passed to the base constructor as this mediator's registration name.
        /// </summary>
        public const string NAME = "UI_Wnd_ShowClickEffectMediator";

        private readonly UI_Wnd_ShowClickEffectView _view;


        #endregion Identity

        #region Constructors
        public UI_Wnd_ShowClickEffectMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // With `as`, a view component of any other type leaves _view null, and every handler
            // below would then throw.
            _view = viewComponent as UI_Wnd_ShowClickEffectView;
        }
        #endregion

        #region INotificationHandler
        /// <summary>
        /// Builds a new list on each call. These two names are the only cases HandleNotices acts
        /// on.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            
            list.Add("premiuminteractionstepcmds_show_timeline_click");
            list.Add("premiuminteractionstepcmds_hide_timeline_click");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "premiuminteractionstepcmds_show_timeline_click":
                    // args[0] must be a boxed Vector2. Any other type throws InvalidCastException
                    // on unboxing, and an empty args array throws IndexOutOfRangeException.
                    SetCanClickAndShowEffect((Vector2)args[0]);
                    break;
                case "premiuminteractionstepcmds_hide_timeline_click":
                    HideClickAreaAndEffect();
                    break;
            }
        }

        #endregion INotificationHandler

        void SetCanClickAndShowEffect(Vector2 pos)
        {
            // The click area sits right of and below the effect. For example, pos (100, 200)
            // places the area at (130, 170).
            _view.ClickArea.GetComponent<RectTransform>().anchoredPosition = pos + new Vector2(30,-30);
            _view.ClickArea.SetActive(true);
        
            // The handler is hooked each time the area is shown, so a tap sends a notice only
            // after a show notification.
            _view.ClickArea.OnDown(OnClick);
            
            ShowClickEffect(pos);
        }

        void OnClick()
        {
            // Sent with no body. The listener only learns that a tap happened, not where.
            SendNotification("premiuminteractionstepcmds_click_down_timeline");
        }

        void ShowClickEffect(Vector2 pos)
        {
            _view.ClickEffect.GetComponent<RectTransform>().anchoredPosition = pos;
            
            // This cycle repeats forever: the effect is shown for 1 s, then hidden for 0.8 s, so
            // one loop takes 1.8 s. It keeps running until HideClickAreaAndEffect or the next
            // ShowClickEffect call kills it, or until SetLink kills it when ClickEffect is destroyed.
            _sequence.Kill(false);
            _sequence = DOTween.Sequence().AppendCallback(() => {
                _view.ClickEffect.SetActive(true);
            } ).AppendInterval(1).AppendCallback(()=>{
                _view.ClickEffect.SetActive(false);
            }).AppendInterval(0.8f).SetLoops(-1).SetLink(_view.ClickEffect);
        }
        
        void HideClickAreaAndEffect()
        {
            // Kill(false) stops the loop without completing it. The loop may have left the effect
            // active mid-cycle, so it is hidden explicitly next.
            _sequence.Kill(false);
            _view.ClickEffect.SetActive(false);
            _view.ClickArea.SetActive(false);
        }
        
        #region Override
        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }
        #endregion Override

        #region View Child Events
        #endregion View Child Events

        #region Functions
        #endregion Functions

        #region Member
        /// <summary>
        /// Holds the running blink loop so the next show or a hide can stop it before it changes
        /// the effect again.
        /// </summary>
        private Sequence _sequence;
        #endregion Member

        #region Services
        #endregion Services
    }

    /// <summary>
    /// Holds the prefab path and the two child objects the mediator positions.
    /// </summary>
    public class UI_Wnd_ShowClickEffectView : WindowView
    {
        #region Identity
        public const string AB = "premiuminteractionstep.seg/prefab/ui_wnd_showclickeffect.prefab";
        #endregion Identity

        #region TMP

        #endregion TMP

        #region Component

        public UnityEngine.GameObject ClickEffect { get; private set; }
        public UnityEngine.GameObject ClickArea { get; private set; }
        public UnityEngine.UI.Image ClickArea_Image { get; private set; }
        #endregion Component

        #region OnHatch
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ShowClickEffectMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        #endregion OnHatch

        #region InitFinder
        protected override void InitFinder()
        {
            // ClickEffect and ClickArea are separate objects, so the mediator can place them at
            // different positions.
            ClickEffect = FindObject("通用手指点击", this.transform);
            ClickArea = FindObject("ClickImage", this.transform);
            ClickArea_Image = ClickArea.GetComponent<UnityEngine.UI.Image>();
        }
        #endregion InitFinder
    }
}
