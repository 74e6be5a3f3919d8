/*
 * Builds the settlement window's view layer: it finds named child objects under its own transform,
 * caches their components in properties, and hands itself to a mediator. InitFinder fills every
 * property except ShareButtonWidget by looking up a path relative to this transform. InitMediator
 * creates a UI_Wnd_AllSettlementMediator bound to this view, adds a share-button widget through
 * it, and then registers the pair with PureMVCUtil. The properties hold references only; this
 * class reads none of them after assigning them.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Every property has a private setter, so only InitFinder and InitMediator assign them; other
    /// code can read the references but cannot replace them.
    /// </summary>
    public class UI_Wnd_AllSettlementView : WindowView
    {
        /// <summary>
        /// Path string naming the all-settlement window prefab.
        /// </summary>
        public const string AB = "settlement.seg/prefab/ui_wnd_allsettlement.prefab";
        
        /// <summary>
        /// 左上角个人信息位置 挂点
        /// </summary>
        public Transform PlayInfoPos { get; private set; }
        /// <summary>
        /// 背景图
        /// </summary>
        public Image Bg { get; private set; }

        /// <summary>
        /// 错字复习按钮
        /// </summary>
        public Button ReviewButton { get; private set; }

        /// <summary>
        /// 小嘀嗒
        /// </summary>
        public Transform Xiaodida_Tran{ get; private set; }
        /// <summary>
        /// Found at the same path as Xiaodida_Tran, so it is the Animator on that same object.
        /// </summary>
        public Animator Xiaodida_Anima { get; private set; }

        /// <summary>
        /// 汉字区结点
        /// </summary>
        public GridLayoutGroup WordGridLayoutGroup { get; private set; }

        /// <summary>
        /// 小红花
        /// </summary>
        public Transform FlowerParent { get; private set; }

        /// <summary>
        /// 百位数
        /// </summary>
        public GameObject Hundred { get; private set; }

        /// <summary>
        /// 十位数
        /// </summary>
        public GameObject Ten { get; private set; }

        /// <summary>
        /// 个位数
        /// </summary>
        public GameObject Individual { get; private set; }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Button CloseButton { get; private set; }

        /// <summary>
        /// Parent of CloseButton; CloseButton is looked up at the path "关闭区域/关闭按钮" beneath it.
        /// </summary>
        public GameObject CloseArea { get; private set; }

        /// <summary>
        /// 奖杯
        /// </summary>
        public GameObject Jiang_bei { get; private set; }
        /// <summary>
        /// 奖杯底板
        /// </summary>
        public GameObject Jiang_bei_di_ban { get; private set; }

        /// <summary>
        /// 遮罩图片
        /// </summary>
        public Image MaskImage { get; private set; }
        
        /// <summary>
        /// 光
        /// </summary>
        public Image Guang { get; private set; }
        
        /// <summary>
        /// 左翅膀
        /// </summary>
        public Transform LeftWing { get; private set; }
        
        /// <summary>
        /// 左翅膀Bg
        /// </summary>
        public Transform LeftWingBg { get;private set; }
        
        /// <summary>
        /// 右翅膀
        /// </summary>
        public Transform RightWing { get; private set; }
        
        /// <summary>
        /// 右翅膀Bg
        /// </summary>
        public Transform RightWingBg { get;private set; }
        
        /// <summary>
        /// 正确率
        /// </summary>
        public Transform AccuracyRate { get; private set; }
        
        /// <summary>
        /// 正确率底板
        /// </summary>
        public Transform AccuracyRateBg { get; private set; }
        
        /// <summary>
        /// 底板
        /// </summary>
        public Transform Di_ban { get; private set; }
        
        /// <summary>
        /// 结算彩带特效
        /// </summary>
        public GameObject FinishEffect { get; private set; }

        /// <summary>
        /// Assigned in InitMediator, not InitFinder, so it stays null until InitMediator has run.
        /// </summary>
        public ShareButtonWidget ShareButtonWidget { get; private set; }
        
        protected override void InitMediator()
        {
            // The mediator is constructed with this view, so it is bound to this window instance.
            UI_Wnd_AllSettlementMediator UIWnd_AllSettlementMediator = new UI_Wnd_AllSettlementMediator(this);

            // The share widget's root is the ShareButton object under the SafeArea top-right node;
            // the mediator's AddWidget creates the widget, and the returned instance is kept here.
            ShareButtonWidget = UIWnd_AllSettlementMediator.AddWidget<ShareButtonWidget>(BaseView.FindObject("SafeArea/右上角/ShareButton",transform).transform);
            
            // Runs after AddWidget, so the mediator already holds the share widget when
            // PureMVCUtil receives it.
            PureMVCUtil.InitViewMediator(this, UIWnd_AllSettlementMediator);
        }

        /// <summary>
        /// Each lookup passes this transform as the root, so the paths are relative to the window;
        /// components fetched with GetComponent are null when the found object lacks that
        /// component.
        /// </summary>
        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("Bg",this.transform).GetComponent<Image>();
            PlayInfoPos = BaseView.FindObject("SafeArea/PlayInfo位置",this.transform).transform;
            ReviewButton = BaseView.FindObject("错字复习按钮",this.transform).GetComponent<Button>();
            Xiaodida_Tran = BaseView.FindObject("小嘀嗒",this.transform).transform;
            // Repeats the lookup from the previous line and takes the Animator rather than the
            // Transform.
            Xiaodida_Anima = BaseView.FindObject("小嘀嗒",this.transform).GetComponent<Animator>();
            WordGridLayoutGroup = BaseView.FindObject("字区域",this.transform).GetComponent<GridLayoutGroup>();
            FlowerParent = BaseView.FindObject("小红花",this.transform).transform;
            Di_ban = BaseView.FindObject("底板",transform).transform;
            AccuracyRate = BaseView.FindObject("正确率",transform).transform;
            AccuracyRateBg = BaseView.FindObject("正确率底板",transform).transform;
            // Hundred, Ten and Individual are children of the 正确率 node that AccuracyRate refers
            // to, so moving or renaming that node affects all four lookups.
            Hundred = BaseView.FindObject("正确率/百位数",transform);
            Ten = BaseView.FindObject("正确率/十位数",transform);
            Individual = BaseView.FindObject("正确率/个位数",transform);
            CloseButton = BaseView.FindObject("关闭区域/关闭按钮",transform).GetComponent<Button>();
            // Stored as a GameObject, whereas CloseButton, found beneath it, is stored as its
            // Button component.
            CloseArea = BaseView.FindObject("关闭区域",transform);
            MaskImage = BaseView.FindObject("Mask",transform).GetComponent<Image>();
            Guang = BaseView.FindObject("光",transform).GetComponent<Image>();
            Jiang_bei = BaseView.FindObject("奖杯",transform);
            Jiang_bei_di_ban = BaseView.FindObject("奖杯底板",transform);
            RightWing = BaseView.FindObject("右翅膀",transform).transform;
            RightWingBg = BaseView.FindObject("右翅膀Bg",transform).transform;
            LeftWingBg = BaseView.FindObject("左翅膀Bg",transform).transform;
            LeftWing = BaseView.FindObject("左翅膀",transform).transform;
            FinishEffect = BaseView.FindObject("结算彩带特效",transform);
        }
    }
}
