using UnityEngine;
namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class Interaction_0x96e8_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Pumpkin { get; private set; }
        public GameObject Rainelf { get; private set; }
        public GameObject Cloud { get; private set; }
        public GameObject PageItems { get; private set; }
        protected Interaction_0x96e8_Widget(Transform transform) : base(transform) { }
        #region widget finder
        protected override void InitFinder()
        {
            base.InitFinder();
            this.PageItems = BaseView.FindObject("PageItems", transform);
            this.Pumpkin = BaseView.FindObject("Pumpkin", transform);
            this.Rainelf = BaseView.FindObject("Rainelf", transform);
            this.Cloud = BaseView.FindObject("Rainelf/Cloud", transform);
        }
        #endregion
    }
}
