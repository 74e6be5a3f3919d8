/*
 * Binds the prefab at AB to UI_Wnd_NormalBarWithoutIconMediator. InitFinder resolves the Bar root,
 * exposed as ParentTrans, plus its progress child and that child's Image, whose fill amount the
 * mediator tweens. InitMediator creates the mediator and registers it.
 */
using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_NormalBarWithoutIconView: WindowView
    {
        public const string AB = "globalassets.seg/prefab/ui_wnd_normalbarwithouticon.prefab";
        public GameObject ParentTrans { get; private set; }
        public GameObject Progress { get; private set; }
        public Image Progress_Image { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_NormalBarWithoutIconMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            ParentTrans = BaseView.FindObject("Bar", this.transform);
            Progress = BaseView.FindObject("Bar/进度条", this.transform);
            Progress_Image = Progress.GetComponent<Image>();
        }
    }
}
