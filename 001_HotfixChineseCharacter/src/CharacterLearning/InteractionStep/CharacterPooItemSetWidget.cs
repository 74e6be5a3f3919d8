/*
 * Shows one character in a pooled item through a lazily created CharacterSetWidget, caching the
 * text and colour so ResetItem can apply them again.
 */
using TMPro;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class CharacterPooItemSetWidget : ItemInPoolBaseWidget
    {
        public ColorType color;

        private string _character;
        CharacterSetWidget _setWidget;

        /// <summary>
        /// The inner widget is created on the first call only, on the first TextMeshPro found on
        /// this object or its children; if none exists, the text and colour are stored but nothing
        /// is drawn.
        /// </summary>
        public void InitCharacterEffect(string character, ColorType colorType)
        {
            _character = character;
            color = colorType;
            if(_setWidget == null)
            {
                TextMeshPro tmp = transform.GetComponentInChildren<TextMeshPro>();
                if(tmp != null)
                    _setWidget = AddWidget<CharacterSetWidget>(tmp.transform);
            }
            _setWidget?.SetCharacter(character, colorType);
        }

        /// <summary>
        /// Runs the base reset first and then puts back the last character and colour given to
        /// InitCharacterEffect.
        /// </summary>
        public override void ResetItem()
        {
            base.ResetItem();
            if(_setWidget != null)
            {               
                _setWidget.SetCharacter(_character, color);
            }
        }

        protected CharacterPooItemSetWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }


    }
}
