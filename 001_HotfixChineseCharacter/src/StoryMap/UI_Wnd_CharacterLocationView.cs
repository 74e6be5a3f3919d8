/*
 * Locates the overlay's four controls under SafeArea, the Left and Right arrows and the left and
 * right jump icons, and caches each one's Button. It then creates UI_Wnd_CharacterLocationMediator
 * with this view and binds the two through PureMVCUtil.InitViewMediator. The mediator also uses
 * Left's parent, SafeArea, as the container for the whole overlay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// AUTO CODE!
    /// </summary>
    public class UI_Wnd_CharacterLocationView : WindowView
    {

        public const string AB = "_com#storymap/prefab/ui/ui_wnd_characterlocation.prefab";

        ///ANCHOR_GO_COMPONENT auto
        public UnityEngine.GameObject Left { get; private set; }
        public UnityEngine.UI.Button Left_Button { get; private set; }
        public UnityEngine.GameObject Right { get; private set; }
        public UnityEngine.UI.Button Right_Button { get; private set; }
        public UnityEngine.GameObject RightJumpIcon { get; private set; }
        public UnityEngine.UI.Button RightJumpIcon_Button { get; private set; }
        public UnityEngine.GameObject LeftJumpIcon { get; private set; }
        public UnityEngine.UI.Button LeftJumpIcon_Button { get; private set; }

        /// <summary>
        /// The mediator receives this view as its view component and casts it back to this type.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_CharacterLocationMediator uI_Wnd_CharacterLocationMediator = new UI_Wnd_CharacterLocationMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_CharacterLocationMediator);
        }

        /// <summary>
        /// Each Button is read straight from the object found on the line before, so a missing path
        /// makes the following GetComponent throw.
        /// </summary>
        protected override void InitFinder()
        {
            Left = BaseView.FindObject("SafeArea/Left", transform);
            Left_Button = Left.GetComponent<UnityEngine.UI.Button>();
            Right = BaseView.FindObject("SafeArea/Right", transform);
            Right_Button = Right.GetComponent<UnityEngine.UI.Button>();
            RightJumpIcon = BaseView.FindObject("SafeArea/RightJumpIcon", transform);
            RightJumpIcon_Button = RightJumpIcon.GetComponent<UnityEngine.UI.Button>();
            LeftJumpIcon = BaseView.FindObject("SafeArea/LeftJumpIcon", transform);
            LeftJumpIcon_Button = LeftJumpIcon.GetComponent<UnityEngine.UI.Button>();
        }

    }
}
