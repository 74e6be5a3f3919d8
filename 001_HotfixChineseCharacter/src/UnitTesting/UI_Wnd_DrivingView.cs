/*
 * Binds the driving window prefab. InitFinder looks up the named children by path under the
 * window's transform, and InitMediator builds UI_Wnd_DrivingMediator and attaches one widget to
 * each of six children. InitMediator reads the objects that InitFinder stores, so it relies on
 * InitFinder having run first.
 */
using Hotfix.ChineseCharacter.UnitTesting;


namespace Hotfix.ChineseCharacter.UnitTesting
{   
    public class UI_Wnd_DrivingView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "unittestingdriving.seg/prefab/ui/ui_wnd_driving.prefab";
        public UnityEngine.GameObject Half { get; private set; }
        public UnityEngine.GameObject CharacterVoice { get; private set; }
        public CharacterVoiceWidget CharacterVoice_Widget { get; private set; }
        public UnityEngine.GameObject CharacterImage { get; private set; }
        public CharacterImageWidget CharacterImage_Widget { get; private set; }
        public UnityEngine.GameObject TermVoice { get; private set; }
        public TermVoiceWidget TermVoice_Widget { get; private set; }
        public UnityEngine.GameObject TermImage { get; private set; }
        public TermImageWidget TermImage_Widget { get; private set; }
        public UnityEngine.GameObject CharacterVoiceJudge { get; private set; }
        public CharacterVoiceJudgeWidget CharacterVoiceJudge_Widget { get; private set; }
        public UnityEngine.GameObject SentenceVoice { get; private set; }
        public SentenceVoiceWidget SentenceVoice_Widget { get; private set; }
        public UnityEngine.GameObject Mask { get; private set; }
        public UnityEngine.UI.Image Mask_Image { get; private set; }
        public UnityEngine.GameObject EndEffect { get; private set; }
        
        /// <summary>
        /// Each widget is added to the mediator and kept on the view before the mediator is handed
        /// to InitViewMediator; Half, Mask and EndEffect get no widget.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_DrivingMediator(this);
            CharacterVoice_Widget = mediator.AddWidget<CharacterVoiceWidget>(CharacterVoice.transform);
            CharacterImage_Widget = mediator.AddWidget<CharacterImageWidget>(CharacterImage.transform);
            TermVoice_Widget = mediator.AddWidget<TermVoiceWidget>(TermVoice.transform);
            TermImage_Widget = mediator.AddWidget<TermImageWidget>(TermImage.transform);
            CharacterVoiceJudge_Widget = mediator.AddWidget<CharacterVoiceJudgeWidget>(CharacterVoiceJudge.transform);
            SentenceVoice_Widget = mediator.AddWidget<SentenceVoiceWidget>(SentenceVoice.transform);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to the window root; every child except Half, Mask and EndEffect
            // sits under _Half.
            Half = FindObject("_Half", transform);
            CharacterVoice = FindObject("_Half/_CharacterVoice", transform);
            CharacterImage = FindObject("_Half/_CharacterImage", transform);
            TermVoice = FindObject("_Half/_TermVoice", transform);
            TermImage = FindObject("_Half/_TermImage", transform);
            CharacterVoiceJudge = FindObject("_Half/_CharacterVoiceJudge", transform);
            SentenceVoice = FindObject("_Half/_SentenceVoice", transform);
            Mask = FindObject("_Mask", transform);
            // Mask must carry an Image, which is read once here.
            Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();
            EndEffect = FindObject("_EndEffect", transform);
        }
    }
}
