/*
 * Adds a look button to the base sprite-training screen. LoadLookButton loads the button prefab
 * asynchronously, places an instance under the safe-area transform and registers it as a widget.
 * The overrides then give it the correct word for each new question and hide it along with the
 * common panel.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_SpriteTrainLookBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        /// <summary>
        /// Stays null until LoadLookButton has finished, so both overrides below need that load to
        /// have completed first.
        /// </summary>
        private LookButtonWidget _lookButton;
        public UI_Frm_SpriteTrainLookBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            
        }

        public override void UpdateExamUI(List<Table.WordLibrary> testList, int rightID, string otherString)
        {
            base.UpdateExamUI(testList, rightID, otherString);
            // rightID picks the correct entry out of testList and must be a valid index into it.
            _lookButton.UpdateWordContent(testList[rightID].WORD);
            _lookButton.ShowLookButton();
        }

        public override void HideCommonPanel()
        {
            base.HideCommonPanel();
            _lookButton.HideLookButton();
        }

        protected async UniTask LoadLookButton()
        {
            var lookButtonRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/lookbutton.prefab", Token, ReleasePolicy.GcCollect);
            // Returns early if the mediator was destroyed during the await or the load returned
            // null, which leaves _lookButton unset.
            if (Destroyed || lookButtonRes == null) return;
            var lookButtonObj = Object.Instantiate(lookButtonRes.Result, lns.SafeArea_Transform.transform.transform);
            _lookButton = AddWidget<LookButtonWidget>(lookButtonObj.transform);
        }
    }
}
