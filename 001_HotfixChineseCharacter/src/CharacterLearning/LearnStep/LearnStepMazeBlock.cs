/*
 * Mediates the maze learning step. It registers LearnStepMazeProxy, receives the maze widget with
 * LEARN_INTERACTION_INIT, then turns each maze notice into a call on that widget: starting play,
 * merging, toggling obstacles, guide or movement, and hiding it when the step ends or is skipped.
 * The widget must arrive before the merge, obstacle and movement notices, which call it directly.
 * OnRemoved destroys the widget's GameObject and, in debug or editor builds, clears any cheat
 * group built by AddCheat, which exposes speed, turn angle and minimum value for tuning.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// 迷宫玩法
    /// </summary>
    public class LearnStepMazeBlock : BlockMediator
    {
        public new const string NAME = "LearnStepMazeBlock";
        //Cheat 组
        private XPI.Cheat.ICheatGroup _iCheatGroup;
        // 当前 关卡的地图
        private LearnStepMazeWidget _mazeMapWidget;
        /// <summary>
        /// Tuning values, edited through the cheat fields and passed to the widget only when the
        /// cheat's update button is pressed.
        /// </summary>
        private float _speed = 4f;
        private float _angel = 90;
        private float _minValue = 0.5f;

        #region 生命周期方法

        public LearnStepMazeBlock() : base(NAME)
        {
        }

        public override System.Collections.Generic.List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            // The step's proxy list holds a single new LearnStepMazeProxy.
            System.Collections.Generic.List<PureMVC.Interfaces.IProxy> proxyList = new System.Collections.Generic.List<PureMVC.Interfaces.IProxy>();
            proxyList.Add(new LearnStepMazeProxy());
            return proxyList;
        }

        public override System.Collections.Generic.Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            System.Collections.Generic.List<string> notifyConst =
                new System.Collections.Generic.List<string>
                {
                    //通知、消息
                    LearnStepDisplayCmds.DISPLAY_PANEL_FINISH, //获得关卡资源
                    LearnStepCmds.LEARN_INTERACTION_INIT, //初始化
                    LearnStepCmds.LEARN_INTERACTION_START, //开始玩法
                    LearnStepMazeCmds.KILL_OTHER_SHAKE_TWEEN, //杀掉其他障碍的震动动画
                    LearnStepMazeCmds.DO_MERGE, //开始融合
                    LearnStepMazeCmds.PROP_OBSTACLE_SWITCH, //道具障碍开关
                    LearnStepMazeCmds.OTHER_OBSTACLE_SWITCH, //其他障碍开关
                    LearnStepMazeCmds.MERGE_WRONG, //融合失败
                    LearnStepMazeCmds.GUIDE_SWITCH, //引导开关
                    LearnStepMazeCmds.MOVE_SWITCH, //玩具移动开关
                    LearnStepCmds.LEARN_STEP_OVER, //关卡结束
                    LearnStepCmds.SKIP_LEARN_STEP, //跳关卡
                };
            return notifyConst;
        }

        /// <summary>
        /// 消息监听
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args">消息参数（替代obj），通过索引获取（args[0]、args[1]、args[2]、args[3]）</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Null-safe, so a panel-finish notice that comes before the widget is set is
                // ignored.
                case LearnStepDisplayCmds.DISPLAY_PANEL_FINISH:
                    _mazeMapWidget?.CheckFinish();
                    break;
                case LearnStepCmds.LEARN_INTERACTION_INIT:
                    // Stores the widget that every later maze notice acts on.
                    _mazeMapWidget = (LearnStepMazeWidget)args[0];
                    break;
                case LearnStepCmds.LEARN_INTERACTION_START:
                    Start();
                    break;
                case LearnStepMazeCmds.KILL_OTHER_SHAKE_TWEEN:
                    // args[0] must be the MazeItemWidget concerned; OTHER_OBSTACLE_SWITCH also
                    // carries a bool state in args[1].
                    _mazeMapWidget.KillOtherShakeTween((MazeItemWidget)args[0]);
                    break;
                case LearnStepMazeCmds.OTHER_OBSTACLE_SWITCH:
                    _mazeMapWidget.OtherObstacleSwitch((MazeItemWidget)args[0], (bool)args[1]);
                    break;
                case LearnStepMazeCmds.PROP_OBSTACLE_SWITCH:
                    _mazeMapWidget.PropObstacleSwitch((bool)args[0]);
                    break;
                case LearnStepMazeCmds.MERGE_WRONG:
                    _mazeMapWidget.ShowWrongOutlineEffect((MazeItemWidget)args[0]);
                    break;
                case LearnStepMazeCmds.DO_MERGE:
                    _mazeMapWidget.DoMerge();
                    break;
                case LearnStepMazeCmds.MOVE_SWITCH:
                    // args[0] is the Transform to move and args[1] says whether movement is on.
                    _mazeMapWidget.MoveSwitch((Transform)args[0], (bool)args[1]);
                    break;
                case LearnStepMazeCmds.GUIDE_SWITCH:
                    if (_mazeMapWidget != null)
                    {
                        // args[0] true starts the guide, false stops it.
                        if ((bool)args[0])
                        {
                            _mazeMapWidget.StartGuide();
                        }
                        else
                        {
                            _mazeMapWidget.StopGuide();
                        }
                    }

                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                // Ending and skipping both only hide the widget; it is destroyed later in
                // OnRemoved.
                case LearnStepCmds.SKIP_LEARN_STEP:
                    if (_mazeMapWidget != null)
                    {
                        _mazeMapWidget.Hide();
                    }

                    break;
            }
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // 销毁关卡
            if (_mazeMapWidget != null)
            {
                // Destroys the whole maze GameObject when the step is removed.
                if (_mazeMapWidget.gameObject != null)
                {
                    Object.Destroy(_mazeMapWidget.gameObject);
                }
            }

            // Cheat cleanup runs only in debug or editor builds.
            if (Info.IsDebugBuild || Info.IsEditor)
            {
                if (_iCheatGroup != null)
                {
                    _iCheatGroup.Clear();
                    XPI.Cheat.RemoveGroup(_iCheatGroup);
                }
            }
        }

        #endregion

        /// <summary>
        /// Called on LEARN_INTERACTION_START; does nothing if INIT has not yet supplied a widget.
        /// </summary>
        private void Start()
        {
            if (_mazeMapWidget != null)
            {
                _mazeMapWidget.Start();
            }
        }

        #region cheat

        private void AddCheat()
        {
            // Fetches the named cheat group and adds three float fields that write straight into
            // the tuning fields, plus a button that applies them to the current widget.
            _iCheatGroup = XPI.Cheat.GetGroup("迷宫虚影数值作弊", true);
            _iCheatGroup.AddCheats(
                XPI.Cheat.Entry.FloatField("速度", _speed, value => _speed = value),
                XPI.Cheat.Entry.FloatField("最大角度", _angel, value => _angel = value),
                XPI.Cheat.Entry.FloatField("最小边界值", _minValue, value => _minValue = value),
                XPI.Cheat.Entry.Button("更新参数", () =>
                {
                    if (_mazeMapWidget != null)
                    {
                        _mazeMapWidget.SetSpeed(_speed);
                        _mazeMapWidget.SetMaxTurnAngle(_angel);
                        _mazeMapWidget.SetMinValue(_minValue);
                    }
                })
            );
        }

        #endregion
    }
}
