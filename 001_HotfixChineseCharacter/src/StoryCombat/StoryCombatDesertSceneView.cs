/*
 * Desert combat scene view. Its constructor runs the finders before it creates the mediator and
 * registers it through PureMVCUtil, so the lookups are done before the mediator receives the view.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class StoryCombatDesertSceneView : StoryCombatBaseView
    {
        public const string AB = "storycombatdesert.seg/storycombatdesert.unity";

        public StoryCombatDesertSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            var mediator = new StoryCombatDesertSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
    }
}
