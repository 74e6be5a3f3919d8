/*
 * Mediates the notes window of the 0x5973 interaction. On init it builds four
 * MusicNodeController_035 instances, one for each child of Positions, plus a BundleController_035
 * on Note, and then it answers notices from the game. Begin spawns a character on a random node in
 * the 入口2 state. Check looks for nodes in 按2 and replies with interaction_0x5973cmds_check_result.
 * The other notices move, reposition, resume or shrink the nodes, and the node states decide what
 * each handler acts on. On TV the remote's ENTER key presses the first 按2 node; the binding is
 * dropped when the notes disappear or the view is disabled.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class UI_Wnd_Notes5973Mediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_Notes5973Mediator";
        /// <summary>
        /// The as cast yields null when the component is not of this view type.
        /// </summary>
        private readonly UI_Wnd_Notes5973View _view;
        private BundleController_035 _bundleController;
        /// <summary>
        /// Fixed at four entries. Index i is the i-th child of Positions, and the node indices
        /// carried in notices follow this order.
        /// </summary>
        private MusicNodeController_035[] _musicNodeControllers;
        private bool _isTv;

        public UI_Wnd_Notes5973Mediator(object viewComponent) : base(
            NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Notes5973View;
        }

        public override List<string> ListenNotices()
        {
            List<string> notifications = new List<string>();
            notifications.Add("interaction_0x5973cmds_goto_show_finger");
            notifications.Add("interaction_0x5973cmds_continue_wait_t");
            notifications.Add("interaction_0x5973cmds_move_to_girl");
            notifications.Add("interaction_0x5973cmds_begin");
            notifications.Add("interaction_0x5973cmds_check");
            notifications.Add("interaction_0x5973cmds_set_character_target_pos");
            notifications.Add("interaction_0x5973cmds_set_notes_disppear");

            return notifications;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x5973cmds_goto_show_finger":
                    GotoShowFinger();
                    break;
                case "interaction_0x5973cmds_continue_wait_t":
                    ContinueWait();
                    break;
                case "interaction_0x5973cmds_move_to_girl":
                    // args[0] is a node index from 0 to 3, and args[1] is the float passed to
                    // MoveToGirl.
                    _musicNodeControllers[(int)args[0]].MoveToGirl((float)args[1]);
                    break;
                case "interaction_0x5973cmds_begin":
                    Begin((string)args[0]);
                    break;
                case "interaction_0x5973cmds_check":
                    Check();
                    break;
                case "interaction_0x5973cmds_set_character_target_pos":
                    // The 4 matches the array length set in OnInitData.
                    for (var i = 0; i < 4; i++)
                    {
                        _musicNodeControllers[i].SetCharacterPos();
                    }
                    break;
                case "interaction_0x5973cmds_set_notes_disppear":
                    for (var i = 0; i < 4; i++)
                    {
                        // Nodes already in 出口2 keep their scale; the rest shrink to zero in 0.1 s.
                        // SetLink kills each tween if its node's object is destroyed.
                        if (_musicNodeControllers[i].state != MusicNodeController_035.StateType.出口2)
                            _musicNodeControllers[i].transform.DOScale(0, 0.1f).SetLink(_musicNodeControllers[i].gameObject);
                    }
                    UnBindTvButton();
                    break;
            }
        }

        public override void OnInitData()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _bundleController = AddWidget<BundleController_035>(_view.Note.transform);
            _musicNodeControllers = new MusicNodeController_035[4];
            for (var i = 0; i < 4; i++)
            {
                _musicNodeControllers[i] = AddWidget<MusicNodeController_035>(_view.Positions.transform.GetChild(i));
                // data[0] must hold a Transform, or the cast throws.
                _musicNodeControllers[i].FindOutside((Transform)_view.data[0]);
                _musicNodeControllers[i].Init(i, _view.Note);
            }

            if (_isTv)
            {
                BindTvButton();
            }
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        private void OnEnterButtonPress(object o)
        {
            var btn = (RemoteControlButton)o;
            // Presses are ignored unless the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if (btn == RemoteControlButton.ENTER)
            {
                // Only the first node in 按2, in array order, gets pressed. OnPointerDown(null)
                // stands in for a touch.
                for (var i = 0; i < _musicNodeControllers.Length; i++)
                {
                    if (_musicNodeControllers[i].state == MusicNodeController_035.StateType.按2)
                    {
                        _musicNodeControllers[i].OnPointerDown(null);
                        return;
                    }
                }
            }
        }
        public override void OnDisable()
        {
            base.OnDisable();
            // Unbinds only if OnInitData bound the handler.
            if (_isTv)
                UnBindTvButton();
        }
        private void GotoShowFinger()
        {
            // Sends one show_finger notice per node in 按2. None is sent when no node is waiting,
            // and several are sent when more than one is.
            for (var i = 0; i < _musicNodeControllers.Length; i++)
            {
                if (_musicNodeControllers[i].state == MusicNodeController_035.StateType.按2)
                {
                    SendNotification("interaction_0x5973cmds_show_finger", true);
                }
            }
        }

        private void ContinueWait()
        {
            for (var i = 0; i < _musicNodeControllers.Length; i++)
            {
                _musicNodeControllers[i].ContinueWaitT();
            }
        }

        private void Begin(string character)
        {
            // The candidates are nodes in 入口2. Random.Range with ints excludes the upper bound, so
            // with 3 candidates the pick is 0, 1 or 2.
            List<MusicNodeController_035> temp = new List<MusicNodeController_035>();
            for (var i = 0; i < _musicNodeControllers.Length; i++)
            {
                if (_musicNodeControllers[i].state == MusicNodeController_035.StateType.入口2)
                {
                    temp.Add(_musicNodeControllers[i]);
                }
            }
            if (temp.Count > 0)
            {
                var randomNum = Random.Range(0, temp.Count);
                temp[randomNum].Instance(character);
                return;
            }
            // When no node is free, no character is spawned.
            Log.Info("----------没有长度, 不可生成---------");
        }

        private void Check()
        {
            // Stays zero when no node is in 按2.
            Vector3 characterPos = Vector3.zero;
            for (var i = 0; i < _musicNodeControllers.Length; i++)
            {
                // Every node in 按2 stops waiting. If several match, the position of the last one
                // is the one reported.
                if (_musicNodeControllers[i].state == MusicNodeController_035.StateType.按2)
                {
                    characterPos = _musicNodeControllers[i].transform.position;
                    _musicNodeControllers[i].StopWaitT();
                }
            }
            // The bool is true when characterPos is still zero, meaning no node in 按2 was found.
            SendNotification("interaction_0x5973cmds_check_result", characterPos == Vector3.zero, characterPos);
        }


        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
