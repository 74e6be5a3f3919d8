/*
 * Hides its own object 0.5 s after it collides with either of two named objects. The first of
 * these names matches the glass that the game controller finds as GlassTf. The collision handler
 * is registered in Initialize and removed in OnDispose.
 */
using DG.Tweening;
using ILRuntime.Redstone;


using UnityEngine;
using UnityEngine.UI;

using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Chu_Trigger : BaseWidgetWithSObject
    {
        protected Chu_Trigger(Transform transform) : base(transform){}

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The game object may already be destroyed at dispose time, and then there is nothing
            // to unregister.
            if (null == gameObject) return;
            gameObject.UnHandleOnCollisionEnterEvent(OnCollisionEnter);
        }

        private void OnCollisionEnter(object obj)
        {
            var e = (Collision) obj;
            if (e.transform.name == "新汉字-新字教学-第29课道具-玻璃杯" || e.transform.name == "新汉字-新字教学-第29课道具-冰激凌球-奶油酱")
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    gameObject.SetActive(false);
                }, 0.5f);
            }
        }
    }
}
