/*
 * Runs a catch game timed against a looping background track. A coroutine drops pooled fruits on a
 * fixed schedule; clouds and a dragon catch them, and the dragon's callbacks throw each caught
 * fruit either into the well or away. Init must run before StartInteraction, because it builds the
 * pools, clouds and dragon callbacks and shifts the schedule by each fruit type's fall time. The
 * generator and the fall, press and throw callbacks all share the counters and flags. The step
 * ends once targetCount fruits have been thrown into the well and a schedule pass has finished;
 * the finish action runs at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    ///<summary>
    ///水果井控制器
    ///</summary>
    public class FruitFallControl : BaseWidgetWithSObject
    {
        public Transform Well { get; private set; }
        public Transform CameraPoint { get; private set; }
        /// <summary>
        /// Each entry is a pair: a time in seconds into the pass, and a fruit type. Type 0 falls
        /// past both clouds and type 1 past the second cloud only.
        /// </summary>
        public Vector2[] FuitShowPointAndType { get; private set; }
        public Transform WaterPlane { get; private set; }
        public Transform FruitPool { get; private set; }
        public GameObject DisapearEffectObj { get; private set; }
        public GameObject ClickHint { get; private set; }
        public GameObject FinalEffect { get; private set; }

        public List<ItemPoolWidget> pools;
        public GameObject DinoGameObject { get; private set; }
        public Transform[] CloudGameObject { get; private set; }
        /// <summary>
        /// Fruits that must be thrown into the well before the step can end.
        /// </summary>
        public int targetCount = 6;
        /// <summary>
        /// Starts true, so the generator loop does not run until GetReadyToStart clears it. It is
        /// set true again when the step ends.
        /// </summary>
        public bool isBGMEnd = true;
        public Vector2 waterPlaneLocalY = new Vector2(0.235f, 0.235f);
        /// <summary>
        /// Stays true until the dragon is pressed during the guide. While it is true, an arriving
        /// fruit pauses the schedule and shows the click guide.
        /// </summary>
        public bool isNeedGuide = true;
        /// <summary>
        /// Fruits spawned and not yet recycled; they are removed on a missed throw or on reaching
        /// the well.
        /// </summary>
        private List<FallingFruitItem> _fruitList = new List<FallingFruitItem>();
        public Transform[] startPoints;
        public CloudCatchControl[] clouds;
        public DragonCatchControl dragon;
        public GameObject[] effects;
        public AudioClip bgmClip;
        public GameObject[] characterEffect;

        /// <summary>
        /// Set when the last fruit of a pass arrives. Once the target is met, it lets a throw put
        /// the dragon into idle.
        /// </summary>
        private bool _isWaitBgmEnd;
        private float _bgmLeangth;
        private bool _isPauseGenerate;
        private int _currentCount;
        private ILRSCoroutine.CoroutineID _generateCor;
        /// <summary>
        /// Index of the next schedule entry; wraps to 0 after each full pass.
        /// </summary>
        private int _fallIndex;
        private List<int> _randomIndexList;
        /// <summary>
        /// Pool used for the previous drop. It starts at 0, so pool 0 is excluded from the very
        /// first pick.
        /// </summary>
        private int _lastIndex;
        private Action _finish;
        private List<int> _tempList;

        protected FruitFallControl(UnityEngine.Transform transform) :
                base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Well = BaseView.FindObject("井", transform).transform;
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
            WaterPlane = BaseView.FindObject("井/新汉字-新字教学-第6课道具-水井/井水", transform).transform;
            DisapearEffectObj = BaseView.FindObject("消失特效", transform);
            DinoGameObject = BaseView.FindObject("龙", transform);
            CloudGameObject = new Transform[] { transform.Find("云1"), transform.Find("云2") };
            FinalEffect = BaseView.FindObject("井/彩色井水", transform);
            FruitPool = BaseView.FindObject("水果池们", transform).transform;
            // y also indexes fallDurations in Init, so it may only be 0 or 1.
            FuitShowPointAndType = new Vector2[]
            {
                new Vector2(2.57f, 0f), new Vector2(4.282f, 0f), new Vector2(6.422f, 1f), new Vector2(8.562f, 0f),
                new Vector2(10.702f, 1f), new Vector2(12.842f, 0f), new Vector2(14.982f, 1f), new Vector2(16.266f, 0f),
                new Vector2(18.406f, 0f), new Vector2(20.974f, 0f), new Vector2(23.114f, 0f), new Vector2(25.254f, 0f),
                new Vector2(27.822f, 0f)
            };
        }

        public void FindOutside(Transform outParent)
        {
            // The click hint sits outside this widget, under the parent passed in.
            ClickHint = BaseView.FindObject("互动Canvas/点击提示", outParent);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Three slots, filled from the children of a sibling object and indexed later by fruit
            // type.
            effects = new GameObject[3];
            Transform effectParent = this.transform.parent.Find("喷果汁效果");
            for (int i = 0; i < effectParent.childCount; i++)
            {
                effects[i] = effectParent.GetChild(i).gameObject;
            }

            dragon = AddWidget<DragonCatchControl>(DinoGameObject.transform);

            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Loads the prefab once for each child of a sibling container and instantiates a character
        /// effect into that child. Outline colours are set for indexes 0, 1 and 2, and each child
        /// stays hidden until a fruit of that type reaches the well. The method is async void and
        /// Init does not wait for it, so later slots may still be loading after Init returns.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            Transform effectParent = this.transform.parent.Find("字效果");
            // Created before the first await, so the array already exists when Init returns.
            characterEffect = new GameObject[effectParent.childCount];
            for (int i = 0; i < effectParent.childCount; i++)
            {
                characterEffect[i] = effectParent.GetChild(i).gameObject;
                var itemRes = await AppCore.Res.LoadAsync<GameObject>(
                    "z_0x4e95.seg/prefab/charactereffect.prefab",
                    Token);

                // Stops if the widget was disposed while a load was pending.
                if (IsDisposed)
                    return;

                GameObject obj = GameObject.Instantiate(itemRes.Result, characterEffect[i].transform);
                CharacterEffectWidget widget = AddWidget<CharacterEffectWidget>(obj.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.叠字);
                widget.SetFaceColor(ColorType.白色);
                if (i == 0)
                {
                    widget.SetOutLineColor(new Color(235f / 255f, 199f / 255f, 54f / 255f));
                }

                if (i == 1)
                {
                    widget.SetOutLineColor(new Color(255f / 255f, 135f / 255f, 154f / 255f));
                }

                if (i == 2)
                {
                    widget.SetOutLineColor(new Color(126f / 255f, 0f / 255f, 1f));
                }

                ChineseCharacterUtility.ChangeLayer(obj.transform, 12);
                characterEffect[i].SetActive(false);
            }
        }

        public void Init(string character, Action finish)
        {
            LoadCharacterEffect(character);
            _randomIndexList = new List<int>();
            pools = new List<ItemPoolWidget>();

            for (int i = 0; i < FruitPool.childCount; i++)
            {
                pools.Add(AddWidget<ItemPoolWidget>(FruitPool.GetChild(i)));
                // Holds 0..n-1, one entry per pool, for the random pool picks in Generate.
                _randomIndexList.Add(i);
            }

            clouds = new CloudCatchControl[CloudGameObject.Length];
            for (int i = 0; i < CloudGameObject.Length; i++)
            {
                clouds[i] = AddWidget<CloudCatchControl>(CloudGameObject[i]);
            }


            // Gives the dragon the scene camera and the throw and press callbacks that drive
            // scoring.
            dragon.InitDragon(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera, OnDragonThrow,
                OnDownDragon);

            _finish = finish;

            //计算出每种水果下落时间
            float[] fallDurations = new float[2];
            // A temporary fruit from the first pool serves only to measure the fall times; it is
            // recycled at the end of Init.
            FallingFruitItem tmpItem = pools[0].GetItemByType<FallingFruitItem>();
            for (int idx = 0; idx < fallDurations.Length; idx++)
            {
                List<CloudCatchControl> catchCloudControls = new List<CloudCatchControl>();
                // Type 0 goes past both clouds and type 1 past the second cloud only; both paths
                // end at the dragon. The start point is 1 unit above the first cloud's catch
                // point, the same path Generate uses.
                if (idx == 0)
                {
                    catchCloudControls.Add(clouds[0]);
                    catchCloudControls.Add(clouds[1]);
                }
                else
                {
                    catchCloudControls.Add(clouds[1]);
                }

                List<Vector3> fallPos = new List<Vector3>();
                for (int cloudIdx = 0; cloudIdx < catchCloudControls.Count; cloudIdx++)
                {
                    fallPos.Add(catchCloudControls[cloudIdx].FruitFallPos.position);
                }

                fallPos.Add(dragon.FruitPoint.position);
                if (idx == 0)
                {
                    fallDurations[idx] = tmpItem.GetFallDuration0(catchCloudControls[0].FruitFallPos.position + Vector3.up * 1f,
                        fallPos.ToArray());
                }
                else
                {
                    fallDurations[idx] =
                        tmpItem.GetFallDuration1(catchCloudControls[0].FruitFallPos.position + Vector3.up * 1f, fallPos.ToArray());
                }
            }

            //调整水果下落到云朵上方开始的时间点
            for (int i = 0; i < FuitShowPointAndType.Length; i++)
            {
                // Each time is moved earlier by its type's fall duration, so the listed time marks
                // the end of the measured fall. For example, if fallDurations[0] were 1.2, the
                // first entry (2.57, 0) would become (1.37, 0). A second call to Init would shift
                // the times again.
                FuitShowPointAndType[i] = new Vector2(
                    FuitShowPointAndType[i].x - fallDurations[(int)FuitShowPointAndType[i].y],
                    FuitShowPointAndType[i].y);
            }

            tmpItem.Recycle();
        }

        public void StartInteraction()
        {
            //界面打开后多久开始游戏
            ChineseCharacterUtility.StartCor(RefSObject, GetReadyToStart());
        }

        private IEnumerator GetReadyToStart()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);

            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].Show();
                yield return Coro.Wait(0.1f);
            }

            yield return Coro.Wait(0.3f);

            // The dragon enters catch mode before the track and the generator start.
            dragon.isInCatch = true;
            dragon.SetCatchIdle();

            // The track loops. Its length is kept so the generator can wait out the rest of each
            // pass.
            _bgmLeangth = Audio.Bgm.Play("z_0x4e95.seg/audio/bgm/bgmxz009.ogg", true).Length;
            // Must be cleared before the generator starts, or its loop would exit at once.
            isBGMEnd = false;
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, Generate());
        }

        private IEnumerator Generate()
        {
            // Seconds since the start of the current pass. It stops counting while the guide
            // pauses the schedule.
            float usedTime = 0;

            // An empty schedule ends the coroutine instead of reading past the array.
            if (FuitShowPointAndType.Length == 0)
                yield break;

            while (!isBGMEnd)
            {
                // Waits frame by frame for the next scheduled time. A guide pause pushes every
                // later drop back by the time spent paused.
                while (usedTime < FuitShowPointAndType[_fallIndex].x)
                {
                    if (!_isPauseGenerate)
                        usedTime += Time.deltaTime;
                    yield return null;
                }


                // Copies the pool indices, removes the previous pick and chooses among the rest,
                // so the same pool is not used twice in a row.
                _tempList = new List<int>(_randomIndexList);
                _tempList.Remove(_lastIndex);
                _lastIndex = _tempList[Random.Range(0, _tempList.Count)];
                FallingFruitItem fruit = pools[_lastIndex].GetItemByType<FallingFruitItem>();

                //生成一个水果预制体，每种水果第一次获取后的下落速度都一样（与这种水果的加载时间有关）
                //根据预制体的类型来处理
                int idx = (int)FuitShowPointAndType[_fallIndex].y;
                // Builds this entry's catch path in the same way as Init. The first cloud in the
                // list supplies the start point.
                List<CloudCatchControl> catchCloudControls = new List<CloudCatchControl>();
                if (idx == 0)
                {
                    catchCloudControls.Add(clouds[0]);
                    catchCloudControls.Add(clouds[1]);
                }
                else
                {
                    catchCloudControls.Add(clouds[1]);
                }

                List<Vector3> fallPos = new List<Vector3>();
                for (int cloudIdx = 0; cloudIdx < catchCloudControls.Count; cloudIdx++)
                {
                    fallPos.Add(catchCloudControls[cloudIdx].FruitFallPos.position);
                }

                fallPos.Add(dragon.FruitPoint.position);

                // OnFruitFall is the fruit's callback. The fruit stays in _fruitList until it is
                // recycled or lands in the well.
                fruit.Fall(catchCloudControls[0].FruitFallPos.position + Vector3.up * 1f, catchCloudControls.ToArray(),
                    fallPos.ToArray(),
                    OnFruitFall);
                _fruitList.Add(fruit);

                _fallIndex++;
                // After the last entry the pass wraps, and the coroutine waits the rest of the
                // track length. For example, with a 30 s track and usedTime at 26.5, it waits 3.5
                // s.
                if (_fallIndex >= FuitShowPointAndType.Length)
                {
                    _fallIndex = 0;
                    //假设只有一种水果，则最后生成完成后再过相应的时间BGM应该结束
                    yield return Coro.Wait(_bgmLeangth - usedTime);
                    // Both are reset so the next pass starts from time 0.
                    _isWaitBgmEnd = false;
                    usedTime = 0;
                    //结束条件达到但喷出的果汁还没接到或漂浮上来，要等到全部接到或喷出后才能真正结束
                    if (_currentCount >= targetCount)
                    {
                        // The end condition is checked only here, so the step never ends mid-pass;
                        // if the target is not yet met, the schedule simply repeats. On ending,
                        // the last spawned fruit is recycled.
                        fruit.Recycle();
                        isBGMEnd = true;
                        dragon.isInCatch = false;

                        dragon.PlayHappy();

                        App.Main.EffectManager.ShowHolders("彩色井水", FinalEffect);
                        Audio.Sound.Play("z_0x4e95.seg/audio/sound/sfxcgxzjin11004.ogg", false);

                        AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
                        //展示泡泡特效，有一个创建动画，之后食物漂浮
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        // Nulling the action after invoking it keeps it to a single run, since
                        // OnFruitFallIntoWell can also invoke it.
                        _finish?.Invoke();
                        _finish = null;
                        // Removes this coroutine by its own id, so no further passes run.
                        ChineseCharacterUtility.RemoveCor(_generateCor);
                    }
                }
            }
        }


        /// <summary>
        /// Fruit callback that hands the fruit to the dragon to catch.
        /// </summary>
        private void OnFruitFall(FallingFruitItem fruit)
        {
            // While guiding, the schedule pauses, a click guide points at a child transform, the
            // dragon stops animating and becomes pressable, and remote input is hooked.
            if (isNeedGuide)
            {
                _isPauseGenerate = true;
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", transform.Find("手指点").position, false);
                dragon.StopAnimation();
                dragon.SetInteractable(true);
                AddRemoteControlButtonListen();
            }

            dragon.CatchFruit(fruit, !isNeedGuide);

            // _fallIndex is 0 only after a pass has wrapped, so this marks the arrival of the
            // pass's last fruit.
            if (fruit == _fruitList[_fruitList.Count - 1] && _fallIndex == 0)
            {
                _isWaitBgmEnd = true;
            }
        }

        /// <summary>
        /// Press callback from the dragon. The first press during a guide pause resumes the
        /// schedule and ends guiding. After that, if the dragon's state is 0 and any tracked fruit
        /// still has state 0, the dragon plays its catch-nothing reaction. It plays the same
        /// reaction when pressed while guiding but before any fruit has paused the schedule. Every
        /// other case goes to AfterCatch(0).
        /// </summary>
        private void OnDownDragon()
        {
            if (_isPauseGenerate)
            {
                dragon.StartAnimation();
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                isNeedGuide = false;
                _isPauseGenerate = false;
            }

            if (!isNeedGuide && dragon.state == 0)
            {
                for (int i = 0; i < _fruitList.Count; i++)
                {
                    if (_fruitList[i].state == 0)
                    {
                        dragon.PlayCatchNothing();
                        return;
                    }
                }
            }
            else if (isNeedGuide)
            {
                dragon.PlayCatchNothing();
                return;
            }

            dragon.AfterCatch(0f);
        }

        /// <summary>
        /// Counts a fruit only when it is thrown into the well, sending it to a point 0.2 units
        /// above the well. A miss recycles and untracks the fruit at once.
        /// </summary>
        private void OnDragonThrow(FallingFruitItem f, bool isDropToWell)
        {
            if (isDropToWell)
            {
                _currentCount++;
                f.FallToWell(Well.position + Vector3.up * 0.2f, OnFruitFallIntoWell);
            }
            else
            {
                f.Recycle();
                _fruitList.Remove(f);
            }


            // Once the target is met and the pass's last fruit has arrived, the dragon goes idle.
            if (_currentCount >= targetCount && _isWaitBgmEnd)
            {
                dragon.PlayIdle();
            }
        }

        /// <summary>
        /// Runs when a thrown fruit reaches the well. It can end the step only after the generator
        /// has set isBGMEnd. The reward effects play for every fruit, and f.type indexes both
        /// effects and characterEffect.
        /// </summary>
        private void OnFruitFallIntoWell(FallingFruitItem f)
        {
            _fruitList.Remove(f);
            if (_currentCount >= targetCount && isBGMEnd)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
                AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
                dragon.isInCatch = false;
                _finish?.Invoke();
                _finish = null;
            }

            App.Main.EffectManager.PlayHolders(effects[f.type].name, effects[f.type]);
            // Deactivating the slot first makes every arrival re-enable it, even when it is
            // already showing.
            characterEffect[f.type].gameObject.SetActive(false);
            characterEffect[f.type].gameObject.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Audio.Sound.Play("z_0x4e95.seg/audio/sound/sfxcgxzjin11002.ogg", false);
            f.Recycle();
        }

        public void HideAllItems()
        {
            dragon.gameObject.SetActive(false);
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].Hide();
            }
        }

        /// <summary>
        /// Starts a coroutine that waits d seconds and then runs ac. The returned id can be passed
        /// to RemoveCor to cancel it.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        public void StopRainbowEffect()
        {
            // Stops the final well particles, including those on child systems.
            FinalEffect.GetComponent<ParticleSystem>().Stop(true);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips the music and remote cleanup when the GameObject is already gone.
            if (null == gameObject)
                return;
            Audio.Bgm.UnPause();
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            RemoveRemoteControlButtonListen();
        }

        #region 遥控器

        private bool _isTV;
        private bool _isBindTVButton;


        private void AddRemoteControlButtonListen()
        {
            // Only TV devices hook the remote. The hook is added when the guide is shown and
            // removed on dispose.
            if (_isTV)
            {
                //处理遥控器事件
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                //处理遥控器事件
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        /// <summary>
        /// Acts only under the default remote manifest, and only for the left-mouse button while
        /// the dragon's touch check is enabled. It then forwards a click with no event data.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject ==
                Babybus.Evo.RemoteControl.RemoteControlButton.Mouse_Left
                && dragon.touchCheck.enabled)
            {
                dragon.ClickEvent(null);
            }
        }

        #endregion
    }
}
