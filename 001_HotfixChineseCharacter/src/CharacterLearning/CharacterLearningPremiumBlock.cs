/*
 * Runs the premium character-learning flow by turning notices from the book, learn, read and
 * interaction steps into calls on the shared CharacterLearningPremiumProxy, whose MoveOnLearning
 * moves the lesson on. On registration it fetches that proxy, registers the book block and the
 * interaction-step block, and shows the progress bar and guide UI. Learning-state updates arrive
 * as a notice and send the start notice for that step. Two flags keep one-time moves from
 * repeating: the opening book animation moves the lesson on once, and the learn step moves it on
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using static Hotfix.Audio;
using UnityEngine.Timeline;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning{
public class CharacterLearningPremiumBlock:BlockMediator
{
  public const string NAME = "CharacterLearningPremiumBlock";

  /// <summary>
  /// Hosts the coroutines this block starts. It is created in OnRegistered and disposed in
  /// OnRemoved.
  /// </summary>
  ILRuntime.Redstone.ISObject _refObj;
  CharacterLearningPremiumProxy _proxy;

  /// <summary>
  /// Set the first time a book page finishes while in the 认 state. Until it is set, an update to 认
  /// sends no prepare notice.
  /// </summary>
  bool _isPreparePremiumStep;
  /// <summary>
  /// Guards FinishLearnStep so the learn step calls MoveOnLearning once, whether it ends normally
  /// or by a skip. Nothing here resets it.
  /// </summary>
  bool _isMoveNextLearned;

  public CharacterLearningPremiumBlock() : base("CharacterLearningPremiumBlock", null)
  {

  }
#region
  public override List<IProxy> RegisterProxies()
  {
      return new List<IProxy>();
  }

  public override Dictionary<string, System.Type> RegisterCommandTypes()
  {
      return null;
  }

  public override List<string> ListenNotices()
  {
          List<string> notices = new List<string>();
          notices.Add("premiumbookcmds_play_book_page_finish");
          notices.Add("characterlearningpremiumcmds_update_learning_state");
          notices.Add("characterlearningpremiumcmds_add_exercise_count");

          notices.Add("characterlearningpremiumcmds_start_learning");
          notices.Add("characterlearningpremiumcmds_skip_current_step");
          notices.Add("learnstepcmds_learn_step_over");
          notices.Add("readstepcmds_ready_interaction_page_tex");
          notices.Add("readstepcmds_read_step_finish");
          return notices;
  }

  public override void HandleNotices(string name, object[] args)
  {
      switch (name)
      {
          case "characterlearningpremiumcmds_start_learning":
          {
              ChineseCharacterUtility.StartCor(_refObj, StartLearning());
              break;
          }
          case "characterlearningpremiumcmds_update_learning_state":
          {
              // args[0] must be the new LearningState and args[1] the first-pass flag. Both are
              // cast directly, so the sender must pass them in that order and with those types.
              UpdateLearningState((LearningState)args[0],(bool)args[1]);
              break;
          }
          case "premiumbookcmds_play_book_page_finish":
          {
              //仅第一次开场动画用
              if (_proxy.CurrentState == LearningState.认)
              {
                  // Only the first page finish in 认 counts as the opening animation. Later page
                  // finishes in 认 do nothing.
                  if (_isPreparePremiumStep == false)
                  {
                      _isPreparePremiumStep = true;
                      Log.Info("！！！认互动开场 准备完成！！！！！", Color.magenta);
                      _proxy.MoveOnLearning();
                  }
              }
              else if(_proxy.CurrentState == LearningState.写)
              {
                  Log.Info("翻页完成！！！！！！！！！！！", Color.magenta);
                  // In the 写 state, a finished page turn tells the interaction step that its
                  // environment is ready.
                  SendNotification("premiuminteractionstepcmds_interaction_environment_ready");
              }
              else if(_proxy.CurrentState == LearningState.读)
              {
                  SendNotification("readstepcmds_interaction_environment_ready");
              }
              
              break;
          }
          case "characterlearningpremiumcmds_add_exercise_count":
          {
              // With two arguments, the second is passed as a count. For example,
              // CheckContinuousOperation sends the current word with 3. With one argument, the
              // overload without a count is used.
              if (args.Length == 2)
                  _proxy.AddExerciseCount((List<string>) args[0], (int) args[1]);
              else
                  _proxy.AddExerciseCount((List<string>) args[0]);
              break;
          }
          case "learnstepcmds_learn_step_over":
          {
              // The step-over notice is handled only when the learn proxy reports continuous
              // operation. Otherwise this block ignores it.
              if (AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").CheckIsContinuousOperation())
                  CheckContinuousOperation((bool)args[0]);
              break;
          }
      
          case "readstepcmds_ready_interaction_page_tex":
          {
              var ct = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
              // Shifts the page textures: the previous next list becomes current, and the read
              // proxy's page texture becomes the only next texture. These are the lists
              // UpdateBookFlip passes to the book notices.
              _proxy.curTextures = _proxy.nextTextures;
              _proxy.nextTextures = new List<Texture> {ct.GetBookPageTex()};
              break;
          }
          case "readstepcmds_read_step_finish":
          {
              _proxy.MoveOnLearning();
              break;
          }
          case "characterlearningpremiumcmds_skip_current_step":
          {
              LearningState state = (LearningState)args[0];
              // Only 学 and 读 can be skipped through this notice. Any other state is ignored.
              if (state == LearningState.学)
              {
                  SkipLearnStep();
              }
              else if (state == LearningState.读)
              {
                  SendNotification("readstepcmd_force_skip");
              }
              break;
          }
          
      }
  }
#endregion

  /// <summary>
  /// 根据学习状态更新步骤
  /// </summary>
  void UpdateLearningState(LearningState studyStep,bool isFirstLearning)
  {
      Log.Info("---------------当前步骤: "+studyStep.ToString()+" ----------------",Color.magenta);
      switch (studyStep)
      {
          case LearningState.认:
          {
              // Before the opening animation has finished, nothing is sent here. The book-finish
              // handler then sets the flag and calls MoveOnLearning.
              if (_isPreparePremiumStep)
              {
                  SendNotification("premiuminteractionstepcmds_premium_interaction_step_prepare"); //准备
              }
              break;
          }
          case LearningState.学:
          {
              SendNotification("learnstepcmds_start_learn_step");
              break;
          }
          case LearningState.读:
          { 
              // Forwards the first-pass flag, with true as the second argument.
              SendNotification("readstepcmds_start_read_step",isFirstLearning,true); //开启阅读
              SendNotification("scenecameracmds_move_to_ori_point"); //放大相机
              SendNotification("characterlearningpremiumcmds_show_character_progress_bar"); //进度条
              break;
          }
          case LearningState.写:
          {
              
              break;
          }
          case LearningState.结束:
          {
              break;
          }
      }
  }

  protected override void OnRegistered()
  {
      // Created first so that the start-learning coroutine has a host.
      _refObj = new SObjectInternal();

      _proxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
      var manager = (ViewComponent as CharacterLearningPremiumManagerSceneView);

      RegisterBlock<PremiumBookBlock>(manager);

      AddSteps(manager);

      UI.ShowAsync(UIs.FrmPremiumCharacterProgressBar);
      UI.ShowAsync(UIs.WndGuide);
  }


  void AddSteps(CharacterLearningPremiumManagerSceneView view)
  {
      var psiStep = AddWidget<PremiumInteractionStepWidget>(view.PremiumInteractionStep_Transform);
      RegisterBlock<PremiumInteractionStepBlock>(psiStep);
  }

  /// <summary>
  /// 翻书动画
  /// </summary>
  /// <param name="isFirstLearning">是第一次开场动画</param>
  /// <param name="isForward">往前翻</param>
  void UpdateBookFlip(bool isFirstLearning,bool isForward)
  {
      // The first opening sends only the current textures. Later flips send the current and next
      // lists, with the direction chosen by isForward.
      if (isFirstLearning)
      {
          SendNotification("premiumbookcmds_open_book",_proxy.curTextures);
      }
      else
      {
          if (isForward)
          {
              SendNotification("premiumbookcmds_flip_book_forward", _proxy.curTextures,_proxy.nextTextures);
          }
          else
          {
              SendNotification("premiumbookcmds_flip_book_backward", _proxy.curTextures,_proxy.nextTextures);
          }
          
      }
  }

  private IEnumerator StartLearning()
  {
      // Shows both progress bars and moves the lesson on. Half a second later it shows the finish
      // effect window. It runs on _refObj through StartCor.
      SendNotification("characterlearningpremiumcmds_show_step_progress_bar");
      SendNotification("characterlearningpremiumcmds_show_character_progress_bar");
      _proxy.MoveOnLearning();

      yield return Coro.Wait(0.5f);
      UI.ShowAsync(UIs.WndFinishEffect);
  }


  /// <summary>
  /// 检查连续操作
  /// </summary>
  void CheckContinuousOperation(bool isNormalFinish)
  {
      var learnProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
      // A skipped step earns no flower and no exercise count. A normal finish adds a flower and
      // posts the current word with a count of 3 through the facade, and this block handles that
      // notice itself.
      if (isNormalFinish) //非跳过
      {
          learnProxy.AddFlower(); //加花
          AppCore.Facade.SendNotification("characterlearningpremiumcmds_add_exercise_count",
              new List<string>() {learnProxy.GetCurrentWord()}, 3);
      }
      
      
      // While the learn proxy has more to do, the next learn step starts unless the block has
      // already moved on. When it reports finished, the step is closed.
      if (learnProxy.CheckIsFinish() == false)
      {
          if (_isMoveNextLearned == false)
          {
              SendNotification("learnstepcmds_start_learn_step");
          }
      }
      else
      {
          FinishLearnStep();
      }
  }
  
  void SkipLearnStep()
  {
      // Sends the skip with argument 2, then finishes at once without checking how much of the
      // learn step remains.
      AppCore.Facade.SendNotification("learnstepcmds_skip_learn_step",2);
      FinishLearnStep();
  }

  void FinishLearnStep()
  {
      if (!_isMoveNextLearned)
      {
          _isMoveNextLearned = true;
          AppCore.Facade.SendNotification("learnstepcmds_hide_scene_card");
          _proxy.MoveOnLearning();
      }
  }

  protected override void OnRemoved()
  {
      // _refObj is set only in OnRegistered, so the null check covers a removal that happens
      // without registration.
      _refObj?.Dispose();
  }
}





}
