/*
 * Window view for the AR question panel, with AB holding its prefab path. InitMediator creates its
 * mediator and registers it through PureMVCUtil. InitFinder looks up the Mask, QuestionAR and
 * AR_Scan children by name. The mediator uses Mask to toggle the overlay and the other two nodes
 * to host its widgets.
 */
using System;
using System.Collections.Concurrent;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Res;
using UnityEngine.Networking;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_QuestionPanelARView : WindowView
    {
        public const string AB = "arquestionaddition.seg/prefab/ui_wnd_questionpanelar.prefab";
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject QuestionAR { get; private set; }
        public GameObject AR_Scan { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_QuestionPanelARMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Mask = FindObject("Mask", transform);
            // Mask_Image is read from the Mask node found on the line before.
            Mask_Image = Mask.GetComponent<Image>();
            QuestionAR = FindObject("QuestionAR", transform);
            AR_Scan = FindObject("AR_Scan", transform);
        }
    }
}
