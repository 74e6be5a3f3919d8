/*
 * Finds, during InitFinder, the Camera on the object at path 初始相机Point/MainCamera and exposes it
 * as MainCam. InitSceneInfo has an empty body.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 认字交互 步骤顶层组件
    /// </summary>
    public class InteractionStepWidget : BaseWidget
    {
        public Camera MainCam { get; private set; }

        protected InteractionStepWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MainCam = BaseView.FindObject("初始相机Point/MainCamera", null).GetComponent<Camera>();
        }

        public void InitSceneInfo()
        {

        }
    }
}
