/*
 * Resolves the write-learn window's child objects by path under 田字格 and creates the mediator that
 * drives them. InitFinder fills the properties on which the mediator later sets sprites, enables
 * and triggers the animator, and activates objects.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;


namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_WriteLearnView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "connectingcourseswrite.seg/prefab/ui_frm_writelearn.prefab";
        public GameObject Frame { get; private set; }

        public Image Frame_Image { get; private set; }
        /// <summary>
        /// 描笔画动画父物体
        /// </summary>
        public GameObject Stroke { get; private set; }
        public GameObject Miao_bi_hua { get; private set; }
        /// <summary>
        /// 描笔画组件——Animator：控制描笔画的动画
        /// </summary>
        public Animator Miao_bi_hua_Animator { get; private set; }
        
        public GameObject Bi_hua { get; private set; }
        public Image Bi_hua_Image { get; private set; }
        
        public GameObject Bi_hua_tu { get; private set; }
        public Image Bi_hua_tu_Image { get; private set; }

        protected override void InitMediator()
        {
            // The mediator receives this view as its view component and casts it back to
            // UI_Frm_WriteLearnView.
            UI_Frm_WriteLearnMediator mediator = new UI_Frm_WriteLearnMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// The paths nest, so Bi_hua and Bi_hua_tu sit under Miao_bi_hua, whose Animator the
        /// mediator enables and triggers.
        /// </summary>
        protected override void InitFinder()
        {
            Frame = BaseView.FindObject("田字格", transform);
            Frame_Image = Frame.GetComponent<Image>();
            Stroke = BaseView.FindObject("田字格/描笔画", transform);
            Miao_bi_hua = BaseView.FindObject("田字格/描笔画/描笔画", transform);
            Miao_bi_hua_Animator = Miao_bi_hua.GetComponent<Animator>();
            Bi_hua = BaseView.FindObject("田字格/描笔画/描笔画/笔画", transform);
            Bi_hua_Image = Bi_hua.GetComponent<Image>();
            Bi_hua_tu = BaseView.FindObject("田字格/描笔画/描笔画/笔画图", transform);
            Bi_hua_tu_Image = Bi_hua_tu.GetComponent<Image>();
        }
    }
}
