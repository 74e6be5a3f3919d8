/*
 * Collects the story map's two entry buttons and three effect addresses from one transform, once,
 * when the proxy is built under its class name. The transform must already contain all five named
 * children, and the three effect children must carry an EffectHolder, or construction fails.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryButtonMenuProxy : BaseProxy
    {
        public new const string NAME = nameof(EntryButtonMenuProxy);
        public readonly Transform buttonSprite;                         //绘本
        public readonly Transform buttonTraining;                       //练习
        public readonly string commonUiLightBallTrailEffect;            //图标扫过特效
        public readonly string spriteFlyOutEffect;                      //飞出特效
        public readonly string spriteFlyOutFeedBackEffect;              //飞出完成特效
        public EntryButtonMenuProxy(Transform transform) : base(NAME)
        {
            buttonSprite = transform.Find("EntryButtonSprite");
            buttonTraining = transform.Find("EntryButtonTraining");
            // Only the address string is kept, so a later change to the holder's Address is not
            // seen here.
            commonUiLightBallTrailEffect = transform.Find("CommonUiLightBallTrailEffect").GetComponent<EffectHolder>().Address;
            spriteFlyOutEffect = transform.Find("SpriteFlyOutEffect").GetComponent<EffectHolder>().Address;
            spriteFlyOutFeedBackEffect = transform.Find("SpriteFlyOutFeedBackEffect").GetComponent<EffectHolder>().Address;
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {

        }
    }
}
