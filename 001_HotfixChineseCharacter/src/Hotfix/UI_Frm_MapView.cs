/*
 * Holds the map screen's widgets, found by name or by child index inside the prefab at AB.
 * InitMediator creates and registers UI_Frm_MapMediator, which drives these fields. Lookups by
 * child index tie this code to the order of the prefab hierarchy, so reordering those children
 * breaks them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.VehicleWorld
{
    // UI层
    /// <summary>
    /// Map界面
    /// </summary>
    public class UI_Frm_MapView : WindowView
    {
        public new const string AB = "vehicleworld/prefab/ui_frm_map.prefab";

        public Button changeCarBtn;
        public Button gotoGarageBtn;
        public Button guiderBtn;
        public GameObject guideStateObj;
        public GameObject waitStateObj;
        public TextMeshProUGUI countDownTimeText;
        public Image roundImg;
        public Transform guideBtnTrans;
        public Transform changeCarBtnTrans;
        public Transform gotoGarageBtnTrans;
        public RectTransform changeCarBtnRt;
        public GameObject changeCarBtn01;
        public GameObject changeCarBtn02;
        public Transform pointer;
        public GameObject narmalGuideEffectObj;
        public GameObject changeGuideEffectObj;
        public GameObject waitGuideEffectObj;
        public GameObject propCollectEffetObj;
        public GameObject guiderHitEffect;
        public GameObject gotoGarageHintEffect;
        public Animator gotoGarageBtnAnim;

        protected override void InitMediator()
        {
            var _mediator = new UI_Frm_MapMediator(this);
            PureMVCUtil.InitViewMediator(this, _mediator);
        }

        protected override void InitFinder()
        {
            // Change-car lookups: the button, its RectTransform for anchored tweens, and the two
            // child visuals swapped when the panel opens.
            changeCarBtnTrans = BaseView.FindObject("ChangeCar", transform).transform;
            changeCarBtnRt = changeCarBtnTrans.GetComponent<RectTransform>();
            changeCarBtn = changeCarBtnTrans.GetComponent<Button>();
            changeCarBtn01 = BaseView.FindObject("btn01", changeCarBtnTrans);
            changeCarBtn02 = BaseView.FindObject("btn02", changeCarBtnTrans);

            gotoGarageBtnTrans = BaseView.FindObject("GotoDIY", transform).transform;
            // The animator sits on the garage button's first child.
            gotoGarageBtnAnim = gotoGarageBtnTrans.GetChild(0).GetComponent<Animator>();
            gotoGarageBtn = gotoGarageBtnTrans.GetComponent<Button>();

            guideBtnTrans = BaseView.FindObject("Guider", transform).transform;
            guiderBtn = guideBtnTrans.GetComponent<Button>();
            // Guide children 1 and 2 are the available and waiting states; the countdown text is
            // child 0 of waitState's child 2, and the ring is waitState's child 1.
            guideStateObj = guideBtnTrans.GetChild(1).gameObject;
            waitStateObj = guideBtnTrans.GetChild(2).gameObject;
            countDownTimeText = waitStateObj.transform.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>();
            roundImg = waitStateObj.transform.GetChild(1).GetComponent<Image>();

            pointer = BaseView.FindObject("Pointer", transform).transform;
            // Effects are found by name under their buttons. The cooldown effect sits under
            // waitStateObj, so it is hidden whenever that parent is inactive.
            narmalGuideEffectObj = BaseView.FindObject("提示UI特效", guideBtnTrans);
            changeGuideEffectObj = BaseView.FindObject("提示UI过度特效", guideBtnTrans);
            waitGuideEffectObj = BaseView.FindObject("提示UI冷却特效", waitStateObj.transform);
            propCollectEffetObj = BaseView.FindObject("道具收集特效_到位", gotoGarageBtnTrans);
            guiderHitEffect = BaseView.FindObject("尖尖到位特效", gotoGarageBtnTrans);
            gotoGarageHintEffect = BaseView.FindObject("提示特效", gotoGarageBtnTrans);
        }
    }
}
