/*
 * A pooled widget that shows one character through the CharacterEffectWidget on its first child.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class FireCharact : ItemInPoolBaseWidget
    {
        public CharacterEffectWidget charact;
        private bool _isInit;
        protected FireCharact(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Transform childTrans = transform.GetChild(0);
            charact = AddWidget<CharacterEffectWidget>(childTrans);
        }

        public void Init(string character)
        {
            // Setup runs once, and later calls are ignored even with a different character. The
            // object is active only during the setup calls, which set face color 红色 and a white
            // outline, and it is left inactive.
            if(_isInit) return;
            _isInit = true;
            gameObject.SetActive(true);
            charact.GetCharacterEffect(character,CharacterEffectType.少位移字);
            charact.SetFaceColor(ColorType.红色);
            charact.SetOutLineColor(Color.white);
            gameObject.SetActive(false);
        }
    }
}
