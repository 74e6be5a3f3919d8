/*
 * Runs one character-learning interaction step. It names the prefab and page texture to load,
 * collects four duck transforms and the stand positions from the interaction widget, and hands
 * them to a YellowGameControl mini-game. Control goes from StartInteraction to StartTalk, then the
 * NPC action, then StartGame. When the game calls finishAction, EndTalk plays the closing camera
 * move, the duck reactions, the voice and the finish effect before Finish runs. A screen-down
 * notice is forwarded to the game as AutoFlyTV.
 */
using XPI;
using App.Main;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class Interaction_0x9ec4_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x9ec4_Block";

        // 0x9ec4_Widget
        private Interaction_0x9ec4_Widget _interaction0X9Ec4Widget;
        public YellowGameControl yellowGameControl;
        private Transform[] _allDucks;
        private List<Transform> _allPos;

        public Interaction_0x9ec4_Block(string mediatorName)
            : base(mediatorName)
        {
        }

        public Interaction_0x9ec4_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9ec4.seg/prefab/interaction_0x9ec4.prefab";
            _bookPageTexturePath = $"z_0x9ec4.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // 0x9ec4_Widget
            _interactionWidget = AddWidget<Interaction_0x9ec4_Widget>(_interactionTrans);
            _interaction0X9Ec4Widget = _interactionWidget as Interaction_0x9ec4_Widget;
            // Four ducks are looked up by the names 鸭子0 to 鸭子3 under PageItems. Find returns null
            // for a missing name, and that entry is passed on to InitGame as it is.
            _allDucks = new Transform[4];
            for (int i = 0; i < _allDucks.Length; i++)
            {
                _allDucks[i] = _interaction0X9Ec4Widget.PageItems.transform.Find($"鸭子{i}");
            }

            // Children of StandPos come first, then children of StandPos1, each in sibling order,
            // so list indexes follow that order.
            _allPos = new List<Transform>();
            for (int i = 0; i < _interaction0X9Ec4Widget.StandPos.transform.childCount; i++)
            {
                _allPos.Add(_interaction0X9Ec4Widget.StandPos.transform.GetChild(i));
            }

            for (int i = 0; i < _interaction0X9Ec4Widget.StandPos1.transform.childCount; i++)
            {
                _allPos.Add(_interaction0X9Ec4Widget.StandPos1.transform.GetChild(i));
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x9ec4().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9ec4.z_0x9ec4_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            //**********具体交互逻辑*************//
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            //**********交互逻辑*************//
        }

        private IEnumerator StartTalk()
        {
            // yellowGameControl is assigned only here, after StartInteraction has started this
            // coroutine.
            yellowGameControl = AddWidget<YellowGameControl>(_interaction0X9Ec4Widget.Huang__xiao_you_xi.transform);
            yield return Coro.Wait(0.3f);
            yellowGameControl.InitGame(_allDucks,_allPos,_character);
            yield return Coro.Wait(0.3f);
            yellowGameControl.ShowNPCAction(() =>
            {
                OnClickStartTrigger();
            });
        }

        protected void OnClickStartTrigger()
        {
            // finishAction is set before StartGame so that the game's completion reaches OnFinish.
            yellowGameControl.finishAction = OnFinish;
            yellowGameControl.StartGame();
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The closing steps are spaced by waits. The camera moves to CameraPoint over 0.4 s,
            // the ducks react, and the coroutine waits for the voice clip's length before hiding
            // them. Finish runs about 3.3 s plus the clip length after OnFinish: 0.5 + 0.5 + clip
            // + 0.8 + 1.0 + 0.5.
            yield return Coro.Wait(.5f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction0X9Ec4Widget.CameraPoint.transform,0.4f);
            yield return Coro.Wait(.5f);
            yellowGameControl.AllDuckHappy();
            yield return Coro.Wait(Audio.Voice.Play($"z_0x9ec4.seg/audio/voice/vxzhuang001.ogg").Length);
            yellowGameControl.HideAllDuck();
            yield return Coro.Wait(.8f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.0f);
            ChineseCharacterUtility.Invoke(RefSObject, Finish, 0.5f);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first. This method then adds the screen-down
            // notice to that same list and returns it.
            base.ListenNotices();

            _listenNotices.Add("screendowncmds_down_screen_event_triggered");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // Only the screen-down notice is handled here, and every notice is passed to the base
            // handler first.
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    yellowGameControl.AutoFlyTV();
                    break;
            }
        }
    }
}
