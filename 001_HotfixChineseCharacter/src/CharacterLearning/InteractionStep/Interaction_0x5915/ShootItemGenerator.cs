/*
 * Runs a timed schedule of cloud and bird items that fly along a five-point path, spawning each
 * one from its pool shortly before its time point. InitGenerator must run first: it fills the
 * schedule, creates both pools, reads the path and works out the leg durations that Genrate uses
 * for movement and spawn timing. _existItemList tracks the items still on the path, and when a
 * finishing item leaves it empty, the no-items callback fires. In guide mode, a cloud reaching
 * guidePositionX pauses every live item, the schedule clock and the music, and the first cloud hit
 * resumes them.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    /// <summary>
    /// One scheduled spawn: the second on Genrate's clock it is timed to, and whether it is a cloud
    /// or a bird.
    /// </summary>
    public class GenerateSunsetShootItemRule
    {
        [Header("时间点")]
        public float timePoint = default;
        [Header("元素类型")]
        public SunsetShootItemType itemType = default;
    }

    public class ShootItemGenerator : BaseWidgetWithSObject
    {
        public Transform GuideClickPoint { get; private set; }
        /// <summary>
        /// Exactly 19 slots, filled by InitRules at indices 0–18; a new rule there also needs a
        /// larger array.
        /// </summary>
        public GenerateSunsetShootItemRule[] shootRule = new GenerateSunsetShootItemRule[19];
        /// <summary>
        /// Index 0 pools CloudControl items and index 1 pools BirdControl items.
        /// </summary>
        public ItemPoolWidget[] pools = new ItemPoolWidget[2];
        public List<Transform> pathPoints = new List<Transform>();
        public float guidePositionX = 0;
        public float moveSpeed = 2.5f;
        public float totalTime = default;
        /// <summary>
        /// The time from spawn to the point where 0.3 s of appearing plus half the leg from
        /// pathPoints[1] to pathPoints[2] have passed. Genrate spawns this far ahead of each
        /// timePoint.
        /// </summary>
        public float moveToCenterDuration;

        /// <summary>
        /// Path points 2, 3 and 4, which the final DoPath leg follows.
        /// </summary>
        private Vector3[] _wps = new Vector3[3];
        /// <summary>
        /// Leg durations at moveSpeed: y covers pathPoints[1] to [2], and z covers the rest of the
        /// path plus 0.2 units.
        /// </summary>
        private Vector3 _durations;
        private bool _isInGenerate;
        private bool _isNeedGuide;
        private bool _isPauseGenerate;
        private ILRSCoroutine.CoroutineID _generateCor;
        private List<ItemInPoolBaseWidget> _existItemList = new List<ItemInPoolBaseWidget>();
        private Action _noExistCallback;
        private Action _hitCloundCallback;
        private Action _onBgmEndCallback;
        private string _character;
        /// <summary>
        /// Keeps the screen-down registration to at most once per generator.
        /// </summary>
        private bool _isScreenTouchEnabled;

        protected ShootItemGenerator(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void InitGenerator(Action hitCloundCallback, Action noExistCallback, Action onBgmEndCallback, string character)
        {
            _character = character;
            InitRules();

            // 生成器池
            pools = new ItemPoolWidget[2];
            for (var i = 0; i < 2; i++)
            {
                // The first two children hold the cloud pool and the bird pool, in that order.
                pools[i] = AddWidget<ItemPoolWidget>(transform.GetChild(i));
            }

            // 路径
            var guideParent = transform.parent.Find("云路径点");
            for (int i = 0; i < 5; i++)
            {
                // Takes the first five children of the sibling 云路径点, so it needs at least five.
                pathPoints.Add(guideParent.GetChild(i));
            }
            // 回调
            _hitCloundCallback = hitCloundCallback;
            _noExistCallback = noExistCallback;
            _onBgmEndCallback = onBgmEndCallback;

            // 计算距离和时间
            var totalDistance = 0f;
            List<float> l = new List<float>();
            for (var i = 0; i < pathPoints.Count; i++)
            {
                if (i != 0)
                {
                    l.Add(Vector3.Distance(pathPoints[i - 1].position, pathPoints[i].position));
                    // l[k] is the length of the leg from point k to point k+1. For i from 2 to 4
                    // the point is also copied into _wps, which five points fill exactly.
                    totalDistance += l[i - 1];
                    if (i >= 2)
                    {
                        _wps[i - 2] = pathPoints[i].position;
                    }
                }
            }

            // Example: legs 2, 5, 3, 3 at moveSpeed 2.5 give y = 5 / 2.5 = 2 and z = (13 - 2 - 5 +
            // 0.2) / 2.5 = 2.48, and then moveToCenterDuration = 0.3 + 1 = 1.3.
            _durations = new Vector3(l[0] / moveSpeed, l[1] / moveSpeed, (totalDistance - l[0] - l[1] + 0.2f) / moveSpeed);
            moveToCenterDuration = 0.3f + _durations.y * 0.5f;
        }

        #region 生成

        public void StartGenerate(bool isNeedGuide)
        {
            _isNeedGuide = isNeedGuide;
            StopGenerate();
            if (shootRule.Length == 0)
            {
                return;
            }
            // Must come after StopGenerate, which clears this flag; Genrate's outer loop runs only
            // while it is true.
            _isInGenerate = true;
            if (_generateCor!= null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, Genrate());
        }

        public void SetNeedGuide()
        {
            _isNeedGuide = true;
        }

        public void StopGenerate()
        {
            // Genrate checks this flag only between passes over the schedule, so RemoveCor is what
            // stops it in the middle of a pass.
            _isInGenerate = false;
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }
        }

        public void HideAll()
        {
            for (int i = 0; i < _existItemList.Count; i++)
            {
                // Genrate only ever adds clouds and birds, so any entry that is not a CloudControl
                // is treated as a BirdControl.
                var cloud = _existItemList[i] as CloudControl;
                if (cloud == null)
                {
                    var bird = _existItemList[i] as BirdControl;
                    bird.Hide(0);
                }
                else
                {
                    cloud.Hide();
                }
            }
        }

        IEnumerator Genrate()
        {
            var time = 0f;
            while (_isInGenerate)
            {
                for (var i = 0; i < shootRule.Length; i++)
                {
                    // The clock advances only when not paused, so a guide pause delays every later
                    // spawn. Rules are read in order, so a time point that has already passed
                    // spawns its item in the same frame.
                    while (time < shootRule[i].timePoint - moveToCenterDuration)
                    {
                        if (!_isPauseGenerate)
                        {
                            time += Time.deltaTime;
                        }
                        yield return null;
                    }

                    switch (shootRule[i].itemType)
                    {
                        case SunsetShootItemType.白云:
                            // 不是路径引导，且不是路径丢出，从第0个点开始移动
                            var cloud = pools[0].GetItemByType<CloudControl>();
                            cloud.SetCloudState(0);
                            cloud.SetGetHitCallback(OnHitCloud, _character);
                            // The item appears from point 0 to point 1 in 0.3 s, moves to point 2
                            // over _durations.y, then follows _wps over _durations.z. Only at the
                            // end is it unlisted, recycled and the empty check run.
                            cloud.ShowCloudFromPos(pathPoints[0].position, pathPoints[1].position, 0.3f, () =>
                            {
                                cloud.MoveToPoint(pathPoints[2].position, _durations.y, () =>
                                {
                                    cloud.DoPath(_wps, _durations.z, () =>
                                    {
                                        _existItemList.Remove(cloud);
                                        cloud.Recycle();
                                        CheckExistItems();
                                    });
                                });
                            });
                            // Removing before adding keeps at most one entry per item, even when
                            // the pool hands back an item that is still listed.
                            _existItemList.Remove(cloud);
                            _existItemList.Add(cloud);

                            if (_isNeedGuide)
                            {
                                // Only clouds spawned while guide mode is on get OnGuide as their
                                // position check.
                                cloud.SetCheckInPosition(guidePositionX, OnGuide);
                            }
                            break;
                        case SunsetShootItemType.小鸟:
                            var bird = pools[1].GetItemByType<BirdControl>();
                            bird.SetGetHitCallback(OnHitBird);
                            // Birds take the same three-leg path and timing as clouds but never
                            // get a guide check.
                            bird.ShowBirdFromPos(pathPoints[0].position, pathPoints[1].position, 0.3f, () =>
                            {
                                bird.MoveToPoint(pathPoints[2].position, _durations.y, () =>
                                {
                                    bird.DoPath(_wps, _durations.z, () =>
                                    {
                                        _existItemList.Remove(bird);
                                        bird.Recycle();
                                        CheckExistItems();
                                    });
                                });
                            });
                            _existItemList.Remove(bird);
                            _existItemList.Add(bird);
                            break;
                    }
                }
                // After the last spawn, the clock holds about the last time point minus
                // moveToCenterDuration, so this waits out the rest of totalTime. E.g. totalTime 45
                // with the clock at 40.15 waits about 4.85 s, less one frame. The clock then
                // restarts at zero for the next pass.
                yield return Coro.Wait(totalTime - time - Time.deltaTime);
                _onBgmEndCallback?.Invoke();
                yield return Coro.Wait(0.55f);
                time = 0;
            }
        }

        private void OnGuide(Vector3 pos)
        {
            // Once a cloud hit has ended guide mode, calls arriving here do nothing.
            if (!_isNeedGuide)
            {
                return;
            }
            for (int i = 0; i < _existItemList.Count; i++)
            {
                if(_existItemList[i] is CloudControl cloud)
                {
                    // TogglePause flips each item's state, and OnHitCloud flips it back to resume.
                    cloud.TogglePause();
                }
                else if (_existItemList[i] is BirdControl bird)
                {
                    bird.TogglePause();
                }
            }
            // Freezes Genrate's clock until a cloud hit clears the flag.
            _isPauseGenerate = true;
            Audio.Bgm.GetInfo("z_0x5915.seg/audio/bgm/bgmxz006.ogg")?.Pause();
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos);
            if(!_isScreenTouchEnabled)
            {
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                _isScreenTouchEnabled = true;
            }
        }

        public void TouchScreen()
        {
            // This only hides the guide; items, clock and music stay paused until a cloud is hit.
            if(_isPauseGenerate)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
        }

        private void OnHitCloud(ItemInPoolBaseWidget item)
        {
            if (IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("z_0x5915.seg/audio/sound/sfxcgxzxi04802.ogg", false);
            ((CloudControl)item).SetCloudState(1, true);
            ((CloudControl)item).PlayHappy();
            _hitCloundCallback?.Invoke();

            // In guide mode, the first cloud hit ends the guide. Items paused by OnGuide are
            // toggled back, the clock and music resume, and later clouds get no guide check until
            // SetNeedGuide or StartGenerate turns it back on.
            if (_isNeedGuide)
            {
                if (_isPauseGenerate)
                {
                    for (int i = 0; i < _existItemList.Count; i++)
                    {
                        if (_existItemList[i] is CloudControl cloud)
                        {
                            cloud.TogglePause();
                        }
                        else if (_existItemList[i] is BirdControl bird)
                        {
                            bird.TogglePause();
                        }
                    }
                }

                _isNeedGuide = false;
                _isPauseGenerate = false;
                Audio.Bgm.GetInfo("z_0x5915.seg/audio/bgm/bgmxz006.ogg")?.UnPause();
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
        }

        private void OnHitBird(ItemInPoolBaseWidget item)
        {
            Audio.Sound.Play("z_0x5915.seg/audio/sound/sfxcgxzxi04803.ogg", false);
            ((BirdControl)item).PlayBoommed();
            // The bird stays in _existItemList here, so this fires only if the list is already
            // empty. Bird hits also raise the cloud-hit callback.
            CheckExistItems();
            _hitCloundCallback?.Invoke();
        }

        public void CheckExistItems()
        {
            if (_existItemList.Count == 0)
            {
                _noExistCallback?.Invoke();
            }
        }

        /// <summary>
        /// A cloud taken this way gets no hit callback and isn't added to _existItemList, so the
        /// empty check ignores it.
        /// </summary>
        public CloudControl GetClowd(int state = 0)
        {
            var cloud = pools[0].GetItemByType<CloudControl>();
            cloud.SetCloudState(state);
            return cloud;
        }

        private void InitRules()
        {
            // Time points must stay in ascending order, because Genrate waits for each one in
            // turn.
            SetRoles(0, 4.3636f, SunsetShootItemType.白云);

            SetRoles(1, 7.6363f, SunsetShootItemType.白云);
            SetRoles(2, 9.8181f, SunsetShootItemType.小鸟);

            SetRoles(3, 11.9999f, SunsetShootItemType.白云);
            SetRoles(4, 14.1817f, SunsetShootItemType.白云);
            SetRoles(5, 16.3635f, SunsetShootItemType.白云);

            SetRoles(6, 17.4544f, SunsetShootItemType.白云);
            SetRoles(7, 18.5453f, SunsetShootItemType.小鸟);
            SetRoles(8, 20.7271f, SunsetShootItemType.小鸟);

            SetRoles(9, 23.9998f, SunsetShootItemType.白云);
            SetRoles(10, 26.1816f, SunsetShootItemType.白云);
            SetRoles(11, 27.2725f, SunsetShootItemType.白云);

            SetRoles(12, 28.3634f, SunsetShootItemType.小鸟);
            SetRoles(13, 29.4543f, SunsetShootItemType.小鸟);

            SetRoles(14, 32.727f, SunsetShootItemType.白云);

            SetRoles(15, 34.9088f, SunsetShootItemType.小鸟);

            SetRoles(16, 37.0906f, SunsetShootItemType.白云);

            SetRoles(17, 39.2724f, SunsetShootItemType.小鸟);

            SetRoles(18, 41.4542f, SunsetShootItemType.白云);
        }

        private void SetRoles(int index, float time, SunsetShootItemType sunsetShootItemType)
        {
            shootRule[index] = new GenerateSunsetShootItemRule
            {
                timePoint = time,
                itemType = sunsetShootItemType
            };
        }

        #endregion 生成

        protected override void OnDispose()
        {
            base.OnDispose();
            // Ends the coroutines registered under RefSObject, Genrate included.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
