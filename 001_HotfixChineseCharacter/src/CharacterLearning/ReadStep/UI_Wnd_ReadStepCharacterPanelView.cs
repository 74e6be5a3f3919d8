/*
 * Finds the panel's child objects by path once in InitFinder and exposes them as read-only
 * properties for the mediator. InitMediator builds that mediator with this view and registers it
 * through PureMVCUtil. ProgressRect and FlowerRect are the RectTransforms of Listener and Speaker,
 * so the mediator's slides move those objects.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.ReadStep
{
    public class UI_Wnd_ReadStepCharacterPanelView : WindowView
    {
        /// <summary>
        /// Asset path of the panel's prefab.
        /// </summary>
        public const string AB = "readstep.seg/prefab/ui_wnd_readstepcharacterpanel.prefab";

        public GameObject Character { get; private set; }
        public GameObject ProgressImage { get; private set; }
        public GameObject Listener { get; private set; }
        public Animator ListenerAnim { get; private set; }
        public GameObject Speaker { get; private set; }
        public Animator SpeakerAnim { get; private set; }
        public Transform CharacterP { get; private set; }
        public Transform TailEffectParentTrans { get; private set; }
        public Transform[] TailTransformArr { get; private set; }
        public Transform[] TailOverTransformArr { get; private set; }
        public RectTransform ProgressRect { get; private set; }
        public RectTransform FlowerRect { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ReadStepCharacterPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator); 
        }
        /// <summary>
        /// Order matters here: Listener and Speaker must be found before their rects and animators,
        /// and SpeakerAnim before TailEffectParentTrans, since later lookups search under them.
        /// </summary>
        protected override void InitFinder()
        {
            CharacterP = FindObject("CharacterPanel", transform).transform;
            Character = FindObject("CharacterPanel/Character/TMP", transform);
            Listener = FindObject("Listener", transform);
            ProgressRect = Listener.GetComponent<RectTransform>();
            ListenerAnim = FindObject("汉字@话筒_读字_收音", Listener.transform).GetComponent<Animator>();
            Speaker = FindObject("Speaker", transform);
            FlowerRect = Speaker.GetComponent<RectTransform>();
            SpeakerAnim = FindObject("汉字@喇叭_读字_放音", Speaker.transform).GetComponent<Animator>();
            ProgressImage = FindObject("Listener/BackGround/Mask/Progress", transform);
            TailEffectParentTrans = FindObject("laba_00/laba_01/laba_02/laba_03/laba_04/laba_06",SpeakerAnim.transform).transform;
            var tailParent = FindObject("拖尾父物体", transform);
            // Both arrays have a fixed length of 3 and are filled with children in sibling order.
            // With fewer children the remaining slots stay null, yet the mediator's slot numbers
            // and loops index these arrays directly.
            TailTransformArr = new Transform[3];
            for (int i = 0; i < tailParent.transform.childCount; i++)
            {
                TailTransformArr[i] = tailParent.transform.GetChild(i);
            }
            var targetParent = FindObject("拖尾反馈父物体", transform);
            TailOverTransformArr = new Transform[3];
            for (int i = 0; i < targetParent.transform.childCount; i++)
            {
                TailOverTransformArr[i] = targetParent.transform.GetChild(i);
            }
        }

    }

}
