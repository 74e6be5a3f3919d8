/*
 * Locates the GameObjects of this interaction's prefab and exposes them as read-only properties,
 * and defines the option widget for the bandage choice. Interaction_0x5934_Widget finds each
 * object in InitFinder by a path relative to its own transform; the block then attaches controller
 * and tool widgets to those objects. OptionItem_bandageWidget registers its parent GameObject with
 * the TV remote controller when running on TV, and removes it again when it is disposed.
 */
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;


using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using Babybus.Evo.InformationSave;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class Interaction_0x5934_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject HeadInteraction
        {
            get;
            private set;
        }

        public GameObject CleanCamPos
        {
            get;
            private set;
        }

        public GameObject Oldman
        {
            get;
            private set;
        }

        public GameObject Dj
        {
            get;
            private set;
        }

        public GameObject Wound
        {
            get;
            private set;
        }
        public GameObject Fluoroscopy
        {
            get;
            private set;
        }
        public GameObject ClearClothes
        {
            get;
            private set;
        }
        public GameObject Atomizing
        {
            get;
            private set;
        }

        protected Interaction_0x5934_Widget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Every path starts at HeadInteraction. Wound lies under the head bone of the character's
        /// skeleton, so it moves with the head.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            HeadInteraction = FindObject("HeadInteraction", transform);
            CleanCamPos = FindObject("HeadInteraction/CleanCamPos", transform);
            Oldman = FindObject("HeadInteraction/Oldman", transform);
            Wound = FindObject("HeadInteraction/Oldman/第9课角色-老爷爷4_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/Wound", transform);
            Fluoroscopy = FindObject("HeadInteraction/Fluoroscopy", transform);
            ClearClothes = FindObject("HeadInteraction/ClearClothes", transform);
            Atomizing = FindObject("HeadInteraction/Atomizing", transform);
        }
    }

    public class OptionItem_bandageWidget : OptionItemObjBaseWidget
    {
        protected override void Initialize()
        {
            base.Initialize();

        }
        /// <summary>
        /// Registers transform.parent.gameObject, not this widget's own object, under the default
        /// manifest, and only on TV.
        /// </summary>
        public  void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, transform.parent.gameObject);
            }
        }
        /// <summary>
        /// Unlike bind and unbind, this sends the set-default notice without an IsTV check.
        /// </summary>
        public void SetDefaultTVButton()
        {

            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, transform.parent.gameObject);
        }
        public void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, transform.parent.gameObject);
            }
        }
        /// <summary>
        /// Unbinding on dispose removes the parent object from the remote controller's button list.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
        }
        protected OptionItem_bandageWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
