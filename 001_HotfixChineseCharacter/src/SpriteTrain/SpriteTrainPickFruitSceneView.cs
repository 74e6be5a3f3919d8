/*
 * Finds the pick-fruit scene objects by hierarchy path and creates the scene mediator. The
 * constructor runs InitFinder before InitMediator, so the found objects are set before the
 * mediator exists. The mediator reads FruitParent_Transform for its widgets, Tree_Animator for the
 * shake and EatEffect for the eating effect.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainPickFruitSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetrainpickfruit.seg/spritetrainpickfruit.unity";
        public GameObject UI_Frm_PickFruit { get; private set; }
        public Transform FruitParent_Transform { get; private set; }
        public Transform Tree_Transform { get; private set; }
        public Animator Tree_Animator { get; private set; }
        public GameObject EatEffect { get; private set; }
        public SpriteTrainPickFruitSceneView(SScene scene) {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new SpriteTrainPickFruitSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_PickFruit = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_PickFruit");
            // Each child of this node becomes one fruit widget, so the child count sets how many
            // fruits a round has.
            FruitParent_Transform = BaseView.FindObject("果树/guoshu_00/guoshu_01/guoshu_02/guoshu_03/guoshu_04/FruitParent").transform;
            Tree_Transform = BaseView.FindObject("果树").transform;
            // Taken from the same node as Tree_Transform; the mediator sets its "Shake" trigger.
            Tree_Animator = BaseView.FindObject("果树").GetComponent<Animator>();
            // Reparented to the sprite's mouth while eating.
            EatEffect = BaseView.FindObject("通用精灵吃东西");
        }
    }
}
