/*
 * Window view for the premium common write panel. It holds the prefab asset path, creates and
 * registers its mediator, and looks up its child objects and components by path under its own
 * transform. The results are stored in properties for the mediator to use. Derived components are
 * read from the object found just before them, so each lookup must run after the one it reads
 * from.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class UI_Wnd_PremiumCommonWritePanelView : WindowView
    {
        #region Identity
        /// <summary>
        /// Asset path of the prefab this window loads from.
        /// </summary>
        public const string AB = "premiuminteractionstep.seg/prefab/ui_wnd_premiumcommonwritepanel.prefab";
        #endregion Identity

        #region TMP

        #endregion TMP

        #region Component

        public UnityEngine.GameObject Bg { get; private set; }
        public UnityEngine.UI.Image Bg_Image { get; private set; }
        public UnityEngine.GameObject WritePanel { get; private set; }
        public UnityEngine.RectTransform WritePanel_RectTransform { get; private set; }
        public UnityEngine.GameObject OneWordPanel { get; private set; }
        public UnityEngine.GameObject TwoWordPanel { get; private set; }
        public UnityEngine.GameObject ThreeWordPanel { get; private set; }
        public UnityEngine.GameObject Taiyi { get; private set; }
        public UnityEngine.Animator Taiyi_Animator { get; private set; }
        public UnityEngine.SkinnedMeshRenderer Taiyi_Render { get; private set; }
        public UnityEngine.GameObject Pen { get; private set; }
        public UnityEngine.GameObject Pen_Model { get; private set; }
        public UnityEngine.GameObject PenUI { get; private set; }
        public UnityEngine.GameObject FlyPos { get; private set; }
        public UnityEngine.GameObject ReadPanel { get; private set; }
        public UnityEngine.GameObject EnergyBallEffect { get; private set; }
        public UnityEngine.GameObject CardShineEffect { get; private set; }
        public App.Main.Effects.EffectPlayer EffectPlayer { get; private set; }
        #endregion Component

        #region OnHatch
        /// <summary>
        /// Creates the mediator with this view as its view component, then hands both to
        /// PureMVCUtil.InitViewMediator to link them.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_PremiumCommonWritePanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        #endregion OnHatch

        #region InitFinder
        /// <summary>
        /// Only this class's own lookups run here, since base.InitFinder is not called. Unity's
        /// GetComponent returns null when the found object lacks the component, so a missing
        /// component shows up later as a NullReferenceException.
        /// </summary>
        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            // Reads from Bg, so it must stay after the Bg lookup; WritePanel_RectTransform depends
            // on WritePanel the same way.
            Bg_Image = Bg.GetComponent<UnityEngine.UI.Image>();
            WritePanel = FindObject("WritePanel", transform);
            WritePanel_RectTransform = WritePanel.GetComponent<UnityEngine.RectTransform>();
            OneWordPanel = FindObject("WritePanel/写字1", transform);
            TwoWordPanel = FindObject("WritePanel/写字2", transform);
            ThreeWordPanel = FindObject("WritePanel/写字3", transform);
            Taiyi = FindObject("太一", transform);
            // The Animator and the SkinnedMeshRenderer are found on nested paths under 太一, not on
            // the Taiyi object itself.
            Taiyi_Animator = FindObject("太一/太一_NOani_0", transform).GetComponent<UnityEngine.Animator>();
            Taiyi_Render = FindObject("太一/太一_NOani_0/XiaoDiDa_body", transform).GetComponent<UnityEngine.SkinnedMeshRenderer>();
            Pen = FindObject("笔", transform);
            PenUI = FindObject("PenUI", transform);
            Pen_Model = FindObject("笔/汉字主版本_道具_小嘀嗒笔", transform);
            EffectPlayer = FindObject("EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>();
            FlyPos = FindObject("FlyPos", transform);
            ReadPanel = FindObject("ReadPanel", transform);
            EnergyBallEffect = FindObject("ReadPanel/喇叭能量特效", transform);
            CardShineEffect = FindObject("ReadPanel/注入字卡特效", transform);
        }
        #endregion InitFinder
    }
}
