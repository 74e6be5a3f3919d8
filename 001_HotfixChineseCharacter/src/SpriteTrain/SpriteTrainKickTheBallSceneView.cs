/*
 * Looks up the kick-the-ball scene's objects by hierarchy path, then creates and registers the
 * scene's mediator. The finder runs first so that these properties are already set when the
 * mediator reads them.
 */
using UnityEngine;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainKickTheBallSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainkicktheball.seg/spritetrainkicktheball.unity";
        public GameObject UI_Frm_KickTheBall { get; private set; }
        public Transform BallParent_Transform { get; private set; }
        public Transform PlayBall_Transform { get; private set; }
        public Animator PlayBall_Animator { get; private set; }
        public Transform PlayBallTarget_Transform { get; private set; }
        public SpriteTrainKickTheBallSceneView(SScene scene)
        {
            // The lookups must run before the mediator is created, because the mediator reads
            // these references.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainKickTheBallSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_KickTheBall = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_KickTheBall");
            BallParent_Transform = BaseView.FindObject("BallParent").transform;
            PlayBall_Transform = BaseView.FindObject("SpriteParent/球").transform;
            // LoadBallAnimation replaces this animator's controller with an override.
            PlayBall_Animator = PlayBall_Transform.GetComponent<Animator>();
            // Nested under the play ball, this is the flight target when the answer counter
            // reaches 6.
            PlayBallTarget_Transform = BaseView.FindObject("SpriteParent/球/dj_01/dj_003/dj_002").transform;
        }
    }
}
