/*
 * Runs a catch game in which a spawn coroutine raises little monsters from a shuffled pool of free
 * holes, and on non-TV builds it also raises bombs. Each monster click callback counts toward the
 * hit target for the current level. When that target is met, spawning pauses and the goblin rises.
 * When its show ends, the round counter advances, the level settings are reloaded, and the game
 * finishes once the round count reaches the proxy's TestCount. Holes pass between the free list
 * and the widgets through GetHole and AddHole, and DoTips keeps a single tips coroutine that shows
 * a finger guide and replays the prompt voice. Answer results from the base class drive the
 * goblin's attack or auto-hit and the correct-answer streak.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;
using PureMVC.Interfaces;

using Random = UnityEngine.Random;

#pragma warning disable CS1574, CS1591


namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 小怪物抓地鼠的Mediator
    /// </summary>
    public class UnitTestingCatchGoblinSceneMediator : UnitTestingBaseMediator
    {
        public new const string NAME = "UnitTestingCatchGoblinSceneMediator";
        private readonly UnitTestingCatchGoblinSceneView _view;
        private readonly ILRuntime.Redstone.SScene _sscene;

        /// <summary>
        /// 锥子尖端
        /// </summary>
        private Transform _attackPoint;
        
        /// <summary>
        /// 地鼠脚本
        /// </summary>
        private GoblinCharacterWidget _goblinWidget;

        /// <summary>
        /// 擦地装置
        /// </summary>
        private EraseWidget _eraseCtrl;
        /// <summary>
        /// 地鼠出现位置数组
        /// </summary>
        private Transform[] _holeTfs;
        /// <summary>
        /// 炸弹脚本
        /// </summary>
        private BoomCharacterWidget[] _boomWidget;

        /// <summary>
        /// 小怪物脚本
        /// </summary>
        private List<LittleMonsterCharacterWidget> _monsterWidget;
        /// <summary>
        /// 提示用显示脚本
        /// </summary>
        private CharacterWidget _tipsCharacterWidget;

        /// <summary>
        /// Three loaded prefabs. GetMonster clones from them in turn using the widget count modulo
        /// 3.
        /// </summary>
        private GameObject[] _littleMonsterPrefabs;
        /// <summary>
        /// 可用位置数组
        /// </summary>
        private List<Transform> _canUseHoleList;
        /// <summary>
        /// 现在正在进行第几轮
        /// </summary>
        private int _count;

        /// <summary>
        /// 目标轮数
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// 当前刺破了几个
        /// </summary>
        private int _hitCount;
        /// <summary>
        /// 目标刺破数
        /// </summary>
        private int _targetHitCount;
        /// <summary>
        /// 当前显示了几个
        /// </summary>
        private int _showCount;
        /// <summary>
        /// 目标显示数
        /// </summary>
        private int _targetShowCount;

        /// <summary>
        /// 出现物父物体
        /// </summary>
        private Transform _monsterParent;
        /// <summary>
        /// 暂停生成
        /// </summary>
        private bool _isNeedStop;

        /// <summary>
        /// Cleared by GetUpMonster when a monster is pinned up for a tip, and set again in
        /// ClickMonster. While it is false, SpawnCor skips its ticks.
        /// </summary>
        private bool _isNeedSpawn;

        /// <summary>
        /// Kept equal to _monsterWidget.Count. The loops bound themselves by this field instead of
        /// by the list.
        /// </summary>
        private int _monsterListCount;

        /// <summary>
        /// Kept equal to _canUseHoleList.Count by AddHole and RemoveHole, which both ignore
        /// duplicate or absent entries.
        /// </summary>
        private int _canUseHoleListCount;
        /// <summary>
        /// 等待时间
        /// </summary>
        private float _waitTime;
        /// <summary>
        /// 出现时间
        /// </summary>
        private float _spawnTime;
        /// <summary>
        /// 是否阶段复习
        /// </summary>
        private bool _isFromStageReview = false;
        /// <summary>
        /// 组件协程
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _tipsCor;
        /// <summary>
        /// 一次组的协程
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _spawnCor;
        
        /// <summary>
        /// 是否答对过
        /// </summary>
        private bool _isSuccess;

        /// <param name="viewComponent"></param>
        /// <param name="scene"></param>
        public UnitTestingCatchGoblinSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingCatchGoblinSceneView;
            _sscene = scene;
        }

        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            // Adds the game's own proxy to the list filled by the base class, and returns the
            // combined list.
            _iProxy.Add(new CatchGoblinProxy());
            return _iProxy;
        }

        public override void OnInitWidget()
        {
            base.OnInitWidget();
            LoadAllAudioClip(GetAllAudioAddress());
            // The 大地图 entrance plays the same track with BgmAudioType.None, and every other
            // entrance uses Training.
            if (_unitTestingProxy.EntranceType == EntranceType.大地图)
            {
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingcatchgoblin.seg/audio/bgmcgcs017.ogg", BgmAudioType.None);
            }
            else
            {
                SendNotification("audioplaymanagercmds_play_bgm", "unittestingcatchgoblin.seg/audio/bgmcgcs017.ogg", BgmAudioType.Training);
            }
            Init();
        }
        
        private List<string> GetAllAudioAddress()
        {
            List<string> list = new List<string>();
            list.Add("unittestingcatchgoblin.seg/audio/bgmcgcs017.ogg");
            list.Add("unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg");
            // Adds every clip under the sound folder, so all effects are preloaded together with
            // the music and the prompt voice.
            list.AddRange(Hotfix.ChineseCharacter.R.Main.UnitTesting.unittestingcatchgoblin_seg.audio.sound.all);
            return list;
        }

        private void Init()
        {
            // 设置提示文本
            LoadAnsPanel();
            // 加载出地鼠
            LoadGoblin();
            // 加载出小怪物
            LoadMonster();
            // 加载出炸弹
            Loadboom();
            // 加载出所有坑
            LoadHole();
            // The stage-review flag is read by SetLevelInfo, which folds round numbers into three
            // difficulty bands.
            if (_unitTestingProxy.EntranceType == EntranceType.阶段复习)
            {
                _isFromStageReview = true;
            }

            _attackPoint = _view.AttackPoint.transform;
            // Spawning stays halted until StartGame clears this flag after the level data is set.
            _isNeedStop = true;
            _isNeedSpawn = true;
            _eraseCtrl = AddWidget<EraseWidget>(_view.Ca_chu_wu_zi.transform);
            // The callback fires when the erase widget finishes. It restarts the monster tips
            // after a wrong answer has sent the goblin to attack.
            _eraseCtrl.Init(_mainCamera, () =>
            {
                DoTips(0,true);
            });
            // 开始教学
            StartGame();
        }
        
        private async UniTask LoadLittleMonsterPrefabs()
        {
            _littleMonsterPrefabs = new GameObject[3];
            // The tuple's second item is the loaded object, and it is null if the load was
            // cancelled. The Destroyed checks stop the chain once the mediator is gone.
            _littleMonsterPrefabs[0] = (await LoadPrefab("unittestingcatchgoblin.seg/prefab/littlemonstercharacter.prefab").SuppressCancellationThrow()).Item2;
            if (Destroyed) return;
            _littleMonsterPrefabs[1] = (await LoadPrefab("unittestingcatchgoblin.seg/prefab/littlemonstercharacter2.prefab").SuppressCancellationThrow()).Item2;
            if (Destroyed) return;
            _littleMonsterPrefabs[2] = (await LoadPrefab("unittestingcatchgoblin.seg/prefab/littlemonstercharacter3.prefab").SuppressCancellationThrow()).Item2;
        }
        
        /// <summary>
        /// 加载物体列表
        /// </summary>
        private async void LoadMonster()
        {
            // Init does not await this async void method, so _monsterWidget stays null until the
            // prefabs arrive. SpawnCor checks for that null before it spawns.
            await LoadLittleMonsterPrefabs().SuppressCancellationThrow();
            if (Destroyed) return;
       
            LittleMonsterCharacterWidget widget = null;
            Transform tf = null;
            _monsterWidget = new List<LittleMonsterCharacterWidget>();
            for (int i = 0; i < 3; i++)
            {
                // Parents the clone under _monsterParent, which LoadGoblin sets earlier in Init.
                tf = Object.Instantiate(_littleMonsterPrefabs[i], _monsterParent).transform;
                widget = AddWidget<LittleMonsterCharacterWidget>(tf);
                widget.Init(ClickMonster, AddHole);
                _monsterWidget.Add(widget);
                _monsterListCount++;
            }
        }

        /// <summary>
        /// 加载地鼠
        /// </summary>
        private void LoadGoblin()
        {
            _monsterParent = _view.Guai_wu.transform;
            // The goblin is the first child of the Guai_wu object. Its show-over callback,
            // GoblinShowOver, is what advances the rounds.
            _goblinWidget = AddWidget<GoblinCharacterWidget>(_monsterParent.GetChild(0));
            _goblinWidget.Init(ClickGoblin, AddHole);
            _goblinWidget.SetCallBack(GoblinShowOver, ShowUnitTest);
        }

        /// <summary>
        /// 加载炸弹
        /// </summary>
        private void Loadboom()
        {
            // Creates one bomb widget for each child of Dao_ju, and this fixed set is never grown.
            // When every bomb is busy, GetBoom returns null.
            var tf = _view.Dao_ju.transform;
            var len = tf.childCount;
            _boomWidget = new BoomCharacterWidget[len];
            BoomCharacterWidget w = null;
            for (int i = 0; i < len; i++)
            {
                w = AddWidget<BoomCharacterWidget>(tf.GetChild(i));
                w.Init(ClickBoom, AddHole);
                w.InitCamera(_mainCamera.transform);
                _boomWidget[i] = w;
            }
        }

        /// <summary>
        /// 加载 Hole
        /// </summary>
        private void LoadHole()
        {
            var holeRoot = _view.Dong_kou.transform;
            var len = holeRoot.childCount;
            _holeTfs = new Transform[len];
            for (var i = 0; i < len; i++)
            {
                _holeTfs[i] = holeRoot.GetChild(i);
            }
            
            // Shuffles the holes before they are copied, so the first-free-hole pick in GetHole
            // starts in a random order.
            SortRandomHoleList(_holeTfs);

            _canUseHoleList = new List<Transform>();
            _canUseHoleListCount = _holeTfs.Length;
            for (var i = 0; i < _canUseHoleListCount; i++)
            {
                _canUseHoleList.Add(_holeTfs[i]);
            }
        }
        
        private async UniTask<GameObject> LoadPrefab(string path)
        {
            // Passes the mediator's Token so the load can be cancelled, and returns only the
            // loaded asset.
            var a = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            return a.Result;
        }
        
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            // 设置难度数据
            _targetCount = _unitTestingProxy.TestCount;
            
            // _count is still 0 here, so the first round always takes the easiest band.
            SetLevelInfo();

            _isNeedStop = false;
            // 开始提示协程
            DoTips(0,true);

            Audio.Voice.Play("unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg",false);

            TVButtonListenSwitch(true);

            // Keeps the coroutine id so that GoblinShowOver and ClickReturnButton can remove the
            // spawn loop.
            _spawnCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, SpawnCor());
        }

        public IEnumerator SpawnCor()
        {
            while (true)
            {
                // Reads _spawnTime again on every pass, so a new level's interval applies from the
                // next tick.
                yield return Coro.Wait(_spawnTime);
                if (_isNeedSpawn == false || _monsterWidget == null)
                {
                    continue;
                }
                if (_isNeedStop == false)
                {
                    // Later rounds can raise two characters in one tick. Above round 3 there is a
                    // 1-in-2 chance of an extra spawn, and in rounds 2–3 the chance is 1-in-3.
                    // Rounds 0–1 raise exactly one.
                    if (_count > 3)
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            SpawnCharacter();
                        }
                    }
                    else if (_count > 1)
                    {
                        if (Random.Range(0, 3) == 0)
                        {
                            SpawnCharacter();
                        }
                    }
                    SpawnCharacter();
                }
            }
        }
        
        /// <summary>
        /// Returns the first monster whose CheckCanTips is true. It holds that monster up with
        /// SetDownSwitch(false) and pauses spawning until ClickMonster resumes it.
        /// </summary>
        private CharacterWidget GetUpMonster()
        {
            CharacterWidget widget = null;
            for (int i = 0; i < _monsterListCount; i++)
            {
                widget = _monsterWidget[i];
                if (widget.CheckCanTips())
                {
                    widget.SetDownSwitch(false);
                    _isNeedSpawn = false;
                    return widget;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks from the last index down and swaps each slot i with a random index in [0, i),
        /// because the upper bound of Random.Range(int,int) is exclusive. With 3 holes, index 2
        /// swaps with 0 or 1, then index 1 swaps with 0.
        /// </summary>
        private void SortRandomHoleList(Transform[] array)
        {
            var len = array.Length;
            var item = 0;
            for (var i = len - 1; i > 0 ; --i)
            {
                item = Random.Range(0, i);
                var tf = array[i];
                array[i] = array[item];
                array[item] = tf;
            }
        }
        
        /// <summary>
        /// 生物 或是 炸弹
        /// 生物时 大部分是 小怪物 少数是地鼠
        /// 当小怪物显示次数 达到了 炸弹显示次数 会隔几次 显示一个炸弹
        /// </summary>
        private void SpawnCharacter()
        {
            var tf = GetHole();
            if (tf == null)
            {
                return;
            }
            // Non-TV builds cycle between monsters and bombs. With _targetShowCount 3 they raise
            // three monsters, then one bomb that resets the counter. If no bomb is free, the hole
            // goes back to the pool and the counter stays at its limit, so the next tick tries a
            // bomb again.
            if (ChineseCharacterUtility.IsTV() == false)
            {
                if (_showCount < _targetShowCount)
                {
                    GetMonster().Up(tf);
                    _showCount++;
                }
                else
                {
                    var ctrl = GetBoom();
                    if (ctrl != null)
                    {
                        ctrl.Up(tf);
                        _showCount = 0;
                    }
                    else
                    {
                        AddHole(tf);
                    }
                }
            }
            else
            {
                // TV builds only ever raise monsters, and _showCount is not touched.
                GetMonster().Up(tf);
            }
        }
        
        private BoomCharacterWidget GetBoom()
        {
            for (int i = 0; i < _boomWidget.Length; i++)
            {
                if (_boomWidget[i].CheckUse() == false)
                {
                    // Gives the bomb the current level's stay time before it is raised.
                    _boomWidget[i].SetWaitTime(_waitTime);
                    return _boomWidget[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 添加坑
        /// </summary>
        /// <param name="tf"></param>
        private void AddHole(Transform tf)
        {
            // Widgets hand their hole back through this callback. Freed holes are appended, so
            // GetHole reuses holes in the order they were freed.
            if (_canUseHoleList.Contains(tf))
            {
                return;
            }
            _canUseHoleList.Add(tf);
            _canUseHoleListCount++;
        }

        private void RemoveHole(Transform tf)
        {
            if (_canUseHoleList.Contains(tf) == false)
            {
                return;
            }
            _canUseHoleList.Remove(tf);
            _canUseHoleListCount--;
        }

        /// <summary>
        /// Takes the first free hole and removes it from the pool, and returns null when none is
        /// free. For the goblin, holes whose name contains "3-" are skipped, so a pool holding only
        /// those also gives null.
        /// </summary>
        private Transform GetHole(bool isGoblin = false)
        {
            Transform tf = null;
            for (int i = 0; i < _canUseHoleListCount; i++)
            {
                tf = _canUseHoleList[i];
                if (isGoblin)
                {
                    if (tf.name.Contains("3-"))
                    {
                        continue;
                    }
                    RemoveHole(tf);
                    return tf;
                }
                RemoveHole(tf);
                return tf;
            }
            return null;
        }
        /// <summary>
        /// 获取小怪物Ctrl
        /// </summary>
        /// <returns></returns>
        private LittleMonsterCharacterWidget GetMonster()
        {
            LittleMonsterCharacterWidget widget;
            for (int i = 0; i < _monsterListCount; i++)
            {
                widget = _monsterWidget[i];
                // Reuses the first idle widget. A new one is cloned only when every existing
                // widget is in use.
                if (widget.CheckUse())
                {
                    continue;
                }
                widget.Used();
                widget.SetWaitTime(_waitTime);
                return widget;
            }
            // 无可用 则克隆一个
            var index = _monsterListCount % 3;
            var tf = Object.Instantiate(_littleMonsterPrefabs[index], _monsterParent).transform;
            widget = AddWidget<LittleMonsterCharacterWidget>(tf);
            _monsterWidget.Add(widget);
            _monsterListCount++;
            widget.Used();
            widget.Init(ClickMonster, AddHole);
            widget.SetWaitTime(_waitTime);
            return widget;
        }

        /// <summary>
        /// 设置等级信息
        /// </summary>
        private void SetLevelInfo()
        {
            _hitCount = 0;
            _showCount = 0;
            // In stage review, rounds are folded into bands: 0–1 map to 0, 2–5 map to 2, and 6 and
            // later map to 4. For example, review round 3 gives a wait of 1.5, a spawn interval of
            // 0.8, 4 hits and 3 shows. Outside review, a round of 6 or more matches no case, and
            // the previous band's values stay in place.
            var i = _count;
            if (_isFromStageReview == true)
            {
                switch (_count)
                {
                    case 0:
                    case 1:
                        i = 0;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        i = 2;
                        break;
                    default:
                        i = 4;
                        break;
                }
            }
            switch (i)
            {
                case 0:
                case 1:
                    _waitTime = 2;
                    _spawnTime = 1.5f;
                    _targetHitCount = 3;
                    _targetShowCount = 3;
                    break;
                case 2:
                case 3:
                    _waitTime = 1.5f;
                    _spawnTime = 0.8f;
                    _targetHitCount = 4;
                    _targetShowCount = 3;
                    break;
                case 4:
                case 5:
                    _waitTime = 1;
                    _spawnTime = 0.7f;
                    _targetHitCount = 5;
                    _targetShowCount = 2;
                    break;
            }
        }
        /// <summary>
        /// 返回点击地鼠回调
        /// </summary>
        /// <param name="isRestart"></param>
        private void ClickGoblin(bool isRestart, CharacterWidget ctrl)
        {
            // isRestart restarts the goblin tips. Any other click stops the tips and the prompt
            // voice.
            if (isRestart)
            {
                DoTips(0,false);
            }
            else
            {
                StopTips();
            }
        }
        
        private void ClickBoom(bool isOver, CharacterWidget ctrl)
        {
            LittleMonsterCharacterWidget monsterCtrl = null;
            for (int i = 0; i < _monsterListCount; i++)
            {
                monsterCtrl = _monsterWidget[i];
                // Sends down every monster that reports CheckBoomCanUse, whichever bomb was
                // clicked.
                if(monsterCtrl.CheckBoomCanUse())
                {
                    monsterCtrl.Down();
                }
            }
        }
        
        /// <summary>
        /// 点击物体回调
        /// </summary>
        private void ClickMonster(bool isOver, CharacterWidget ctrl)
        {
            _hitCount++;
            // Only the click that reaches the target while spawning is running triggers the
            // goblin. Setting _isNeedStop halts SpawnCor until GoblinShowOver clears it.
            if (_hitCount >= _targetHitCount && _isNeedStop == false)
            {
                StopTips();
                _hitCount = 0;
                _isNeedStop = true;
                var tf = GetHole(true);
                if (tf != null)
                {
                    _goblinWidget.Up(tf);
                }
                else
                {
                    // With no suitable hole free, GoblinCtrlUp polls until a widget releases one.
                    ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, GoblinCtrlUp());
                }
            }
            if(_isNeedStop == false)
            {
                DoTips(0,true);
            }
            // A monster that was pinned for a tip but not clicked is allowed down again and
            // hidden. The pin is then dropped, and spawning resumes.
            if (_tipsCharacterWidget != null && ctrl != _tipsCharacterWidget)
            {
                _tipsCharacterWidget.SetDownSwitch(true);
                _tipsCharacterWidget.SetHide(2);
            }
            _tipsCharacterWidget = null;
            _isNeedSpawn = true;
        }
        
        private IEnumerator GoblinCtrlUp()
        {
            var tf = GetHole(true);
            while (tf == null)
            {
                // Polls every half second until a hole not named "3-" is freed.
                yield return Coro.Wait(0.5f);
                tf = GetHole(true);
            }
            _goblinWidget.Up(tf);
        }

        /// <summary>
        /// 地鼠显示回调
        /// </summary>
        private void GoblinShowOver()
        {
            _count++;
            // Loads the settings for the next round before the end check, so they are ready when
            // spawning resumes.
            SetLevelInfo();
            if (_count >= _targetCount)
            {
                StopTips();
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_spawnCor);
                // Finishes after half a second. SetLink ties the tween to the view object, so the
                // tween is killed if that object is destroyed first.
                DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                {
                    FinishGame();
                }).SetLink(_view.gameObject);
            }
            else
            {
                // Restarts the monster tips only if the last answer was correct. After a wrong
                // answer, the erase widget's callback restarts them instead.
                if (_isSuccess)
                {
                    DoTips(0,true);
                }
                _isNeedStop = false;
            }
        }
        
        protected override void ClickReturnButton()
        {
            base.ClickReturnButton();
            _isNeedStop = true;
            // Closes every bomb, monster and the goblin, hides the erase widget, and removes both
            // coroutines so nothing spawns or prompts after leaving.
            for (int i = 0; i < _boomWidget.Length; i++)
            {
                _boomWidget[i].Close();
            }

            for (int i = 0; i < _monsterWidget.Count; i++)
            {
                _monsterWidget[i].Close();
            }
           
            _goblinWidget.Close();
            _eraseCtrl.gameObject.SetActive(false);
            StopTips();
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_spawnCor);
        }

        private void StopTips()
        {
            // Stops the running tips coroutine and the prompt voice. It also hides the click
            // guide, except on TV where no guide is shown.
            if (_tipsCor != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_tipsCor);
            } 
            var info = Audio.Voice.GetInfo("unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg");
            if (info != null)
            {
                info.Stop(false, true);
            }
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// 开始提示
        /// </summary>
        private void DoTips(float delay = 0, bool isMonsterTips = false)
        {
            // Only one tips coroutine runs at a time, because the old one is always stopped before
            // the new one is stored.
            StopTips();
            _tipsCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, Tips(delay, isMonsterTips));
        }

        private IEnumerator Tips(float delay, bool isMonsterTips)
        {
            yield return Coro.Wait(delay);

            // The first hint comes 5 seconds after the given delay.
            yield return Coro.Wait(5);
            var waitTime = Coro.Wait(0.5f);
            var targetPos = Vector3.zero;
            if (isMonsterTips)
            {
                // Waits until a monster can be pinned up, checking every half second, and then
                // points at that monster.
                while (_tipsCharacterWidget == null)
                {
                    _tipsCharacterWidget = GetUpMonster();
                    yield return waitTime;
                }
                targetPos = _tipsCharacterWidget.transform.position;
            }
            else
            {
                // Goblin tips point at the goblin and release any pinned monster.
                targetPos = _goblinWidget.transform.position;
                if (_tipsCharacterWidget != null)
                {
                    _tipsCharacterWidget.SetDownSwitch(true);
                    _tipsCharacterWidget.SetHide(2);
                }
            }
            // Raises the pointer one unit above the target's position.
            targetPos += new Vector3(0, 1, 0);
            var clip = Audio.Voice.Play("unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg",false);
            // From here the finger guide and the voice repeat every clip length plus 5 seconds
            // until StopTips removes the coroutine.
            waitTime = Coro.Wait(clip.Length + 5);
            while (true)
            {
                FingerTips(targetPos);
                Audio.Voice.Play("unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg",false);
                yield return waitTime;
            }
        }
        
        private void FingerTips(Vector3 tipsPoint)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            // WordToUIPosition converts the world position to UI space for the guide.
            AppCore.Facade.SendNotification("appcmd_show_click_guide", WordToUIPosition(tipsPoint));
        }
        
        protected override void EndQuestionCallback(bool isSuccess)
        {
            base.EndQuestionCallback(isSuccess);
            // Brings the music back to full volume over 0.5 seconds once the question ends.
            AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);
            this._isSuccess = isSuccess;
            if (isSuccess == false)
            {
                _unitTestingProxy.StreakOfCorrectAnswers = 0;
                // A wrong answer resets the streak. The goblin attacks the attack point and then
                // starts the erase widget's drawing.
                _goblinWidget.Attack(_attackPoint.position, _eraseCtrl.StartDraw);
            }
            else
            {
                float addTime = 0;
                _unitTestingProxy.StreakOfCorrectAnswers++;
                // The likes popup appears at every third correct answer in a row, and the streak
                // resets after the sixth. For example, going from 2 to 3 shows the likes and
                // delays the auto-hit by 0.5 + 1.3 = 1.8 seconds, while going from 3 to 4 waits
                // only 0.5 seconds.
                if (_unitTestingProxy.StreakOfCorrectAnswers > 0  && _unitTestingProxy.StreakOfCorrectAnswers % 3 == 0)
                {
                    addTime = 1.3f;
                    SendNotification("settlementcmds_show_continuous_likes", _unitTestingProxy.StreakOfCorrectAnswers);
                    if (_unitTestingProxy.StreakOfCorrectAnswers >= 6)
                    {
                        _unitTestingProxy.StreakOfCorrectAnswers = 0;
                    }
                }

                DOTween.Sequence().AppendInterval(0.5f + addTime).AppendCallback(() =>
                {  
                    _goblinWidget.AutoHitAnimation();
                    DoTips(0,false);
                }).SetLink(_view.gameObject);
            }
        }
        
        protected override void OnPressTVButton(object buttonObject)
        {
            // Buttons are handled only while the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)buttonObject == (RemoteControlButton)RemoteControlButton.Ok)
            {
                // OK hits a monster that can be pinned if there is one, otherwise the goblin.
                // GetUpMonster also pauses spawning here.
                var widget = GetUpMonster();
                if (widget != null)
                {
                    widget.OnTVEnterButton();
                }
                else
                {
                    _goblinWidget.OnTVEnterButton();
                }
            }
        }
    }
}
