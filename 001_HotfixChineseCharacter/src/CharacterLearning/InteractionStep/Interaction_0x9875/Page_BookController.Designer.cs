using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public partial class Page_BookController : BaseWidgetWithSObject
    {
        protected Page_BookController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Effect = BaseView.FindObject("汉字新字教学@书页_NOani_0/狂风特效", transform);

            Book = BaseView.FindObject("汉字新字教学@书页_NOani_0", transform);

            Anim = BaseView.FindObject("汉字新字教学@书页_NOani_0", transform).GetComponent<Animator>();

        }
    }
}
