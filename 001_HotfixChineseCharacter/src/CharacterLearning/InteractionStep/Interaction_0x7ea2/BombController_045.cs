/*
 * A bomb variant of the wood controller. InitFinder looks up the explosion effect, the bomb's own
 * Rigidbody and BoxCollider, and two child pieces, which it stores as Parent and Rigids. It also
 * shows the holders of a spark effect when that effect has no children yet. Hit makes the
 * explosion visible on layer 12, plays the blast sound, sends the scenecameracmds_shack_camera
 * notification and hides the bomb. The explosion is moved out from under the bomb first.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class BombController_045 : WoodController_017
    {
        public GameObject TailEffect { get; private set; }

        public Transform TargetJuiceTrans { get; private set; }

        public GameObject JuiceEffect { get; private set; }

        public GameObject Effect { get; private set; }

        public Transform Part_One { get; private set; }

        public Transform Part_Two { get; private set; }

        public Transform Part_Three { get; private set; }

        public Transform Part_Four { get; private set; }
        
        protected BombController_045(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            Effect = BaseView.FindObject("炸弹爆炸特效", transform);
            Rig = gameObject.GetComponent<Rigidbody>();
            Box = gameObject.GetComponent<BoxCollider>();
            Parent = new Transform[]
            {
                BaseView.FindObject("GameObject", transform).transform,
                BaseView.FindObject("GameObject (1)", transform).transform
            };
            Rigids = new Rigidbody[]
            {
                BaseView.FindObject("GameObject", transform).GetComponent<Rigidbody>(),
                BaseView.FindObject("GameObject (1)", transform).GetComponent<Rigidbody>()
            };
            GameObject effect = BaseView.FindObject("通用炸弹火星01", transform);
            // The spark holders are shown and relayered only while the spark object has no
            // children; once it has any, this step is skipped.
            if (effect.transform.childCount==0)
            {
                EffectManager.ShowHolders(effect.name, effect);
                ChineseCharacterUtility.ChangeLayer(effect.transform, 12);
            }
        }

        public override void Hit(bool isRow)
        {
            // The explosion is reparented to the bomb's parent before the bomb is deactivated. If
            // it stayed a child, SetActive(false) would also hide the effect it has just shown.
            Effect.transform.SetParent(transform.parent);
            EffectManager.ShowHolders(Effect.name, Effect);
            // Only the effect's first child gets layer 12, so ShowHolders must have left at least
            // one child under Effect.
            ChineseCharacterUtility.ChangeLayer(Effect.transform.GetChild(0), 12);
            
            Audio.Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16402.ogg");
            
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            gameObject.SetActive(false);
        }
        
    }
}
