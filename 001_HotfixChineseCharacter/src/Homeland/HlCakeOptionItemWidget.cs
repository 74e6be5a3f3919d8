/*
 * Draggable cake tool in the bar. When released, it records its cake type, asks the scene to set
 * up the stuck cake, and hides the tool bar.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCakeOptionItemWidget : HlOptionItemBaseWidget
    {
        public new const string AB = AssetUtility.segHomelandCakeSprite + "/prefab/hlcakeoptionitem.prefab";
        
        protected HlCakeOptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void SendOnUpAction()
        {
            base.SendOnUpAction();
            // The type is set on HlCakeSpriteProxy before INIT_SCENE_STICK_CAKE is sent, so
            // handlers of that notice can read which cake was chosen.
            AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).currentSceneCakeType = _toolEnum;
            AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.INIT_SCENE_STICK_CAKE);
            AppCore.Facade.SendNotification(HomelandCmds.HIDE_TOOL_UI);
        }
    }
}
