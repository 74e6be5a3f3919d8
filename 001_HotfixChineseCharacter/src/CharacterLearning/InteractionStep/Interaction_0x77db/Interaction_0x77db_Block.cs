/*
 * Runs the spear-making interaction page: it loads the page prefab, builds the widget with a
 * MaoGameControl on it, and collects three branch transforms and four spearhead transforms from
 * the page items. When the interaction starts it enables the prop camera, plays an opening voice
 * line and then hands the branches to MaoGameControl. Later steps arrive as notices:
 * CHANGE_TO_STEP_STATE forwards a step to the game control along with the spearhead list, and
 * GAME_OVER_METHOD ends the game. The game's finish callback plays a closing line, shows the
 * finish effect and calls Finish, and CommonFinish turns the prop camera back off.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77db;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class Interaction_0x77db_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x77db_Block";

        /// <summary>
        /// Created in InitWidget; the null-conditional calls in HandleNotices skip notices that
        /// arrive before it exists.
        /// </summary>
        private MaoGameControl _maoGameControl;

        private List<Transform> _treeBranchs; //木棍
        /// <summary>
        /// The branch list goes to StartGame; the spearhead list is passed with every forwarded
        /// CHANGE_TO_STEP_STATE.
        /// </summary>
        private List<Transform> _arrowBranchs;

        private Interaction_0x77db_Widget _interaction0X77dbWidget;
        private Transform _branchsParent;

        public Interaction_0x77db_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x77db_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x77db.seg/prefab/interaction_0x77db.prefab";
            _bookPageTexturePath = "z_0x77db.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget must be set here, before the lookups below, since they all read _interactionWidget.PageItems.
            _interactionWidget = AddWidget<Interaction_0x77db_Widget>(_interactionTrans);
            _treeBranchs = new List<Transform>();
            _arrowBranchs = new List<Transform>();
            _branchsParent = _interactionWidget.PageItems.transform.Find("木棍/新汉字-新字教学-汉字矛-木棍1/树枝们");
            Transform arrowsParent =
                _interactionWidget.PageItems.transform.Find("木棍/新汉字-新字教学-汉字矛-木棍1/矛头们");
            // GetChild fails if the branch parent has fewer than three children, and the spearhead
            // parent needs at least four.
            for (int i = 0; i < 3; i++)
            {
                _treeBranchs.Add(_branchsParent.GetChild(i));
            }

            for (int i = 0; i < 4; i++)
            {
                _arrowBranchs.Add(arrowsParent.GetChild(i));
            }
            // Same object as _interactionWidget, typed as the concrete widget so that CameraPoint
            // can be read.
            _interaction0X77dbWidget = _interactionWidget as Interaction_0x77db_Widget;
            _maoGameControl = _interaction0X77dbWidget.AddWidget<MaoGameControl>(_interaction0X77dbWidget.transform);
            // FindOutside resolves the lance display effect through a path under this widget;
            // GameOverMethod depends on it.
            _maoGameControl.FindOutside(_interaction0X77dbWidget.transform);
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add(Interaction_0x77dbCmds.CHANGE_TO_STEP_STATE);
            _listenNotices.Add(Interaction_0x77dbCmds.GAME_OVER_METHOD);
            _listenNotices.Add(Interaction_0x77dbCmds.CAMERA_MOVE_TO_POINT);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case Interaction_0x77dbCmds.CHANGE_TO_STEP_STATE:
                {
                    // args[0] must be a MaoSpearStepType. The spearhead list is passed whatever
                    // the step; MaoCutTreeBranch sends PutSpearhead here once every branch is cut.
                    _maoGameControl?.ChangeToStepState((MaoSpearStepType)args[0], _arrowBranchs);
                    break;
                }
                    
                case Interaction_0x77dbCmds.GAME_OVER_METHOD:
                {
                    _maoGameControl?.GameOverMethod();
                    break;
                }

                case Interaction_0x77dbCmds.CAMERA_MOVE_TO_POINT:
                {
                    // Asks the scene camera to move to the page's CameraPoint, with 0.5f as the
                    // second argument.
                    AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT,
                        new object[] { _interaction0X77dbWidget.CameraPoint.transform, 0.5f });
                    break;
                }
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                new PageItemInfo_0x77db().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(z_0x77db_seg.audio);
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
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The opening talk runs as a coroutine on RefSObject, so the game starts only after
            // the voice line ends.
            RefSObject.StartCor(StartTalk());
        }


        private IEnumerator StartTalk()
        {
            // Waits the clip's full length, then 0.3 seconds more.
            yield return Coro.Wait(Audio.Voice.Play("z_0x77db.seg/audio/voice/vxzmao001.ogg").Length);
            yield return Coro.Wait(0.3f);
            // The callback is set before StartGame so it is already in place when GameOverMethod
            // fires it.
            _maoGameControl.finishAction = OnFinish;
            // The parent of the branch holder is passed because MaoGameControl looks up the
            // character effect holder under it.
            _maoGameControl.StartGame(_treeBranchs, _character, _branchsParent.parent);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        private void OnFinish()
        {
            // Reached from MaoGameControl 0.8 seconds after GAME_OVER_METHOD.
            RefSObject.StartCor(EndTalk());
        }

        private IEnumerator EndTalk()
        {
            yield return Coro
                .Wait(Audio.Voice.Play("z_0x77db.seg/audio/voice/vxzmao002.ogg").Length);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            // Together with the next wait, 1.1 seconds pass between the finish effect and Finish.
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Pairs with the ENABLE_PROP_CAMERA sent in StartInteraction.
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
        }
    }
}
