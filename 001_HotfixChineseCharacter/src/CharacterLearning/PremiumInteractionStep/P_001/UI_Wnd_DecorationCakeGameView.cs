/*
 * Window view for the cake-decorating game. It exposes its prefab path and properties for child
 * objects found under its transform, and it creates the mediator that drives it. InitFinder
 * resolves each object by a slash-separated path relative to transform and reads Image components
 * for four of them under CreamGun. InitMediator builds the mediator over this view and registers
 * it through PureMVCUtil. The mediator's Init reads CreamGun and Decorations, so InitFinder must
 * have set them before then.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    using UnityEngine;


    public class UI_Wnd_DecorationCakeGameView : WindowView
    {
        public const string AB = "p_001.seg/prefab/ui_wnd_decorationcakegame.prefab";

        public GameObject Xiao{ get; private set; }

        public UnityEngine.UI.Image Xiao_Image{ get; private set; }

        public GameObject Da{ get; private set; }

        public UnityEngine.UI.Image Da_Image{ get; private set; }

        public GameObject Da_nai_you{ get; private set; }

        public UnityEngine.UI.Image Da_nai_you_Image{ get; private set; }

        public GameObject Xiao_nai_you{ get; private set; }

        public UnityEngine.UI.Image Xiao_nai_you_Image{ get; private set; }

        public GameObject Decorations{ get; private set; }

        public GameObject CreamGun{ get; private set; }

        public GameObject You_shou{ get; private set; }

        public GameObject Zuo_shou{ get; private set; }


        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_DecorationCakeGameMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each Image lookup calls GetComponent on the object just found, so the prefab must
        /// contain every listed path. Xiao and Da sit directly under CreamGun, and the other two
        /// sit under a further child of CreamGun.
        /// </summary>
        protected override void InitFinder()
        {
            Xiao = FindObject("CreamGun/小", transform);
            Xiao_Image = Xiao.GetComponent<UnityEngine.UI.Image>();

            Da = FindObject("CreamGun/大", transform);
            Da_Image = Da.GetComponent<UnityEngine.UI.Image>();

            Da_nai_you = FindObject("CreamGun/字幕/大奶油", transform);
            Da_nai_you_Image = Da_nai_you.GetComponent<UnityEngine.UI.Image>();

            Xiao_nai_you = FindObject("CreamGun/字幕/小奶油", transform);
            Xiao_nai_you_Image = Xiao_nai_you.GetComponent<UnityEngine.UI.Image>();

            // Decorations and CreamGun are the roots the mediator gives to its step widgets, and
            // You_shou and Zuo_shou are children of Decorations.
            Decorations = FindObject("Decorations", transform);

            CreamGun = FindObject("CreamGun", transform);

            You_shou = FindObject("Decorations/右手", transform);

            Zuo_shou = FindObject("Decorations/左手", transform);
        }
    }
}
