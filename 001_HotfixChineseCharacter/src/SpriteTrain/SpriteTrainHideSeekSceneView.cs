/*
 * Locates the hide-and-seek scene's UI frame and stone container by path, then builds and
 * registers the scene's mediator.
 */
using ILRuntime.Redstone;
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainHideSeekSceneView : SpriteTrainBaseSceneView
    {
        public new const string AB = "spritetrainhideseek.seg/spritetrainhideseek.unity";

        public GameObject UI_Frm_HideSeek { get; private set; }
        public Transform StoneParent_Transform { get; private set; }
        //--------------------auto created code define over--------------------

        public SpriteTrainHideSeekSceneView(SScene scene) : base()
        {
            // Finders run first so both properties are set before the mediator is created and
            // registered with this view.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var med = new SpriteTrainHideSeekSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, med);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            //--------------------auto create find code begin --------------------
            UI_Frm_HideSeek = BaseView.FindObject(@"UI_Root/Container/FullLayer/UI_Frm_HideSeek");
            // The children of this container become the mediator's stone widgets, so their order
            // sets each stone's id.
            StoneParent_Transform = BaseView.FindObject(@"StoneParent").transform;
            //--------------------auto create find code over --------------------
        }
    }
}
