/*
 * Runs a weighted prize wheel. InitTurnTable builds a wheel of 3 to 6 slots from
 * HlChallengeTowerProxy state, or from a cheat override. StartInteractive plays a prompt and, one
 * second later, allows a single click and starts an arrow hint; that click spins the wheel onto a
 * randomly weighted slot. When the spin ends, the prize is recorded through the proxies, and half
 * a second later ShowProp or ShowSpecialProp clones and animates it, then sends a notification
 * that passes control on. ClearTurnTable or CompleteTurnTable tears down what the spin created;
 * shared state (_tempIndex, _showProps, _currentChooseEffect) means InitTurnTable must precede a
 * spin, and a spin must precede GetCurrentGiftData.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Child objects are looked up by path string in InitFinder and Initialize, so those paths must
    /// match the prefab hierarchy.
    /// </summary>
    public class HlTowerTurnTableWidget : BaseWidget
    {
        /// <summary>
        /// Item widgets of the current wheel in slot order; index i matches dataList[i] and child i
        /// + 1 of _currentTurnTableParent.
        /// </summary>
        private List<HlTowerTurnTableItemWidget> _items;
        /// <summary>
        /// Parent of the active wheel's slots and of its highlight holder; StartTurn rotates it.
        /// </summary>
        private Transform _currentTurnTableParent;
        /// <summary>
        /// Highlight holder for the active wheel size, taken from _chooseEffects by slot count in
        /// InitTurnTable.
        /// </summary>
        private GameObject _currentChooseEffect;
        private HlChallengeTowerProxy _towerProxy;
        /// <summary>
        /// One highlight holder per wheel size: index 0 for 3 slots through index 3 for 6 slots.
        /// </summary>
        private GameObject[] _chooseEffects;
        /// <summary>
        /// Objects shown after a spin: clones made by LoadProp, or objects found inside one clone
        /// in ShowSpecialProp; ClearTurnTable destroys them.
        /// </summary>
        private GameObject[] _showProps;
        /// <summary>
        /// Slot won by the latest spin, read by ShowProp, ShowSpecialProp and GetCurrentGiftData.
        /// </summary>
        private int _tempIndex;
        private bool _hasGetFurniture;
        /// <summary>
        /// Set one second after StartInteractive and cleared by the first accepted click, so each
        /// StartInteractive allows one spin.
        /// </summary>
        private bool _isCanClick;
        /// <summary>
        /// Copied from isFirstQuestion; the first finished spin clears it here and in both proxies.
        /// </summary>
        private bool _isForceFlower;
        /// <summary>
        /// Holds whichever guide sequence is current, the 3 second delay from StartGuide or the
        /// looping arrow from RotateArrow, so StopGuide can kill either one.
        /// </summary>
        private Tween _guideTween;

        /// <summary>
        /// When not empty, the next InitTurnTable overrides every slot's gift with this name and
        /// then resets it to empty.
        /// </summary>
        public string CheatItemName { get; set; } = string.Empty;
        /// <summary>
        /// Overwritten from GameProxy before every read, so the initial true is never used.
        /// </summary>
        private bool _isFirstFlowerTool = true;
        /// <summary>
        /// Like _isFirstFlowerTool, reassigned from GameProxy before it is read.
        /// </summary>
        private bool _isFirstGetForceRightTool = true;

        protected override void Initialize()
        {
            base.Initialize();
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            _isForceFlower = _towerProxy.isFirstQuestion;
            _items = new List<HlTowerTurnTableItemWidget>();
            // The whole widget is the click target; OnClick drops clicks until StartInteractive
            // enables them.
            gameObject.OnClick(OnClick);

            // Slot count minus 3 selects the entry, so four entries cover wheels of 3 to 6 slots.
            _chooseEffects = new GameObject[4];
            // The special 3-slot wheel uses its own highlight; InitTurnTable and ClearTurnTable
            // branch on the same flag.
            if (_towerProxy.isSpecialWithSpriteHouse)
            {
                _chooseEffects[0] = FindObject("3格特殊装盘/抽中展示特效_3格_Holder", transform);
            }
            else
            {
                _chooseEffects[0] = FindObject("3格装盘/抽中展示特效_3格_Holder", transform);
            }
            _chooseEffects[1] = FindObject("4格装盘/抽中展示特效_4格_Holder", transform);
            _chooseEffects[2] = FindObject("5格装盘/抽中展示特效_5格_Holder", transform);
            _chooseEffects[3] = FindObject("6格装盘/抽中展示特效_6格_Holder", transform);
        }

        public void InitTurnTable()
        {
            // Activated at zero scale; no method in this class scales it back up.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            // Only empties the list; ClearTurnTable disposes the widgets before this runs again.
            _items.Clear();
            List<HlTowerGiftData> dataList = new List<HlTowerGiftData>();

            // Three 小红花 slots of 1, 3 and 5 flowers with rate 33 each; the rates sum to 99, the
            // highest roll GetPropIndex can make, so every roll lands on a slot.
            if (_towerProxy.isSpecialWithSpriteHouse)
            {
                XPI.Log.Info("精灵之家还没有解锁 特殊抽取 只抽小红花");
                dataList = new List<HlTowerGiftData>
                {
                    new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 1, 33, -60, 11, 240, HlToolDes.空位),
                    new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 3, 33, 56, 116, 120, HlToolDes.空位),
                    new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 5, 33, 176, 244, 0, HlToolDes.空位)
                };
            }
            else
            {
                XPI.Log.Info("精灵之家已经解锁了 正常抽取吧");
                // canGetTool picks between a spread of weights and a layout in which only the 建筑
                // slot carrying growingArea has a non-zero rate.
                bool canGetTool = _towerProxy.CheckIsGotGrowingAreaTool();
                switch (_towerProxy.GetCurrentBossIndex())
                {
                    //1-2
                    case 0:
                    case 1:
                        // Rates here are 10, 45 and 45: rolls 1–10 hit 换题, 11–55 the seed slot and
                        // 56–99 小红花.
                        if (canGetTool)
                        {
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 10, -60, 11, 240, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 45, 56, 116, 120, _towerProxy.GetGiftSeedType()),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 1, 45, 176, 244, 0, HlToolDes.空位)
                            };
                        }
                        else
                        {
                            // Rates 0, 99 and 0: every roll from 1 to 99 first reaches the running
                            // sum at index 1, so this wheel always stops on the 建筑 slot.
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 0, -60, 11, 240, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.建筑, 1, 99, 56, 116, 120, _towerProxy.growingArea),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 1, 0, 176, 244, 0, HlToolDes.空位)
                            };
                        }
                        break;
                    //3-4-5
                    case 2:
                    case 3:
                    case 4:
                        if (canGetTool)
                        {
                            // Two seed tool types are taken for the two 种子 slots; the array must
                            // hold at least two entries.
                            HlToolDes[] toolTypes = _towerProxy.GetTwoGiftSeedType();
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 10, -70, -20, 258, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 30, 20, 70, 168, toolTypes[0]),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 30, 110, 160, 76.7f, toolTypes[1]),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 3, 30, 200, 250, -15, HlToolDes.空位)
                            };
                        }
                        else
                        {
                            // Only the 建筑 slot has a non-zero rate (99), so the spin always lands
                            // there.
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 0, -70, -20, 258, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 0, 20, 70, 168, _towerProxy.GetGiftSeedType()),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.建筑, 1, 99, 110, 160, 76.7f, _towerProxy.growingArea),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 3, 0, 200, 250, -15, HlToolDes.空位),
                            };
                        }
                        break;
                    //6-9
                    default:
                        // Rates 10, 25, 25, 25 and 25 give running sums 10, 35, 60, 85 and 110, so
                        // the last slot wins only on rolls 86–99.
                        if (canGetTool)
                        {
                            HlToolDes[] toolTypes = _towerProxy.GetTwoGiftSeedType();
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 10, -24, 18, 210, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.谢谢参与, 1, 25, 48, 92, 137, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 25, 123, 165, 66, toolTypes[0]),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 25, 196, 235, -6, toolTypes[1]),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 3, 25, 270, 306, -80, HlToolDes.空位)
                            };
                        }
                        else
                        {
                            // As in the other branches, 99 on the 建筑 slot and 0 elsewhere means
                            // every spin ends on growingArea.
                            dataList = new List<HlTowerGiftData>()
                            {
                                new HlTowerGiftData(HlTowerTurnTableGiftType.换题, 1, 0, -24, 18, 210, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.谢谢参与, 1, 0, 48, 92, 137, HlToolDes.空位),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.种子, 1, 0, 123, 165, 66, _towerProxy.GetGiftSeedType()),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.建筑, 1, 99, 196, 235, -6, _towerProxy.growingArea),
                                new HlTowerGiftData(HlTowerTurnTableGiftType.小红花, 3, 0, 270, 306, -80, HlToolDes.空位)
                            };
                        }
                        break;
                }
            }
            

            // The cheat overrides gift type and tool on every slot, so the spin yields the cheated
            // prize wherever it stops.
            if (!string.IsNullOrEmpty(CheatItemName))
            {
                // Any name other than the three matched below is treated as 食物.
                HlTowerTurnTableGiftType giftType = HlTowerTurnTableGiftType.食物;
                if (CheatItemName.Equals("换题"))
                {
                    giftType = HlTowerTurnTableGiftType.换题;
                }
                else if (CheatItemName.Equals("小红花"))
                {
                    giftType = HlTowerTurnTableGiftType.小红花;
                }
                else if (CheatItemName.Contains("种子"))
                {
                    giftType = HlTowerTurnTableGiftType.种子;
                }
                // Rates and angles are kept; only gift type and tool type are changed.
                for (int i = 0; i < dataList.Count; i++)
                {
                    HlTowerGiftData itemData = dataList[i];
                    itemData.giftType = giftType;
                    if (giftType == HlTowerTurnTableGiftType.食物 || giftType == HlTowerTurnTableGiftType.种子)
                    {

                        // Case-sensitive parse as an HlToolDes name; on failure the slot keeps its
                        // tool type and an error is logged.
                        if (Enum.TryParse(CheatItemName, false, out HlToolDes _))
                        {
                            itemData.toolType = ChineseCharacterUtility.GetEnumByString<HlToolDes>(CheatItemName);
                        }
                        else
                        {
                            XPI.Log.Error("CheatItemName 输入不配对" + CheatItemName);
                        }
                    }
                    else
                    {
                        // 换题 and 小红花 carry no tool.
                        itemData.toolType = HlToolDes.空位;
                    }
                }

                // Reset so the override applies to one wheel only.
                CheatItemName = string.Empty;
            }

            // Slot count selects the holder: 3 entries use index 0, 5 entries index 2; the
            // holder's parent is the wheel that gets shown and spun.
            _currentChooseEffect = _chooseEffects[dataList.Count - 3];
            _currentTurnTableParent = _currentChooseEffect.transform.parent;
            for (int i = 0; i < dataList.Count; i++)
            {
                // Slot widgets are bound to children starting at index 1, so child 0 never gets a
                // slot.
                HlTowerTurnTableItemWidget item = AddWidget<HlTowerTurnTableItemWidget>(_currentTurnTableParent.GetChild(i + 1));
                item.InitItemData(dataList[i]);
                _items.Add(item);
            }

            _currentTurnTableParent.gameObject.SetActive(true);
        }

        public void StartInteractive(int count, int maxCount)
        {
            // Picks the prompt from count and maxCount: maxCount 1 always plays 00266, maxCount 2
            // plays 00323 only when count is 1, larger maxCounts play 00324 for count 1, 00353 for
            // count 2 and 00266 otherwise.
            switch (maxCount)
            {
                case 1:
                    Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00266.ogg");
                    break;
                case 2:
                    Audio.Voice.Play(count == 1 ? "homelandchallengetower.seg/audio/voice/vjld00323.ogg" : "homelandchallengetower.seg/audio/voice/vjld00266.ogg");
                    break;
                default:
                    switch(count)
                    {
                        case 1:
                            Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00324.ogg");
                            break;
                        case 2:
                            Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00353.ogg");
                            break;
                        default:
                            Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00266.ogg");
                            break;
                    }
                    
                    break;
            }

            // If CurrentScene or its Time is null, the timeout is never added, clicks stay
            // disabled and the guide never starts.
            SGlobal.CurrentScene?.Time?.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isCanClick = true;
                StartGuide();
            }, 1f);
        }

        private void StartGuide()
        {
            // When HlHasTowerTurntableGuide is true, the arrow loop begins after a 3 second
            // sequence; otherwise it begins at once.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlHasTowerTurntableGuide())
            {
                // If StopGuide runs during these 3 seconds, this sequence is killed and
                // RotateArrow never runs.
                _guideTween = DOTween.Sequence()
                .AppendInterval(3)
                .AppendCallback(RotateArrow)
                .SetLink(_rotateArrow);
            }               
            else
                RotateArrow();
        }

        private void StopGuide()
        {
            if (_guideTween != null)
            {
                // Kill(false) stops the tween without completing it, so pending callbacks such as
                // RotateArrow do not fire.
                _guideTween.Kill(false);
                _guideTween = null;
            }
            // Runs even with no tween, so the arrow is always hidden after a spin starts or on
            // dispose.
            _rotateArrow.SetActive(false);
        }

        private void RotateArrow()
        {
            Transform tf = _rotateArrow.transform;
            // The arrow starts at 60 degrees and turns back to 0 in each cycle.
            tf.localEulerAngles = Vector3.forward * 60;
            // Each cycle shows the arrow, rotates it for 1.4 s, waits 0.2 s and hides it;
            // SetLoops(-1) repeats this until StopGuide kills it or the arrow object is destroyed.
            _guideTween = DOTween.Sequence()
            .Append(DOTween.Sequence().AppendCallback(() =>
            {
                _rotateArrow.SetActive(true);
            })
            .Append(tf.DOLocalRotate(Vector3.zero, 1.4f).SetLink(_rotateArrow)).AppendInterval(0.2f)
            .AppendCallback(() =>
            {
                _rotateArrow.SetActive(false);
            }))
            .SetLoops(-1)
            .SetLink(_rotateArrow);
        }

        private void OnClick()
        {
            if (!_isCanClick)
                return;
            // Cleared before the spin, so taps during the 5 second rotation are ignored.
            _isCanClick = false;
            StartTurn();
        }

        private int GetPropIndex()
        {
            // Integer Random.Range excludes its upper bound, so rate is 1–99, and the first slot
            // whose running sum of rates reaches rate wins; with rates 10, 45, 45 a roll of 30
            // gives sums 10 then 55, choosing index 1.
            int rate = UnityEngine.Random.Range(1, 100);
            int count = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                count += _items[i].GetCurrentData().rate;
                if (rate <= count)
                {
                    return i;
                }
            }
            // -1 comes back only when the rates sum to less than the roll.
            return -1;
        }

        private void StartTurn()
        {
            StopGuide();
            // The prize is chosen before any motion; the rotation is then aimed at that slot's
            // angle range.
            _tempIndex = GetPropIndex();
            HlTowerGiftData giftData = _items[_tempIndex].GetCurrentData();
            // -4 adds four full turns backwards, -1440 degrees; a slot angle of 30 gives a target
            // of -1410.
            int roundCount = -4;
            float targetAngle = UnityEngine.Random.Range(giftData.minAngle, giftData.maxAngle) + 360 * roundCount;
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02024.ogg");

            Vector3 hasRotate = Vector3.forward * targetAngle;
            // The frame and the wheel turn by the same angle over the same 5 s with OutCubic, so
            // they stay aligned.
            _bgOutObj.transform.DOLocalRotate(hasRotate, 5, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).SetLink(_bgOutObj);
            // FastBeyond360 makes the tween travel the whole -1440 offset instead of taking the
            // shortest path.
            _currentTurnTableParent.DOLocalRotate(hasRotate, 5, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // Completion work runs only after the rotation ends, and it is skipped if the
                // wheel object is destroyed first, through SetLink.
                _towerProxy.AddGiftCount(giftData.toolType);
                // The highlight is turned to the won slot's effectAngle inside the already rotated
                // wheel.
                _currentChooseEffect.transform.localEulerAngles = Vector3.forward * giftData.effectAngle;

                EffectManager.ShowHolders(_currentChooseEffect.name, _currentChooseEffect.gameObject);
                GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

                // 食物 and 种子 are stored as tower tools, 建筑 is unlocked as a 精灵之家道具 item; 换题, 小红花
                // and 谢谢参与 record only the AddGiftCount above.
                if (giftData.giftType.Equals(HlTowerTurnTableGiftType.食物) || giftData.giftType.Equals(HlTowerTurnTableGiftType.种子))
                {
                    _towerProxy.HlSaveTowerTool(giftData.toolType);
                }
                else if (giftData.giftType.Equals(HlTowerTurnTableGiftType.建筑))
                {
                    _towerProxy.AddUnlockToolData(giftData.toolType.ToString(), HlToolType.精灵之家道具);
                }

                // The first finished spin clears the first-question flag locally, in the tower
                // proxy and in GameProxy.
                if (_isForceFlower)
                {
                    _isForceFlower = false;
                    _towerProxy.isFirstQuestion = false;
                    gameProxy.HlCompleteTowerIsFirstQuestion();
                }

                // The display step waits 0.5 s after the wheel stops; the special wheel shows
                // flowers inside one clone, the normal wheel clones the prize per count.
                if (_towerProxy.isSpecialWithSpriteHouse)
                {
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ShowSpecialProp, 0.5f); ;
                }
                else
                {
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ShowProp, 0.5f); ;
                }


                // Counted for every finished spin, whatever the prize.
                gameProxy.HlAddTurnTableCount();
            }).SetLink(_currentTurnTableParent.gameObject);
        }

        private void ShowSpecialProp() 
        {
            // The won slot is cloned under the widget, enlarged to 1.6 and centred; its flower
            // children become the shown props.
            GameObject copyObj = GameObject.Instantiate(_items[_tempIndex].gameObject, transform);
            copyObj.transform.localScale = Vector3.one * 1.6f;
            copyObj.transform.localPosition = Vector3.zero;
            copyObj.transform.localEulerAngles = Vector3.zero;
            HlTowerGiftData itemData = _items[_tempIndex].GetCurrentData();
            // count is 1, 3 or 5 on the special wheel; objects named "花 (1)" up to "花 (count)"
            // must exist inside the clone.
            _showProps = new GameObject[itemData.count];
            GameObject[] trailEffects = new GameObject[itemData.count];
            for (int i = 0; i < itemData.count; i++)
            {
                _showProps[i] = FindObject($"花 ({i + 1})", copyObj.transform);
                // Each flower gets a trail-effect clone at scale 156, shown only when that flower
                // flies away.
                Transform effectTF = GameObject.Instantiate(_trailEffect, _showProps[i].transform).transform;
                effectTF.SetParent(_showProps[i].transform);
                effectTF.LocalIdentity();
                effectTF.localScale = Vector3.one * 156;
                trailEffects[i] = effectTF.gameObject;
            }

            float toolTime = 0f;
            float targetScale = 1f;
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // The first-flower flag is read and marked done here; the same voice plays either way.
            _isFirstFlowerTool = gameProxy.HLIsFirstGetFlowerTool();
            if (_isFirstFlowerTool)
            {
                _isFirstFlowerTool = false;
                gameProxy.HlCompleteFirstGetFlowerTool();
            }
            // The voice clip length sets how long each flower is held before it flies.
            toolTime = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00271.ogg").Length;

            _showToolMaskObj.SetActive(true);
            _showEffect.transform.SetParent(copyObj.transform);
            _showEffect.transform.LocalIdentity();
            // targetScale is 1 here, so the show effect is at scale 100 on the clone.
            _showEffect.transform.localScale = targetScale * 100 * Vector3.one;
            EffectManager.ShowHolders(_showEffect.name, _showEffect);

            // Squash then stretch: 0 → (1.25, 0.9) → 1 → (1.05, 0.95) → 1 over 0.425 s, then a
            // hold of voice length plus 0.5 s.
            Vector3 scale1 = new Vector3(1.25f, 0.9f, 1) * targetScale;
            Vector3 scale2 = Vector3.one * targetScale;
            Vector3 scale3 = new Vector3(1.05f, 0.95f, 1) * targetScale;
            for (int i = 0; i < _showProps.Length; i++)
            {
                GameObject itemObj = _showProps[i];
                itemObj.GetComponent<Canvas>().sortingOrder = 8;
                GameObject trailEffect = trailEffects[i];
                Transform itemTf = itemObj.transform;
                itemTf.localScale = Vector3.zero;
                // Only the last flower passes true, so receivers can tell when the final flower
                // has been sent.
                bool isLastObj = i >= _showProps.Length - 1;
                // SetDelay(i * 0.1) staggers the flowers by 0.1 s each; SetLink ends the sequence
                // if the flower object is destroyed.
                DOTween.Sequence()
                    .Append(itemTf.DOScale(scale1, 0.075f).SetEase(Ease.OutQuad).SetLink(itemObj))
                    .Append(itemTf.DOScale(scale2, 0.1f).SetEase(Ease.OutBack).SetLink(itemObj))
                    .Append(itemTf.DOScale(scale3, 0.15f).SetEase(Ease.OutQuad).SetLink(itemObj))
                    .Append(itemTf.DOScale(scale2, 0.1f).SetEase(Ease.OutBack).SetLink(itemObj))
                    .AppendInterval(toolTime + 0.5f)
                    .AppendCallback(() =>
                    {
                        // The show effect is moved back under the widget before the clone holding
                        // it can be destroyed in ClearTurnTable.
                        _showEffect.transform.SetParent(this.transform);
                        EffectManager.HideHolders(_showEffect.name, _showEffect);
                        EffectManager.ShowHolders(trailEffect.name, trailEffect);
                        AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar", itemTf, 1, HlBuildingType.挑战塔, isLastObj);
                    })
                    .SetDelay(i * 0.1f)
                    .SetLink(itemObj);
            }
        }

        private void ShowProp()
        {
            // The won slot widget's object is the template for the clones.
            GameObject itemObj = _items[_tempIndex].gameObject;
            HlTowerGiftData itemData = _items[_tempIndex].GetCurrentData();
            // 谢谢参与 creates no clones and returns early in the switch below, so trailEffects stays
            // null only on that path.
            GameObject[] trailEffects = itemData.giftType == HlTowerTurnTableGiftType.谢谢参与 ? null : LoadProp(itemObj, itemData.count);
        
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02025.ogg");
            float toolTime = 0f;
            // Display scale is 2 for 小红花 and 换题 and 3 for 种子, 食物 and 建筑.
            float targetScale = 2f;
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Each case sets rotation of the clones and the hold time, and updates first-time
            // flags for 小红花 and 换题.
            switch (itemData.giftType)
            {
                case HlTowerTurnTableGiftType.小红花:
                    for (int i = 0; i < _showProps.Length; i++)
                    {
                        _showProps[i].transform.localEulerAngles = new Vector3(0, 0, 45);
                    }
                    _isFirstFlowerTool = gameProxy.HLIsFirstGetFlowerTool();
                    if (_isFirstFlowerTool)
                    {
                        _isFirstFlowerTool = false;
                        gameProxy.HlCompleteFirstGetFlowerTool();
                    }
                    // The voice clip length becomes the hold time before the prize flies off.
                    toolTime = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00271.ogg").Length;
                    break;
                case HlTowerTurnTableGiftType.换题:
                    for (int i = 0; i < _showProps.Length; i++)
                    {
                        _showProps[i].transform.localEulerAngles = Vector3.zero;
                    }
                    _isFirstGetForceRightTool = gameProxy.HLIsFirstGetForceRightTool();
                    if (_isFirstGetForceRightTool)
                    {
                        _isFirstGetForceRightTool = false;
                        gameProxy.HlCompleteFirstGetForceRightTool();
                    }
                    toolTime = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00272.ogg").Length;
                    break;
                case HlTowerTurnTableGiftType.种子:
                case HlTowerTurnTableGiftType.食物:
                    targetScale = 3f;
                    // Set for 种子, 食物 and 建筑 and not read again in this class.
                    _hasGetFurniture = true;
                    for (int i = 0; i < _showProps.Length; i++)
                    {
                        _showProps[i].transform.localEulerAngles = Vector3.zero;
                    }
                    // The value returned by ReadToolShowName is used as the hold time, as the
                    // voice length is in the other cases.
                    toolTime = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolShowName(itemData.toolType.ToString(), false);
                    break;
                case HlTowerTurnTableGiftType.建筑:
                    targetScale = 3f;
                    _hasGetFurniture = true;
                    for (int i = 0; i < _showProps.Length; i++)
                    {
                        GameObject showProp = _showProps[i];
                        showProp.transform.localEulerAngles = Vector3.zero;
                        // Building clones are resized to 160×160 before spacing is measured from
                        // sizeDelta below.
                        showProp.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 160);
                    }   
                    toolTime = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolShowName(itemData.toolType.ToString(), false);
                    break;
                case HlTowerTurnTableGiftType.谢谢参与:
                    toolTime = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00354.ogg").Length;
                    // Nothing is shown: after the voice plus 0.5 s the turntable is reported
                    // complete, unless the widget object is destroyed first.
                    DOTween.Sequence()
                    .AppendInterval(toolTime + 0.5f)
                    .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("homelandchallengetowercmds_complete_turntable");
                    }).SetLink(gameObject);
                    return;
                default:
                    break;
            }


            _showToolMaskObj.SetActive(true);
            // The show effect sits under the clones' parent, which is this widget's transform
            // since LoadProp clones under it.
            _showEffect.transform.SetParent(_showProps[0].transform.parent);
            _showEffect.transform.LocalIdentity();
            _showEffect.transform.localScale = targetScale * 100 * Vector3.one;
            EffectManager.ShowHolders(_showEffect.name, _showEffect);

            // spaceWith is width plus 2 and clones are 2 × spaceWith apart from -(n - 1) ×
            // spaceWith, so the row is centred: width 100 and 3 clones give -204, 0 and 204.
            float spaceWith = _showProps[0].GetComponent<RectTransform>().sizeDelta.x + 2f;
            float spaceWith2 = spaceWith * 2f;
            Vector3 startPos = Vector3.zero;
            startPos.x = -(_showProps.Length - 1) * spaceWith;
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Vector3 scale1 = new Vector3(1.25f, 0.9f, 1) * targetScale;
            Vector3 scale2 = Vector3.one * targetScale;
            Vector3 scale3 = new Vector3(1.05f, 0.95f, 1) * targetScale;
            for (int i = 0; i < _showProps.Length; i++)
            {
                GameObject propObj = _showProps[i];
                Transform itemTf = propObj.transform;
                RectTransform itemRT = propObj.GetComponent<RectTransform>();
                itemRT.anchoredPosition = startPos;
                itemRT.pivot = pivot;
                propObj.GetComponent<Canvas>().sortingOrder = 8;
                // The clone's first child is hidden for display.
                itemTf.GetChild(0).gameObject.SetActive(false);
                startPos.x += spaceWith2;
                itemTf.localScale = Vector3.zero;
                GameObject trailEffect = trailEffects[i];
                // Only the last prop carries true in the flower notification.
                bool isLastObj = i >= _showProps.Length - 1;
                DOTween.Sequence()
                    .Append(itemTf.DOScale(scale1, 0.075f).SetEase(Ease.OutQuad).SetLink(propObj))
                    .Append(itemTf.DOScale(scale2, 0.1f).SetEase(Ease.OutBack).SetLink(propObj))
                    .Append(itemTf.DOScale(scale3, 0.15f).SetEase(Ease.OutQuad).SetLink(propObj))
                    .Append(itemTf.DOScale(scale2, 0.1f).SetEase(Ease.OutBack).SetLink(propObj))
                    .AppendInterval(toolTime + 0.5f)
                    .AppendCallback(() =>
                    {
                        _showEffect.transform.SetParent(this.transform);
                        EffectManager.HideHolders(_showEffect.name, _showEffect);
                        EffectManager.ShowHolders(trailEffect.name, trailEffect);
                        // Each prop's callback sends its own notification, so a prize with count
                        // greater than 1 sends the complete or change-question notification once
                        // per prop.
                        switch (itemData.giftType)
                        {
                            case HlTowerTurnTableGiftType.小红花:
                                AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar", itemTf, 1, HlBuildingType.挑战塔, isLastObj);
                                break;
                            case HlTowerTurnTableGiftType.种子:
                            case HlTowerTurnTableGiftType.食物:
                            case HlTowerTurnTableGiftType.建筑:
                                AppCore.Facade.SendNotification("homelandchallengetowercmds_complete_turntable");
                                break;
                            default:
                                // 换题 reaches this branch, passing the prop transform to the
                                // change-question handler.
                                AppCore.Facade.SendNotification("homelandchallengetowercmds_get_new_change_question", itemTf);
                                break;
                        }
                    })
                    .SetDelay(i * 0.1f)
                    .SetLink(propObj);
            }
        }

        private GameObject[] LoadProp(GameObject itemObj, int count)
        {
            // Makes count clones of the slot under the widget, each with a trail-effect clone
            // scaled to 156, and replaces _showProps with the clones.
            GameObject[] trailEffects = new GameObject[count];
            _showProps = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                GameObject copyObj = GameObject.Instantiate(itemObj, transform);
                Transform effectTF = GameObject.Instantiate(_trailEffect, copyObj.transform).transform;
                effectTF.SetParent(copyObj.transform);
                effectTF.LocalIdentity();
                effectTF.localScale = Vector3.one * 156;
                trailEffects[i] = effectTF.gameObject;
                _showProps[i] = copyObj;
            }
            return trailEffects;
        }

        public void ClearTurnTable()
        {
            // Item widgets are disposed first; the wheel's child objects remain and are reused by
            // the next InitTurnTable.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].Dispose(false);
            }
            _items.Clear();

            // Only props from a finished display are destroyed; before the first display
            // _showProps is null and this is skipped.
            if (_showProps != null && _showProps.Length > 0)
            {
                if (_towerProxy.isSpecialWithSpriteHouse)
                {
                    // On the special wheel the props live inside one clone, so destroying the
                    // first prop's parent removes them together.
                    GameObject.Destroy(_showProps[0].transform.parent.gameObject, 0.1f);
                }
                else
                {
                    for (int i = 0; i < _showProps.Length; i++)
                    {
                        // Normal clones are destroyed 0.1 s apart: the first at once, the third
                        // after 0.2 s.
                        GameObject.Destroy(_showProps[i], 0.1f * i);
                    }
                }

            }

            _showToolMaskObj.SetActive(false);
            // Requires InitTurnTable to have set _currentChooseEffect.
            EffectManager.HideHolders(_currentChooseEffect.name, _currentChooseEffect.gameObject);
        }

        public void CompleteTurnTable()
        {
            // Hidden before cleanup; the 0.1 s delayed destroys in ClearTurnTable still run on
            // hidden objects.
            gameObject.SetActive(false);
            ClearTurnTable();

            // Puts the show effect back under the widget in case the 谢谢参与 path or an interrupted
            // display left it elsewhere.
            _showEffect.transform.SetParent(transform);
            _currentTurnTableParent.gameObject.SetActive(false);
        }

        public HlTowerGiftData GetCurrentGiftData()
        {
            // Returns the slot of the latest spin, so it is meaningful only after StartTurn has
            // chosen _tempIndex.
            return _items[_tempIndex].GetCurrentData();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills any running guide tween and hides the arrow.
            StopGuide();
        }


        #region finder
        /// <summary>
        /// Outer frame rotated with the wheel during a spin.
        /// </summary>
        private GameObject _bgOutObj;
        /// <summary>
        /// Arrow used by the guide animation.
        /// </summary>
        private GameObject _rotateArrow;
        /// <summary>
        /// Mask shown during a prize display and hidden by ClearTurnTable.
        /// </summary>
        private GameObject _showToolMaskObj;
        /// <summary>
        /// Show effect moved onto the displayed prize and back to the widget when the prize flies.
        /// </summary>
        private GameObject _showEffect;
        /// <summary>
        /// Template cloned once per displayed prop as its trail effect.
        /// </summary>
        private GameObject _trailEffect;
        #endregion

        #region 构造函数
        protected HlTowerTurnTableWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All lookups are relative to the widget's transform, by path name.
            _bgOutObj = FindObject("装盘框", transform);
            _rotateArrow = FindObject("箭头", transform);
            _showToolMaskObj = FindObject("ToolShowMask", transform);
            _showEffect = FindObject("通用展示效果01_UI层_Holder", transform);
            _trailEffect = FindObject("通用UI拖尾01_Holder", transform);
        }

        #endregion
    }
}
