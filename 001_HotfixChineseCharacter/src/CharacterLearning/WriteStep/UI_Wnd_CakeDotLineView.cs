/*
 * Finds the dotted-line object and its Image under the window's SafeArea and attaches a new
 * UI_Wnd_CakeDotLineMediator to itself; AB is the asset path of the window's prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_CakeDotLineView : WindowView
    {
        public const string AB = "writestep_makecake.seg/prefab/ui_wnd_cakedotline.prefab";

        public GameObject DotLine
        {
            get; private set;
        }

        /** {ctrlName=虚线, ctrlType=Image} */
        public Image DotLine_Image
        {
            get; private set;
        }

        protected override void InitMediator()
        {
            var med = new UI_Wnd_CakeDotLineMediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        protected override void InitFinder()
        {

            DotLine = FindObject("SafeArea/虚线", transform);

            // The Image is read from DotLine, so DotLine must be found first.
            DotLine_Image = DotLine.GetComponent<Image>();
        }
    }
}
