/*
 * Drives the medal (award) stage of the course panel as a PureMVC mediator, turning notifications
 * into a chain of fragment, medal-card and certificate steps. On registration it looks up three
 * proxies, picks the next reward to grant and, after the panel widget loads, enters the chain at
 * one step. Each step triggers the next by sending a notification, so the order is
 * START_SHOW_AWARDFRAGMENT, SET_FRAGMENT_POS, AWARDFRAGMENT_END, then SHOW_AWARD_CARD,
 * AWARD_CARD_END and DISPLAY_CERTIFICATE. The isPlayingAward flag on the course proxy is set while
 * an animation step runs and cleared when it ends.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.ConnectingCourses;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 奖章环节
    /// </summary>
    public class CcoursesAwardBlock : BlockMediator
    {
        public new const string NAME = "CcoursesAwardBlock";
        private UI_Wnd_CoursePanelView _view;
        private GameProxy _gameProxy;
        private ConnectingCoursesProxy _proxy;
        private StorageCCoursesDataProxy _dataProxy;

        /// <summary>
        /// Reward granted by the next medal card, chosen once in Init and used by SaveRewardData
        /// and the card window.
        /// </summary>
        private string _currentRewardName;

        public CcoursesAwardBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            // Returns null, so this block registers no proxies of its own.
            return default;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return default;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
        {
            CcoursesAwardCmds.START_SHOW_AWARDFRAGMENT,
            CcoursesAwardCmds.AWARDFRAGMENT_END,
            CcoursesAwardCmds.SET_FRAGMENT_POS,
            CcoursesAwardCmds.SHOW_AWARD_CARD,
            CcoursesAwardCmds.AWARD_CARD_END,
            CcoursesAwardCmds.DISPLAY_CERTIFICATE,
            CcoursesAwardCmds.PLAY_AWARD_PANEL_ANI,
        };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case CcoursesAwardCmds.START_SHOW_AWARDFRAGMENT:
                    // Set before the animation starts and cleared on AWARDFRAGMENT_END, so other
                    // code can see that an award sequence is running.
                    _proxy.isPlayingAward = true;
                    PlayFragmentAward();
                    break;
                case CcoursesAwardCmds.AWARDFRAGMENT_END:
                    _proxy.isPlayingAward = false;
                    AwardFragmentEnd();
                    break;
                case CcoursesAwardCmds.SET_FRAGMENT_POS:
                    // The payload is the world position of the current lesson's course item, sent
                    // by PlayFragmentAward.
                    Vector3 pos = (Vector3)args[0];
                    // Opens the fragment window with a start position and the widget's fragment
                    // target, then stores the new fragment count at once, before the animation
                    // ends.
                    AppCore.UI.Show(Main.UIs.WndAwardFragmentShow, pos, _view.AwardPanel_Widget.FragmentPos());
                    SaveFragmentData();
                    break;
                case CcoursesAwardCmds.SHOW_AWARD_CARD:
                    _proxy.isPlayingAward = true;
                    ShowAwardCard();
                    break;
                case CcoursesAwardCmds.AWARD_CARD_END:
                    _proxy.isPlayingAward = false;
                    AwardCardEnd();
                    break;
                case CcoursesAwardCmds.DISPLAY_CERTIFICATE:
                    DisplayCertificate();
                    break;
                case CcoursesAwardCmds.PLAY_AWARD_PANEL_ANI:
                    // Re-enables the animator that AwardCardEnd switches off.
                    _view.AwardPanel_Widget.Self_Animator.enabled = true;
                    break;
                default:
                    break;
            }
        }

        protected override void OnRegistered()
        {
            //_view是基类ViewComponent的子类
            _view = ViewComponent as UI_Wnd_CoursePanelView;
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>(ConnectingCoursesProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            // Runs without being awaited, so OnRegistered returns before the widget data is
            // loaded.
            Init().Forget();
        }

        private async UniTaskVoid Init()
        {
            // Each owned reward moves the choice along the list: with three rewards and one owned,
            // index 1 is chosen. When every reward is owned, the choice stays at index 0.
            int ownedCount = _dataProxy.ObtainedRewards.Count;
            _currentRewardName = _dataProxy.rewardItemList[0];

            if (ownedCount < _dataProxy.rewardItemList.Count)
            {
                _currentRewardName = _dataProxy.rewardItemList[ownedCount];
            }

            // Cancellation is swallowed, so the branch below still runs if the load or delay is
            // cancelled.
            await _view.AwardPanel_Widget.InitData().SuppressCancellationThrow();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f)).SuppressCancellationThrow();

            // Steps are checked in priority order: certificate at three rewards, then a medal card
            // at seven fragments, then a pending fragment, otherwise the fallback and the guide.
            if (_dataProxy.ObtainedRewards.Count >= 3)
            {
                SendNotification(CcoursesAwardCmds.DISPLAY_CERTIFICATE);
            }
            else if (_dataProxy.FragmentCount >= 7)
            {
                PlayCardreward();
            }
            else if (_dataProxy.AwardFragment)
            {
                SendNotification(CcoursesAwardCmds.START_SHOW_AWARDFRAGMENT);
            }
            else
            {
                Providesafety();
                SendNotification(ConnectingCoursesCmds.SHOW_GUIDE);
            }
        }

        /// <summary>
        /// 兜底措施
        /// </summary>
        private void Providesafety()
        {
            // Applies only once course 21 is finished, fewer than three rewards are held and no
            // fragment is pending. It then adds every missing reward and resets fragments to zero
            // after each one.
            if (_dataProxy.GetCourseFinish(21) && _dataProxy.ObtainedRewards.Count < 3 && !_dataProxy.AwardFragment)
            {
                for (int i = 0; i < _dataProxy.rewardItemList.Count; i++)
                {
                    if (!_dataProxy.ObtainedRewards.Contains(_dataProxy.rewardItemList[i]))
                    {
                        _dataProxy.ObtainedRewards.Add(_dataProxy.rewardItemList[i]);
                        _dataProxy.SetAddFragment(0);
                    }
                }
            }
        }

        /// <summary>
        /// 碎片动画播放结束
        /// </summary>
        private void AwardFragmentEnd()
        {
            // Lights the slot of the fragment that was just counted by SaveFragmentData.
            _view.AwardPanel_Widget.SetFragmentLight();
            AppCore.UI.Close(Main.UIs.WndAwardFragmentShow);

            // A fragment that brings the count to seven (6 + 1) leads straight to the medal card.
            if (_dataProxy.FragmentCount >= 7)
            {
                PlayCardreward();
            }
            // Sent even when a card step has started.
            SendNotification(ConnectingCoursesCmds.SHOW_GUIDE);
        }

        /// <summary>
        /// 展示奖章
        /// </summary>
        private void ShowAwardCard()
        {
            AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            // In test mode the widget only shows seven fragments and nothing is saved.
            if (_proxy.isTest)
            {
                _view.AwardPanel_Widget.SetFragment(7);
            }
            else
            {
                SaveRewardData();
            }
            // Shown without being awaited; the card window is closed on AWARD_CARD_END.
            AppCore.UI.ShowAsync(Main.UIs.WndAwardCard, _currentRewardName).Forget();
        }

        /// <summary>
        /// 奖章获取动画播放结束
        /// </summary>
        private void AwardCardEnd()
        {
            // Stops the panel animation until PLAY_AWARD_PANEL_ANI turns it back on.
            _view.AwardPanel_Widget.Self_Animator.enabled = false;
            SendNotification(ConnectingCoursesCmds.SHOW_COURSE_PANEL);
            AppCore.UI.Close(Main.UIs.WndAwardCard);
            // After the third reward, the certificate follows the card.
            if (_dataProxy.ObtainedRewards.Count >= 3)
            {
                SendNotification(CcoursesAwardCmds.DISPLAY_CERTIFICATE);
            }
            // Reloads the widget so it shows the reward just saved and the cleared fragment count.
            _view.AwardPanel_Widget.InitData().Forget();
        }

        /// <summary>
        /// 展示证书
        /// </summary>
        private void DisplayCertificate()
        {
            // Shows the certificate only once, since SetCertificateShow marks it as shown, and
            // only after course 21 is finished.
            if (!_dataProxy.DisplayCertificate && _dataProxy.GetCourseFinish(21))
            {
                _proxy.isPlayingAward = true;
                _dataProxy.SetCertificateShow();
                SendNotification(AwardEncouragementCmds.SHOW_AWARD_ENCAOURAGEMENT, 1);
            }
        }

        #region logic

        /// <summary>
        /// 保存碎片数据
        /// </summary>
        private void SaveFragmentData()
        {
            // Adds one fragment to the stored count, for example 3 becomes 4.
            _dataProxy.SetAddFragment(_dataProxy.FragmentCount + 1);
        }

        /// <summary>
        /// 保存奖章数据
        /// </summary>
        private void SaveRewardData()
        {
            string toolId = string.Empty;
            // Maps the reward name to the tool it unlocks.
            switch (_currentRewardName)
            {
                case "海洋球":
                    toolId = HlToolDes.玩耍区_玩耍道具_海洋球.ToString();
                    break;
                case "滑索":
                    toolId = HlToolDes.卧室_家具_滑索.ToString();
                    break;
                case "滑板车":
                // Any name not listed above unlocks the same tool as 滑板车.
                default:
                    toolId = HlToolDes.玩耍区_玩耍道具_滑板车.ToString();
                    break;
            }
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).AddUnlockToolData(toolId, HlToolType.精灵之家道具, true);
            _dataProxy.SetAddReward(_currentRewardName);
            // Granting a medal uses up the collected fragments.
            _dataProxy.SetAddFragment(0);
        }

        /// <summary>
        /// 播放碎片动画
        /// </summary>
        private void PlayFragmentAward()
        {
            // CurrentlessonID counts from 1, so lesson 1 uses the course item at index 0.
            SendNotification(CcoursesAwardCmds.SET_FRAGMENT_POS, _proxy.courseItems[_dataProxy.CurrentlessonID - 1].transform.position);
        }

        /// <summary>
        /// 展示奖章
        /// </summary>
        private void PlayCardreward()
        {
            SendNotification(CcoursesAwardCmds.SHOW_AWARD_CARD);
        }
        #endregion

        protected override void OnRemoved()
        {
        }
    }
}
