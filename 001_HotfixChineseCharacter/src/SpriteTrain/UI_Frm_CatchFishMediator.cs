/*
 * Sets up the catch-fish UI after the look button has loaded. It collects the children of the
 * option container as buttons, sends them to the pinyin-button command and runs the base setup. On
 * TV devices it then registers the buttons with the remote controller. Before disposal it removes
 * them again, using the array stored while binding.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_CatchFishMediator : UI_Frm_SpriteTrainLookBaseMediator
    {
        public const string NAME = "UI_Frm_CatchFishMediator";
        private readonly UI_Frm_CatchFishView _view;
        private GameObject[] _buttons;
        public UI_Frm_CatchFishMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The cast gives null if the view component is some other type.
            _view = viewComponent as UI_Frm_CatchFishView;
        }
        protected override async void LoadOtherUI()
        {
            // A cancelled look-button load ends the setup without throwing.
            if (await LoadLookButton().SuppressCancellationThrow())
            {
                return;
            }
            //选项
            var question = _view.transform.Find("选项");
            // Both arrays follow the children's sibling order.
            var buttonTransforms = new Transform[question.childCount];
            var buttonGameObjects = new GameObject[question.childCount];
            for (int i = 0; i < question.childCount; i++)
            {
                buttonTransforms[i] = question.GetChild(i);
                buttonGameObjects[i] = question.GetChild(i).gameObject;
            }
            // The array is wrapped in an object[] so it travels as a single argument.
            SendNotification("spritetraincommoncmds_set_pinyin_button", new object[] {buttonTransforms});
            base.LoadOtherUI();
            BindTVButton(buttonGameObjects);
        }
         public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }
        private void BindTVButton(GameObject[] buttons)
        {
            if (!_commonProxy.isTV) return;
            // The array is stored only on TV devices; UnBindTVButton checks the same flag before
            // using it.
            _buttons = buttons;
            
            SendNotification("tvremotecontrollercmds_add_manifest",new object[]{_commonProxy.tvName});
            SendNotification("tvremotecontrollercmds_add_buttons",new object[]{_commonProxy.tvName, buttons});
        }
    
        private void UnBindTVButton()
        {
            if (!_commonProxy.isTV) return;
            // Removes things in the reverse order they were added: the buttons first, then the
            // manifest.
            SendNotification("tvremotecontrollercmds_remove_buttons", new object[]{_commonProxy.tvName, _buttons});
            SendNotification("tvremotecontrollercmds_remove_manifest", new object[]{_commonProxy.tvName});
        }
      
    }
}
