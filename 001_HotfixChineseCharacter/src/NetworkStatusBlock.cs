/*
 * Keeps the network status in the registered NetworkStatusProxy in step with the device's
 * reachability, and separately counts today's learning time. On registration, StartCheck sets the
 * first status from Application.internetReachability, waits one interval and then hands over to
 * Checking, which polls every _checkingTimeSpan seconds until the shared _cancellationTokenSource
 * is cancelled. A pause notice cancels that source and a resume creates a new one and restarts
 * Checking, skipping the initial status setup. Status changes are sent as notifications carrying
 * the new status, while a one-minute interval timer adds to today's learned time and saves it
 * every third tick.
 */
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 网络状态基座
    /// <para>作用：定时检测网络状态，并统计今日学习时长</para>
    /// </summary>
    public class NetworkStatusBlock : BlockMediator
    {
        public new const string NAME = "NetworkStatusBlock";

        /// <summary>
        /// Created in RegisterProxies. StartCheck and Checking read and write it without a null
        /// check, so it has to exist before OnRegistered starts checking.
        /// </summary>
        private NetworkStatusProxy _proxy;

        /// <summary>
        /// Shared by StartCheck, Checking, StopCheck and OnApplicationPause. Cancelling it ends the
        /// running loop at its next delay, and a resume replaces it with a new source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// 计时次数
        /// </summary>
        private int _times;

        /// <summary>
        /// Interval timer created in StartTimer and stopped in OnRemoved.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _timeHandler;

        /// <summary>
        /// Read by the timer callback, so it is fetched in OnRegistered before StartTimer runs.
        /// </summary>
        private StroageKeyProxy _keyProxy;

        /// <summary>
        /// 检测间隔（秒）
        /// </summary>
        private float _checkingTimeSpan = 5f;

        public NetworkStatusBlock() : base(NAME) { }

        /// <summary>
        /// Keeps its own reference to the proxy it returns, so this block can set the status
        /// without looking the proxy up again.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _proxy = new NetworkStatusProxy();
            List<IProxy> list = new List<IProxy>
            {
                _proxy,
            };

            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                AppCmd.APPLICATION_PAUSE
            };
        }

        /// <summary>
        /// The pause notice must carry a bool as its first argument, because args[0] is cast
        /// without a check.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == AppCmd.APPLICATION_PAUSE)
            {
                OnApplicationPause((bool)args[0]);
            }
        }

        protected override void OnRegistered()
        {
            _keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            StartCheck();
            StartTimer();
        }

        protected override void OnRemoved()
        {
            // Stopping the check cancels the token, so the loop exits after its current delay. The
            // timer is stopped separately.
            StopCheck();
            _timeHandler?.Stop();
        }

        /// <summary>
        /// 开始检测
        /// </summary>
        private async void StartCheck()
        {
            // Sets the status directly and sends no notification, so the first loop pass compares
            // against the real state. A reachability value outside these three cases leaves the
            // status unchanged.
            switch (Application.internetReachability)
            {
                case NetworkReachability.NotReachable:
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.Disconnected);
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.Wifi);
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.MobileNetwork);
                    break;
            }
            // StopCheck cancels the source created here. If it is cancelled during the first wait,
            // SuppressCancellationThrow returns instead of throwing, and Checking's loop condition
            // then exits at once.
            _cancellationTokenSource = Babybus.Uno.GlobalToken.CreateSource();

            try
            {
                // Passing false for ignoreTimeScale makes the delay follow Time.timeScale: 5
                // seconds at a scale of 1, while a scale of 0 holds the loop.
                await UniTask.Delay(TimeSpan.FromSeconds(_checkingTimeSpan), false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
            }
            catch (Exception)
            {
            }

            Checking();
        }

        /// <summary>
        /// 停止检测
        /// </summary>
        private void StopCheck()
        {
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// 循环检测网络状态
        /// </summary>
        private async void Checking()
        {
            while (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                // From Disconnected, only a reconnection is checked, and it reports the new type.
                // From any connected state, NotReachable is checked first. For example, Wifi plus
                // NotReachable becomes Disconnected and sends the disconnected notice, while Wifi
                // plus carrier data becomes MobileNetwork with a status-changed notice. A state
                // that already matches sends nothing.
                if (_proxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    var reachability = Application.internetReachability;
                    if (reachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                    {
                        _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.MobileNetwork);
                        SendNotification("networkstatuscmds_network_connected", NetworkStatusProxy.NetworkStatus.MobileNetwork);
                    }
                    else if (reachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                    {
                        _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.Wifi);
                        SendNotification("networkstatuscmds_network_connected", NetworkStatusProxy.NetworkStatus.Wifi);
                    }
                }
                else if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.Disconnected);
                    SendNotification("networkstatuscmds_network_disconnected");
                }
                else if (_proxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Wifi && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                {
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.MobileNetwork);
                    SendNotification("networkstatuscmds_network_status_changed", NetworkStatusProxy.NetworkStatus.MobileNetwork);
                }
                else if (_proxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.MobileNetwork && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    _proxy.SetNetworkStatus(NetworkStatusProxy.NetworkStatus.Wifi);
                    SendNotification("networkstatuscmds_network_status_changed", NetworkStatusProxy.NetworkStatus.Wifi);
                }

                try
                {
                    // Returns before reading .Token if the source has been cleared. Any exception
                    // from the delay also ends the loop.
                    if (_cancellationTokenSource == null)
                        return;
                    await UniTask.Delay(TimeSpan.FromSeconds(_checkingTimeSpan), false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 切换前后台
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                StopCheck();
                return;
            }
            // Restarts Checking directly, without StartCheck's initial status setup and first
            // delay. The first pass therefore compares the status from before the pause with the
            // current reachability.
            _cancellationTokenSource = new CancellationTokenSource();
            Checking();
        }

        /// <summary>
        /// 学习时长计时，每分钟累加一次
        /// </summary>
        private void StartTimer()
        {
            // Fires every 60 seconds and adds 1 per tick. _times only goes above 2 on the third
            // tick: ticks 1 and 2 just count, tick 3 resets the count and saves, so the value is
            // saved once every three minutes.
            _timeHandler = ILRuntime.Redstone.SGlobal.UndeadScene.Time.AddInterval(ILRuntime.Redstone.SGlobal.UndeadScene, () =>
            {
                _times++;
                _keyProxy.TodayLearnedTime.AddTime(1);
                if (_times > 2)
                {
                    _times = 0;
                    _keyProxy.SaveTodayLearnedTime();
                }
            }, 60f, false, false);
            _timeHandler.Start();
        }
    }
}
