/*
 * Registers under the constant name NAME through the base proxy; its registered and removed hooks
 * are empty.
 */
using Babybus;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class BookPageProxy : BaseProxy
    {
        public const string NAME = "BookPageProxy";

        public BookPageProxy() :
            base(NAME)
        {

        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
