/*
 * Runs a hop game in which a sprite jumps rightward across a grid of obstacle points until it
 * reaches the rainbow cloud. Initialize gathers the obstacle prototypes, grid points and columns
 * from the scene. Init grows the talk panel and then starts Guidance, which plays the intro,
 * instantiates one of two fixed layouts and gives the sprite controller the scroll and move-end
 * callbacks. Each obstacle receives MoveToNext, TimePassesCallBack and Thunder as callbacks. A
 * self-rescheduling idle coroutine shows a click guide and a voice prompt while the player waits,
 * and on TV devices the current column's obstacles are registered as remote-control buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using App.Common;

using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Gestures;
using XPI;
using ILRuntime.Redstone;
using App.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{
	public class Dawn_TickInteraction : BaseWidgetWithSObject
	{
        /*
          -1 不存在;
           0 小云
           1 虹云
           2 横木
           3 鸟；
           4 巢
        */
        public List<int> insDataOne;
        /*
          -1 不存在;
           0 小云
           1 虹云
           2 横木
           3 鸟；
           4 巢
        */
        public List<int> insDataTwo;
        /// <summary>
        /// Filled by Initialize from the first five children of Obstacles and indexed by the layout
        /// codes 0 to 4.
        /// </summary>
        public GameObject[] obstacleList;
        public Transform TalkPart { get; private set; }
        /// <summary>
        /// Holds every grid point, flattened column by column, so layout entry i is instantiated
        /// under rowColPosArray[i]; both layouts have 33 entries.
        /// </summary>
        public List<Transform> rowColPosArray;
        /// <summary>
        /// The column parents themselves, which ChangeSceneList slides 3 units at a time to scroll
        /// the grid.
        /// </summary>
        public List<Transform> colArray;
        public Dawn_SunSpriteController sunSpriteCtrl;
        public GameObject fallingEffect;
        /// <summary>
        /// Only filled positions appear here, in layout order, so indices shift. Both layouts leave
        /// positions 0, 2, 27, 29, 30 and 32 empty, giving 27 controllers, with _obstacles[0] at
        /// position 1 and _obstacles[26] at position 31.
        /// </summary>
        private List<Dawn_ObstacleController> _obstacles;
        /// <summary>
        /// The obstacles currently bound as TV remote buttons, rebuilt by UpdateCurrentObstacle.
        /// </summary>
        private List<Dawn_ObstacleController> _currentCenterObstacles;

        /// <summary>
        /// Handle of the pending idle-prompt coroutine; each WaitForNoOperator run stores its
        /// successor here, so removing this handle ends the chain.
        /// </summary>
        private ILRSCoroutine.CoroutineID _noOperatorCor;
        /// <summary>
        /// Grid point the sprite stood on before its latest move; TimePassesCallBack sends it back
        /// there, so only one step of history is kept.
        /// </summary>
        private Transform _lastTrans;

        /// <summary>
        /// Current column index for TV binding; it starts at -1 so the first
        /// UpdateCurrentObstacle(true, true) lands on 0.
        /// </summary>
        private int _num = -1;
        private int _cloundNum;
        /// <summary>
        /// Gate for MoveToNext: cleared when a move starts, and set again by InstanceObstacleList
        /// and by the sprite callback when b is true.
        /// </summary>
        private bool _isMoveNextFinish;
        /// <summary>
        /// Remembers whether the last move hid its row-mates, so TimePassesCallBack knows to
        /// reactivate them.
        /// </summary>
        private bool _isFalling;
        private bool _isOver;
        private bool _isWaitingBack;
        private Action _finishInteractionCB;

        /// <summary>
        /// True while a click guide is on screen; it stops WaitForNoOperator from showing another
        /// until MoveToNext hides it.
        /// </summary>
        private bool _isGuide;
        /// <summary>
        /// 遥控器用
        /// </summary>
        private bool _isTv;

        protected Dawn_TickInteraction(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            insDataOne = new List<int>() {
               -1,0,-1,3,0,2,
               0,2,3,0,2,3,
               0,2,3,3,0,2,
               2,3,0,3,2,0,
               0,3,2,-1,0,-1,
               -1,4,-1,
             };
            insDataTwo = new List<int>() {
               -1,0,-1,2,3,0,
               3,0,2,3,2,0,
               3,2,0,0,3,2,
               2,0,3,2,3,0,
               2,3,0,-1,0,-1,
               -1,4,-1,
             };
            obstacleList = new GameObject[5];
            var tro = BaseView.FindObject("Obstacles",transform.parent).transform;
            // Needs at least five children under Obstacles, or GetChild fails.
            for (int i = 0; i < obstacleList.Length; i++)
            {
                obstacleList[i] = tro.GetChild(i).gameObject;
            }
            tro = BaseView.FindObject("ObstaclesPoints", transform.parent).transform;
            rowColPosArray = new List<Transform>();
            colArray = new List<Transform>();
            for (int i = 0; i < tro.childCount; i++)
            {
                for (int j = 0; j < tro.GetChild(i).childCount; j++)
                {
                    rowColPosArray.Add(tro.GetChild(i).GetChild(j));
                }
                colArray.Add(tro.GetChild(i));
            }
            // FindOutside sets TalkPart, which the next line reads, so this order must hold.
            FindOutside(transform.parent);

            sunSpriteCtrl  = AddWidget<Dawn_SunSpriteController>(TalkPart.Find("SunSprite"));
        }
        /// <summary>
        /// Creates one hidden character effect under a new parent beside this widget and assigns it
        /// to sunSpriteCtrl.CharacterEffect. MoveToNext calls SetActive on that object, so this
        /// must run before the first move.
        /// </summary>
        public void LoadCharacterEffects(string character)
        {
            Transform cobjPar = new GameObject("字特效").transform;
            cobjPar.SetParent(transform.parent);
            var colorArr = new ColorType[1]{ColorType.粉色};
            for (int i = 0; i < 1; i++)
            {
                var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
                var cobj = UnityEngine.Object.Instantiate(prefab ,cobjPar);
                ChineseCharacterUtility.ChangeLayerAll(cobj.transform, 13);
                var cCtrol = AddWidget<CharacterEffectWidget>(cobj.transform);
                cCtrol.GetCharacterEffect(character,CharacterEffectType.少位移字);            
                cCtrol.SetFaceColor(colorArr[i]);
                cCtrol.SetOutLineColor(Color.white);
                cobj.SetActive(false);
                sunSpriteCtrl.CharacterEffect = cobj;
            }
        }
        public void Init(Action finish)
        {
            //遥控器
            _isTv = ChineseCharacterUtility.IsTV();

            // _obstacles is created here, so Init has to precede Guidance, whose
            // InstanceObstacleList adds to it.
            _obstacles = new List<Dawn_ObstacleController>();

            _finishInteractionCB = finish;
            // Guidance starts only after the talk panel finishes growing to scale 1.5 over 0.5 s.
            TalkPart.DOScale(1.5f, 0.5f).SetEase(Ease.InOutBack).SetLink(gameObject).OnComplete(() =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, Guidance());
            });
        }

        private void BindTvButton()
        {
            for (int i = 0; i < _currentCenterObstacles.Count; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, _currentCenterObstacles[i].transform.parent.gameObject);
                // Copies are taken per iteration so each click lambda captures its own obstacle
                // rather than the shared loop index.
                GameObject par = _currentCenterObstacles[i].transform.parent.gameObject;
                Dawn_ObstacleController it = _currentCenterObstacles[i];
                par.OnClick(() =>
                {
                    it.OnPointerClick();
                    // Clicking the obstacle whose name contains 终点白云 removes all current buttons.
                    if (it.transform.name.Contains("终点白云"))
                    {
                        UnBindTvButton();
                    }
                });
            }
            //设置输入焦点 
            for (int i = 0; i < _currentCenterObstacles.Count; i++)
            {
                // Focus goes to the first bound obstacle whose name contains 白云.
                if (_currentCenterObstacles[i].transform.name.Contains("白云"))
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _currentCenterObstacles[i].transform.parent.gameObject);
                    break;
                }
            }
        }

        private void UnBindTvButton()
        {
            for (int i = 0; i < _currentCenterObstacles.Count; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _currentCenterObstacles[i].transform.parent.gameObject);
            }
        }

        IEnumerator Guidance()
        {
            sunSpriteCtrl.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x65e6.seg/audio/voice/vxzdan001.ogg").Length);
            sunSpriteCtrl.PlayIdle();
            TalkPart.DOScale(0, 0.5f).SetLink(gameObject);
            yield return Coro.Wait(0.5f);
            InstanceObstacleList();
            // When b is true the sprite's move has ended and clicking is re-enabled; on TV, b and
            // t are also passed on to UpdateCurrentObstacle to rebind the column.
            sunSpriteCtrl.Init(ChangeSceneList, (b, t) =>
            {
                if (_isTv)
                {
                    UpdateCurrentObstacle(b, t);
                }
                if (b)
                {
                    _isMoveNextFinish = true;
                    SetCanClick(true);
                }
            });

            // A zero wait makes the first guide and prompt appear as soon as the obstacles exist.
            _noOperatorCor = ChineseCharacterUtility.StartCor(RefSObject, WaitForNoOperator(0));
            // On TV the first column is bound 0.3 s later, moving _num from -1 to 0.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (_isTv)
                {
                    UpdateCurrentObstacle(true, true);
                }
            }, 0.3f);
        }

        private void GameOver()
        {
            // _isOver stops later idle cycles from showing a guide. The grid and sprite go back to
            // layer 0, and 2 s later the sprite pauses and the callback from Init runs.
            _isOver = true;
            for (int i = 0; i < rowColPosArray.Count; i++)
            {
                ChineseCharacterUtility.ChangeLayer(rowColPosArray[i].transform, 0);
            }
            ChineseCharacterUtility.ChangeLayer(sunSpriteCtrl.transform, 0);
            ChineseCharacterUtility.Invoke(RefSObject, 2, () =>
            {
                sunSpriteCtrl.PauseAnim();
                _finishInteractionCB?.Invoke();
            });
        }

        private void InstanceObstacleList()
        {
            // Range(0, 2) returns 0 or 1, so each layout has an even chance.
            var dataList = UnityEngine.Random.Range(0, 2) == 0 ? insDataOne : insDataTwo;
            for (int i = 0; i < dataList.Count; i++)
            {
                var data = dataList[i];
                if (data != -1)
                {
                    // Each filled entry clones prototype obstacleList[data] under the matching
                    // grid point and then nudges it 0.05 up or down at random with a zero-length
                    // tween.
                    var obj = GameObject.Instantiate(obstacleList[data], rowColPosArray[i]);
                    obj.SetActive(true);
                    var ctrl = AddWidget<Dawn_ObstacleController>(obj.transform);
                    ctrl.FallingEffect = fallingEffect;
                    _obstacles.Add(ctrl);
                    ctrl.Init(data, MoveToNext, TimePassesCallBack, Thunder);
                    obj.transform.DOLocalMoveY(UnityEngine.Random.Range(0, 2) == 0 ? -0.05f : 0.05f, 0).SetLink(gameObject);
                }

            }

            // The sprite starts 0.5 above _obstacles[0], the cloud at layout position 1, and
            // clicking is enabled straight away.
            sunSpriteCtrl.transform.SetParent(_obstacles[0].transform.parent);
            sunSpriteCtrl.transform.DOLocalMove(new Vector3(0, 0.5f, 0), 0).SetLink(gameObject);
            sunSpriteCtrl.gameObject.SetActive(true);
            _isMoveNextFinish = true;
            SetCanClick(true);
        }
        private void Thunder()
        {
            sunSpriteCtrl.PlayThunder();
        }
        /// <summary>
        /// 精灵移动到障碍物白云上
        /// </summary>
        /// <param name="obstacleCtrl"></param>
        /// <param name="isFalling">是否有掉落效果</param>
        /// <param name="trs">精灵移动到目的地的transform</param>
        private void MoveToNext(Dawn_ObstacleController obstacleCtrl, bool isFalling, Transform trs)
        {
            // On TV, buttons are removed and the cursor hidden first, even when the move is
            // rejected just below.
            if (_isTv)
            {
                UnBindTvButton();
                //停止遥控器光标输入
                RemoteControlManager.IsShowCursor = false;
            }
            // Only a target to the right of the sprite and at most 3 units ahead is accepted: with
            // the sprite at x = 0, a target at 2 passes, while one at 3.5 or at -1 returns without
            // moving.
            if (trs.position.x - sunSpriteCtrl.gameObject.transform.position.x > 3 || trs.position.x <= sunSpriteCtrl.transform.position.x)
            {
                return;
            }
            // Clicks are turned off before the gate check, so a click during a move leaves them
            // off until the sprite callback turns them back on.
            SetCanClick(false);
            if (_isMoveNextFinish)
            {
                _isMoveNextFinish = false;
                // Cancels the pending idle prompt and hides any guide so the next idle cycle may
                // show one again.
                if (null != _noOperatorCor)
                {
                    ChineseCharacterUtility.RemoveCor(_noOperatorCor);
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _isGuide = false;
                }

                sunSpriteCtrl.CharacterEffect.SetActive(false);
                ChineseCharacterUtility.StartCor(RefSObject, WaitToClearRow(isFalling, trs));
                _lastTrans = sunSpriteCtrl.transform.parent;
                // SetParent keeps the world position by default, so SetObstacleDis below still
                // compares against the sprite's old spot and fades obstacles at or behind the
                // point it is leaving.
                sunSpriteCtrl.transform.SetParent(trs);
                if (obstacleCtrl.type == Dawn_ObstacleController.ObstacleType.Clound || obstacleCtrl.type == Dawn_ObstacleController.ObstacleType.RainbowClound)
                {
                    SetObstacleDis();
                }
                sunSpriteCtrl.MoveToNext(trs, () =>
                {
                    // After landing, the obstacle reports its type. 0.16 s later a rainbow cloud
                    // ends the game, while any other type shows the character effect and restarts
                    // the idle timer with the delay from CheckHintType.
                    obstacleCtrl.Duang((type) => {

                        ChineseCharacterUtility.Invoke(RefSObject, 0.16f, () =>
                        {
                            if (type == Dawn_ObstacleController.ObstacleType.RainbowClound)
                            {
                                Audio.Voice.Play("z_0x65e6.seg/audio/voice/vxzdan003.ogg");
                                Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07907.ogg");
                                obstacleCtrl.ShowOverEffect();
                                obstacleCtrl.StopAllCoroutines();
                                ChineseCharacterUtility.RemoveCor(_noOperatorCor);
                                GameOver();
                            }
                            else
                            {
                                sunSpriteCtrl.ShowCharacterEffect(type);
                                var time = CheckHintType(type);       
                                //开始计时
                                _noOperatorCor = ChineseCharacterUtility.StartCor(RefSObject, WaitForNoOperator(time));
                            }
                        });
                    });
                });
                // The obstacle's countdown starts at once, in parallel with the sprite's movement
                // rather than after landing.
                obstacleCtrl.CountDown();
            }

        }

        private float CheckHintType(Dawn_ObstacleController.ObstacleType type)
        {
            // Delay before the next idle prompt: 1.8 s after a thunder cloud, 2.6 s after a bird,
            // 5 s for every other type.
            float time = 5;
            switch (type)
            {
                case Dawn_ObstacleController.ObstacleType.ThunderClound:
                    time = 1.8f;
                    break;
                case Dawn_ObstacleController.ObstacleType.Bird:
                    time = 2.6f;
                    break;
                case Dawn_ObstacleController.ObstacleType.BirdNest:
                    break;
                case Dawn_ObstacleController.ObstacleType.RainbowClound:
                    break;
                default:
                    break;
            }
            return time;
        }

        private void SetObstacleDis()
        {
            for (int i = 0; i < _obstacles.Count; i++)
            {
                // For each passed obstacle, the first material of its first MeshRenderer fades to
                // transparent over 0.5 s, and plain clouds also hide their ThunderCloundEffect.
                if (_obstacles[i].transform.position.x <= sunSpriteCtrl.transform.position.x)
                {
                    if (null != _obstacles[i].gameObject.GetComponentInChildren<MeshRenderer>())
                    {
                        _obstacles[i].gameObject.GetComponentInChildren<MeshRenderer>().materials[0].DOFade(0, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
                    }
                    if (_obstacles[i].type == Dawn_ObstacleController.ObstacleType.Clound && null != _obstacles[i].gameObject && null != _obstacles[i].ThunderCloundEffect)
                    {
                        _obstacles[i].ThunderCloundEffect.SetActive(false);
                    }
                }
            }
        }
        private IEnumerator WaitToClearRow(bool isFalling, Transform targetTrans)
        {
            // After 0.5 s this records isFalling for TimePassesCallBack and, when it is set,
            // deactivates every sibling of the target point except the one the sprite moved to.
            yield return Coro.Wait(0.5f);
            _isFalling = isFalling;
            if (isFalling)
            {
                for (int i = 0; i < targetTrans.parent.childCount; i++)
                {
                    if (targetTrans.parent.GetChild(i) != targetTrans)
                    {
                        targetTrans.parent.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }

        private void TimePassesCallBack(Transform parentTrans)
        {
            // Sends the sprite back to the point it came from and removes parentTrans's TV button.
            sunSpriteCtrl.transform.SetParent(_lastTrans);
            sunSpriteCtrl.MoveToPast();
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, parentTrans.gameObject);

            if (_isFalling)
            {
                for (int i = 0; i < parentTrans.parent.childCount; i++)
                {
                    parentTrans.parent.GetChild(i).gameObject.SetActive(true);
                    // Each reactivated point is matched through the ViewBinder below it to the
                    // controller made in InstanceObstacleList, whose coroutine is then restarted.
                    Transform trans = parentTrans.parent.GetChild(i).GetComponentInChildren<ViewBinder>().transform;
                    for (int j = 0; j < _widgets.Count; j++)
                    {
                        var it = _widgets[j] as BaseWidget;
                        if (it.transform == trans)
                        {
                            ((Dawn_ObstacleController)it).ReStartCor();
                        }
                    }
                }
                _isFalling = false;
            }
        }

        private void ChangeSceneList(bool isleft)
        {
            // Scrolls all columns 3 units over 0.5 s only while there is grid left to show. For
            // example, with the last column at x = 5, isleft shifts every column left, leaving it
            // at 2; without isleft, columns move right only while the first is left of -3.
            if ((colArray[0].position.x < -3 && !isleft) || (colArray[colArray.Count - 1].position.x > 3 && isleft))
            {
                for (int i = 0; i < colArray.Count; i++)
                {
                    colArray[i].DOMoveX(colArray[i].position.x - (isleft ? 3 : -3), 0.5f).SetLink(gameObject);
                }
            }
        }
        /// <summary>
        /// 在切换或精灵移动后更新当前应绑定控件
        /// </summary>
        private void UpdateCurrentObstacle(bool isCloud, bool isLeft)
        {
            // isLeft advances the column index; false steps it back.
            _num = isLeft ? _num + 1 : _num - 1;
            if (_currentCenterObstacles == null)
            {
                _currentCenterObstacles = new List<Dawn_ObstacleController>();
            }
            else
            {
                _currentCenterObstacles.Clear();
            }
            //最后两列特殊处理
            if (_num == 8 || _num == 9)
            {
                // Columns 8 and 9 each bind one obstacle, the controllers from layout positions 28
                // and 31.
                _currentCenterObstacles.Add(_num == 8 ? _obstacles[25] : _obstacles[26]);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    // Candidates are _obstacles[_num*3+1] to [_num*3+3]; for _num = 0 those are
                    // indices 1 to 3, from layout positions 3 to 5. Obstacles scaled to 0.5 or
                    // less on x are skipped.
                    if (_obstacles[_num * 3 + 1 + i].transform.localScale.x > 0.5f)
                    {
                        _currentCenterObstacles.Add(_obstacles[_num * 3 + 1 + i]);
                    }
                }
            }
            // The list is always rebuilt, but buttons are bound only when isCloud is true.
            if (isCloud)
            {
                RemoteControlManager.IsShowCursor = true;
                BindTvButton();
            }
        }

        private IEnumerator WaitForNoOperator(float waitTime)
        {
            // After waitTime, unless a guide is already showing or the game is over, a guide is
            // placed 0.4 above the first cloud or rainbow cloud right of the sprite, in _obstacles
            // order.
            yield return Coro.Wait(waitTime);
            if (!_isGuide)
            {
                if (_obstacles != null && _obstacles.Count > 0)
                {
                    for (int i = 0; i < _obstacles.Count; i++)
                    {
                        if (_obstacles[i] != null && sunSpriteCtrl != null && _obstacles[i].transform.position.x > sunSpriteCtrl.transform.position.x)
                        {
                            if (_obstacles[i].type == Dawn_ObstacleController.ObstacleType.Clound || _obstacles[i].type == Dawn_ObstacleController.ObstacleType.RainbowClound)
                            {
                                if (!_isOver)
                                {
                                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", _obstacles[i].transform.position + new Vector3(0, 0.4f, 0));
                                    _isGuide = true;
                                    break;
                                }
                            }  
                        }
                    }
                }
            }
            // The prompt plays on every cycle, even with a guide up, and the coroutine then
            // reschedules itself after 5 s.
            var clip = Audio.Voice.Play("z_0x65e6.seg/audio/voice/vxzdan002.ogg");
            yield return Coro.Wait(clip.Length);
            _noOperatorCor = ChineseCharacterUtility.StartCor(RefSObject, WaitForNoOperator(5));
        }

        private void SetCanClick(bool isCanClick = true)
        {
            _obstacles.ForEach((x) => x.canClick = isCanClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Buttons are removed only on TV, and only once a column has been bound.
            if (_isTv && _currentCenterObstacles != null)
            {
                UnBindTvButton();
            }
        }
        #region inspector
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Initialize calls this with transform.parent before anything reads TalkPart.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            TalkPart = BaseView.FindObject("精灵开场说话部分", outParent).transform;
        }
        #endregion
    }
}
