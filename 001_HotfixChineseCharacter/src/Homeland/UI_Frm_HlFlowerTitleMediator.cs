/*
 * Drives the homeland flower counter bar, including its on-screen count, its slide in and out, its
 * shake, and the flower effects that fly to or from it. Notices listed in ListenNotices arrive in
 * HandleNotices, which unboxes their arguments and calls one private method each. Adding or
 * reducing flowers first changes the total held by GameProxy, then updates the text: UpdateFlower
 * sets it at once, while ReduceNum counts it down step by step. Flying flowers come from a pool of
 * instances that MoveFlower takes by index and ResetMoveFlower returns. _flyOutFlowersNum keeps
 * the camera lock open while overlapping cost runs are in progress.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;
using Vector3 = UnityEngine.Vector3;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlFlowerTitleMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base constant and is passed to the base constructor, so notices and lookups
        /// use this name.
        /// </summary>
        public new const string NAME = "UI_Frm_HlFlowerTitleMediator";
        /// <summary>
        /// Set once with an as cast in the constructor; most methods read the bar's widgets through
        /// it.
        /// </summary>
        private readonly UI_Frm_HlFlowerTitleView _view;
        /// <summary>
        /// Refetched on each reduction as the first child of the icon, then used to restart the
        /// deduction effect.
        /// </summary>
        private GameObject _flowerCostEffect;
        private bool _isShowPlayerInfo;
        /// <summary>
        /// Set only by ShowPlayerInfo when it is given a callback, and only the latest handle is
        /// kept; OnRemoved removes it so that callback cannot fire after removal.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Counts "精灵之家道具" cost runs in progress: each run adds one at its start and subtracts one
        /// at its end, and the camera lock and click mask close only when the count is back at
        /// zero.
        /// </summary>
        private int _flyOutFlowersNum = 0;

        /// <summary>
        /// A pool is searched for the first inactive entry and grows by instantiation when none is
        /// free; an entry stays taken from MoveFlower until ResetMoveFlower deactivates it.
        /// </summary>
        private List<GameObject> _moveFlowerPrefabs; //扣减飞往花瓣的小红花
        private GameProxy _gameProxy;
        /// <summary>
        /// Built once by ReduceShake with auto-kill off, so every later reduction replays the same
        /// tween.
        /// </summary>
        private Tween _hintTween;
        /// <summary>
        /// Degrees added per shake step; ReduceShake turns +5, then -10, then +5, which nets zero
        /// each loop.
        /// </summary>
        private float _hintRotate = 5;
        /// <summary>
        /// This is the base time unit for the shake steps, the spacing between spawned flowers and
        /// each count-down step; for example, ReduceNum lowers the text by one every 0.07 s.
        /// </summary>
        private float _hintTime = 0.035f;
        private bool _isReducing;
        /// <summary>
        /// A loop count of -1 makes DOTween repeat the shake until StopShake pauses it.
        /// </summary>
        private int _shakeNum = -1;
        /// <summary>
        /// Selects the shake axis in ReduceShake; Z maps to Vector3.forward, so the bar rotates in
        /// the screen plane.
        /// </summary>
        private AxisConstraint _rAxis = AxisConstraint.Z;

        public UI_Frm_HlFlowerTitleMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlFlowerTitleView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Removes only the last timeout stored by ShowPlayerInfo, and does nothing if no
            // callback was ever passed.
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time.Remove(_timeHandler);
            }
        }

        public override List<string> ListenNotices()
        {
            // Each name here needs a matching case in HandleNotices; a name listed without a case
            // is received and ignored.
            List<string> listenList = new List<string>();
            listenList.Add("homelandcmds_shake_flower_title");
            listenList.Add("homelandcmds_show_flower_title");
            listenList.Add("homelandcmds_hide_flower_title");
            listenList.Add("homelandcmds_update_flower_title");
            listenList.Add("homelandcmds_play_cost_and_trail_effect");
            listenList.Add("homelandcmds_get_flower_title_icon_trans");
            listenList.Add("homelandcmds_add_flower_title_flower_count");
            listenList.Add("homelandcmds_reduce_flower_title_flower_count");
            listenList.Add("homelandcmds_play_fly_flower_to_flower_bar");
            listenList.Add("homelandcmds_play_fly_flower_to_playerinfo");
            listenList.Add("homelandcmds_show_playerinfo");
            listenList.Add("homelandcmds_hide_playerinfo");
            listenList.Add("homelandcmds_show_add_flower_with_settlement");
            listenList.Add("_segmentsettlementcmds_one_flower_settlement_finish");

            return listenList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Arguments are unboxed with direct casts, so senders must pass the exact types, such
            // as a float rather than a double for the durations.
            switch (name)
            {
                case "homelandcmds_shake_flower_title":
                    ShakeTitle();
                    break;
                case "homelandcmds_show_flower_title":
                {
                    // An optional float sets the slide duration, and 0 jumps straight to the shown
                    // position.
                    if (args.Length != 0)
                    {
                        ShowTitle((float)args[0]);
                        break;
                    }
                    ShowTitle();
                    break;
                }
                case "homelandcmds_hide_flower_title":
                {
                    // This mirrors the show case; OnInitWidget calls HideTitle(0) to start the bar
                    // off screen.
                    if (args.Length != 0)
                    {
                        HideTitle((float)args[0]);
                        break;
                    }
                    HideTitle();
                    break;
                }
                case "homelandcmds_update_flower_title":
                    UpdateFlower();
                    break;
                case "homelandcmds_play_cost_and_trail_effect":
                    // The argument layout is cost, target position, type, then an optional widget
                    // and an optional deduction flag. With three arguments the widget is null and
                    // the flag is true, unlike the method's default of false.
                    HLFlowerTagBaseWight hLFlowerTagBaseWight = null;
                    var isNeedReducePerSecond = true;
                    if (args.Length == 4)
                    {
                        hLFlowerTagBaseWight = (HLFlowerTagBaseWight)args[3];
                    }
                    else if (args.Length == 5)
                    {
                        hLFlowerTagBaseWight = (HLFlowerTagBaseWight)args[3];
                        isNeedReducePerSecond = (bool)args[4];
                    }
                    PlayCostAndTrailEffect((int)args[0], (Vector3)args[1], (string)args[2], hLFlowerTagBaseWight, isNeedReducePerSecond);
                    break;
                case "homelandcmds_get_flower_title_icon_trans":
                    // GetFlowerTitleIconPos reacts to only one type string and ignores all others.
                    GetFlowerTitleIconPos((string)args[0]);
                    break;
                case "homelandcmds_add_flower_title_flower_count":
                    AddFlowerCount((int)args[0]);
                    break;
                case "homelandcmds_reduce_flower_title_flower_count":
                    ReduceFlowerCount((int)args[0]);
                    break;
                case "homelandcmds_play_fly_flower_to_flower_bar": //扣花动效飞往花栏，缩小动画+大小动画
                {
                    // A fourth argument is the completion flag; without it PlayFlyToFlowerBar uses
                    // false.
                    if (args.Length >= 4)
                    {
                        PlayFlyToFlowerBar((Transform)args[0], (int)args[1], (HlBuildingType)args[2], (bool)(args[3]));
                    }
                    else
                    {
                        PlayFlyToFlowerBar((Transform)args[0], (int)args[1], (HlBuildingType)args[2]);
                    }

                    break;
                }
                case "homelandcmds_play_fly_flower_to_playerinfo": //小红花效果飞往玩家信息栏，缩小动画
                    PlayFlyToPlayerInfo((Transform)args[0], (float)args[1], (int)args[2]);
                    break;
                case "homelandcmds_show_playerinfo": //显示玩家信息栏
                    ShowPlayerInfo();
                    break;
                case "homelandcmds_hide_playerinfo": //隐藏玩家信息栏
                    HidePlayerInfo();
                    break;
                case "homelandcmds_show_add_flower_with_settlement":
                    // Sends the icon's world position shifted 200 units along negative z as the
                    // place for the settlement display.
                    var showArgs = new object[]
                    {
                        _view.Icon_RectTransform.position + Vector3.back * 200
                    };
                    Facade.SendNotification("_segmentsettlementcmds_show_one_flower_settlement", showArgs);
                    break;
                // Once that display reports it is finished, one flower is added through the usual
                // add path and the proxy loads the given scene path.
                case "_segmentsettlementcmds_one_flower_settlement_finish":
                    AddFlowerCount(1);
                    var proxy = Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
                    proxy.LoadSceneNotUnloadSegmentCatalog("homelandpark.seg/homelandpark.unity");
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        /// <summary>
        /// Fetches GameProxy before UpdateFlower runs, shows the count, and hides the player-info
        /// widget. A true bool in data[0] starts the title hidden with no animation.
        /// </summary>
        public override void OnInitWidget()
        {
            _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
            var configProxy = Facade.GetProxy<ConfigProxy>("CommonProxy");
            // In a ChallengeTower scene the bar is moved to y 50 at once. PlayerInfo gets its own
            // overriding Canvas at order 7 on "Window Layer", and its collect effect goes at 8 so
            // the effect draws above it.
            if (configProxy != null && configProxy.GetActiveSceneName().Contains("ChallengeTower"))
            {
                _view.FlowerContainer_RectTransform.DOAnchorPosY(50, 0).SetLink(_view.FlowerContainer);
                var canvas = _view.PlayerInfo.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingLayerName = "Window Layer";
                canvas.sortingOrder = 7;
                _view.PlayerInfo_Widget.SetFlowerCollectEffectLayer(8);
            }


            UpdateFlower();
            _view.PlayerInfo_Widget?.gameObject.SetActive(false);

            if (_view.data != null && _view.data.Length > 0 && (bool)_view.data[0])
            {
                HideTitle(0);
            }
        }

        private void UpdateFlower()
        {
            // The proxy is fetched lazily, so this also works if a notice arrives before
            // OnInitWidget.
            if (_gameProxy == null)
            {
                _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
            }

            // Writes the proxy total directly; ReduceNum later parses this same text as its
            // starting value.
            _view.FlowerCount_TextMeshProUGUI.text = _gameProxy.HlGetFlowerCount().ToString();
        }

        private void ShakeTitle()
        {
            // Rotates to +20, then -20, then +15, and back to 0 over 0.3 s in total. SetTarget
            // lets the sequence be killed through the rect transform, and SetLink kills it with
            // the container.
            DOTween.Sequence()
                .Append(_view.FlowerContainer_RectTransform.DORotate(new Vector3(0, 0, 20), 0.05f).SetLink(_view.FlowerContainer))
                .Append(_view.FlowerContainer_RectTransform.DORotate(new Vector3(0, 0, -20), 0.1f).SetLink(_view.FlowerContainer))
                .Append(_view.FlowerContainer_RectTransform.DORotate(new Vector3(0, 0, 15), 0.1f).SetLink(_view.FlowerContainer))
                .Append(_view.FlowerContainer_RectTransform.DORotate(new Vector3(0, 0, 0), 0.05f).SetLink(_view.FlowerContainer))
                .SetTarget(_view.FlowerContainer_RectTransform)
                .SetLink(_view.FlowerContainer);
        }

        private void ShowTitle(float time = 0.2f)
        {
            // At y 67.7 the bar is on screen, and HideTitle moves it to -150.
            _view.FlowerContainer_RectTransform.DOAnchorPosY(67.7f, time).SetEase(Ease.OutQuad).SetLink(_view.FlowerContainer);
        }

        private void HideTitle(float time = 0.2f)
        {
            // Moving the view to the last sibling draws it above the other children of its parent
            // before it slides away.
            _view.transform.SetAsLastSibling();
            _view.FlowerContainer_RectTransform.DOAnchorPosY(-150, time).SetLink(_view.FlowerContainer);
        }

        /// <summary>
        /// 显示玩家信息界面
        /// </summary>
        private void ShowPlayerInfo(Action action = null)
        {
            // DOKill stops any slide still running, so a quick show after a hide does not fight
            // the earlier tween. The widget then slides to y 100 in 0.1 s.
            _view.PlayerInfo_Widget.SetHintPartActive(false);
            _view.PlayerInfo_Widget.UpdateInfo();
            _view.transform.SetAsLastSibling();
            _view.PlayerInfo_Widget.RectTransform.DOKill();
            _view.PlayerInfo_Widget.RectTransform.DOAnchorPosY(100, 0.1f).SetLink(_view.PlayerInfo);

            // The callback waits 0.1 s, the same as the slide, so it runs once the widget is in
            // place; its handle replaces any earlier one.
            if (action != null)
            {
                _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, action, 0.1f);
            }
        }

        /// <summary>
        /// 隐藏玩家信息界面
        /// </summary>
        private void HidePlayerInfo(float delayTime = 0)
        {
            // Kills any slide in progress, then moves the widget to y -200 over 0.25 s after the
            // given delay.
            _view.PlayerInfo_Widget.RectTransform.DOKill();
            _view.PlayerInfo_Widget.RectTransform.DOAnchorPosY(-200, 0.25f).SetDelay(delayTime).SetLink(_view.PlayerInfo);
        }

        /// <summary>
        /// Spawns up to six flowers one after another and runs the end-of-run work only after the
        /// last one. As an async void method it returns to HandleNotices at its first await. For
        /// example, a cost of 12 gives 6 flowers 0.035*2*12/6 = 0.14 s apart, and a cost of 3 gives
        /// 3 flowers 0.07 s apart.
        /// </summary>
        private async void PlayCostAndTrailEffect(int cost, Vector3 targetPos, string type, HLFlowerTagBaseWight widget, bool isReduceNum = false /*是否需要动态扣小红花数量*/)
        {
            if (_moveFlowerPrefabs == null)
            {
                _moveFlowerPrefabs = new List<GameObject>();
            }

            var isComplete = false;
            // At most 6 flowers fly no matter how large the cost. A cost of 0 spawns none, so the
            // method returns before opening any camera lock or click mask, and
            // ReduceFlowerCallBack does not fire.
            var spawnFlowerNum = cost >= 6 ? 6 : cost;
            if (spawnFlowerNum <= 0) return;
            // Only these two type strings open a camera lock and a click mask, and the matching
            // cases below close them.
            if (type.Equals("精灵之家道具"))
            {
                _flyOutFlowersNum++;
                Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", new object[] { "消耗小红花 PlayCostAndTrailEffect" });
                Facade.SendNotification("homelandcmds_show_click_mask");
            }
            else if (type.Equals("超市道具"))
            {
                Facade.SendNotification("hlsupermarketcameracmds_open_camera_lock_state", new object[] { "消耗小红花 PlayCostAndTrailEffect" });
                Facade.SendNotification("homelandsupermarketcmds_show_click_mask");
            }
            if (isReduceNum)
            {
                // Tells the widget how many flowers will land, so the per-landing deductions in
                // MoveFlower can be matched to it.
                widget?.ResetReducePerFlower(spawnFlowerNum);
            }

            //  飞扣掉的小红花个数处理
            for (var j = 0; j < spawnFlowerNum; j++)
            {
                MoveFlower(cost, targetPos, widget, isReduceNum, spawnFlowerNum);
                // isComplete turns true only on the final iteration, so all earlier iterations
                // just wait and continue.
                if (j >= spawnFlowerNum - 1)
                {
                    isComplete = true;
                }

                if (!isComplete)
                {
                    await UniTask.DelaySeconds(_hintTime * 2 * cost / spawnFlowerNum).SuppressCancellationThrow();
                    // The mediator may be removed during any await, so each one is followed by a
                    // Destroyed check before the view is touched.
                    if (Destroyed) return;
                    continue;
                }

                // The 0.5 s wait equals the flight time passed to CurveMover.Move, so the last
                // flower has about landed before the sound and the end notices.
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                if (Destroyed) return;

                Sound.Play("homeland.seg/audio/sound/sfxcgjld03009.ogg");

                switch (type)
                {
                    // Building unlocks report the building parsed from widget.targetName, then
                    // continue past ReduceFlowerCallBack; since this is the last iteration, the
                    // loop ends.
                    case "建筑解锁":
                    case "引导建筑解锁":
                        Facade.SendNotification("homelandmainlandcmds_flower_trail_effect_move_end", new object[] { ChineseCharacterUtility.GetEnumByString<HlBuildingType>(widget.targetName) });

                        continue;
                    case "精灵之家道具":
                        _flyOutFlowersNum--;
                        if (_flyOutFlowersNum == 0)
                        {
                            Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", new object[] { "消耗小红花 PlayCostAndTrailEffect" });
                            Facade.SendNotification("homelandcmds_hide_click_mask");
                        }

                        break;
                    case "超市道具":
                        Facade.SendNotification("hlsupermarketcameracmds_close_camera_lock_state", new object[] { "消耗小红花 PlayCostAndTrailEffect" });
                        Facade.SendNotification("homelandsupermarketcmds_hide_click_mask");
                        break;
                }

                // Runs once per cost run after the last flower, for every type except the two
                // building-unlock types.
                widget?.ReduceFlowerCallBack(); //回调
            }
        }

        /// <summary>
        /// Returns the index of the first inactive pooled flower, or creates one under the icon
        /// from CheatFlowerEffect. It gives -1 when the mediator is destroyed or the template is
        /// missing, and MoveFlower then skips that flower.
        /// </summary>
        private int GetMoveFlowerIndex()
        {
            if (Destroyed) return -1;
            for (var i = 0; i < _moveFlowerPrefabs.Count; i++)
            {
                if (!_moveFlowerPrefabs[i].activeInHierarchy)
                {
                    return i;
                }
            }

            if (_view == null || _view.CheatFlowerEffect == null)
            {
                return -1;
            }

            _moveFlowerPrefabs.Add(GameObject.Instantiate(_view.CheatFlowerEffect, _view.Icon_RectTransform));

            // Child 1 of each instance holds the trail effect, which the effect manager fills on
            // creation and again in MoveFlower.
            App.Main.EffectManager.ShowHolders("通用小红花拖尾_Holder", _moveFlowerPrefabs[_moveFlowerPrefabs.Count - 1].transform.GetChild(1).gameObject);
            return _moveFlowerPrefabs.Count - 1;
        }

        private void MoveFlower(int cost, Vector3 targetPos, HLFlowerTagBaseWight widget, bool isReduceNum, int flyNum)
        {
            if (Destroyed) return;
            var index = GetMoveFlowerIndex();
            if (index < 0)
            {
                return;
            }

            // Reparenting to the container's parent takes the flower out from under the icon
            // before it flies.
            _moveFlowerPrefabs[index].transform.SetParent(_view.FlowerContainer_RectTransform.parent);
            _moveFlowerPrefabs[index].SetActive(true);
            App.Main.EffectManager.ShowHolders("通用小红花拖尾_Holder", _moveFlowerPrefabs[index].transform.GetChild(1).gameObject);

            // The scale goes 1.3, then 1.7, then 1.3, over 0.5 s, the same length as the flight.
            DOTween.Sequence()
                .Append(_moveFlowerPrefabs[index].transform.DOScale(1.3f, 0.15f).SetEase(Ease.Linear))
                .Append(_moveFlowerPrefabs[index].transform.DOScale(1.7f, 0.2f).SetEase(Ease.Linear))
                .Append(_moveFlowerPrefabs[index].transform.DOScale(1.3f, 0.15f).SetEase(Ease.Linear))
                .SetLink(_moveFlowerPrefabs[index]);
            CurveMover.Move(_moveFlowerPrefabs[index], targetPos, 0.5f, () =>
            {
                // On landing the image and the trail and glow children are hidden, but the object
                // stays active, so the pool does not hand it out again yet.
                if (Destroyed) return;
                if (_moveFlowerPrefabs[index] == null) return;
                _moveFlowerPrefabs[index].GetComponent<Image>().enabled = false;
                if (_moveFlowerPrefabs[index].transform.GetChild(1).childCount > 0)
                {
                    Transform effectHolder = _moveFlowerPrefabs[index].transform.GetChild(1).GetChild(0);
                    effectHolder.Find("Eff_tuowei")?.gameObject.SetActive(false);
                    effectHolder.Find("Eff_tuowei (1)")?.gameObject.SetActive(false);
                    effectHolder.Find("Eff_guang")?.gameObject.SetActive(false);
                    effectHolder.Find("Eff_guangble")?.gameObject.SetActive(false);
                    effectHolder.Find("Eff_guangble (1)")?.gameObject.SetActive(false);
                }

                if (isReduceNum)
                {
                    // Each landing deducts _hintTime*cost/flyNum from the widget, so all landings
                    // add up to _hintTime*cost; for a cost of 12 and 6 flowers that is 0.07 per
                    // flower.
                    widget?.ReduceFlowerNum((_hintTime * cost) / flyNum);
                }

                // One second after landing, the flower at the captured index goes back to the
                // pool.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { ResetMoveFlower(index); }, 1);
            }, Random.Range(0.1f, 0.3f), Ease.Linear, false, false);
        }

        /// <summary>
        /// Undoes everything MoveFlower and the landing changed: parent, position, scale, image and
        /// effect children. Deactivating it is what makes GetMoveFlowerIndex treat it as free.
        /// </summary>
        private void ResetMoveFlower(int index)
        {
            if (Destroyed) return;
            if (_moveFlowerPrefabs[index] == null) return;
            _moveFlowerPrefabs[index].transform.SetParent(_view.Icon_RectTransform);
            _moveFlowerPrefabs[index].transform.localPosition = Vector3.zero;
            _moveFlowerPrefabs[index].transform.localScale = Vector3.one;
            _moveFlowerPrefabs[index].GetComponent<Image>().enabled = true;
            _moveFlowerPrefabs[index].SetActive(false);
            if (_moveFlowerPrefabs[index].transform.GetChild(1).childCount > 0)
            {
                Transform effectHolder = _moveFlowerPrefabs[index].transform.GetChild(1).GetChild(0);
                effectHolder.Find("Eff_tuowei")?.gameObject.SetActive(true);
                effectHolder.Find("Eff_tuowei (1)")?.gameObject.SetActive(true);
                effectHolder.Find("Eff_guang")?.gameObject.SetActive(true);
                effectHolder.Find("Eff_guangble")?.gameObject.SetActive(true);
                effectHolder.Find("Eff_guangble (1)")?.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// For "挑战塔复活" it sends the icon's RectTransform so the revive display can take its
        /// position from it; other types do nothing.
        /// </summary>
        private void GetFlowerTitleIconPos(string type)
        {
            if (type == "挑战塔复活")
            {
                Facade.SendNotification("homelandchallengetowercmds_start_reborn_show", _view.Icon_RectTransform);
            }
        }

        /// <summary>
        /// Flies a flower given by the caller to the icon and adds count to both the bar and the
        /// player-info widget. For 挑战塔 the flower shrinks to 0.4 while the bar's canvas rises to
        /// order 6, and it returns to 2 only on the turntable-complete path.
        /// </summary>
        private void PlayFlyToFlowerBar(Transform trans, int count, HlBuildingType buildingType, bool isNeedComplete = false /*是否转盘完成*/)
        {
            if (buildingType == HlBuildingType.挑战塔)
            {
                var scale = 0.4f;
                var flower = trans.gameObject;
                trans.DOScale(scale, 0.4f).SetLink(flower);
                ChangeFlowerBarLayer(6);
            }
            else
            {
                App.Main.EffectManager.ShowHolders("通用小红花拖尾_Holder", trans.Find("通用小红花拖尾_Holder").gameObject);
            }

            CurveMover.Move(trans.gameObject, _view.Icon_RectTransform.position, 0.5f, () =>
            {
                if (Destroyed) return;
                trans.localScale = Vector3.zero;
                AddFlowerCount(count);
                _view.PlayerInfo_Widget.AddFlower(count);

                // The & operator evaluates both sides, which gives the same result as && here;
                // only this path keeps the object and sends the completion notice 0.2 s later.
                if (buildingType == HlBuildingType.挑战塔 & isNeedComplete)
                {
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        ChangeFlowerBarLayer();
                        Facade.SendNotification("homelandchallengetowercmds_complete_turntable");
                    }, 0.2f);
                }
                else
                {
                    // Other flowers are already scaled to zero and are destroyed 2 s later.
                    GameObject.Destroy(trans.gameObject, 2);
                }
            }, 0.5f, null, false, false);
        }

        private void PlayFlyToPlayerInfo(Transform trans, float localScale, int count)
        {
            // Shrinks to the given scale while flying to the widget's flower point; on arrival it
            // adds the flowers and destroys the object after 1 s.
            trans.DOScale(localScale, 0.5f).SetLink(trans.gameObject);
            CurveMover.Move(trans.gameObject, _view.PlayerInfo_Widget.GetFlowerPointPosition(), 0.5f, () =>
            {
                // Returns early if the mediator, the flown transform or the view has gone away
                // during the 0.5 s flight.
                if (Destroyed || trans == null || _view == null) return;
                trans.localScale = Vector3.zero;
                GameObject.Destroy(trans.gameObject, 1);
                AddFlowerCount(count);
                _view?.PlayerInfo_Widget?.AddFlower(count);
            }, 0.5f, null, false, false);
        }

        private void AddFlowerCount(int count)
        {
            // Activates the add effect if it is hidden and replays it on each call, even when
            // count is 0.
            if (!_view.AddFlowerEffect.gameObject.activeInHierarchy)
            {
                _view.AddFlowerEffect.gameObject.SetActive(true);
            }

            _view.AddFlowerEffect_EffectHolder.Play();

            // The proxy total changes first, so UpdateFlower shows the new value and the
            // enough-flowers check sees it.
            Facade.GetProxy<GameProxy>("GameProxy").HlAddFlower(count);
            UpdateFlower();
            Facade.SendNotification("homelandcmds_check_flower_is_enough");
        }

        private void ReduceFlowerCount(int count)
        {
            // Non-positive counts are ignored, so no sound, effect or proxy change happens.
            if (count > 0)
            {
                Sound.Play("homeland.seg/audio/sound/sfxcgjld01013.ogg");
                _flowerCostEffect = _view.Icon_RectTransform.GetChild(0).gameObject;
                if (_flowerCostEffect != null)
                {
                    // Hiding the holders before showing them restarts the deduction effect even
                    // when it is already playing.
                    App.Main.EffectManager.HideHolders("小红花UI栏数字扣减特效", _flowerCostEffect);
                    App.Main.EffectManager.ShowHolders("小红花UI栏数字扣减特效", _flowerCostEffect);
                }

                _flowerCostEffect.gameObject.SetActive(true);
                // The proxy is reduced before ReduceFlower so its total becomes the count-down
                // target while the text still shows the old value.
                Facade.GetProxy<GameProxy>("GameProxy").HlReduceFlower(count);
                ReduceFlower();
                Facade.SendNotification("homelandcmds_check_flower_is_enough");
            }
        }

        //小红花栏从螺母砖机拿小红花，要多层级
        private void ChangeFlowerBarLayer(int layer = 2)
        {
            var canvas = _view.FlowerContainer.GetComponent<Canvas>();
            if (canvas)
            {
                canvas.sortingOrder = layer;
            }
        }

        #region 控制悬浮UI

        /// <summary>
        /// 扣减小红花整体展示 (扣减小红花时调用)
        /// </summary>
        private void ReduceFlower()
        {
            // Reads the total that GameProxy holds after the deduction and passes it to ReduceNum
            // as the count-down target.
            var showFlower = Facade.GetProxy<GameProxy>("GameProxy").HlGetFlowerCount(); //悬浮UI仍需显示的值
            if (!_isReducing)
            {
                ReduceShake();
            } //如果正在扣减则不触发扣减中的动画

            ReduceNum(showFlower);
        }

        /// <summary>
        /// 悬浮栏抖动
        /// </summary>
        private void ReduceShake()
        {
            // Each loop turns by p and back through -2p and p, and scales to 1.1 and back to 1,
            // taking 4*_hintTime = 0.14 s.
            var tran = _view.FlowerContainer.transform;
            Vector3 rotateAxis = default;
            switch (_rAxis)
            {
                case AxisConstraint.X:
                    rotateAxis = Vector3.right;
                    break;
                case AxisConstraint.Y:
                    rotateAxis = Vector3.up;
                    break;
                default:
                    rotateAxis = Vector3.forward;
                    break;
            }

            if (_hintTween == null)
            {
                var p = rotateAxis * _hintRotate;
                _hintTween = DOTween.Sequence()
                    .Append(tran.DOBlendableLocalRotateBy(p, _hintTime).SetEase(Ease.Linear))
                    .Join(tran.DOScale(1.1f, _hintTime))
                    .Append(tran.DOBlendableLocalRotateBy(p * -2, _hintTime * 2).SetEase(Ease.Linear))
                    .Append(tran.DOBlendableLocalRotateBy(p, _hintTime).SetEase(Ease.Linear))
                    .Join(tran.DOScale(1, _hintTime))
                    .SetLoops(_shakeNum)
                    .SetAutoKill(false)
                    .SetLink(tran.gameObject);
            }

            // Pausing and then jumping to time 0 with play restarts the shared shake from its
            // start on every reduction.
            _hintTween.Pause();
            _hintTween.Goto(0, andPlay: true);
        }

        private void StopShake()
        {
            if (_hintTween != null)
            {
                // Rewinds the shake to its starting pose and leaves it paused, so the next
                // ReduceShake can replay it.
                _hintTween.Pause();
                _hintTween.Goto(0);
            }
        }

        /// <summary>
        /// Counts the shown number down by one every 0.07 s from the current text to targetNum. For
        /// example, text 10 and target 7 take three steps, about 0.21 s. Text that is not a number,
        /// or that is already at or below the target, skips the loop and stops the shake at once.
        /// </summary>
        private async void ReduceNum(int targetNum)
        {
            int current = targetNum;
            try
            {
                current = int.Parse(_view.FlowerCount_TextMeshProUGUI.text);
            }
            catch (FormatException)
            {
                Log.Error("=======无法将字符串转换为整数=========");
            }

            while (current > targetNum)
            {
                await UniTask.DelaySeconds(_hintTime * 2).SuppressCancellationThrow();
                if (Destroyed) return;
                current -= 1;
                _view.FlowerCount_TextMeshProUGUI.text = current.ToString();
            }

            _isReducing = false; //蒙层时间过后扣减完成
            StopShake();
        }

        #endregion
    }
}
