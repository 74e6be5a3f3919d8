/*
 * Base for the parent center setting rows. It finds the optional info button and VIP tag, fetches
 * the shared proxies, and routes saving by the row's SetItemType. Subclasses override InitFinder,
 * Initialize and Refresh, calling base first, and write their setting into luc before calling
 * SaveConfig. InitItem must set itemType, since SaveConfig and the info button both depend on it.
 * Outside callers refresh a row through RefreshView.
 */
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// 汉字设置项基类
    /// </summary>
    public class SetItemBaseWidget : BaseWidget
    {
        public GameObject InfoObj { get; private set; }
        public Button Info_Button { get; private set; }
        public GameObject VipTipObj { get; private set; }

        /// <summary>
        /// 设置项类型
        /// </summary>
        public SetItemType itemType;

        /// <summary>
        /// 汉字数据存储
        /// </summary>
        protected StorageBabyInfoProxy luc;
        protected GameProxy _gameProxy;

        /// <summary>
        /// Starts true so subclass toggle handlers can ignore callbacks fired while their widgets
        /// are being set up; subclasses clear it when ready.
        /// </summary>
        protected bool _isInitToggle = true;
        
        private ParentCenterProxy _parentCenterProxy;
        private NetworkStatusProxy _networkStatusProxy;

        protected SetItemBaseWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both children are optional: when Find returns null, ?. leaves the field null, and
            // later uses check for that.
            InfoObj = transform.Find("简介")?.gameObject;
            if (InfoObj != null)
            {
                Info_Button = InfoObj.GetComponent<Button>();
            }
            VipTipObj = transform.Find("VIP使用角标")?.gameObject;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            luc = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>(nameof(ParentCenterProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitItem(SetItemType type)
        {
            itemType = type;
            // Rows of these types hide the VIP tag when it exists; other types leave it as it is.
            if (itemType == SetItemType.使用时长 || itemType == SetItemType.夜间休息 || itemType == SetItemType.背景音乐 || itemType == SetItemType.流量保护 || itemType == SetItemType.家长验证 || itemType == SetItemType.精灵岛 || itemType == SetItemType.护眼模式)
            {
                if (VipTipObj != null)
                {
                    VipTipObj.SetActive(false);
                }
            }

            if (Info_Button != null)
            {
                // The info button gets its listener only here, so a row that never gets InitItem
                // has an inert info button.
                Info_Button.onClick.AddListener(OnClickInfoBtn);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (Info_Button != null)
            {
                Info_Button.onClick.RemoveAllListeners();
            }
        }

        private void OnClickInfoBtn()
        {
            // Sends the row type and the info button's world position with the notification.
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_setting_info", itemType, InfoObj.transform.position);
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void RefreshView()
        {
            Refresh();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        protected virtual void Refresh()
        {
        }

        /// <summary>
        /// Guests save luc locally and stop. Logged-in babies with no network get only a log line,
        /// and nothing is sent or saved here. Otherwise the row's value is read from luc and sent
        /// through ParentCenterProxy, chosen by itemType.
        /// </summary>
        protected void SaveConfig()
        {
            //游客只保存本地
            if (!_gameProxy.IsLoginBaby())
            {
                luc.Save();
                return;
            }

            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                Log.Info("没有网络了", Color.cyan);
                return;
            }

            switch (itemType)
            {
                case SetItemType.学习速度:
                    _parentCenterProxy.SaveLearningSpeed(luc.Speed);
                    break;
                case SetItemType.学习跳过:
                    _parentCenterProxy.SaveLearningSkipState(luc.LearningSkipState);
                    break;
                case SetItemType.学习环节:
                    _parentCenterProxy.SaveLearningLink(luc.Info);
                    break;
                case SetItemType.跟读评测:
                    _parentCenterProxy.SaveReadingConfig(luc.ReadingLevel);
                    break;
                case SetItemType.写字设置:
                    _parentCenterProxy.SaveWriteStyle(luc.WriteStyle);
                    break;
                case SetItemType.课外拓展:
                    _parentCenterProxy.SaveExtracurricularConfig(luc.Info);
                    break;
                case SetItemType.使用时长:
                    { 
                        //刷新下GameProxy的休息时间
                        _gameProxy.InitRestTime(false);
                        //更新提交的时间
                        _parentCenterProxy.SaveUseDuration(luc.Duration, luc.CustomRestDuration);
                        break;
                    }
                case SetItemType.夜间休息:
                    {
                        //更新提交的时间
                        int value = luc.RestSwitch ? 1 : 2;
                        _parentCenterProxy.SaveNightRestConfig(value, luc.RestTime);
                        break;
                    }
                case SetItemType.精灵岛:
                {
                    int spriteIslandState = luc.SpriteIslandState ? 0 : 1;
                    var duration = luc.HomelandDuration;
                    var restDuration = luc.HomelandRestDuration;
                    var enterState = luc.HomelandEnterState;
                    _parentCenterProxy.SaveSpriteIslandState(spriteIslandState, duration, restDuration, enterState);
                    break;
                }
                case SetItemType.背景音乐:
                    _parentCenterProxy.SaveBgmConfig(luc.Info);
                    break;
                case SetItemType.流量保护:
                    _parentCenterProxy.SaveFlow(luc.IsFlowVerify ? 0 : 65535);
                    _gameProxy.SetNeedTrafficVerify();
                    break;
                case SetItemType.汉字动画:
                    _parentCenterProxy.SaveVideoSwitch(luc.VideoSwitch ? 2 : 1);
                    break;
                case SetItemType.家长验证:
                    _parentCenterProxy.SaveVerState(luc.VerifyType);
                    break;
                case SetItemType.护眼模式:
                    _parentCenterProxy.SaveEyeProtection(luc.EyeProtection ? 1 : 0);
                    break;
                // This type, and any type without a case, sends nothing.
                case SetItemType.跳字设置:
                    break;
            }
        }

        /// <summary>
        /// Uses the same guest and network gating as SaveConfig, but only the 家长验证 row sends the
        /// given password; the guest path saves luc without using the password.
        /// </summary>
        protected void SaveVerifyPassword(string clearPassword)
        {
            //游客只保存本地
            if (!_gameProxy.IsLoginBaby())
            {
                luc.Save();
                return;
            }

            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                Log.Info("没有网络了", Color.cyan);
                return;
            }

            if (itemType == SetItemType.家长验证)
            {
                _parentCenterProxy.SaveVerPassword(clearPassword);
            }
        }
    }
}
