/*
 * Generated scene view that binds the jump sandpit scene's objects and creates its mediator. The
 * constructor looks up LandCtrl, Tai_yi, Duo_bao and Timeline by their scene object names before
 * it registers the mediator.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    // !!! gen code
    public class OldWordReviewJumpSandpitSceneView : OldWordReviewBaseView 
    {
       public const string AB = "oldwordreviewjumpsandpit.seg/oldwordreviewjumpsandpit.unity";
       

       public UnityEngine.GameObject LandCtrl
       {
          get;private set;
       }

       public UnityEngine.GameObject Tai_yi
       {
          get;private set;
       }

       public UnityEngine.GameObject Duo_bao
       {
          get;private set;
       }

       public UnityEngine.GameObject Timeline
       {
          get;private set;
       }

       public OldWordReviewJumpSandpitSceneView(SScene scene) 
       {
          InitFinder();
          // InitMediator runs after InitFinder, so the mediator receives a view whose object
          // properties are already set.
          InitMediator(scene);
       }

       protected override void InitMediator(SScene scene) 
       {
          var mediator = new OldWordReviewJumpSandpitSceneMediator(this, scene);
          PureMVCUtil.InitSceneMediator(this, mediator);
       }

       protected override void InitFinder() 
       {
           base.InitFinder();
           
           LandCtrl = BaseView.FindObject("地块控制");
           Tai_yi = BaseView.FindObject("太一");
           Duo_bao = BaseView.FindObject("多宝");
           Timeline = BaseView.FindObject("小嘀嗒跳沙池Timeline");
       }
    }

}
