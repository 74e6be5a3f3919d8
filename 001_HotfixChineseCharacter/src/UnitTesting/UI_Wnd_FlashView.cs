/*
 * Binds the flash window prefab: InitFinder finds _Flash and its Image, which the mediator created
 * in InitMediator fades in and out.
 */
using Hotfix.ChineseCharacter.UnitTesting;


namespace Hotfix.ChineseCharacter.UnitTesting
{   
    public class UI_Wnd_FlashView : WindowView
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/ui_wnd_flash.prefab";
        public UnityEngine.GameObject Flash { get; private set; }
        public UnityEngine.UI.Image Flash_Image { get; private set; }
        
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_FlashMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            Flash = FindObject("_Flash", transform);
            Flash_Image = Flash.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
