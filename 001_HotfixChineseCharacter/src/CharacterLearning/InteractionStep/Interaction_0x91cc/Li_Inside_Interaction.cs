/*
 * Holds a Camera that is located outside this widget. FindOutside must run before UICamera is
 * read.
 */
using Cysharp.Threading.Tasks;
using App.Main;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public class Li_Inside_Interaction : BaseWidgetWithSObject
    {

        public Camera UICamera { get; private set; }

        protected Li_Inside_Interaction(Transform transform):base(transform){}

        /// <summary>
        /// 每次BaseView初始化后都会调用
        /// 不论是新创建的BaseView还是继续沿用的List中的BaseView
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

           

        }

        public void FindOutside(Transform outParent)
        {
            // Searches under the outParent it is given, not under this widget's transform, and
            // takes the Camera component from the object found there.
            UICamera = BaseView.FindObject("UICamera",outParent).GetComponent<Camera>();
        }
        
    }
}
