/*
 * Drives a player info header that switches among three panels (未登录, 账号登录 and 已登录), shows a flower
 * count and a VIP badge, and turns button taps into Facade notifications. InitFinder caches the
 * child objects by path. Initialize then wires the buttons, fetches the proxies and calls
 * UpdateInfo, which picks the panel. For the 未登录 panel, UpdateInfo loads a hint banner whose text
 * may scroll under a coroutine driving two looping DOTween sequences. The count lives in
 * _flowerCount and is mirrored into both number labels; of the methods that change it, only
 * ReduceFlower can write the change back to storage. OnDispose stops the scroll coroutine and
 * removes the button listeners.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Coro = ILRuntime.Redstone.Coro;
using Object = UnityEngine.Object;
using SSGlobal = ILRuntime.Redstone.SGlobal;

namespace Hotfix.ChineseCharacter
{
    public class PlayerInfoWidget : BaseWidget
    {
        /// <summary>
        /// Proxies are null until Initialize runs, so no method that reads them may be called
        /// before that.
        /// </summary>
        private GameProxy _gameProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageGameDataProxy _gameDataProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        /// <summary>
        /// Shown flower count, read from StorageGameDataProxy.SpriteBall in UpdateInfo. AddFlower
        /// and UpdateFlowerCount change only this copy, so it can drift from storage until the next
        /// UpdateInfo.
        /// </summary>
        private int _flowerCount = 0;

        /// <summary>
        /// Cached effect under the first child of FlowerPoint1 or FlowerPoint2. Each is looked up
        /// once, on the first AddFlower made in the matching login state, and reused afterwards;
        /// HideFlowerEffect can only hide one that is already cached.
        /// </summary>
        private EffectHolder _addFlowerEffect1;
        private EffectHolder _addFlowerEffect2;

        /// <summary>
        /// The two looping scroll tweens of the hint labels. Both are killed before a new roll
        /// builds fresh ones, so stale loops never keep moving the same labels.
        /// </summary>
        private Sequence _sequence;
        private Sequence _sequencePartTwo;
        /// <summary>
        /// Handle of the running RollUnLoginHintInfo coroutine. It is removed before a restart and
        /// on dispose, so each widget runs at most one roll at a time.
        /// </summary>
        private CoroutineID _corID;
        /// <summary>
        /// Read later by the async hint setup and by the roll coroutine, so calling
        /// SetHintPartActive(false) before they finish keeps the hint hidden.
        /// </summary>
        private bool _isHintActive = true;
        /// <summary>
        /// Starts false, so CheckNotCanClick blocks both main buttons until a caller passes true to
        /// SetCanClick.
        /// </summary>
        private bool _isCanClick = false;

        public const string AB = "_com/prefab/playerinfo.prefab";

        private RectTransform _rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                // Looked up on first use and kept, so later reads skip GetComponent.
                if (_rectTransform == null)
                {
                    _rectTransform = transform.GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }
        
        /// <summary>
        /// Needs InitFinder to have run first, because the buttons below are assigned only there.
        /// </summary>
        protected override void Initialize()
        {
            UnLogin_Button.onClick.AddListener(UnLoginButtonOnClick);
            Login_Button.onClick.AddListener(LoginButtonOnClick);
            Account_Login_Button.onClick.AddListener(OnClickGetBabyInfo);
            // Each proxy is resolved by its string name, and that name must match the one it was
            // registered under.
            _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
            _babyInfoProxy = Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _gameDataProxy = Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _resourceUtilityProxy = Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _networkStatusProxy = Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _assetUtilityProxy = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            // Runs last because it reads _gameDataProxy, _gameProxy and _networkStatusProxy, which
            // are assigned just above.
            UpdateInfo();
        }

        protected override void OnDispose()
        {
            // _corID stays null when the hint never needed scrolling, and then there is nothing to
            // remove.
            if (_corID != null)
            {
                SSGlobal.CurrentScene.Coroutine.Remove(_corID);
            }

            UnLogin_Button.onClick.RemoveListener(UnLoginButtonOnClick);
            Login_Button.onClick.RemoveListener(LoginButtonOnClick);
            Account_Login_Button.onClick.RemoveListener(OnClickGetBabyInfo);
        }

        private void OnClickGetBabyInfo()
        {
            _gameProxy.ReGetBabyInfo();
        }

        private void UnLoginButtonOnClick()
        {
            // The preview check comes before the click gate, so in preview mode the tap still
            // opens the full-mode prompt while clicks are disabled or assets are loading.
            if (ChineseCharacterUtility.IsPreviewMode())
            {
                Facade.SendNotification("appcmd_open_enable_full_mode");
                return;
            }

            if (CheckNotCanClick())
            {
                return;
            }
            // Sends the login source as the name string of the enum member, not as its number.
            Facade.SendNotification("appcmd_open_login",LoginSource.大地图头像.ToString());
            Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendOnClickModule(SharjahEventProxy.ModuleType.登录入口, SharjahEventProxy.ClickState.已下载);
        }

        private void LoginButtonOnClick()
        {
            if (CheckNotCanClick())
            {
                return;
            }

            Facade.SendNotification("awardwallcmds_show_award_wall");
        }

        private bool CheckNotCanClick()
        {
            // True (blocked) when clicks have not been enabled or when an asset load is in
            // progress; either condition alone is enough to block.
            return !_isCanClick || _assetUtilityProxy.CheckIsLoading();
        }

        public void SetUnLoginButtonEnable(bool isEnable)
        {
            // Toggles the Button component itself, which stops click handling without the visual
            // change that SetInteractable gives through interactable.
            UnLogin_Button.enabled = isEnable;
        }

        public void SetLoginButtonEnable(bool isEnable)
        {
            Login_Button.enabled = isEnable;
        }

        public void NetWorkConnect(bool isConnect)
        {
            // Offline exists only under the 已登录 panel, so status changes are ignored unless a baby
            // is logged in.
            if (!_gameProxy.IsLoginBaby())
            {
                return;
            }
            Offline.SetActive(!isConnect);
        }

        public void SetCanClick(bool isClick)
        {
            _isCanClick = isClick;
        }

        public void UpdateInfo()
        {
            // Refreshes the local count from storage and writes it to both labels, so whichever
            // panel is then shown displays the same number.
            _flowerCount = _gameDataProxy.SpriteBall;
            FlowerNum1_TextMeshProUGUI.text = _flowerCount.ToString();
            FlowerNum2_TextMeshProUGUI.text = _flowerCount.ToString();
            // Three exclusive states: no account shows 未登录, an account without a baby shows 账号登录,
            // and an account with a baby shows 已登录. Each branch activates one panel and
            // deactivates the other two.
            if (_gameProxy.IsLoginAccount())
            {
                if (_gameProxy.IsLoginBaby())
                {
                    ShowLoginBaby();
                }
                else
                {
                    ShowLoginAccount();
                }
            }
            else
            {
                Login.SetActive(false);
                Account_Login.SetActive(false);
                UnLogin.SetActive(true);
                // Async and not awaited, so the banner sprite and the text appear later, after the
                // server sprite has loaded.
                SetHintInfo();
            }
        }

        private void ShowLoginAccount()
        {
            Account_Login.SetActive(true);
            Login.SetActive(false);
            UnLogin.SetActive(false);
            // VIP is checked before expiry, so a user for whom both IsVip and IsVipExpiry return
            // true sees only the VIP badge. Exactly one of the three badges ends up active.
            if (_gameProxy.IsVip())
            {
                Account_Vip.SetActive(true);
                Account_OverVip.SetActive(false);
                Account_NoVip.SetActive(false);
            }
            else if (_gameProxy.IsVipExpiry())
            {
                Account_OverVip.SetActive(true);
                Account_Vip.SetActive(false);
                Account_NoVip.SetActive(false);
            }
            else
            {
                Account_Vip.SetActive(false);
                Account_OverVip.SetActive(false);
                Account_NoVip.SetActive(true);
            }
        }

        private void ShowLoginBaby()
        {
            Login.SetActive(true);
            Account_Login.SetActive(false);
            UnLogin.SetActive(false);
            if (_gameProxy.IsVip())
            {
                Vip.SetActive(true);
                VipExpiry.SetActive(false);
                NotVip.SetActive(false);
            }
            else if (_gameProxy.IsVipExpiry())
            {
                VipExpiry.SetActive(true);
                Vip.SetActive(false);
                NotVip.SetActive(false);
            }
            else
            {
                Vip.SetActive(false);
                VipExpiry.SetActive(false);
                NotVip.SetActive(true);
            }
            // Sets the offline mark from the current network status. After that, NetWorkConnect
            // keeps it updated as long as a baby is logged in.
            Offline.SetActive(_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected);
            try
            {
                // RefreshInfo is async void, so this call returns at its first await, and the
                // avatar arrives later.
                RefreshInfo();
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Sets the nickname at once, then loads the avatar. Cancellation is swallowed by
        /// SuppressCancellationThrow, so a cancelled load ends with a null sprite rather than an
        /// exception.
        /// </summary>
        public async void RefreshInfo()
        {
            if (_gameProxy.IsLoginBaby())
            {
                NickName_TextMeshProUGUI.text = _babyInfoProxy.GetNickName(false);
                (bool success, Sprite sprite) = await _resourceUtilityProxy.LoadAvatar(_babyInfoProxy.Avatar)
                    .SuppressCancellationThrow();
                Sprite spriteAv = sprite;
                // Skips the assignment if the widget was disposed during the await, or if the
                // sprite is null or destroyed, which covers both a failed load and a cancelled
                // one.
                if (IsDisposed || !spriteAv)
                {
                    return;
                }
                HeadIcon_Image.sprite = spriteAv;
            }
        }

        public Vector3 GetFlowerPointPosition()
        {
            // Returns the world position of the flower point in the baby panel. Both the
            // no-account and the account-only states fall to FlowerPoint1 under 未登录.
            if (_gameProxy.IsLoginBaby())
            {
                return FlowerPoint2.transform.position;
            }
            else
            {
                return FlowerPoint1.transform.position;
            }
        }

        public Vector3 GetAwardPointPosition()
        {
            return AwardPoint.transform.position;
        }
        
        //预加载飞入反馈特效
        public void PreloadFlyFeedback()
        {
            // Activates the EffectPlayer child ahead of time so that ShowFlyFeedback can play on
            // an object that is already active.
            BaseView.FindObject("EffectPlayer", transform).SetActive(true);
        }

        //播放飞入反馈特效
        public void ShowFlyFeedback()
        {
            // The null-conditional skips the effect when EffectPlayer is null. The sound is
            // fire-and-forget and is tied to the widget's Token.
            EffectPlayer?.Play("飞入反馈");
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01040.ogg", Token, false).AsUniTaskVoid(true);
        }

        public void UpdateFlowerCount(int num)
        {
            // Display-only overwrite. Storage is not touched, so the caller must keep
            // StorageGameDataProxy in step.
            _flowerCount = num;
            FlowerNum1_TextMeshProUGUI.text = _flowerCount.ToString();
            FlowerNum2_TextMeshProUGUI.text = _flowerCount.ToString();
        }

        public int GetCurrentFlower()
        {
            return _flowerCount;
        }

        public void ReduceFlower(int num, bool isDeduceData = true)
        {
            // Clamps so the count cannot go negative. For example, with 5 flowers and num 8, num
            // becomes 5, the count becomes 0, and storage is reduced by 5, not 8.
            if (num > _flowerCount) // 当前数值不够扣除也只扣除存在的部分
            {
                num = _flowerCount;
            }

            if ((_flowerCount - num) >= 0)
            {
                _flowerCount -= num;
                FlowerNum1_TextMeshProUGUI.text = _flowerCount.ToString();
                FlowerNum2_TextMeshProUGUI.text = _flowerCount.ToString();
                if (isDeduceData)
                {
                    // Only the clamped amount is written, and only when isDeduceData is true.
                    // Passing false updates the labels alone, leaving the storage deduction to the
                    // caller.
                    Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").ReduceSpriteBall(num);
                }
            }
        }

        public void AddFlower(int num)
        {
            // Plays the sound and increases only the local count; storage is not updated here.
            Audio.Sound.Play("_com/audio/sound/sfxcgty01020.ogg", false);
            _flowerCount += num;
            if (FlowerNum1_TextMeshProUGUI != null)
                FlowerNum1_TextMeshProUGUI.text = _flowerCount.ToString();
            if (FlowerNum2_TextMeshProUGUI != null)
                FlowerNum2_TextMeshProUGUI.text = _flowerCount.ToString();

            if (_gameProxy.IsLoginBaby())
            {
                // The first child of the matching flower point is expected to hold the
                // EffectHolder. The lookup happens once and is then cached in the field.
                if (null == _addFlowerEffect2)
                    if (FlowerPoint2 != null)
                        _addFlowerEffect2 = FlowerPoint2.transform.GetChild(0)?.GetComponent<EffectHolder>();
                if (_addFlowerEffect2 != null)
                    _addFlowerEffect2.Play();
            }
            else
            {
                if (null == _addFlowerEffect1)
                    if (FlowerPoint1 != null)
                        _addFlowerEffect1 = FlowerPoint1.transform.GetChild(0)?.GetComponent<EffectHolder>();
                if (_addFlowerEffect1 != null)
                {
                    _addFlowerEffect1?.Play();
                }
            }
        }

        public void HideFlowerEffect()
        {
            // Chooses which cached effect to hide from the login state at the time of the call,
            // mirroring the branch that AddFlower takes.
            if (_gameProxy.IsLoginBaby())
            {
                if (null != _addFlowerEffect2)
                {   
                    _addFlowerEffect2.Hide();
                }
            }
            else
            {
                if (_addFlowerEffect1)
                {
                    _addFlowerEffect1.Hide();
                }
            }
        }

        public void SetInteractable(bool interactable)
        {
            // Covers only the 已登录 and 未登录 buttons; Account_Login_Button is not affected.
            Login_Button.interactable = interactable;
            UnLogin_Button.interactable = interactable;
        }

        //设置收集反馈特效层级
        public void SetFlowerCollectEffectLayer(int layer)
        {
            // The same relative path is resolved under both buttons, so the collect effect gets
            // the same sorting order whichever panel is visible.
            BaseView.FindObject("flowerPoint/收集反馈特效", Login_Button.transform).GetComponent<SortingGroup>().sortingOrder = layer;
            BaseView.FindObject("flowerPoint/收集反馈特效", UnLogin_Button.transform).GetComponent<SortingGroup>().sortingOrder = layer;
        }

        public void SetHintPartActive(bool isActive)
        {
            // Stores the flag first, so a hint setup or roll that finishes later honours the new
            // value.
            _isHintActive = isActive;
            Hint.SetActive(isActive);
        }

        private async void SetHintInfo()
        {
            (string content, string local) = _gameProxy.GetUnLoginInfo();
            // An empty local path gives a null sprite without any load, which hides the hint
            // below.
            var sprite = local.IsNullOrEmpty() ? null : await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadServerSprite(local,Token);
            // Guards against the widget being disposed while the sprite was loading.
            if (IsDisposed)
            {
                return;
            }
            if (null == sprite)
            {
                Hint.SetActive(false);
                return;
            }
            // SetNativeSize resizes the 未登录 image to the loaded sprite, so the banner size follows
            // the server asset.
            UnLogin.GetComponent<Image>().sprite = sprite;
            UnLogin.GetComponent<Image>().SetNativeSize();
            // Without text, the banner sprite is still applied, but the hint bubble stays hidden.
            if (content.IsNullOrEmpty())
            {
                XPI.Log.Info("缺少文案,不显示", Color.cyan);
                Hint.SetActive(false);
                return;
            }

            WordsLeft_TextMeshProUGUI.text = content;
            WordsRight_TextMeshProUGUI.text = content;
            // Text longer than 6 characters scrolls. A 7-character string starts the roll
            // coroutine, while a 6-character string is centred and stays still.
            if (content.Length > 6)
            {
                // Stops any previous roll before starting a new one, so repeated UpdateInfo calls
                // do not stack coroutines.
                if (_corID != null)
                {
                    SSGlobal.CurrentScene.Coroutine.Remove(_corID);
                }

                _corID = ChineseCharacterUtility.StartCor(SSGlobal.CurrentScene,
                    RollUnLoginHintInfo(WordsLeft_RectTransform, WordsRight_RectTransform));
            }
            else
            {
                // Static layout for short text: only the left label is centred and pinned at (0,
                // -9.2).
                WordsLeft_TextMeshProUGUI.alignment = TextAlignmentOptions.Center;
                WordsLeft_RectTransform.anchoredPosition = new Vector2(0, -9.2f);
            }

            Hint.SetActive(_isHintActive);
        }

        private IEnumerator RollUnLoginHintInfo(RectTransform transform, RectTransform transformPartTwo)
        {
            // Kills both earlier sequences and any tweens on the labels, so positions are not
            // fought over by a previous roll.
            _sequence?.Kill();
            _sequencePartTwo?.Kill();
            transform.DOKill(false);
            transformPartTwo.DOKill(false);
            Hint.SetActive(_isHintActive);
            // When the hint is disabled, the coroutine ends after hiding it and no tweens are
            // created.
            if (!_isHintActive)
            {
                yield break;
            }

            var tmpGo = transform.GetComponent<TextMeshProUGUI>().gameObject;

            // Polls every 0.1 s until the label is active in the hierarchy, so the widths below
            // are measured on a label that is shown.
            while (!tmpGo.activeInHierarchy)
            {
                yield return Coro.Wait(0.1f);
            }

            // The text travels from (parentWidth + width) / 2 to its negative at 46 units per
            // second. For example, parentWidth 200 and width 260 give a distance of 460 and a time
            // of 10 s.
            float width = transform.GetComponent<TextMeshProUGUI>().preferredWidth;
            float parentWidth = Hint.GetComponent<RectTransform>().rect.width;
            float time = (parentWidth + width) / 46f;
            // 停留时间
            float waitTime = 40.0f / 23;
            // Each loop is a callback that resets the label to the right edge, a linear move
            // lasting time, and a pause of time - 2 * waitTime. With time 10 and waitTime 40/23 ≈
            // 1.74, the pause is ≈ 6.52 s, and one cycle lasts ≈ 16.52 s.
            _sequence = DOTween.Sequence();
            _sequence.AppendCallback(() =>
                {
                    transform.SetWidth(width);
                    transform.anchoredPosition = new Vector2((parentWidth + width) / 2, -4);
                })
                .Append(transform.DOAnchorPosX(-(parentWidth + width) / 2, time).SetEase(Ease.Linear)
                    .SetLink(transform.gameObject))
                .AppendInterval(time - 2 * waitTime)
                .SetLoops(-1).SetLink(transform.gameObject);
            // The wait, time - waitTime (≈ 8.26 s in the example), is exactly half a cycle of 2 *
            // time - 2 * waitTime. The second label therefore runs the same loop half a period
            // behind, and the two copies alternate evenly.
            yield return Coro.Wait(time - waitTime);
            _sequencePartTwo = DOTween.Sequence();
            _sequencePartTwo.AppendCallback(() =>
                {
                    transformPartTwo.SetWidth(width);
                    transformPartTwo.anchoredPosition = new Vector2((parentWidth + width) / 2, -4);
                })
                .Append(transformPartTwo.DOAnchorPosX(-(parentWidth + width) / 2, time).SetEase(Ease.Linear)
                    .SetLink(transformPartTwo.gameObject))
                .AppendInterval(time - 2 * waitTime)
                .SetLoops(-1).SetLink(transformPartTwo.gameObject);
        }
        

        #region Cache UI

        /// <summary>
        /// 未登录
        /// </summary>
        public GameObject UnLogin
        {
            get;
            // Every property in this region has a private setter and is assigned in InitFinder, so
            // each one is null until InitFinder runs.
            private set;
        }

        /// <summary>
        /// 未登录
        /// </summary>
        public Button UnLogin_Button
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/number
        /// </summary>
        public GameObject FlowerNum1
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/number
        /// </summary>
        public TextMeshProUGUI FlowerNum1_TextMeshProUGUI
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/flowerPoint
        /// </summary>
        public GameObject FlowerPoint1
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint
        /// </summary>
        public GameObject Hint
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint
        /// </summary>
        public Image Hint_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint/wordsLeft
        /// </summary>
        public GameObject WordsLeft
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint/wordsLeft
        /// </summary>
        public TextMeshProUGUI WordsLeft_TextMeshProUGUI
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 未登录/Hint/wordsLeft
        /// </summary>
        public RectTransform WordsLeft_RectTransform
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint/wordsRight
        /// </summary>
        public GameObject WordsRight
        {
            get;
            private set;
        }

        /// <summary>
        /// 未登录/Hint/wordsRight
        /// </summary>
        public TextMeshProUGUI WordsRight_TextMeshProUGUI
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 未登录/Hint/wordsRight
        /// </summary>
        public RectTransform WordsRight_RectTransform
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录
        /// </summary>
        public GameObject Login
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录
        /// </summary>
        public Button Login_Button
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/number
        /// </summary>
        public GameObject FlowerNum2
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/number
        /// </summary>
        public TextMeshProUGUI FlowerNum2_TextMeshProUGUI
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/name
        /// </summary>
        public GameObject NickName
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/name
        /// </summary>
        public TextMeshProUGUI NickName_TextMeshProUGUI
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/Vip
        /// </summary>
        public GameObject Vip
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/Vip
        /// </summary>
        public Image Vip_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/Vip/Text (TMP)
        /// </summary>
        public GameObject VIPType
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/Vip/Text (TMP)
        /// </summary>
        public TextMeshProUGUI VIPType_TextMeshProUGUI
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/过期Vip
        /// </summary>
        public GameObject VipExpiry
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/过期Vip
        /// </summary>
        public Image VipExpiry_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/非VIP
        /// </summary>
        public GameObject NotVip
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/非VIP
        /// </summary>
        public Image NotVip_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/HeadIconBG/MaskBG/HeadIcon
        /// </summary>
        public GameObject HeadIcon
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/HeadIconBG/MaskBG/HeadIcon
        /// </summary>
        public Image HeadIcon_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/HeadIconBG/MaskBG/Offline
        /// </summary>
        public GameObject Offline
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/HeadIconBG/MaskBG/Offline
        /// </summary>
        public Image Offline_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 已登录/flowerPoint
        /// </summary>
        public GameObject FlowerPoint2
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录
        /// </summary>
        public GameObject Account_Login
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录
        /// </summary>
        public Button Account_Login_Button
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/Vip
        /// </summary>
        public GameObject Account_Vip
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/Vip
        /// </summary>
        public Image Account_Vip_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/过期Vip
        /// </summary>
        public GameObject Account_OverVip
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/过期Vip
        /// </summary>
        public Image Account_OverVip_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/非VIP
        /// </summary>
        public GameObject Account_NoVip
        {
            get;
            private set;
        }

        /// <summary>
        /// 账号登录/非VIP
        /// </summary>
        public Image Account_NoVip_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// Flower
        /// </summary>
        public GameObject Flower
        {
            get;
            private set;
        }

        /// <summary>
        /// Flower
        /// </summary>
        public Image Flower_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// Flower
        /// </summary>
        public RectTransform Flower_RectTransform
        {
            get;
            private set;
        }

        /// <summary>
        /// AwardPoint
        /// </summary>
        public GameObject AwardPoint
        {
            get;
            private set;
        }

        /// <summary>
        /// FlyFeedbackEffect
        /// </summary>
        public GameObject FlyFeedbackEffect
        {
            get;
            private set;
        }

        #endregion

        public PlayerInfoWidget(Transform transform) : base(transform)
        {
        }

        protected PlayerInfoWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// Order matters here: each GetComponent call reads an object found on the line before it.
        /// A renamed or missing path in the prefab makes the lookup result null, so the
        /// GetComponent call that follows would fail.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            // Paths are resolved relative to this widget's transform and must match the prefab's
            // child names exactly, including the Chinese names.
            UnLogin                     = BaseView.FindObject("未登录", transform);
            UnLogin_Button              = UnLogin.GetComponent<Button>();
            FlowerNum1                  = BaseView.FindObject("未登录/number", transform);
            FlowerNum1_TextMeshProUGUI  = FlowerNum1.GetComponent<TextMeshProUGUI>();
            FlowerPoint1                = BaseView.FindObject("未登录/flowerPoint", transform);
            Hint                        = BaseView.FindObject("未登录/Hint", transform);
            Hint_Image                  = Hint.GetComponent<Image>();
            WordsLeft                   = BaseView.FindObject("未登录/Hint/wordsLeft", transform);
            WordsLeft_TextMeshProUGUI   = WordsLeft.GetComponent<TextMeshProUGUI>();
            WordsLeft_RectTransform   = WordsLeft.GetComponent<RectTransform>();
            WordsRight                  = BaseView.FindObject("未登录/Hint/wordsRight", transform);
            WordsRight_TextMeshProUGUI  = WordsRight.GetComponent<TextMeshProUGUI>();
            WordsRight_RectTransform  = WordsRight.GetComponent<RectTransform>();
            Login                       = BaseView.FindObject("已登录", transform);
            Login_Button                = Login.GetComponent<Button>();
            FlowerNum2                  = BaseView.FindObject("已登录/number", transform);
            FlowerNum2_TextMeshProUGUI  = FlowerNum2.GetComponent<TextMeshProUGUI>();
            NickName                    = BaseView.FindObject("已登录/name", transform);
            NickName_TextMeshProUGUI    = NickName.GetComponent<TextMeshProUGUI>();
            Vip                         = BaseView.FindObject("已登录/Vip", transform);
            Vip_Image                   = Vip.GetComponent<Image>();
            VIPType                     = BaseView.FindObject("已登录/Vip/Text (TMP)", transform);
            VIPType_TextMeshProUGUI     = VIPType.GetComponent<TextMeshProUGUI>();
            VipExpiry                   = BaseView.FindObject("已登录/过期Vip", transform);
            VipExpiry_Image             = VipExpiry.GetComponent<Image>();
            NotVip                      = BaseView.FindObject("已登录/非VIP", transform);
            NotVip_Image                = NotVip.GetComponent<Image>();
            HeadIcon                    = BaseView.FindObject("已登录/HeadIconBG/MaskBG/HeadIcon", transform);
            HeadIcon_Image              = HeadIcon.GetComponent<Image>();
            Offline                     = BaseView.FindObject("已登录/HeadIconBG/MaskBG/Offline", transform);
            Offline_Image               = Offline.GetComponent<Image>();
            FlowerPoint2                = BaseView.FindObject("已登录/flowerPoint", transform);
            Account_Login               = BaseView.FindObject("账号登录", transform);
            Account_Login_Button        = Account_Login.GetComponent<Button>();
            Account_Vip                 = BaseView.FindObject("账号登录/Vip", transform);
            Account_Vip_Image           = Account_Vip.GetComponent<Image>();
            Account_OverVip             = BaseView.FindObject("账号登录/过期Vip", transform);
            Account_OverVip_Image       = Account_OverVip.GetComponent<Image>();
            Account_NoVip               = BaseView.FindObject("账号登录/非VIP", transform);
            Account_NoVip_Image         = Account_NoVip.GetComponent<Image>();
            Flower                      = BaseView.FindObject("Flower", transform);
            Flower_Image                = Flower.GetComponent<Image>();
            Flower_RectTransform        = Flower.GetComponent<RectTransform>();
            AwardPoint                  = BaseView.FindObject("AwardPoint", transform);
            FlyFeedbackEffect           = BaseView.FindObject("FlyFeedbackEffect", transform);
        }
    }
}
