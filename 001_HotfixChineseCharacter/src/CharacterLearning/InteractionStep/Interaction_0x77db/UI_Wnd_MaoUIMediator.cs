/*
 * Mediator for the arrow hint window. It listens for ARROW_SHOW_OR_HIDE, converts the screen point
 * sent with it into a UI-camera world position, turns the arrow to a stored per-index rotation and
 * toggles it. The arrow carries a Hua_UIAnimTip, so activating it starts the dot animation and
 * deactivating it stops it.
 */
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class UI_Wnd_MaoUIMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_MaoUIMediator);
        readonly UI_Wnd_MaoUIView _view;
        int _index = 1;

        public UI_Wnd_MaoUIMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_MaoUIView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();

            noticeList.Add(Interaction_0x77dbCmds.ARROW_SHOW_OR_HIDE);
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case Interaction_0x77dbCmds.ARROW_SHOW_OR_HIDE:
                {
                    // On TV the arrow is never moved or toggled.
                    if (ChineseCharacterUtility.IsTV())
                    {
                        return;
                    }

                    // One argument uses index 1 and a zero screen point, so a lone true would
                    // place the arrow at the screen origin. Three arguments carry the show flag,
                    // index and screen point; any other count is ignored.
                    if (args.Length == 1)
                    {
                        ShowOrHide((bool)args[0], 1, new Vector3(0, 0, 0));
                    }

                    if (args.Length == 3)
                    {
                        ShowOrHide((bool)args[0], (int)args[1], (Vector3)args[2]);
                    }

                    break;
                }
            }
        }

        private void ShowOrHide(bool isShow, int index = 1, Vector3 pos = default)
        {
            _index = index;
            if (isShow)
            {
                // z is zeroed before conversion and then dropped by the Vector2, so only x and y
                // are placed.
                pos.z = 0;
                Vector2 newPos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                _view.Jian_tou.transform.position = newPos;
                // The rotation comes from the stored entry named pos plus the index, for example
                // pos2 for index 2. Hiding skips this and leaves the last position.
                _view.Jian_tou.transform.eulerAngles = _view.Jian_tou.transform.GetTransformInformation("pos" + index.ToString()).eulerAngles;
            }

            _view.Jian_tou.SetActive(isShow);
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            AddWidget<Hua_UIAnimTip>(_view.Jian_tou.transform);
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
