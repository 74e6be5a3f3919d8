/*
 * Drives one reward card in a draw sequence: it picks a tool, shows it, saves the unlock and then
 * animates the card and its copies. InitDate runs first; it loads two asset catalogs, chooses
 * _propId from the draw type and the player's unlocked tools, then fills the picture and the
 * per-character word cards, loads a broadcast widget and saves the reward. The caller then
 * sequences the rest, using the returned durations for timing: ShowProp, PlayVoice, RemoveOutline
 * and DoFlyToSpriteLand. _propId, _drawType and _rewardCout, all set during InitDate, drive every
 * later step. _propList collects the images that fly off.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter
{
    public class DrawcardWidget : BaseWidget
    {
        #region Finder

        public GameObject Zheng_mian { get; private set; }
        public Image Zheng_mian_Image { get; private set; }
        public GameObject PropImage { get; private set; }
        public Image PropImage_Image { get; private set; }
        public GameObject Questionmark { get; private set; }
        public Image Questionmark_Image { get; private set; }
        public GameObject Wordcard { get; private set; }
        public GameObject Bei_mian { get; private set; }
        public Image Bei_mian_Image { get; private set; }

        protected DrawcardWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Paths are looked up under this widget's own transform; the Image lookups assume each of
        /// those objects carries an Image component.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Zheng_mian = BaseView.FindObject("正面", transform);
            Zheng_mian_Image = Zheng_mian.GetComponent<Image>();
            PropImage = BaseView.FindObject("正面/图", transform);
            PropImage_Image = PropImage.GetComponent<Image>();
            Questionmark = BaseView.FindObject("正面/问号", transform);
            Questionmark_Image = Questionmark.GetComponent<Image>();
            Wordcard = BaseView.FindObject("正面/词卡", transform);
            Bei_mian = BaseView.FindObject("背面", transform);
            Bei_mian_Image = Bei_mian.GetComponent<Image>();
        }

        #endregion

        /// <summary>
        /// Prefab asset path for this card.
        /// </summary>
        public const string AB = "settlement.seg/prefab/drawcard.prefab";

        private RectTransform _rectTransform;
        /// <summary>
        /// Set by SaveDate to 1–3 only for seed rewards other than the seed cart; otherwise it
        /// stays 0, so RemoveOutline creates no copies.
        /// </summary>
        private int _rewardCout;
        private DrawCardType _drawType;
        private string _propId;
        /// <summary>
        /// Assigned only in the seed branch of InitDate; SaveDate reads it in that same case.
        /// </summary>
        private HlToolDes _currentHlToolDes;

        /// <summary>
        /// Images that fly away in DoFlyToSpriteLand; RemoveOutline puts PropImage in first, and
        /// CreateReawrd appends the clones.
        /// </summary>
        private List<GameObject> _propList;
        /// <summary>
        /// Holds only the most recent mover, which OnDispose destroys.
        /// </summary>
        private CurveMover _curveMover;
        private RewardBroadcastWidget _rewardBroadcast;

        /// <summary>
        /// Makes the front visible and creates _propList before any later call adds to it.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Zheng_mian.SetActive(true);
            _rectTransform = transform.GetComponent<RectTransform>();
            _propList = new List<GameObject>();
        }

        /// <summary>
        /// The audio catalog is requested only when the tool catalog loads successfully and the
        /// widget is still alive; a cancellation of that second load is swallowed.
        /// </summary>
        private async UniTask LoadCatlog()
        {
            var resourceUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            if (await resourceUtilityProxy.LoadSegmentCatalog("homelandtool", ProjectID.Main) && !IsDisposed)
            {
                await resourceUtilityProxy.LoadSegmentCatalog("homelandaudio", ProjectID.Main).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Order matters here: SetPropName and SaveDate both read _propId, and SaveDate also needs
        /// _currentHlToolDes from the seed branch. The sprite and broadcast loads are
        /// fire-and-forget, so they may finish after this method returns.
        /// </summary>
        public async UniTaskVoid InitDate(DrawCardType drawType)
        {
            await LoadCatlog();
            _drawType = drawType;
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            switch (drawType)
            {
                case DrawCardType.学习限制:
                case DrawCardType.精灵岛推送:
                    // The seed cart is granted first, as long as the player lacks it; only after
                    // that does a random seed tool get drawn.
                    if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckIsGotTool(HlToolDes.种植区_新家具_种子车))
                    {
                        _propId = HlToolDes.种植区_新家具_种子车.ToString();
                    }
                    else
                    {
                        var seedLockTools = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetSpriteHouseSeed().ToArray();
                        // The shuffled array's first element is the random pick, so an empty table
                        // would leave nothing to index.
                        seedLockTools.OutOfOrder();
                        _currentHlToolDes = seedLockTools[0];
                        _propId = _currentHlToolDes.ToString();
                    }
                    SetSprite(resourceUtilityProxy.GetToolUiPath(_propId)).Forget();
                    break;
                default:
                    var wardrobeType = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").HouseToolGetType(HlToolDes.卧室_家具_衣柜.ToString());
                    // The wardrobe itself is given only while it is unowned and its table get-type
                    // is 测试解锁; otherwise a random still-locked wardrobe tool is drawn.
                    if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").CheckIsGotTool(HlToolDes.卧室_家具_衣柜) && wardrobeType == ToolGetType.测试解锁)
                    {
                        _propId = HlToolDes.卧室_家具_衣柜.ToString();
                    }
                    else
                    {
                        var normalUnlocklockTools = GetHlWardrobeToolNormalLockTools();
                        // The integer Random.Range excludes its upper bound, so any index from 0
                        // to Count-1 can be chosen.
                        _propId = normalUnlocklockTools[Random.Range(0, normalUnlocklockTools.Count)];
                    }
                    SetSprite(resourceUtilityProxy.GetToolUiPath(_propId)).Forget();
                    break;
            }
            SetPropName();  
            SaveDate();
        }

        /// <summary>
        /// Keeps the draw table's order and returns only the entries missing from the player's
        /// unlocked wardrobe tools; entries already owned are just logged.
        /// </summary>
        public List<string> GetHlWardrobeToolNormalLockTools()
        {
            
            var tools = new List<string>();
            var lockTools = new List<string>();
            var hlNeedDrawData = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetHlNeedDrawWardrobeTool();
            tools = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetUnlockTools(HlToolType.衣柜道具, true);
           
            for (int i = 0; i < hlNeedDrawData.Count; i++)
            {
                var data = hlNeedDrawData[i];
                if(tools.Contains(data))
                {
                    XPI.Log.Info("data.ID" + data, Color.cyan);
                }
                else
                {
                    lockTools.Add(data);
                }
            }
            return lockTools;
        }

        /// <summary>
        /// The tuple's first item is the cancellation flag; the sprite is set only when the load
        /// was not canceled, the widget is not disposed and a sprite actually came back.
        /// </summary>
        public async UniTaskVoid SetSprite(string path)
        {
            var res = await AppCore.Res.LoadAsync<Sprite>(path, Token).AsUniTask().SuppressCancellationThrow();
            if (!IsDisposed && !res.Item1 && res.Item2 != null && res.Item2.Result != null)
            {
                PropImage_Image.sprite = res.Item2.Result;
            }

        }

        /// <summary>
        /// The broadcast prefab is instantiated under this card and registered as a child widget.
        /// Until it loads, _rewardBroadcast stays null, and the later calls that use it skip it.
        /// </summary>
        public async UniTaskVoid LoadRewardBroadcast(string propName)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("settlement.seg/prefab/rewardbroadcast.prefab", Token).AsUniTask().SuppressCancellationThrow();
            if (!IsDisposed && !res.Item1 && res.Item2 != null && res.Item2.Result != null)
            {
                var r = UnityEngine.Object.Instantiate(res.Item2.Result, transform);
                _rewardBroadcast = this.AddWidget<RewardBroadcastWidget>(r.transform);
                _rewardBroadcast.Init(propName);
            }
        }

        /// <summary>
        /// For 新字测试 draws the wardrobe table supplies the name, unless the prop is the wardrobe
        /// itself; every other case uses the general tool name.
        /// </summary>
        private void SetPropName()
        {
            string propName = string.Empty;
            if (_drawType == DrawCardType.新字测试 && _propId != HlToolDes.卧室_家具_衣柜.ToString())
            {
                propName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetWardrobeTooShowName(_propId);
            }
            else
            {
                propName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGeShowToolName(_propId);               
            }
            int length = propName.Length;
            // Character i goes to child i of Wordcard, so the word card needs at least as many
            // children as the name has characters; for a three-character name, children 0–2 are
            // filled and activated.
            for (int i = 0; i < length; ++i)
            {
                var card = Wordcard.transform.GetChild(i);
                card.Find("Text (TMP)").GetComponent<TextMeshProUGUI>().text = propName[i].ToString();
                card.gameObject.SetActive(true);
            }

            LoadRewardBroadcast(propName).Forget();
        }
        /// <summary>
        /// Chooses between the wardrobe and sprite-house voice folders under the same rule as
        /// SetPropName, lowercasing the key to build the .ogg path. It returns the clip length so
        /// the caller can wait, and it also passes that length to the broadcast.
        /// </summary>
        public float PlayVoice()
        {
            string voiceName = string.Empty;
            string audioPath = string.Empty;
            if (_drawType == DrawCardType.新字测试 && _propId != HlToolDes.卧室_家具_衣柜.ToString())
            {
                voiceName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetWardrobeShowToolNameVoiceKey(_propId).ToLower();
                audioPath = $"homelandaudio.seg/homelandwardrobe/audio/voice/{voiceName}.ogg";
            }
            else
            {
                voiceName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGeShowToolNameVoiceKey(_propId).ToLower();
                audioPath = $"homelandaudio.seg/homelandspritehouse/audio/voice/{voiceName}.ogg";
            }
            var Duration = Voice.Play(audioPath, false).Length;
            if (_rewardBroadcast != null)
            {
                _rewardBroadcast.PlayPropVoice(Duration).Forget();
            }
            return Duration;
        }

        /// <summary>
        /// If the card lies within 1 unit of its stored "初始" position, the callback runs at once.
        /// Otherwise the move and spin take length/727*0.5 seconds, so a distance of 1454 gives 1
        /// second. Rotation is reset before the callback.
        /// </summary>
        public void ClickAction(Action backtion)
        {
            transform.DOKill();
            var length = Vector3.Distance(_rectTransform.anchoredPosition, _rectTransform.GetRectTransformInformation("初始").anchorPosition);
            if (length <= 1.0f)
            {
                Sound.Play("settlement.seg/audio/sound/sfxcggg01139.ogg", false);
                backtion?.Invoke();
            }
            else
            {
                Sound.Play("settlement.seg/audio/sound/sfxcggg01139.ogg", false);
                _rectTransform.DOLocalRotate(new Vector3(0f, 180f, 900), length / 727f * 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(gameObject);
                _rectTransform.DOAnchorPos(_rectTransform.GetRectTransformInformation("初始").anchorPosition, length / 727f * 0.5f).SetLink(gameObject).OnComplete(() => { transform.rotation = Quaternion.Euler(0f, 0, 0f); backtion?.Invoke(); });
            }

        }

        public float ShowProp()
        {
            // If no ComplexData is present, a constant curve is used in place of each named curve.
            var Curve = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("climbTreeJump") : AnimationCurve.Constant(0, 1.0f, 0);
            var Curve1 = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("pcPositionCure") : AnimationCurve.Constant(0, 1.0f, 0);
            transform.DOKill();
            transform.DOScale(Vector3.one, 1.0f).SetLink(gameObject).SetEase(Curve);
            transform.DOLocalRotate(new Vector3(0f, 360, 0f), 0.5f, RotateMode.FastBeyond360).SetEase(Curve1).SetLink(gameObject).OnComplete(() => { transform.rotation = Quaternion.Euler(0f, 0, 0f); });
            // This returns the 0.5 s spin time, not the 1 s scale time.
            return 0.5f;
        }

        /// <summary>
        /// The props leave 0.1 s apart, so the return value covers the last arrival. For example,
        /// with 3 props and duration 1 it returns 1 + 0.1*2 = 1.2.
        /// </summary>
        public float DoFlyToSpriteLand(Vector3 targetPos, float duration, float showScale)
        {
            if (_rewardBroadcast != null)
            {
                _rewardBroadcast.ShowBroadcast(false, 0.5f);
            }
            PropListToFly(targetPos, duration).Forget();
            return duration + 0.1f * (_propList.Count - 1);
        }

        /// <summary>
        /// The seed cart and the wardrobe are saved as 精灵之家道具 unlocks. Other seed draws store a
        /// random count of 1–3 for _currentHlToolDes, and other wardrobe draws save a wardrobe
        /// unlock. In every case the "抽卡奖励" marker is added.
        /// </summary>
        private void SaveDate()
        {
            if (_propId == HlToolDes.种植区_新家具_种子车.ToString() || _propId == HlToolDes.卧室_家具_衣柜.ToString())
            {
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").AddUnlockToolData(_propId, HlToolType.精灵之家道具, true, true, true);
            }
            else
            {
                switch (_drawType)
                {
                    case DrawCardType.学习限制:
                    case DrawCardType.精灵岛推送:
                        _rewardCout = Random.Range(1, 4);
                        AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlSaveTowerTool(_currentHlToolDes, true, _rewardCout, true);
                        break;
                    default:
                        AppCore.Facade.GetProxy<GameProxy>("GameProxy").AddUnlockToolData(_propId, HlToolType.衣柜道具, true, true, true);
                        break;
                }
            }
            AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").newSpriteForMap.Add("抽卡奖励");
        }

        private async UniTaskVoid PropListToFly(Vector3 targetPos, float duration)
        {
            // Goes backwards, so the clones fly before PropImage, which sits at index 0; a
            // canceled token ends the loop early.
            for (int i = _propList.Count - 1; i >= 0; --i)
            {
                FlyGameObject(_propList[i].gameObject, targetPos, duration);
                await UniTask.DelaySeconds(0.1f, cancellationToken: Token).SuppressCancellationThrow();
            }
        }

        private void FlyGameObject(GameObject item, Vector3 targetPos, float duration)
        {
            Sound.Play("_com/audio/sound/sfxcgty01039.ogg", false);
            item.transform.DOScale(0.2f, duration).SetEase(Ease.Linear).SetLink(gameObject);
            // When each item arrives it is hidden and a landing sound plays.
            _curveMover = CurveMover.Move(item, targetPos, Vector3.up, duration, (() => { item.SetActive(false); Sound.Play("_com/audio/sound/sfxcgty01040.ogg", false); }), 0.5f);
        }

        /// <summary>
        /// Turns the card into a bare prop display: PropImage joins the fly list, the back, front
        /// image, question mark and word card are hidden, the material is cleared and the card
        /// moves down 140 units. It reads _rewardCout, so it must run after InitDate.
        /// </summary>
        public void RemoveOutline()
        {
            _propList.Add(PropImage);
            Bei_mian.SetActive(false);
            Zheng_mian_Image.enabled = false;
            Questionmark.gameObject.SetActive(false);
            Wordcard.SetActive(false);
            PropImage_Image.material = null;
            transform.localPosition -= new Vector3(0f, 140f, 0f);
            switch (_drawType)
            {
                case DrawCardType.学习限制:
                case DrawCardType.精灵岛推送:
                    // The seed cart and the wardrobe are single rewards, so only seed draws get
                    // extra copies.
                    if (_propId != HlToolDes.种植区_新家具_种子车.ToString() && _propId != HlToolDes.卧室_家具_衣柜.ToString())
                    {
                        CreateReawrd(_rewardCout);
                    }
                    break;
                default:
                    break;
            }
            if (_rewardBroadcast != null)
            {
                _rewardBroadcast.ShowBroadcast(true, 0.5f);
            }

        }

        /// <summary>
        /// PropImage takes the layout key of count followed by 0, and each clone takes count
        /// followed by its index; for example, count 3 gives "30", "31" and "32", which makes two
        /// clones.
        /// </summary>
        private void CreateReawrd(int count)
        {
            if (count < 1)
            {
                return;
            }
            PropImage.transform.SetLocalTransformInfo(count.ToString() + 0.ToString());
            for (int i = 1; i < count; i++)
            {
                GameObject instNude = UnityEngine.Object.Instantiate(PropImage, PropImage.transform.parent);
                _propList.Add(instNude);
                instNude.transform.SetLocalTransformInfo(count.ToString() + i.ToString());
            }
        }

        /// <summary>
        /// Only scales the card to zero; the caller calls Hide afterward if the card should be
        /// deactivated.
        /// </summary>
        public void HideCard(float duration)
        {
            transform.DOScale(Vector3.zero, duration).SetEase(Ease.OutQuint).SetLink(gameObject);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the last curve mover so it does not outlive the widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_curveMover != null)
            {
                UnityEngine.Object.Destroy(_curveMover);
            }
        }
    }
}
