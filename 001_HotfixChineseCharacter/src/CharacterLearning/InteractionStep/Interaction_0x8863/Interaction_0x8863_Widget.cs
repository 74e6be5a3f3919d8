/*
 * Looks up, by path under its own transform, the child objects of the clothes-making interaction
 * scene and exposes them as properties once the finder runs.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class Interaction_0x8863_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Clothes {get; private set;}
        public GameObject MakeClothes {get; private set;}
        public GameObject DrawLine {get; private set;}
        public GameObject CutClothes {get; private set;}
        public GameObject Decorate {get; private set;}
        public GameObject Gril {get; private set;}
        protected Interaction_0x8863_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Clothes = FindObject("Clothes",transform);
            MakeClothes = FindObject("MakeClothes",transform);
            DrawLine = FindObject("MakeClothes/DrawLine",transform);
            CutClothes = FindObject("MakeClothes/CutClothes",transform);
            Decorate = FindObject("MakeClothes/Decorate",transform);
            Gril = FindObject("Gril",transform);
        }
    }
}
