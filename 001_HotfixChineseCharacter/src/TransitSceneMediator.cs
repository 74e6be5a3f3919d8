/*
 * Runs the 新字教学_学环节 learning flow of the transit scene by reacting to PureMVC notices. OnInitData
 * reads the entrance type from GameProxy into _entranceType and shows the back frame. For 新字教学_学环节
 * it then shows the skip frame, registers LearnStepBlock, shows the progress bar and sends
 * START_LEARN_STEP. In continuous operation, each LEARN_STEP_OVER either restarts the step or ends
 * the round through BackArCard. Every async step checks Destroyed after each await, so it stops if
 * the scene is torn down while waiting.
 */
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    public class TransitSceneMediator : SceneMediator
    {
        /// <summary>
        /// Hides the base NAME and is the mediator name passed to the base constructor.
        /// </summary>
        public new const string NAME = "TransitSceneMediator";

        /// <summary>
        /// Set with `as`, so it is null when the view component is not a TransitSceneView.
        /// </summary>
        private readonly TransitSceneView _view;
        private readonly SScene _sscene;
        private GameProxy _gameProxy;
        /// <summary>
        /// Assigned in Init; BACK and SKIP do nothing unless it equals 新字教学_学环节, and before Init it
        /// holds the enum default.
        /// </summary>
        private EntranceType _entranceType;

        public TransitSceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as TransitSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {

        }

        public override List<IProxy> RegisterProxies() => null;

        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        /// <summary>
        /// A notice missing from this list never reaches the switch in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var nameList = new List<string>();
            nameList.Add(AppCmd.BACK);
            nameList.Add(AppCmd.SKIP);
            nameList.Add(LearnStepCmds.LEARN_STEP_OVER);
            nameList.Add(ThrowFlowers.ThrowFlowersCmd.SPRITE_RESULT_END);
            return nameList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.BACK:
                    // In this entrance type, back ends the AR game with false.
                    if (_entranceType == EntranceType.新字教学_学环节)
                    {
                        var arCardProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
                        arCardProxy.FinishArGame(false);
                        break;
                    }
                    break;
                case AppCmd.SKIP:
                    if (_entranceType == EntranceType.新字教学_学环节)
                    {
                        var proxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
                        // The first skip press, while the video is not yet skipped, skips only the
                        // video and closes that option. Later presses skip the whole learn step.
                        if (!proxy.CheckIsSkipVideoEd())
                        {
                            SendNotification(LearnStepCmds.SKIP_LEARN_VIDEO);
                            proxy.CloseSkipVideo();
                            break;
                        }

                        SendNotification(LearnStepCmds.SKIP_LEARN_STEP);
                        break;
                    }
                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                    // args[0] must be a bool telling whether the step finished normally; the cast
                    // throws otherwise.
                    if (AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).CheckIsContinuousOperation())
                    {
                        CheckContinuousOperation((bool)args[0]);
                    }
                    break;
                case ThrowFlowers.ThrowFlowersCmd.SPRITE_RESULT_END:
                    {
                        // Reached after the flower result shown by BackArCard ends, so the learn
                        // step finishes only once that display is over.
                        if (AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).CheckIsContinuousOperation())
                        {
                            var arCardProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
                            arCardProxy.FinishLearnStep();
                        }

                        break;
                    }
            }
        }

        public override void OnInitData()
        {
            Init();
        }

        public override void OnInitWidget()
        {
        }

        #region 流程
        private async void Init()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _entranceType = _gameProxy.GetEnterType(true);

            // The back frame is shown before any learn-step UI.
            await AppCore.UI.ShowAsync(Main.UIs.FrmBack, true);
            if (Destroyed)
                return;

            switch (_entranceType)
            {
                case EntranceType.新字教学_学环节:
                    {
                        StartLearnRegister();
                        break;
                    }
            }
        }

        /// <summary>
        /// 环节逻辑
        /// </summary>
        private async void StartLearnRegister()
        {
            await AppCore.UI.ShowAsync(Main.UIs.FrmSkip);
            if (Destroyed)
                return;

            // Registered before START_LEARN_STEP is sent below.
            RegisterBlock<LearnStepBlock>(_view);

            var learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
            var words = learnStepProxy.GetWords();
            // The word list is passed as the progress bar's only argument.
            await AppCore.UI.ShowAsync(CharacterLearning.UIs.FrmWordStepProgressBar, new object[] { words });
            if (Destroyed)
                return;

            SendNotification(LearnStepCmds.START_LEARN_STEP);
        }
        #endregion

        private void CheckContinuousOperation(bool isNormalFinish)
        {
            var learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
            // Only normal finishes earn a flower. With three steps and one skipped, the count
            // reaches 2.
            if (isNormalFinish)
            {
                learnStepProxy.AddFlower();
            }

            // Either the round ends with the earned flowers, or the next step starts.
            if (learnStepProxy.CheckIsFinish())
            {
                BackArCard(learnStepProxy.GetFlowerCount(), isNormalFinish);
            }
            else
            {
                WaitReStart(isNormalFinish);
            }
        }

        private async void WaitReStart(bool isNormalFinish)
        {
            if (Destroyed)
                return;

            SendNotification(LearnStepCmds.START_LEARN_STEP);
            // Sends true when the step did not finish normally.
            SendNotification(WordStepProgressBarCmds.UPDATE_PROGRESS_BAR, !isNormalFinish);
        }

        private async void BackArCard(int flowerCount, bool isNormalFinish)
        {
            SendNotification(WordStepProgressBarCmds.UPDATE_PROGRESS_BAR, !isNormalFinish);

            // With zero flowers the learn step finishes at once. Otherwise it finishes later, when
            // SPRITE_RESULT_END arrives.
            if (flowerCount > 0)//必须弹出金球
            {
                await AppCore.UI.ShowAsync(Main.UIs.WndThrowFlowers);

                AppCore.UI.Hide(Main.UIs.FrmBack);
                var storageGameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
                // The result receives SpriteBall before this round's flowers are added. With 5
                // balls and 2 flowers it gets 5 and 2, and the stored count then becomes 7.
                AppCore.Facade.SendNotification(ThrowFlowers.ThrowFlowersCmd.SHOW_SPRITE_RESULT, storageGameDataProxy.SpriteBall, flowerCount);
                storageGameDataProxy.AddSpriteBall(flowerCount, true);
            }
            else
            {
                var arCardProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
                arCardProxy.FinishLearnStep();
            }
        }
    }
}
