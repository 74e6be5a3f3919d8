/*
 * Defines the quiz board window view. When the window sets up, it resolves the board and its four
 * question sub-boards by paths under "答题面板", relative to this window's own transform. It then
 * creates UI_Wnd_SquareJumpAnswerPanelMediator with this view and registers it through
 * PureMVCUtil. The mediator shows and hides these sub-boards by scaling them.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 自动生成的UI窗口类：广场舞内答题板
    /// </summary>
    public class UI_Wnd_SquareJumpAnswerPanelView : WindowView
    {
        public const string AB = "opengiftsquarejump.seg/prefab/ui_wnd_squarejumpanswerpanel.prefab";

        /// <summary>
        /// 答题面板
        /// </summary> 
        public GameObject Da_ti_mian_ban { get; private set; }

        /// <summary>
        /// Da_ti_mian_ban Image
        /// </summary> 
        public Image Da_ti_mian_ban_Image { get; private set; }

        /// <summary>
        /// 听音辨字
        /// </summary> 
        public GameObject Ting_yin_bian_zi { get; private set; }

        /// <summary>
        /// 听音填词_听音组词
        /// </summary> 
        public GameObject Ting_yin_tian_ci__ting_yin_zu_ci { get; private set; }

        /// <summary>
        /// 看图填词
        /// </summary> 
        public GameObject Kan_tu_tian_ci { get; private set; }

        /// <summary>
        /// 象形字_看图识字
        /// </summary> 
        public GameObject Xiang_xing_zi__kan_tu_shi_zi { get; private set; }

        /// <summary>
        /// The mediator receives this view and reads the board properties from it, so they must be
        /// resolved for it to work.
        /// </summary>
        protected override void InitMediator()
        {
            var med = new UI_Wnd_SquareJumpAnswerPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        protected override void InitFinder()
        {
            // Passing transform limits the search to this window's own hierarchy.
            Da_ti_mian_ban = BaseView.FindObject("答题面板", transform);
            // The Image is read from the board object found on the line before, so this line must
            // stay after that lookup.
            Da_ti_mian_ban_Image = Da_ti_mian_ban.GetComponent<Image>();
            Ting_yin_bian_zi = BaseView.FindObject("答题面板/听音辨字", transform);
            Ting_yin_tian_ci__ting_yin_zu_ci = BaseView.FindObject("答题面板/听音填词_听音组词", transform);
            Kan_tu_tian_ci = BaseView.FindObject("答题面板/看图填词", transform);
            Xiang_xing_zi__kan_tu_shi_zi = BaseView.FindObject("答题面板/象形字_看图识字", transform);
        }
    }
}
