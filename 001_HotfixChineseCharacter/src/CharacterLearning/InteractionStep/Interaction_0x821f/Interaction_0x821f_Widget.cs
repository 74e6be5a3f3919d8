/*
 * Exposes the interaction prefab's main child objects as properties. InitFinder runs the base
 * lookup first, then finds each object under this widget's transform by its exact name, so
 * renaming one in the prefab breaks the matching property. BoatMoveInteraction.FindOutside looks
 * up InteractiveCamera, MoveObject and DragonObj again by these same names.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    public class Interaction_0x821f_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject CameraPoint { get; private set; }
        public GameObject RowingDragonBoats { get; private set; }
        public GameObject DragonBoat { get; private set; }
        public GameObject MoveObject { get; private set; }
        public GameObject CharacterSpecialEffect { get; private set; }
        public GameObject InteractiveCamera { get; private set; }
        public GameObject Dragdetection { get; private set; }
        public GameObject Water { get; private set; }
        public GameObject DragonObj { get; private set; }

        protected Interaction_0x821f_Widget(Transform transform) : base(transform) { }
		protected override void InitFinder()
		{
			base.InitFinder();

			CameraPoint = BaseView.FindObject("CameraPoint", transform);
			RowingDragonBoats = BaseView.FindObject("RowingDragonBoats", transform);
			DragonBoat = BaseView.FindObject("DragonBoat", transform);
			MoveObject = BaseView.FindObject("MoveObject", transform);
			CharacterSpecialEffect = BaseView.FindObject("CharacterSpecialEffect", transform);
			InteractiveCamera = BaseView.FindObject("InteractiveCamera", transform);
			Dragdetection = BaseView.FindObject("Dragdetection", transform);
			Water = BaseView.FindObject("Water", transform);
			DragonObj = BaseView.FindObject("DragonObj", transform);
		}
	}
}
