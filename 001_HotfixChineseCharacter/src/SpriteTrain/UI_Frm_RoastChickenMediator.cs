/*
 * Mediator for the roast-chicken UI panel. It adds one notice to the base list, and on that notice
 * it binds each item widget to the matching UI child under the panel's container. Each widget
 * receives that child's transform, text and image.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RoastChickenMediator : UI_Frm_SpriteTrainListenBaseMediator
    {
        public const string NAME = "UI_Frm_RoastChickenMediator";
        private readonly UI_Frm_RoastChickenView _view;

        public UI_Frm_RoastChickenMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_RoastChickenView;
        }

        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("spritetrainroastchickencmds_set_item_word");
            // The base notices are appended so the base mediator keeps receiving its own notices.
            notices.AddRange(base.ListenNotices());
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Base handling runs first for every notice, including this one.
            base.HandleNotices(name, args);
            if (name == "spritetrainroastchickencmds_set_item_word")
            {
                OnSetItemWord(args[0] as TRoastChickenItemWidget[]);
            }
        }

        private void OnSetItemWord(TRoastChickenItemWidget[] items)
        {
            var itemParent = _view.transform.Find("工具");
            for (int i = 0; i < items.Length; i++)
            {
                // Item i is paired with child i, so the container needs at least as many children
                // as the array has items.
                var itemTran = itemParent.GetChild(i);
                items[i].SetWord(itemTran,
                    itemTran.GetComponentInChildren<TMPro.TMP_Text>(),
                    itemTran.GetComponent<UnityEngine.UI.Image>()
                    );
            }
        }
    }
}
