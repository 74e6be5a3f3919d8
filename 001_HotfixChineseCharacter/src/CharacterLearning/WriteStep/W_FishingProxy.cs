/*
 * Registers under the name W_FishingProxy and holds no data; its registration hooks do nothing.
 */
using PureMVC.Patterns.Proxy;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_FishingProxy : BaseProxy
    {
        public new const string NAME = "W_FishingProxy";
    
        public W_FishingProxy() : base(NAME) {}

        protected override void OnRegistered() {}

        protected override void OnRemoved() {}
    }
}
