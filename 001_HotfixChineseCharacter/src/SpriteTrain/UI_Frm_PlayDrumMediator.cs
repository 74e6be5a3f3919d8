/*
 * UI mediator for the drum frame. On top of the base notices it handles four: SET_ITEM_WORD gives
 * each widget its node under "工具" and collects those nodes as TV buttons, while the three button
 * notices set the default focus, add the buttons or remove them. On TV builds, binding registers
 * the manifest and adds the buttons, and disposal removes the buttons and then the manifest. Off
 * TV, _buttons stays null, so adding and removing do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_PlayDrumMediator : UI_Frm_SpriteTrainWordGroupBaseMediator
    {
        public new const string NAME = "UI_Frm_PlayDrumMediator";
        private readonly UI_Frm_PlayDrumView _view;
        private GameObject[] _buttons;
        public UI_Frm_PlayDrumMediator(object viewComponent) : base(NAME,viewComponent)
        {
            _view = viewComponent as UI_Frm_PlayDrumView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            System.Collections.Generic.List<string> notices = new System.Collections.Generic.List<string>
            {
                SpriteTrainPlayDrumCmds.SET_ITEM_WORD,
                SpriteTrainCommonCmds.SET_DEFAULT_BUTTON,
                SpriteTrainCommonCmds.BIND_ITEM_BUTTON,
                SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON
            };
            // The base notices are appended, so both this class and the base hear them.
            notices.AddRange(base.ListenNotices());
            return notices;
        }

        // 监听通知
        public override void HandleNotices(string name, object[] args)
        {
            // The base handles every notice first; the switch then adds this mediator's own
            // handling.
            base.HandleNotices(name, args);
            switch (name)
            {
                case SpriteTrainPlayDrumCmds.SET_ITEM_WORD:
                    // args[0] must be the widget array; any other type arrives here as null.
                    OnSetItemWord(args[0] as TPlayDrumItemWidget[]);
                    break;
                case SpriteTrainCommonCmds.SET_DEFAULT_BUTTON:
                    SetDefaultButton();
                    break;
                case SpriteTrainCommonCmds.BIND_ITEM_BUTTON:
                    BindItemButton();
                    break;
                case SpriteTrainCommonCmds.UN_BIND_ITEM_BUTTON:
                    UnBindItemButton();
                    break;
            }
        }

        private void OnSetItemWord(TPlayDrumItemWidget[] items)
        {
            // Widget i gets child i of "工具", so there must be at least as many children as
            // widgets; the button array is sized by child count, and any children beyond the
            // widgets leave null entries.
            Transform tools = _view.transform.Find("工具");
            Transform itemTran;
            GameObject[] buttons = new GameObject[tools.childCount];
            for (int i = 0; i < items.Length; i++)
            {
                itemTran = tools.GetChild(i);
                items[i].SetWord(itemTran, itemTran.GetComponentInChildren<TMP_Text>(), itemTran.GetComponent<Image>());
                buttons[i] = tools.GetChild(i).gameObject;
            }
            BindTVButton(buttons);
        }
        
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        /// <summary>
        /// On TV only, the array is stored before the manifest is registered and the buttons are
        /// added.
        /// </summary>
        private void BindTVButton(GameObject[] buttons)
        {
            if (!_commonProxy.isTV)
            {
                return;
            }
            _buttons = buttons;
            SendNotification("tvremotecontrollercmds_add_manifest", _commonProxy.tvName);
            BindItemButton();
        }

        private void BindItemButton()
        {
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_add_buttons", _commonProxy.tvName, _buttons);
            }
        }

        private void SetDefaultButton()
        {
            // Needs _buttons set, which happens only on TV after SET_ITEM_WORD.
            ChineseCharacterUtility.SetTVDefault(_commonProxy.tvName, _buttons[Random.Range(0, _buttons.Length)]);
        }
        private void UnBindItemButton()
        {
            if (_buttons != null)
            {
                SendNotification("tvremotecontrollercmds_remove_buttons", _commonProxy.tvName, _buttons);
            }
        }
        /// <summary>
        /// Removes the buttons before the manifest.
        /// </summary>
        private void UnBindTVButton()
        {
            if (!_commonProxy.isTV)
            {
                return;
            }
            UnBindItemButton();
            SendNotification("tvremotecontrollercmds_remove_manifest", _commonProxy.tvName);

        }
    }
}
