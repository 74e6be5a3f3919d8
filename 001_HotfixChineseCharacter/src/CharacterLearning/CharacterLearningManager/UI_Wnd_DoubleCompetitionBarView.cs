/*
 * Resolves the nodes of the double competition bar prefab for its mediator. InitMediator wraps the
 * view in UI_Wnd_DoubleCompetitionBarMediator and registers it through PureMVCUtil. InitFinder
 * looks up each node by a fixed path from the view's transform and caches the GameObject together
 * with the component the mediator drives. Each lane has a fill image and a marker that holds a
 * portrait.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_DoubleCompetitionBarView : WindowView
    {
        /// <summary>
        /// 预制体
        /// </summary>
        public const string AB = "globalassets.seg/prefab/ui_wnd_doublecompetitionbar.prefab";
        #region 控件
        public GameObject SafeArea { get; private set; }

        /// <summary>
        /// The node the mediator scales to show and hide the whole bar.
        /// </summary>
        public GameObject Progress { get; private set; }

        public GameObject YellowRing { get; private set; }

        public Image YellowRing_Image { get; private set; }

        public GameObject NpcFill { get; private set; }

        public Image NpcFill_Image { get; private set; }

        public GameObject PlayerFill { get; private set; }

        public Image PlayerFill_Image { get; private set; }

        public GameObject NpcLinePos { get; private set; }

        public Image NpcLinePos_Image { get; private set; }

        /// <summary>
        /// The RectTransform the mediator resets to y -295 and raises in UpToPercent.
        /// </summary>
        public RectTransform NpcLinePos_RectTransform { get; private set; }

        public GameObject NpcImage { get; private set; }

        public Image NpcImage_Image { get; private set; }

        public GameObject PlayerLinePos { get; private set; }

        public Image PlayerLinePos_Image { get; private set; }

        public RectTransform PlayerLinePos_RectTransform { get; private set; }

        public GameObject PlayerImage { get; private set; }

        public Image PlayerImage_Image { get; private set; }

        public GameObject KingImage { get; private set; }

        public Image KingImage_Image { get; private set; }
        #endregion
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_DoubleCompetitionBarMediator(this);
            PureMVCUtil. InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to the view's root, so renaming or moving a node in the prefab
            // requires changing its path here.
            SafeArea = BaseView.FindObject("SafeArea", transform);
            Progress = BaseView.FindObject("SafeArea/Progress", transform);
            YellowRing = BaseView.FindObject("SafeArea/Progress/底框/YellowRing", transform);
            YellowRing_Image = YellowRing.GetComponent<Image>();
            NpcFill = BaseView.FindObject("SafeArea/Progress/底框/Npc条", transform);
            NpcFill_Image = NpcFill.GetComponent<Image>();
            PlayerFill = BaseView.FindObject("SafeArea/Progress/底框/Player条", transform);
            PlayerFill_Image = PlayerFill.GetComponent<Image>();
            NpcLinePos = BaseView.FindObject("SafeArea/Progress/底框/NpcLinePos", transform);
            NpcLinePos_Image = NpcLinePos.GetComponent<Image>();
            NpcLinePos_RectTransform = NpcLinePos.GetComponent<RectTransform>();
            // The portraits sit under their markers, so they move with them; the mediator passes
            // each marker's first child to the proxy.
            NpcImage = BaseView.FindObject("SafeArea/Progress/底框/NpcLinePos/Npc底板/NpcImage", transform);
            NpcImage_Image = NpcImage.GetComponent<Image>();
            PlayerLinePos = BaseView.FindObject("SafeArea/Progress/底框/PlayerLinePos", transform);
            PlayerLinePos_Image = PlayerLinePos.GetComponent<Image>();
            PlayerLinePos_RectTransform = PlayerLinePos.GetComponent<RectTransform>();
            PlayerImage = BaseView.FindObject("SafeArea/Progress/底框/PlayerLinePos/Player底板/PlayerImage", transform);
            PlayerImage_Image = PlayerImage.GetComponent<Image>();
            // Unlike the lane nodes, KingImage lies directly under Progress rather than under 底框.
            KingImage = BaseView.FindObject("SafeArea/Progress/KingImage", transform);
            KingImage_Image = KingImage.GetComponent<Image>();
        }
    }
}
