/*
 * Drives the challenge tower scene as the elevator climbs. Notices from the rest of the module
 * move the camera and elevator up one floor at a time, and the last boss's defeat opens a gift box
 * that awards either seeds or red flowers. A fixed set of floor transforms is reused:
 * GetFloorXInfo precomputes evenly spaced heights, and UpFloor advances the proxy's floor and the
 * local _floorIndex. UpdateFloor recycles floors that have been passed and relabels them, and
 * SetMoveState tweens to the floor at _floorIndex. _floors and _floorIndex are shared state that
 * must stay in step, so UpdateFloor has to run before SetMoveState reads them.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using PureMVC.Interfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using XPI;
    using static XPI.Cheat;
    using UnityEngine;
    using TMPro;
    using DG.Tweening;
    using DG.Tweening.Core;
    using App.Main;
    using ILRuntime.Redstone;
    using Babybus.CodingTools;
    using DG.Tweening.Plugins.Options;
    using static XPI.Res;

    public class HlTowerFloorBlock : BlockMediator
    {
        /// <summary>
        /// Debug group holding the cheat entries; it is created in InitCheat and removed in
        /// OnRemoved.
        /// </summary>
        private ICheatGroup _group;

        private void InitCheat()
        {
            var entries = new List<Entry>();
            entries.Add(Entry.Button("作弊显示顶层(进答题再用）", CheatToTop));
            // The toggle reads and writes _isShowSettlemet, which both gift box coroutines check
            // before they send the settlement notice.
            entries.Add(Entry.BoolField("作弊显示顶层是否自动显示结算面板", _isShowSettlemet, (isShow) => { _isShowSettlemet = isShow; }, false));
            entries.Add(Entry.Button("显示结算面板", ShowSettlement));

            _group = GetGroup("挑战塔层作弊", true);
            _group.AddCheats(entries);
        }

        //作弊到顶层
        private void CheatToTop()
        {
            Log.Info($"作弊到顶层，是否自动消失结算面板{_isShowSettlemet}");
            // Sets the boss index to 6 before ShowTop, whose CheckFinishGame call advances from
            // there and then tests CheckIsLastBossDie to choose between the gift box and another
            // round.
            _towerProxy.CheatSetBossIndex(6);
            ShowTop();
            SendNotification("homelandchallengetowercmds_hide_question_panel");
            SendNotification("homelandchallengetowercmds_show_finish_effect");
            SendNotification("homelandchallengetowercmds_sprite_play_happy");
            SendNotification("homelandcmds_npc_hp_bar_switch", false);
        }

        private void ShowSettlement()
        {
            SendNotification("homelandchallengetowercmds_show_end_settlement_panel");
        }

        private void RemoveCheat()
        {
            RemoveGroup(_group);
        }

        public const string NAME = nameof(HlTowerFloorBlock);
        //挑战塔视图
        private HomelandChallengeTowerSceneView _view;
        //电梯动画器
        private Animator _elevatorAnima;
        //礼盒
        private Animator _giftAnima;
        //地层间隔
        private readonly float _floorInterval = 5.7f;
        //背景间隔
        private readonly float _bgInterval = 40;
        //电梯偏移y
        private readonly float _elevatorOffsetY = -0.19f;
        //相机偏移y
        private readonly float _cameraOffsetY = 3.53f;
        //更换背景计数
        private int _bgChangeCount = 0;
        //地面序号
        private int _floorIndex = 0;
        //地面集合
        private Transform[] _floors;
        //小鸟动画器
        private Animator _birdAnima;
        //小鸟是否飞行
        private bool _isFlyBird = false;
        //是否开启礼盒
        private bool _isOpenGiftBox = false;
        //是否自动显示结算页面
        private bool _isShowSettlemet = false;
        //小鸟计数
        private int _birdCount = 0;
        //各层坐标
        private float[] _floorPosXArray;
        //挑战塔代理
        private HlChallengeTowerProxy _towerProxy;
        //小红花礼物盒奖励
        private Sprite _flowerSprite;
        //手拿小红花预制体
        private GameObject _moveFlowerPrefab;

        public HlTowerFloorBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new()
            {   
                "homelandchallengetowercmds_start_next_floor_after_turntable",
                "homelandchallengetowercmds_do_up_floor",
                "homelandchallengetowercmds_do_move_state",
                "homelandchallengetowercmds_floor_to_top",
                "homelandchallengetowercmds_hide_gift_box",
            };
        }

        /// <summary>
        /// do_up_floor animates one floor and then asks for the next question. do_move_state only
        /// re-tweens to the current floor with a one-second shaking move and ignores the returned
        /// duration.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandchallengetowercmds_start_next_floor_after_turntable":
                    CheckFinishGame();
                    break;
                case "homelandchallengetowercmds_do_up_floor":
                    DoUpFloor();
                    break;
                case "homelandchallengetowercmds_do_move_state":
                    SetMoveState(1, true);
                    break;
                case "homelandchallengetowercmds_floor_to_top":
                    ShowTop();
                    break;
                case "homelandchallengetowercmds_hide_gift_box":
                    HideGiftBox();
                    break;
                default:
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // _view must be set before Init, which reads its floor, elevator and top floor
            // objects.
            _view = ViewComponent as HomelandChallengeTowerSceneView;
            Init();
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            RemoveCheat();
        }

        private void Init()
        {
            // Overrides the field's false default, so settlement shows automatically unless the
            // cheat toggle turns it off.
            _isShowSettlemet = true;
            // Fetched first because GetFloorXInfo and LoadFloorInfo read maxFloor and the saved
            // floor from the proxy.
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            //初始化各层
            _floors = new Transform[_view.FloorAll.transform.childCount];
            // Copies the children of FloorAll in sibling order; the height of index 0 becomes the
            // base that GetFloorXInfo builds on.
            for (int i = 0; i < _floors.Length; i++)
            {
                _floors[i] = _view.FloorAll.transform.GetChild(i);
            }
            //获取动画器
            _elevatorAnima = _view.SceneElevator.transform.Find("新汉字-家园-挑战2级-平台").GetComponent<Animator>();
            _giftAnima = _view.TopFloor.transform.Find("汉字@礼物盒_挑战塔_NOani_0").GetComponent<Animator>();
            // Needs _floors and _towerProxy to be set above.
            LoadFloorInfo();
            InitCheat();
        }

        private void LoadFloorInfo()
        {
            // Heights are built first because the replay below calls UpdateFloor, which reads
            // _floorPosXArray when it recycles.
            GetFloorXInfo();
            //通过当前层数判断加载哪一层
            if (_towerProxy.CheckIsContinueGame())
            {
                int curFloor = _towerProxy.GetFloor();
                // Replays each climb without animation. For a saved floor of 4, it runs for floors
                // 2, 3 and 4, raising _floorIndex by three and letting UpdateFloor recycle floors
                // and rotate backgrounds as live play would.
                for (int i = 2; i <= curFloor; i++)
                {
                    _floorIndex++;
                    DoUpFloor(i, true);
                }
                // Snaps the camera and elevator to the final floor instead of tweening there.
                FastSetElevatorPos();
            }
        }
        //获取每一层地面的y坐标
        private void GetFloorXInfo()
        {
            float interval = _floorInterval;
            // Ten entries beyond maxFloor leave room for recycled floors, which UpdateFloor places
            // up to four indices above the current floor.
            int count = _towerProxy.maxFloor + 10;
            _floorPosXArray = new float[count];
            float oriPosY = _floors[0].position.y;
            _floorPosXArray[0] = oriPosY;
            // Heights rise by _floorInterval per step: with a base of 0, index 2 is 11.4 and index
            // 10 is 57.
            for (int i = 1; i < count; i++)
            {
                oriPosY += interval;
                _floorPosXArray[i] = oriPosY;
            }
        }

        /// <summary>
        /// 最后一个boss转盘转完之后楼层继续上升
        /// </summary>
        private void CheckFinishGame()
        {
            // The boss index advances before the climb, so the CheckIsLastBossDie test after the
            // move already counts the boss just beaten.
            _towerProxy.AddBossIndex();
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, UpFloorAfterTurntable(1));
        }
        //boss转盘转完之后楼层继续上升
        private IEnumerator UpFloorAfterTurntable(int floor)
        {
            // Splits one second across the floors climbed: for 2 floors, each move takes 0.5 s.
            // Only the last move shakes.
            float speed = 1f / floor;
            for (int i = 0; i < floor; i++)
            {
                UpFloor();
                // Waits for the duration that SetMoveState returns, which includes the bounce when
                // the move shakes.
                yield return Coro.Wait(SetMoveState(speed, i == (floor - 1), CheckShowGround));
            }
            // Otherwise the next round is set up, with delays between the notices so the NPC
            // spawns before its question and info update.
            if (_towerProxy.CheckIsLastBossDie())
            {
                OpenGiftBox();
            }
            else
            {
                SendNotification("homelandchallengetowercmds_update_boss_bar");
                SendNotification("homelandchallengetowercmds_show_prompter_button");
                yield return Coro.Wait(1);
                SendNotification("homelandchallengetowercmds_spawn_npc");
                yield return Coro.Wait(0.5f);
                SendNotification("homelandchallengetowercmds_generate_question");
                yield return Coro.Wait(0.5f);
                SendNotification("homelandcmds_update_npc_info");
            }
        }
        //楼层向上
        private void UpFloor()
        {
            // The proxy floor, _floorIndex and UpdateFloor change together. The caller's
            // SetMoveState then targets _floors[_floorIndex], which after a recycle is the same
            // transform, now at index 1.
            _towerProxy.AddFloor(1);
            _floorIndex++;
            DoUpFloor(_towerProxy.GetFloor());
        }

        /// <summary>
        /// Bookkeeping only: recycles floors and backgrounds with no camera move. The parameterless
        /// overload adds the animation.
        /// </summary>
        private void DoUpFloor(int floor, bool isFastLoad = false)
        {
            UpdateFloor(floor, isFastLoad);
        }

        private void ShowTop()
        {
            Transform topTf = _view.TopFloor.transform;
            topTf.gameObject.SetActive(true);
            Vector3 tempPos = Vector3.zero;
            // Places the top floor at the height of the proxy's current floor and hides every
            // floor at or above that height.
            tempPos.y = _floorPosXArray[_towerProxy.GetFloor()];
            topTf.position = tempPos;
            //关闭其他层
            for (int i = 0; i < _floors.Length; i++)
            {
                Transform floor = _floors[i];
                if (floor.position.y >= tempPos.y)
                {
                    floor.gameObject.SetActive(false);
                }
            }
            // Ends with the same boss advance and one-floor climb that the turntable notice
            // triggers.
            CheckFinishGame();
        }

        /// <summary>
        /// 开启礼盒
        /// </summary>
        private void OpenGiftBox()
        {
            // ShowTop and the turntable notice both lead here through CheckFinishGame, so any
            // later request is ignored.
            if (_isOpenGiftBox)
            {
                return;
            }
            _isOpenGiftBox = true;
            SendNotification("homelandchallengetowercmds_show_finish_effect");
            SendNotification("homelandchallengetowercmds_sprite_play_happy");
            if (_towerProxy.isSpecialWithSpriteHouse)
            {
                Log.Error("终点 奖励小红花");
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OpenGiftBoxCorToFlower());
            }
            else
            {
                Log.Error("终点 奖励种子");
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OpenGiftBoxCorToSeed());
            }
        }
        //种子披露特效
        private IEnumerator OpenGiftBoxCorToSeed()
        {
            SendNotification("homelandchallengetowercmds_show_finish_effect");
            SendNotification("homelandchallengetowercmds_sprite_play_happy");
            // Waits for the length of the voice clip before continuing.
            yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00336.ogg").Length);
            SendNotification("homelandchallengetowercmds_hide_boss_bar");
            SendNotification("homelandchallengetowercmds_black_mask_switch", true);
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02047.ogg");
            // Seeds are saved before their sprites are read for the display below.
            _towerProxy.GetAllGiftSeedAndSave();
            Sprite[] sprites = _towerProxy.GetAllGiftSeedSprite();
            Transform seedParent = _giftAnima.transform.Find("SeedParent");
            seedParent.gameObject.SetActive(true);
            Transform giftTrans = _giftAnima.transform;
            var effectObj = _giftAnima.transform.Find("爆礼物特效").gameObject;
            _view?.EffectPlayer?.Play("种子展示特效");
            _view?.EffectPlayer?.Play("爆礼物特效");
            // Reparents the gift box to its grandparent and sets layer 5 on it and its children.
            // It then gives the box a fixed local scale, position and rotation in the new parent's
            // space.
            giftTrans.SetParent(giftTrans.parent.parent);
            giftTrans.gameObject.SetLayer(5, true);
            giftTrans.localScale = Vector3.one * 300;
            giftTrans.localPosition = new Vector3(0, -488, -150);
            giftTrans.localEulerAngles = new Vector3(15, -180, 0);
            _giftAnima.SetTrigger("Open");
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02046.ogg");
            yield return Coro.Wait(0.5f);
            effectObj.SetActive(true);
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02045.ogg");
            if (seedParent != null)
            {
                _giftAnima.SetTrigger("FlyOut");
                // Leaves out the last child of SeedParent. Seed i takes sprites[i], so the seed
                // list needs at least childCount - 1 sprites.
                for (int i = 0; i < seedParent.childCount - 1; i++)
                {
                    GameObject giftSeed = seedParent.GetChild(i).gameObject;
                    Transform tf = giftSeed.transform;
                    giftSeed.SetActive(true);
                    giftSeed.GetComponent<SpriteRenderer>().sprite = sprites[i];
                    // The child's starting world position is stored as the jump target before the
                    // child is moved to 0.05 above SeedParent's origin and shrunk to 0.1.
                    Vector3 oriPos = giftSeed.transform.position;
                    tf.localPosition = Vector3.up * 0.05f;
                    tf.localScale = Vector3.one * 0.1f;
                    yield return Coro.Wait(0.02f);
                    Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02048.ogg");
                    // Grows to 0.38 and jumps back to its stored position over one second, with
                    // both tweens linked to the seed's GameObject. Seeds start about 0.07 s apart.
                    tf.DOScale(Vector3.one * 0.38f, 1).SetEase(Ease.OutBack).SetLink(giftSeed);
                    tf.DOJump(oriPos, 0.5f, 1, 1).SetEase(Ease.OutBack).SetLink(giftSeed);
                    yield return Coro.Wait(0.05f);
                }
            }
            yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00355.ogg").Length + 0.2f);
            // Settlement shows only while _isShowSettlemet is true.
            if (_isShowSettlemet)
            {
                SendNotification("homelandchallengetowercmds_show_end_settlement_panel");
            }
            else
            {
                Log.Info("设置了不自动显示结算面板");
            }
            seedParent.gameObject.SetActive(false);
        }

        private IEnumerator OpenGiftBoxCorToFlower()
        {
            // First run loads the flower sprite and applies it to the Flower template under the
            // gift box. Both are cached in fields, so later runs skip this.
            if (_flowerSprite == null)
            {
                _flowerSprite = AppCore.Res.Load<Sprite>("_segment#homeland/ui/小红花.png", default(ReleasePolicy)).Result;
                _moveFlowerPrefab = _giftAnima.transform.Find("小红花节点/Flower").gameObject;
                _moveFlowerPrefab.GetComponent<SpriteRenderer>().sprite = _flowerSprite;
            }
            SendNotification("homelandchallengetowercmds_show_finish_effect");
            SendNotification("homelandchallengetowercmds_sprite_play_happy");
            yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00336.ogg").Length);
            SendNotification("homelandchallengetowercmds_hide_boss_bar");
            SendNotification("homelandchallengetowercmds_black_mask_switch", true);
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02047.ogg");

            Transform seedParent = _giftAnima.transform.Find("SeedParent");
            Transform giftTrans = _giftAnima.transform;
            var effectObj = _giftAnima.transform.Find("爆小红花特效").gameObject;
            // Hides the seed display effect and plays the flower effects.
            _view?.EffectPlayer?.Hide("种子展示特效");
            _view?.EffectPlayer?.Play("小红花展示特效");
            _view?.EffectPlayer?.Play("爆小红花特效");
            giftTrans.SetParent(giftTrans.parent.parent);
            giftTrans.gameObject.SetLayer(5, true);
            giftTrans.localScale = Vector3.one * 300;
            giftTrans.localPosition = new Vector3(0, -488, -150);
            giftTrans.localEulerAngles = new Vector3(15, -180, 0);
            _giftAnima.SetTrigger("Open");
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02046.ogg");
            yield return Coro.Wait(0.165f);
            effectObj.SetActive(true);
            Audio.Voice.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02045.ogg");
            if (seedParent != null)
            {
                _giftAnima.SetTrigger("FlyOut");
                // Unlike the seed branch, this uses every child and gives each the same flower
                // sprite; SeedParent's Animator is switched on to animate them.
                for (int i = 0; i < seedParent.childCount; i++)
                {
                    GameObject giftSeed = seedParent.GetChild(i).gameObject;
                    giftSeed.SetActive(true);
                    giftSeed.GetComponent<SpriteRenderer>().sprite = _flowerSprite;
                }
                seedParent.GetComponent<Animator>().enabled = true;
                seedParent.gameObject.SetActive(true);
            }
            yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandchallengetower/audio/voice/vjld00357.ogg").Length + 0.2f);
            // Each shown flower is swapped for a copy of the Flower template with the same world
            // position, local scale and rotation, and the copy goes to the fly-to-flower-bar
            // notice. The last argument is true only for the final child.
            for (int i = 0; i < seedParent.childCount; i++)
            {
                GameObject flower = GameObject.Instantiate(_moveFlowerPrefab, seedParent.parent);
                Transform childTrans = seedParent.GetChild(i);
                flower.transform.position = childTrans.position;
                flower.transform.localScale = childTrans.localScale;
                flower.transform.localEulerAngles = childTrans.localEulerAngles;
                flower.SetActive(true);
                childTrans.gameObject.SetActive(false);
                AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar", flower.transform, 1, HlBuildingType.挑战塔, (i == (seedParent.childCount - 1)));
                yield return Coro.Wait(0.1f);
            }
            yield return Coro.Wait(0.6f);
            if (_isShowSettlemet)
            {
                SendNotification("homelandchallengetowercmds_show_end_settlement_panel");
            }
            else
            {
                Log.Info("设置了不自动显示结算面板");
            }
            // SeedParent and its Animator are turned off again after the reward.
            seedParent.gameObject.SetActive(false);
            seedParent.GetComponent<Animator>().enabled = false;
        }

        private void HideGiftBox()
        {
            // _giftAnima stays null until Init finds it, so this check lets the notice arrive
            // before then.
            if (_giftAnima != null)
            {
                _giftAnima.gameObject.SetActive(false);
            }
        }

        private void DoUpFloor()
        {
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, UpFloorCor());
        }

        private IEnumerator UpFloorCor()
        {
            UpFloor();
            // Waits for the full move, bounce included, before asking for the next question.
            yield return Coro.Wait(SetMoveState(1, true, CheckShowGround));
            SendNotification("homelandchallengetowercmds_generate_question");
        }

        private void CheckShowGround()
        {
            // The ground object is visible only below floor 3, which means on floors 1 and 2 if
            // counting starts at 1.
            GroundSwitch(_towerProxy.GetFloor() < 3);
        }

        private void SetBirdFly()
        {
            // Runs after every elevator arrival. Arriving at the bird floor starts the flight, and
            // on the second arrival after that the Animator stops and the bird returns to a fixed
            // local position.
            if (_isFlyBird)
            {
                _birdCount++;
                if (_birdCount == 2)
                {
                    _isFlyBird = false;
                    _birdCount = 0;
                    _birdAnima.enabled = false;
                    _birdAnima.transform.localPosition = new Vector3(4.444f, 2.744f, -0.762f);
                }
            }
            else if (_floors[_floorIndex].name == "6鸟层")
            {
                if (_birdAnima == null)
                {
                    // The bird is the second child of that floor; its Animator is cached on first
                    // use.
                    _birdAnima = _floors[_floorIndex].GetChild(1).GetComponent<Animator>();
                }
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02030.ogg");
                _isFlyBird = true;
                _birdAnima.enabled = true;
                CurveMover.Move(_birdAnima.gameObject, new Vector3(14.88f, 5.6f, 0.12f), 3);
            }
        }

        private void FastSetElevatorPos()
        {
            // Puts the camera and elevator where SetMoveState's shaking move ends, without
            // tweening, and still counts the arrival for the bird.
            Transform trans = _floors[_floorIndex].transform;
            Transform cameraTrans = _view.MainCamera.transform;
            Transform elevatorTrans = _view.SceneElevator.transform;
            Vector3 cameraVec = cameraTrans.localPosition;
            cameraVec.y = trans.position.y + _cameraOffsetY;
            cameraTrans.localPosition = cameraVec;
            Vector3 elevatorVec = elevatorTrans.localPosition;
            elevatorVec.y = trans.position.y + _elevatorOffsetY;
            elevatorTrans.localPosition = elevatorVec;
            SetBirdFly();
        }

        /// <summary>
        /// Returns how long the caller should wait. That is the move time, plus 0.26 s for the
        /// three bounce steps (0.08 + 0.1 + 0.08) when shaking; for example, speed 1 with shake
        /// returns 1.26.
        /// </summary>
        private float SetMoveState(float speed, bool isShake = true, Action callback = null)
        {
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02010.ogg");
            Transform trans = _floors[_floorIndex].transform;
            Transform cameraTrans = _view.MainCamera.transform;
            Transform elevatorTrans = _view.SceneElevator.transform;
            float moveTime = speed;
            if (isShake)
            {
                _elevatorAnima.SetTrigger("颤抖");
                // Camera and elevator rise together. The elevator aims 0.5 above its resting
                // offset, and the relative -0.7, +0.3 and -0.1 steps then settle it at floor y -
                // 0.19.
                DOTween.Sequence().Append(
                    cameraTrans.DOLocalMoveY(trans.position.y + _cameraOffsetY, moveTime).SetEase(Ease.Linear).SetLink(cameraTrans.gameObject)).Join(
                        elevatorTrans.DOLocalMoveY(trans.position.y + _elevatorOffsetY + 0.5f, moveTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            _elevatorAnima.SetTrigger("待机");
                        }).SetLink(elevatorTrans.gameObject)).Append(
                        elevatorTrans.DOLocalMoveY(-0.7f, 0.08f).SetRelative().SetEase(Ease.OutQuad).SetLink(elevatorTrans.gameObject)).Append(
                        elevatorTrans.DOLocalMoveY(0.3f, 0.1f).SetRelative().SetEase(Ease.OutBack).SetLink(elevatorTrans.gameObject)).Append(
                        elevatorTrans.DOLocalMoveY(-0.1f, 0.08f).SetRelative().SetEase(Ease.OutQuad).SetLink(elevatorTrans.gameObject)).OnComplete(() => {
                            // Bird handling and the caller's callback run only after the whole
                            // sequence ends.
                            SetBirdFly();
                            callback?.Invoke();
                            }).SetLink(_view.MainCamera).SetLink(_view.SceneElevator);

                return moveTime + (0.2f + 0.03f + 0.03f);
            }
            else
            {
                // Without the shake there is no bounce, so the elevator stays 0.5 above its
                // resting offset.
                DOTween.Sequence().Append(
                    cameraTrans.DOLocalMoveY(trans.position.y + _cameraOffsetY, moveTime).SetEase(Ease.Linear).SetLink(cameraTrans.gameObject)).Join(
                        elevatorTrans.DOLocalMoveY(trans.position.y + _elevatorOffsetY + 0.5f, moveTime).SetEase(Ease.Linear).SetLink(elevatorTrans.gameObject)).OnComplete(() =>
                        {
                            SetBirdFly();
                            callback?.Invoke();
                        }).SetLink(_view.MainCamera).SetLink(_view.SceneElevator);
                return moveTime;
            }
        }

        private void UpdateFloor(int currentFloor, bool isFastLoad = false)
        {
            // From floor 14 on, every seventh call moves MoveBg1 to 40 above MoveBg3 and rotates
            // the three references, so the moved object becomes MoveBg3.
            if (currentFloor >= 14)
            {
                _bgChangeCount++;
                if (_bgChangeCount == 7)
                {
                    GameObject tempBg = _view.MoveBg1;
                    Vector3 temPos = _view.MoveBg1.transform.position;
                    Vector3 newTempPos = new Vector3(temPos.x, _view.MoveBg3.transform.position.y + _bgInterval, temPos.z);
                    _view.MoveBg1.transform.position = newTempPos;
                    _view.MoveBg1 = _view.MoveBg2;
                    _view.MoveBg2 = _view.MoveBg3;
                    _view.MoveBg3 = tempBg;
                    _bgChangeCount = 0;
                }
            }

            // Recycling starts when the target reaches index 5 and needs at least seven floors,
            // because index 6 is read. With currentFloor 6, old floors 4, 5 and 6 become 0, 1 and
            // 2, and old floors 0 to 3 move to heights 7 to 10 titled 第8关 to 第11关.
            if (_floorIndex == 5)
            {
                int maxFloor = _towerProxy.maxFloor;
                // Once the last boss is down, the current floor becomes the cap, so every recycled
                // floor above it is hidden.
                if (_towerProxy.CheckIsLastBossDie())
                {
                    maxFloor = _towerProxy.GetFloor();
                }
                Transform[] floors = new Transform[_floors.Length];
                floors[0] = _floors[_floorIndex - 1];
                floors[1] = _floors[_floorIndex];
                floors[2] = _floors[_floorIndex + 1];
                for (int i = 0; i < _floorIndex - 1; i++)
                {
                    Transform floor = _floors[i];
                    Vector3 vec = floor.position;
                    int pos = currentFloor + 1 + i;
                    int titleLevel = pos + 1; //层序号(关卡数)起始为1，即1对应第一层
                    TMP_Text tmpText = floor.GetChild(0).GetComponent<TMP_Text>();
                    vec.y = _floorPosXArray[pos];
                    // In live play, the highest recycled floor moves and relabels after a 0.65 s
                    // delay. The others, and every floor during fast load, change at once.
                    if (i == (_floorIndex - 2) && !isFastLoad)
                    {
                        floor.DOMove(vec, 0).SetDelay(0.65f).SetLink(floor.gameObject).OnComplete(() =>
                        {
                            if (titleLevel > maxFloor)
                            {
                                floor.gameObject.SetActive(false);
                            }
                            tmpText.text = GetFloorTitle(titleLevel);
                        });
                    }
                    else
                    {
                        if (titleLevel > maxFloor)
                        {
                            floor.gameObject.SetActive(false);
                        }
                        floor.position = vec;
                        tmpText.text = GetFloorTitle(titleLevel);
                    }
                    floors[i + 3] = floor;
                }
                _floors = floors;
                // Index 1 now holds the old index 5 transform, so the target floor stays the same.
                _floorIndex = 1;
            }
        }

        private void GroundSwitch(bool enable)
        {
            _view.Ground.SetActive(enable);
        }

        private string GetFloorTitle(int level)
        {
            // Titles below 10 get spaces around the number: 9 gives 第 9 关, and 12 gives 第12关.
            return level >= 10 ? $"第{level}关" : $"第 {level} 关";
        }
    }
}
