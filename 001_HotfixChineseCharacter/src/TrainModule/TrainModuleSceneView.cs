/*
 * Scene view for the train module: AB is the scene asset path the mediator reloads from. The
 * constructor runs the finder setup, then creates the TrainModuleSceneMediator and registers it
 * through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.TrainModule
{
    using ILRuntime.Redstone;
    
    public class TrainModuleSceneView : SceneView
    {
        public const string AB = "trainmodule.seg/trainmodule.unity";
        
        public TrainModuleSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new TrainModuleSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            
        }
    }
}
