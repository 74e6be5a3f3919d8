/*
 * Counts seconds of daytime play each frame and, once the allowed daytime read from
 * HomelandDayNightProxy is exceeded, opens the change-to-night window and pauses the game.
 * Notifications drive the flow: entering a scene hooks Update to the given object's per-frame
 * event and runs EnterSceneCheck, exiting unhooks it, and the exit-night notices close the window,
 * resume the game and restart the day count. The night flags and the recorded enter-night time
 * live in the proxy, so other code sees the same state. If the window cannot open at once, a
 * repeating 0.2-second interval retries until it can or gives up.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using XPI;
using ILRuntime.Redstone;
using UnityEngine.SceneManagement;
using App.Main;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
  // 家园城堡白天和黑夜切换相关逻辑
  public class HomelandDayAndNightBlock : BlockMediator
  {
    public const string NAME = "HomelandDayAndNightBlock";
    // 白天允许瑞克使用的时间
    private int _dayTime = 120;

    private AssetUtilityProxy _assetUtilityProxy;
    private HomelandDayNightProxy _homelandDayNightProxy;
    /// <summary>
    /// Non-null only while the retry interval runs; RemoveCheckIsLoadNight stops and clears it.
    /// </summary>
    private ITimeHandler _checkShowNightTimeHandler;

    /// <summary>
    /// Makes PauseGame run once per night, so a second call cannot overwrite the saved camera depth
    /// with 99.
    /// </summary>
    private bool _isNeedUnPauseGame = false;
    private float _oriUICameraDepth;

    private bool _isCountDayTime = false;
    /// <summary>
    /// Grows by Time.deltaTime while counting, so it stops growing while PauseGame holds timeScale
    /// at 0.
    /// </summary>
    private float _dayUseTime = 0;
    private GameObject _sceneCameraObj;

    /// <summary>
    /// Rounded seconds of daytime used, e.g. 2.6 becomes 3.
    /// </summary>
    private int _curLastTime;

    public HomelandDayAndNightBlock() : base(NAME)
    {
    }

    public override List<IProxy> RegisterProxies()
    {
      // The proxy is created here, so this must run before any notice handler reads it.
      _homelandDayNightProxy = new HomelandDayNightProxy();

      var proxys = new List<IProxy>();
      proxys.Add(_homelandDayNightProxy);

      return proxys;
    }

    public override Dictionary<string, System.Type> RegisterCommandTypes()
    {
      return null;
    }

    public override List<string> ListenNotices()
    {
      var list = new List<string>();

      list.Add(HomelandCmds.ENTER_NIGHT);
      list.Add(HomelandCmds.DIRECT_ENTER_NIGHT);
      list.Add(HomelandCmds.EXIT_NIGHT);
      list.Add(HomelandCmds.EXIT_NIGHT_FROM_CLICK_PUSH);
      list.Add(HomelandCmds.ENTER_SCENE_CHECK);
      list.Add(HomelandCmds.FORCE_ENTER_NIGHT_CHECK);
      list.Add(HomelandCmds.EXIT_SCENE_CHECK);
      list.Add(HomelandCmds.RESET_DAY_NIGHT_TIME);
      list.Add(HomelandCmds.SET_DAY_COUNT_PAUSE);

      return list;
    }

    public override void HandleNotices(string name, object[] args)
    {
      switch (name)
      {
        case HomelandCmds.DIRECT_ENTER_NIGHT:
          {
            Log.Info($"白天黑夜--作弊开启黑夜：是否已经是黑夜:{AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush)}==是否展示其它:{_homelandDayNightProxy.isShowOther}", Color.yellow);
            // The cheat is skipped when the night window is already up or the proxy reports
            // another display.
            if (!AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush) && !_homelandDayNightProxy.isShowOther)
            {
              ResetDayCountParameter();
              ReadyEnterNight();
            }
          }
          break;
        case HomelandCmds.ENTER_NIGHT:
          {
            ReadyEnterNight();
          }
          break;
        case HomelandCmds.EXIT_NIGHT:
          {
            // The bool chooses whether the day count restarts after closing.
            HideNight((bool)args[0]);
          }
          break;
        case HomelandCmds.EXIT_NIGHT_FROM_CLICK_PUSH:
          {
            HideNightFromClickPush();
          }
          break;
        case HomelandCmds.ENTER_SCENE_CHECK:
          {
            // The argument must be a GameObject; Update then runs from its per-frame event until
            // EXIT_SCENE_CHECK unhooks it.
            _sceneCameraObj = (GameObject)args[0];
            _sceneCameraObj.HandleUpdateEvent(Update);
            EnterSceneCheck();
          }
          break;
        case HomelandCmds.FORCE_ENTER_NIGHT_CHECK:
          {
            if (AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush))
            {
              return;
            }
            EnterSceneCheck();
          }
          break;
        case HomelandCmds.EXIT_SCENE_CHECK:
          {
            _sceneCameraObj?.UnHandleUpdateEvent(Update);
            RemoveCheckIsLoadNight();
          }
          break;
        //重置白天限制时间-同步家长中心设置
        case HomelandCmds.RESET_DAY_NIGHT_TIME:
          {
            int dayTime = (int)args[0];
            int nightTime = (int)args[1];
            bool isFirstUpdate = (bool)args[2];
            if (AppCore.UI == null || AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush))
            {
              return;
            }
            // The limit is re-read from the proxy rather than from the arguments.
            _dayTime = _homelandDayNightProxy.GetDayTimeSecond();
            if (!isFirstUpdate)
            {
              // This flag makes the next EnterSceneCheck drop the current night or day state
              // instead of continuing it.
              _homelandDayNightProxy.IsParentSetDuration = true;
              //正在进入白天，更新限制时长，需重置白天时长
              ResetDayCountParameter();
            }

            if (_dayTime == 0)
            {
              ResetDayCountParameter();
              Log.Info("白天黑夜---无限制白天时间！！", Color.yellow);
            }
          }

          break;
        //设置白天计时是否暂停
        case HomelandCmds.SET_DAY_COUNT_PAUSE:
          {
            bool isPause = (bool)args[0];
            SetPauseDayCount(isPause);
          }
          break;
      }
    }

    protected override void OnRegistered()
    {
      _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
    }

    protected override void OnRemoved()
    {
      RemoveCheckIsLoadNight();
    }

    // 每次进场景主动检测判断是否需要切换到黑夜
    public void EnterSceneCheck()
    {
      Log.Info($"白天黑夜---当前进入场景：{AppCore.Facade.sceneName}====白天时长：{_homelandDayNightProxy.GetDayTimeSecond()}" +
              $"===黑夜时长：{_homelandDayNightProxy.GetRestTimeMin()} ===isShowNight：{_homelandDayNightProxy.IsShowNight}" +
              $"===isShowedNightUI：{_homelandDayNightProxy.IsShowedNightUI}===IsParentSetDuration:{_homelandDayNightProxy.IsParentSetDuration}",
            Color.magenta);
      
      // No daytime limit: clear the night state and stop counting, so night is never entered.
      if (_homelandDayNightProxy.GetDayTimeSecond() <= 0)
      {
        _homelandDayNightProxy.IsParentSetDuration = false;
        _homelandDayNightProxy.ResetNightParameter();
        ResetDayCountParameter();
        Log.Info("白天黑夜---无限制时，重置计入黑夜时间==", Color.yellow);
        return;
      }

      //进入挑战高塔时单独处理
      if (AppCore.Facade.sceneName.Contains("HomelandChallengeTower"))
      {
        //挑战高塔中不切换到夜晚
        if (!_homelandDayNightProxy.IsShowNight)
        {
          // In the tower scene only the day count resumes; night is not entered here even when
          // due.
          CheckDayUseTime();
        }
        return;
      }

      if (_homelandDayNightProxy.IsShowNight)
      {
        // Night was flagged but its window never showed, so the enter-night time is recorded again
        // when it does show.
        if (!_homelandDayNightProxy.IsShowedNightUI)
        {
          //重置已经记录了黑夜时间，需要重新记录
          _homelandDayNightProxy.IsRecordEnterNight = true;
          Log.Info($"白天黑夜---来不及显示黑夜就退出已重置====={_homelandDayNightProxy.IsShowedNightUI}",  Color.yellow);
        }
        else if (_homelandDayNightProxy.IsParentSetDuration)
        {
          _homelandDayNightProxy.IsParentSetDuration = false;
          _homelandDayNightProxy.IsRecordEnterNight = true;
          Log.Info($"白天黑夜---家长中心更新，重置====={_homelandDayNightProxy.IsShowedNightUI}",  Color.yellow);
        }
        else
        {
          CheckOverNightTime();
        }

        Log.Info($"白天黑夜---判断是否黑夜:={_homelandDayNightProxy.IsShowNight}===={_homelandDayNightProxy.IsParentSetDuration}=", Color.yellow);

        // Read again because CheckOverNightTime may have reset the night parameters.
        if (_homelandDayNightProxy.IsShowNight)
        {
          ReadyEnterNight();
        }
        else
        {
          CheckDayUseTime();
        }
      }
      else
      {
        if (_homelandDayNightProxy.IsParentSetDuration)
        {
          _homelandDayNightProxy.IsParentSetDuration = false;
          Log.Info($"白天---家长中心更新，重置===== IsParentSetDuration:{_homelandDayNightProxy.IsParentSetDuration} IsShowedNightUI:{_homelandDayNightProxy.IsShowedNightUI}",  Color.yellow);
        }
        CheckDayUseTime();
      }
    }

    // 判断是否超过等待黑夜时间
    // 用于处理 已出现黑夜但 未重置时间的情况
    private void CheckOverNightTime()
    {
      // When the night wait is over, any open night window is closed by notification before the
      // night state is reset.
      if (_homelandDayNightProxy.IsOverWaitNightTime())
      {
        if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush))
        {
          AppCore.Facade.SendNotification(HomelandCmds.HIDE_AND_EXIT_NIGHT);
        }
        _homelandDayNightProxy.ResetNightParameter();
      }
    }
    
    public void CheckDayUseTime()
    {
      // Only scenes whose name contains "Homeland" count daytime, which includes
      // "HomelandChallengeTower".
      if (!AppCore.Facade.sceneName.Contains("Homeland"))
      {
        return;
      }
      _dayTime = _homelandDayNightProxy.GetDayTimeSecond();

      if (_dayTime <= 0)
      {
        ResetDayCountParameter();
        return;
      }

      // Only the flag is set; _dayUseTime is not cleared, so counting resumes from what was
      // already used.
      _isCountDayTime = true;
    }

    private void Update()
    {
      if (_isCountDayTime)
      {
        _dayUseTime += Time.deltaTime;
        if (_curLastTime != Mathf.RoundToInt(_dayUseTime))
        {
          _curLastTime = Mathf.RoundToInt(_dayUseTime);
        }

        // With _dayTime 120, the first frame past 120 seconds resets the count before entering
        // night, so later frames do not trigger again.
        if (_dayUseTime > _dayTime)
        {
          ResetDayCountParameter();
          ReadyEnterNight();
        }
      }
    }


    //设置白天计时暂停
    private void SetPauseDayCount(bool isPause)
    {
      // Ignored while the night window is up, so unpausing cannot restart the day count during
      // night.
      if (AppCore.UI == null || AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush))
      {
        return;
      }

      if (isPause)
      {
        _isCountDayTime = false;
        return;
      }

      _dayTime = _homelandDayNightProxy.GetDayTimeSecond();
      // A zero limit keeps counting off.
      if (_dayTime != 0)
      {
        _isCountDayTime = true;
      }
      else
      {
        _isCountDayTime = false;
      }
    }

    // 重置白天计时器
    private void ResetDayCountParameter()
    {
      // Clearing both fields means a later CheckDayUseTime starts from zero seconds.
      _dayUseTime = 0;
      _isCountDayTime = false;
      Log.Info($"白天黑夜---重置白天计时，{_isCountDayTime}：false,当前为黑夜！");
    }

    // 开启黑夜
    private void ReadyEnterNight()
    {
      // IsShowedNightUI stays false here; EnterSceneCheck reads it to tell whether the window
      // actually appeared.
      _homelandDayNightProxy.IsShowNight = true;
      _homelandDayNightProxy.IsShowedNightUI = false;
      // Any earlier retry is stopped so at most one interval runs.
      RemoveCheckIsLoadNight();
      Log.Info($"白天黑夜---ReadyEnterNight====是否正在显示其他={_homelandDayNightProxy.isShowOther}===", Color.yellow);
      
      if (!_homelandDayNightProxy.isShowOther)
      {
        Log.Info($"白天黑夜---ReadyEnterNight：是否在Loading场景：{_assetUtilityProxy.CheckIsLoading()}" +
                 $"=={Input.GetMouseButtonDown(0)}=={Input.GetMouseButton(0)}=={Input.GetMouseButtonUp(0)}" +
                 $"=={SceneManager.GetActiveScene().name.Contains("Homeland")}=={Input.touchCount}" , Color.yellow);
        // The window opens at once only when no mouse button is pressed, held or released this
        // frame, there are no touches, the active scene name contains "Homeland" and nothing is
        // loading; otherwise the retry interval starts.
        if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)  && Input.touchCount <= 0)
        {
          if (SceneManager.GetActiveScene().name.Contains("Homeland") && !_assetUtilityProxy.CheckIsLoading())
          {
            LoadShowNight();
            return;
          }
        }
        CheckIsLoadShowNight();
      }
    }

    private void CheckIsLoadShowNight()
    {
      // Runs every 0.2 seconds and repeats until removed.
      _checkShowNightTimeHandler = SGlobal.UndeadScene.Time.AddInterval(SGlobal.UndeadScene,
        () =>
        {
          // Another display took over, so the retry gives up and night waits for the next check.
          if (_homelandDayNightProxy.isShowOther)
          {
            RemoveCheckIsLoadNight();
            return;
          }
          if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)  && Input.touchCount <= 0)
          {
            if (SceneManager.GetActiveScene().name.Contains("Homeland") && !_assetUtilityProxy.CheckIsLoading())
            {
              LoadShowNight();
              return;
            }
          }
          
          // Held input alone keeps the retry going; leaving Homeland scenes or starting a load
          // ends it.
          if (!SceneManager.GetActiveScene().name.Contains("Homeland") || _assetUtilityProxy.CheckIsLoading())
          {
            RemoveCheckIsLoadNight();
          }
        }
        , 0.2f, true);
    }

    private void RemoveCheckIsLoadNight()
    {
      if (_checkShowNightTimeHandler != null)
      {
        // Stopped, removed from the scene timer, then cleared so a repeated call does nothing.
        _checkShowNightTimeHandler.Stop();
        SGlobal.UndeadScene.Time.Remove(_checkShowNightTimeHandler);
        _checkShowNightTimeHandler = null;
      }
    }

    public async void LoadShowNight()
    {
      // Called from the retry callback too, so the interval is removed before the window opens.
      RemoveCheckIsLoadNight();
      
      if (AppCore.UI.IsShowing(UIs.WndHlChangeToNightPush))
      {
        return;
      }

      System.DateTime time = _homelandDayNightProxy.GetEnterNightTime();
      
      // A stored enter-night time with year 2020 forces the time to be recorded again.
      if (time.Year == 2020)
      {
        _homelandDayNightProxy.IsRecordEnterNight = true;
      }
      if (_homelandDayNightProxy.IsRecordEnterNight)
      {
        _homelandDayNightProxy.SetEnterNightTimeParameters();
      }
      await AppCore.UI.ShowAsync(UIs.WndHlChangeToNightPush);
      // The block may have been removed while the window loaded, and then the game is not paused.
      if (Destroyed)
      {
        return;
      }
      PauseGame();
    }
    
    //非点击推送，退出黑夜
    private void HideNight(bool isCheckDayUseTime)
    {
      // Closing and unpausing always happen; the count restarts only when asked.
      AppCore.UI.Close(UIs.WndHlChangeToNightPush);
      UnPauseGame();

      if (isCheckDayUseTime)
      {
        ResetDayCountParameter();
        CheckDayUseTime();
      }
    }

    //点击推送，退出黑夜
    private void HideNightFromClickPush()
    {
      //隐藏界面时，推送界面已经关闭了
      UnPauseGame();
      // The count restarts from zero and resumes if the scene and limit allow.
      ResetDayCountParameter();
      CheckDayUseTime();
    }

    private void PauseGame()
    {
      Log.Info($"暂停背景音乐!:{_isNeedUnPauseGame}", Color.magenta);
      if (_isNeedUnPauseGame)
      {
        return;
      }
      _isNeedUnPauseGame = true;
      // A time scale of 0 also freezes the day count, since Update then adds zero.
      Time.timeScale = 0;
      SendNotification(HomelandCmds.IS_SHOW_NIGHT_PAUSE_GAME, true);
      SendNotification(AudioPlayManagerCmds.PAUSE_AUDIO);

      if (null != AppCore.UI.UICamera)
      {
        _oriUICameraDepth = AppCore.UI.UICamera.depth;
        // Depth 99 lifts UI rendering above other cameras while paused; the old depth is saved for
        // UnPauseGame.
        AppCore.UI.UICamera.depth = 99;
      }
    }

    private void UnPauseGame()
    {
      Log.Info($"继续背景音乐!", Color.magenta);
      _isNeedUnPauseGame = false;
      // Time scale goes back to 1 whatever it was before PauseGame.
      Time.timeScale = 1;

      SendNotification(HomelandCmds.IS_SHOW_NIGHT_PAUSE_GAME, false);
      SendNotification(AudioPlayManagerCmds.UNPAUSE_AUDIO);

      if (null != AppCore.UI.UICamera)
      {
        // Puts back the depth saved by PauseGame.
        AppCore.UI.UICamera.depth = _oriUICameraDepth;
      }
    }
  }
}
