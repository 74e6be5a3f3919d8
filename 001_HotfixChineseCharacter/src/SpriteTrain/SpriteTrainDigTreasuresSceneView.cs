/*
 * Finds the dig-treasure scene's UI frame, mound parent and ball-trail effects by object path,
 * then creates and registers the scene mediator. The constructor runs InitFinder before
 * InitMediator, so every lookup is done before the mediator is registered. GetThings and
 * GetShowPos build new arrays on every call, and their entries are paired by index as treasure and
 * display slot.
 */
using UnityEngine;
using PureMVC.Patterns.Mediator;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using static Hotfix.AppCore;
using App.Main;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainDigTreasuresSceneView : SpriteTrainBaseSceneView
    {
        public const string AB = "spritetraindigtreasures.seg/spritetraindigtreasures.unity";

        public GameObject UI_Frm_DigTreasures {get; private set;}
        public Transform MoundParent_Transform { get; private set; }
        public GameObject BallTailEffect { get; private set; }
        public GameObject BallTailEndEffect { get; private set; }
       
        
        public SpriteTrainDigTreasuresSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            // Builds the mediator over this view and registers it through PureMVCUtil.
            SpriteTrainDigTreasuresSceneMediator mediator = new SpriteTrainDigTreasuresSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }
    
        protected override void InitFinder()
        {
            base.InitFinder();
            UI_Frm_DigTreasures = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_DigTreasures").gameObject;
            MoundParent_Transform = BaseView.FindObject("土坑Parent").transform;
            BallTailEffect = BaseView.FindObject("通用场景光球拖尾01");
            BallTailEndEffect = BaseView.FindObject("通用场景光球拖尾反馈01");
        }
        #region 查找组件

        /// <summary>
        /// The order here must match GetShowPos, because the mediator uses one _thingIndex for both
        /// arrays.
        /// </summary>
        public Transform[] GetThings()
        {
            return new Transform[]
            {
                BaseView.FindObject("宝藏/弓").transform,
                BaseView.FindObject("宝藏/斧头").transform,
                BaseView.FindObject("宝藏/剑").transform
            };
        }
        
        public Transform[] GetShowPos()
        {
            return new Transform[]
            {
                BaseView.FindObject("弓展示位置").transform,
                BaseView.FindObject("斧头展示位置").transform,
                BaseView.FindObject("剑展示位置").transform
            };
        }

        #endregion
    }
}
