/*
 * Widget for the interaction prefab root. InitFinder looks up the four child objects that the
 * block attaches its sewing, silk and girl controls to; WeaveClothMachine and Wireproducer sit
 * under Weavecloth.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    /// <summary>
    /// 丝
    /// </summary>
    public class Interaction_0x4e1d_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Hides the base AB constant with null for this widget.
        /// </summary>
        public new const string AB = null;

        public GameObject Weavecloth { get; private set; }
        public GameObject WeaveClothMachine { get; private set; }
        public GameObject Wireproducer { get; private set; }
        public GameObject Gril { get; private set; }



        protected Interaction_0x4e1d_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Weavecloth = FindObject("Weavecloth", transform);
            WeaveClothMachine = FindObject("Weavecloth/WeaveClothMachine", transform);
            Wireproducer = FindObject("Weavecloth/Wireproducer", transform);
            Gril = FindObject("Gril", transform);
        }
    }
}
