/*
 * Runs a two-role catch game. Fruits drawn from four shuffled pools follow two alternating paths
 * on a timed schedule, and a downward screen input routed to DownScreen makes a role try to eat
 * the fruit sitting in its poke trigger. Init wires effect, paths, roles, pokes, pools and
 * schedule, and must run before StartGame, which shows the roles, plays an intro voice and starts
 * spawning through ChangeBGM. A pending guide pauses fruit and spawning at the next poke entry
 * until a catch. The game starts with a guide armed, and after the first catch two uncaught falls
 * re-arm it. The fifth catch calls Stop, which clears the fruit and plays the finish sequence
 * before the finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    public class Li_GameController : BaseWidgetWithSObject
    {
        #region Attribute(属性)

        public Transform CameraPoint2 { get; private set; }
        public Transform PathPointOne { get; private set; }
        public Transform PathPointTwo { get; private set; }
        public Transform RoleOne { get; private set; }
        public Transform RoleTwo { get; private set; }
        public Transform PokeOne { get; private set; }
        public Transform PokeTwo { get; private set; }
        public Transform PoolParent { get; set; }
        public Transform FruitParent { get; set; }
        public GameObject CharacterEffect { get; set; }

        #endregion

        #region Field(字段)

        private Vector3[] _pathPointsOne;
        private Vector3[] _pathPointsTwo;
        private Camera _mainCamera;
        /// <summary>
        /// Fruits currently on a path: added on spawn, removed when they fall (OnFruitFall), are
        /// caught (DoEat) or when Stop runs.
        /// </summary>
        private List<FruitGetPokeItem> _fruits = new List<FruitGetPokeItem>();
        /// <summary>
        /// Running totals in seconds at which each fruit of a round spawns, built by
        /// CalculateDelay.
        /// </summary>
        private float[] _generateDelays;
        private Li_Role[] _roles;
        private LI_HintPoke[] _pokes;
        /// <summary>
        /// The four pools, in shuffled order; GetRandomFruit walks through them slot by slot.
        /// </summary>
        private ItemPoolWidget[] _fruitPools;
        private Action _finishGame;

        //玩家点击状态
        private bool _isClick;
        //是否要引导
        private bool _isNeedGuide;
        //是否暂停
        public bool _isPause;
        //掉落水果数量
        private int _fallCount;
        //接住水果数量
        private int _succeedCount;
        //是否可以接住水果
        private bool[] _isRoleCanClicks;

        /// <summary>
        /// Stop runs once _succeedCount exceeds this, so with 4 the fifth catch ends the game.
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// Next entry of _generateDelays to wait for; it wraps to 0 after the last entry so the
        /// schedule repeats.
        /// </summary>
        private int _currentDelayIndex;
        /// <summary>
        /// 0 or 1, chooses the path for the next fruit and flips after each spawn.
        /// </summary>
        private int _currentPathType;
        /// <summary>
        /// Slot in _fruitPools for the next draw, cycling 0 to 3.
        /// </summary>
        private int _randomFruitIndex;

        /// <summary>
        /// Handle of the spawn coroutine, set in ChangeBGM and removed in Stop.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _generateCor;

        /// <summary>
        /// Set by Stop so a guide callback already waiting out its delay doesn't restart the hint
        /// or turn clicks back on.
        /// </summary>
        private bool _isFinish;

        /// <summary>
        /// The looping hint-voice sequence; StartHint kills the previous one before making a new
        /// one.
        /// </summary>
        private Tween _hintTween;
        #endregion
        
        /// <summary>
        /// The order matters: path points, roles, pokes, pools and delays must all exist before
        /// StartGame and the spawn coroutine read them.
        /// </summary>
        public void Init(string character,Camera mainCamera,Action finishGame)
        {
            _finishGame = finishGame;
            _mainCamera = mainCamera;
            _targetCount = 4;
            LoadCharacterEffect(character);
            AppCore.UI.Show(UIs.FrmScreenDownCheck); //这个是向下挥动的功能
            //开启触发下屏的界面
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");

            //设置路径点和初始化两个男孩，初始化跟踪路径的组件，初始化池
            SetPathPoint();
            RegisterRoleWidget();
            RegisterPokeWidget();
            RegisterPool();
            CalculateDelay();
        }

        /// <summary>
        /// 字特效
        /// </summary>
        /// <param name="character"></param>
        private void LoadCharacterEffect(string character)
        {
            // The holder is active only while the effect is instantiated and styled, then hidden
            // until PlayWord shows it.
            CharacterEffect.SetActive(true);
            var c = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, CharacterEffect.transform);
            var widget = this.AddWidget<CharacterEffectWidget>(c.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.马车黄);
            widget.SetOutLineColor(Color.white);
            widget.SetFaceSoftness(0);
            widget.SetFaceDilate(0.54f);
            CharacterEffect.SetActive(false);
        }

        private void SetPathPoint()
        {
            // Both arrays are sized from PathPointOne, so PathPointTwo needs at least as many
            // children; world positions are read once here.
            var count = PathPointOne.childCount;
            _pathPointsOne = new Vector3[count];
            _pathPointsTwo = new Vector3[count];

            for (var index = 0; index < count; index++)
            {
                _pathPointsOne[index] = PathPointOne.GetChild(index).position;
                _pathPointsTwo[index] = PathPointTwo.GetChild(index).position;
            }
        }
        
        private void RegisterRoleWidget()
        {
            // One flag per role; true means that role may start an eat attempt now.
            _isRoleCanClicks = new bool[2];
            for (int i = 0; i < 2; i++)
            {
                _isRoleCanClicks[i] = true;
            }

            // Role i is paired with poke i: each role shows its poke through ShowTips, and DoEat
            // indexes both arrays with the same number.
            _roles = new Li_Role[2];
            _roles[0] = this.AddWidget<Li_Role>(RoleOne);
            _roles[0].Init(PokeOne.gameObject);
            _roles[1] = this.AddWidget<Li_Role>(RoleTwo);
            _roles[1].Init(PokeTwo.gameObject);
        }
        
        private void RegisterPokeWidget()
        {
            _pokes = new LI_HintPoke[2];
            // Both pokes report to the same handler, which only needs the entry position.
            _pokes[0] = this.AddWidget<LI_HintPoke>(PokeOne);
            _pokes[0].Init(OnTriggerEnter);
            _pokes[1] = this.AddWidget<LI_HintPoke>(PokeTwo);
            _pokes[1].Init(OnTriggerEnter);
        }
        
        private void RegisterPool()
        {
            // Needs at least four children under PoolParent. The array is shuffled so the first
            // draw order varies between runs.
            _fruitPools = new ItemPoolWidget[4];
            for (int i = 0; i < _fruitPools.Length; i++)
            {
                _fruitPools[i] = this.AddWidget<ItemPoolWidget>(PoolParent.GetChild(i));
            }

            //打乱池的顺序
            this.OutOfOrder(_fruitPools);
        }
        
        /// <summary>
        /// 计算出延迟
        /// </summary>
        private void CalculateDelay()
        {
            // Gaps in seconds between consecutive spawns, 26 per round.
            _generateDelays = new[]
            {
                //第一关是0.3
                0.3f, 2.7693f, 0.9231f, 1.8462f,
                0.9321f, 0.9321f, 0.9321f, 0.9321f,
                1.8462f, 1.8462f,0.9321f, 0.9321f, 0.9321f, 0.9321f,
                1.8462f, 1.8462f, 0.9321f, 0.9321f, 1.8462f,
                
                0.9321f, 0.9321f, 0.9321f, 1.8462f, 
                1.8462f,0.9321f, 0.9321f
            };

            //计算实际上每个水果生成的时刻
            _generateDelays[0] += 0.3f;
            // Turns gaps into running totals. Example: the first gap gets 0.3 more and becomes
            // 0.6, then 0.6+2.7693=3.3693, +0.9231=4.2924, +1.8462=6.1386, so fruits appear at
            // those times after spawning starts.
            for (int i = 1; i < _generateDelays.Length; i++)
            {
                _generateDelays[i] += _generateDelays[i-1];
            }
        }
        
        private void OnTriggerEnter(Vector3 pos)
        {
            // Acts only while a guide is wanted. Clicks go off during the 0.37 s delay so no eat
            // runs before the pause and guide are in place.
            if (_isNeedGuide)
            {
                _isClick = false;

                DOTween.Sequence().AppendInterval(0.37f).AppendCallback(() =>
                {
                    //暂停水果移动
                    for (int i = 0; i < _fruits.Count; i++)
                    {
                        _fruits[i].PauseMove();
                    }

                    // _isPause also freezes the spawn timer in GenerateFruit; StopGuide clears it.
                    _isPause = true;

                    if (ChineseCharacterUtility.IsTV())
                    {
                        // On TV the guide sits at a fixed spot; elsewhere it is drawn at the
                        // poke's position shifted 0.4 to the left.
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",new Vector3(-35f,-200, 0),true);
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",new Vector3(pos.x - 0.4f,pos.y,pos.z));
                    }
                    var bgm = Audio.Bgm.GetInfo("z_0x7acb.seg/audio/bgmxz011.ogg");
                    bgm?.Pause();
                    // If Stop ran during the 0.37 s wait, the hint and clicks stay off.
                    if (!_isFinish)
                    {
                        
                        StartHint();
                        _isClick = true;
                    }
                });
                
                
            }
        }
        
        /// <summary>
        /// 提示获取果子
        /// </summary>
        private void StartHint()
        {
            // Any previous loop is killed first so only one hint repeats. The voice plays at once;
            // the loop then waits the clip length plus 5 s and replays, with no end until StopHint
            // or the object's destruction. Example: a 3 s clip replays every 8 s.
            StopHint();
            var duration =  Audio.Voice.Play("z_0x7acb.seg/audio/voice/vxzli002.ogg").Length + 5;
            _hintTween = DOTween.Sequence().AppendInterval(duration).AppendCallback(() =>
            {
                Audio.Voice.Play("z_0x7acb.seg/audio/voice/vxzli002.ogg");
            }).SetLoops(-1).SetLink(gameObject);
        }

        private void StopHint()
        {
            _hintTween?.Kill();
        }
        
        /// <summary>
        /// 等待喵随喵机动画播完出现后，游戏开始
        /// </summary>
        public void StartGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject,StartGameCor());
        }

        IEnumerator StartGameCor()
        {
            //男孩出现
            for (int i = 0; i < _roles.Length; i++)
            {
                _roles[i].Show();
            }

            yield return Coro.Wait(0.8f);
            
            // After the 0.8 s role scale-in, each fruit child pops up from zero scale, staggered
            // by 0.18 s per index, so the third child starts at 0.36 s.
            for (int i = 0; i < FruitParent.childCount; i++)
            {
                var t = FruitParent.GetChild(i);
                t.gameObject.SetActive(true);
                t.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(t.gameObject).SetDelay(i * 0.18f);
            }

            yield return Coro.Wait(Audio.Voice.Play("z_0x7acb.seg/audio/voice/vxzli001.ogg").Length + 0.3f);

            // Spawning starts only after the intro voice plus 0.3 s.
            ChangeBGM();
            
            // From here the first fruit to enter either poke triggers the guide.
            _isNeedGuide = true;
        }

        /// <summary>
        /// Ends a guide: hides it, resumes the BGM and clears _isPause so spawning continues; the
        /// fruit tweens are resumed separately in DoEat.
        /// </summary>
        void StopGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            var bgm = Audio.Bgm.GetInfo("z_0x7acb.seg/audio/bgmxz011.ogg");
            bgm?.Play();
            _isPause = false;
        }

        #region 屏幕挥动相关

        public void DownScreen()
        {
            // Input is ignored until the first guide has been set up in OnTriggerEnter, during
            // each new guide's setup delay, and after Stop.
            if (!_isClick)
            {
                return;
            }
            
            int index = 0;
            
            if (ChineseCharacterUtility.IsTV())
            {
                // On TV, if either poke holds a fruit only those roles eat; if neither does, both
                // roles make an empty attempt.
                bool flag = false;
                //TV版本，如果检测到有接住水果的，就把手舞足蹈的男孩停下
                for (int i = 0; i < _pokes.Length; i++)
                {
                    if (_pokes[i].IsEnter)
                    {
                        flag = true;
                        DoEat(i);
                    }
                }

                if (!flag)
                {
                    //否则两个都做
                    for (int i = 0; i < _pokes.Length; i++)
                    {
                        if (!_pokes[i].IsEnter)
                        {
                            DoEat(i);
                        }
                    }
                    
                    return;
                }
            }
            else
            {
                // Elsewhere the side comes from the world-space origin of the ray under the
                // pointer: positive x picks role 1, anything else role 0.
                if (_mainCamera.ScreenPointToRay(Input.mousePosition).origin.x > 0)
                {
                    index = 1;
                }

                DoEat(index);
            }
            
            
        }
        
        /// <summary>
        /// _isRoleCanClicks locks a role until its animation time has passed, 0.335 s from UpEat on
        /// a catch or the length from UPNull on a miss. Input for that role in between is dropped.
        /// </summary>
        private void DoEat(int index)
        {
            if (!_isRoleCanClicks[index])
            {
                return;
            }

            _isRoleCanClicks[index] = false;
            
            var poke = _pokes[index];
            var role = _roles[index];
            if (poke.IsEnter)
            {
                //接住的时候重置检测水果掉出的数量
                _fallCount = 0;
                //接住的时候，会立马顶角色
                DOTween.Sequence().AppendInterval(role.UpEat(poke.EnterFruit.name)).AppendCallback(() =>
                {
                    _isRoleCanClicks[index] = true;
                }).SetLink(gameObject);
                PlayEatFruitEffect();
                var fruitObj = poke.EnterFruit;
                //用于暂停水果移动
                FruitGetPokeItem fruitItem = null;
                // Finds the pooled item whose object is the one the poke recorded.
                for (var i = 0; i < _fruits.Count; i++)
                {
                    if (_fruits[i].gameObject == fruitObj)
                    {
                        fruitItem = _fruits[i];
                        _fruits.Remove(fruitItem);
                    }
                }

                // Resumes every remaining fruit, undoing the pause the guide made in
                // OnTriggerEnter.
                for (int i = 0; i < _fruits.Count; i++)
                {
                    _fruits[i].UnpauseMove();
                }
                
                // At local y 1.3 or lower the fruit is hidden after 0.2 s; above that, still
                // coming down, after 0.4 s. The path is killed only then, so the fruit keeps
                // moving during the delay.
                if (fruitObj.transform.localPosition.y <= 1.3f)
                {
                    DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                    {
                        fruitItem.StopPath();
                        fruitObj.SetActive(false);
                    }).SetLink(gameObject);
                }
                else
                {
                    //还在下来的阶段
                    DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() =>
                    {
                        fruitItem.StopPath();
                        fruitObj.transform.gameObject.SetActive(false);
                    }).SetLink(gameObject);
                }
                poke.ResetHint();
                PlayWord();
                _succeedCount++;
                // The first catch starts Tips. With _targetCount 4, the fifth catch (5 > 4) calls
                // Stop and returns before the guide handling, which Stop already covers.
                if (_succeedCount == 1)
                {
                    //第一个水果接住后
                    StartTips();
                }
                else if (_succeedCount > _targetCount)
                {
                    Stop();
                    return;
                }
                
                // A catch ends any active guide: the hint loop stops, BGM resumes, spawning
                // unpauses, and no new guide starts until Tips arms _isNeedGuide again.
                if (_isNeedGuide)
                {
                    //新字特有的，一个目标结束后显示下一个目标
                    StopHint();
                    StopGuide();
                    _isNeedGuide = false;
                }
            }
            else
            {
                //没接到时，会闹情绪
                role.UPNull();
                // The returned length decides how long this role stays locked after the miss.
                DOTween.Sequence().AppendInterval(role.UPNull()).AppendCallback(() =>
                {
                    _isRoleCanClicks[index] = true;
                }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Clicks go off and _isFinish is set first, so a pending guide callback won't restart
        /// anything. Then spawning stops, hint and guide end, each live fruit shrinks and recycles
        /// through Hide, and the list is cleared before the finish sequence starts.
        /// </summary>
        private void Stop()
        {
            _isClick = false;
            _isFinish = true;
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }

            StopHint();
            StopGuide();
            
            //把存活的的果子杀死
            _isNeedGuide = false;
            for (int i = 0; i < _fruits.Count; i++)
            {
                _fruits[i].Hide();
            }
            
            _fruits.Clear();
            ChineseCharacterUtility.StartCor(RefSObject, PlayFinish());

        }
        
        /// <summary>
        /// Waits 1 s, makes both roles happy, plays the finish voice and waits its length, then
        /// FinishGame closes the screen-down UI and invokes the callback.
        /// </summary>
        private IEnumerator PlayFinish()
        {
            yield return Coro.Wait(1);
            for (int i = 0; i < 2; i++)
            {
                //满分后快乐动作
                _roles[i].Happy();
            }
            
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(Audio.Voice.Play("z_0x7acb.seg/audio/voice/vxzli003.ogg").Length);
            
            FinishGame();
        }

        public void PlayWord()
        {
            //字特效
            CharacterEffect.SetActive(false);
            // Deactivating first makes the activation count even when the effect is already
            // showing, so its enable behaviour runs again on each catch.
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        public void PlayEatFruitEffect()
        {
            // The integer overload excludes the upper bound, so rd is 1, 2 or 3 and one of three
            // sounds plays.
            var rd = Random.Range(1, 4);
            if (rd == 1)
            {
                Audio.Sound.Play("z_0x7acb.seg/audio/sound/sfxcgxzli02401.ogg");
            }
            else if (rd == 2)
            {
                Audio.Sound.Play("z_0x7acb.seg/audio/sound/sfxcgxzli02402.ogg");
            }
            else if (rd == 3)
            {
                Audio.Sound.Play("z_0x7acb.seg/audio/sound/sfxcgxzli02403.ogg");
            }
            
        }

        #endregion

        #region 水果生成相关

        public void ChangeBGM()
        {
            // Starts the spawn coroutine, moves the camera to CameraPoint2 over 0.7 s and shows
            // both pokes through ShowTips.
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GenerateFruit());
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint2, 0.7f);
            
            //开启双提示的显示
            for (int i = 0; i < 2; i++)
            {
                _roles[i].ShowTips();
            }
        }

        /// <summary>
        /// usedTime counts unpaused seconds since the round began and is compared with the running
        /// totals. The continue skips the frame wait, so if one frame passes several totals, every
        /// due fruit spawns in that frame. After the 26th fruit, index and usedTime restart from 0
        /// and the round repeats, with its first fruit 0.6 s later.
        /// </summary>
        IEnumerator GenerateFruit()
        {
            float usedTime = 0;
            while (true)
            {
                if (usedTime >= _generateDelays[_currentDelayIndex])
                {
                    var f = GetRandomFruit();
                    _fruits.Add(f);
                    f.PathIndex = _currentPathType;
                    if (_currentPathType == 0)
                    {
                        f.DoPath(_pathPointsOne, OnFruitFall);
                    }
                    else
                    {
                        f.DoPath(_pathPointsTwo, OnFruitFall);
                    }
                    // Alternates paths: the first fruit takes path one, the second path two, and
                    // so on.
                    _currentPathType = _currentPathType == 0 ? 1 : 0;
                    _currentDelayIndex++;

                    // While a guide pause is active the coroutine holds here, so no further fruit
                    // spawns until StopGuide clears _isPause.
                    while (_isPause)
                    {
                        yield return null;
                    }

                    if (_currentDelayIndex >= _generateDelays.Length)
                    {
                        _currentDelayIndex = 0;
                        usedTime = 0;
                    }
                    
                    continue;
                }
                
                if (!_isPause)
                {
                    usedTime += Time.deltaTime;
                }

                yield return null;
            }
        }

        FruitGetPokeItem GetRandomFruit()
        {
            var f = _fruitPools[_randomFruitIndex].GetItemByType<FruitGetPokeItem>();
            // FruitType receives the slot position at draw time.
            f.FruitType = _randomFruitIndex;
            // After the last slot is drawn the pools are reshuffled. If the pool just drawn lands
            // in slot 0, it is swapped back to the last slot so it isn't drawn twice in a row.
            // Example: [A,B,C,D] draws D, a shuffle gives [D,A,C,B], the swap gives [B,A,C,D], and
            // the next draw is B.
            if (_randomFruitIndex >= _fruitPools.Length - 1)
            {
                var lastFruitPool = _fruitPools[_randomFruitIndex];
                this.OutOfOrder(_fruitPools);
                //已知lastFruitPool身份，需要检测当前头部的id 是否和lastFruitPool相同,相同则替换为另一个。
                if (_fruitPools[0] == lastFruitPool)
                {
                    _fruitPools[0] = _fruitPools[_randomFruitIndex];
                    _fruitPools[_randomFruitIndex] = lastFruitPool;
                }
                _randomFruitIndex = 0;
                return f;
            }

            _randomFruitIndex++;
            return f;
        }

        /// <summary>
        /// Called when a fruit reaches the end of its path uncaught. It counts the fall for Tips,
        /// drops the fruit from the live list and returns it to its pool.
        /// </summary>
        private void OnFruitFall(FruitGetPokeItem f)
        {
            _fallCount++;
            _fruits.Remove(f);
            f.Recycle();
        }

        public void StartTips()
        {
            ChineseCharacterUtility.StartCor(RefSObject, Tips());
        }

        /// <summary>
        /// Runs every frame from the first catch onward and never exits. Two falls since the last
        /// catch arm the guide, and spawning must still be inside the schedule.
        /// </summary>
        IEnumerator Tips()
        {
            while (true)
            {
                if (_fallCount >= 2 && _currentDelayIndex < _generateDelays.Length)
                {
                    _isNeedGuide = true;
                }
                
                yield return null;
            }
        }
        
        #endregion

        #region 扩展方法

        /// <summary>
        /// Shuffles in place and returns the same array: step i swaps element i with a random index
        /// from 0 to i. Null comes back as null and an empty array unchanged.
        /// </summary>
        public T[] OutOfOrder<T>(params T[] list)
        {
            //为空则返回
            if (list == null)
            {
                return list;
            }
            for (var i = 0; i < list.Length; i++)
            {
                var k = Random.Range(0, i + 1);
                var t = list[i];
                list[i] = list[k];
                list[k] = t;
            }
            return list;
        }
        #endregion

        public void FinishGame()
        {
            CloseAll();
            _finishGame?.Invoke();
        }

        /// <summary>
        /// Teardown shared by the normal finish and disposal: guide hidden, BGM resumed, hint loop
        /// killed, screen-down UI closed.
        /// </summary>
        public void CloseAll()
        {
            StopGuide();
            StopHint();
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            
            // Unity's overloaded null check: teardown is skipped once the game object has been
            // destroyed.
            if (null == gameObject)
            {
                return;
            }
            
            CloseAll();
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            
        }

        protected Li_GameController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Objects are found by name under this transform. Each poke is nested under its role's
        /// object, so it moves with that role.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            PathPointOne = BaseView.FindObject("路径1",transform).transform;
            PathPointTwo = BaseView.FindObject("路径2",transform).transform;
            FruitParent = BaseView.FindObject("果子",transform).transform;
            RoleOne = BaseView.FindObject("新汉字-新字教学-第32课道具-坐垫1",transform).transform;
            RoleTwo = BaseView.FindObject("新汉字-新字教学-第32课道具-坐垫2",transform).transform;
            PokeOne = BaseView.FindObject("新汉字-新字教学-第32课道具-坐垫1/小男孩/提示",transform).transform;
            PokeTwo = BaseView.FindObject("新汉字-新字教学-第32课道具-坐垫2/小男孩/提示",transform).transform;
            PoolParent = BaseView.FindObject("水果池", transform).transform;
            CharacterEffect = BaseView.FindObject("字", transform);

            FindOutside(transform);
        }
        
        public void FindOutside(Transform outParent)
        {
            // CameraPoint2 is searched under this transform's parent, outside the game's own
            // hierarchy.
            CameraPoint2 = BaseView.FindObject("CameraPoint2", outParent.parent).transform;
        }
        
    }
}
