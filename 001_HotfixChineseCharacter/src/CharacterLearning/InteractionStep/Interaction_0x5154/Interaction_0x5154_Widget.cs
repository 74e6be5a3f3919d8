/*
 * Finds three objects by name under its own transform and exposes them as read-only properties.
 * Interaction_0x5154_Block attaches its rabbit and jump-to-carrot controls to Rabbit and
 * GetCarrot.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5154;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class Interaction_0x5154_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        protected Interaction_0x5154_Widget(Transform transform) : base(transform)
        {
        }

        #region Field

        public GameObject Rabbit { get; private set; }

        public GameObject GetCarrot { get; private set; }

        public GameObject Characters { get; private set; }
       
        #endregion


        protected override void InitFinder()
        {
            base.InitFinder();
            
            //寻找加入在自己场景中的物体
            Rabbit = BaseView.FindObject("兔子", transform);
            GetCarrot = BaseView.FindObject("[顶萝卜]", transform);
            // This path runs through the same object that GetCarrot resolves to, so Characters is
            // a descendant of it.
            Characters = BaseView.FindObject("[顶萝卜]/萝卜消失特效集合", transform);
        }
    }
}
