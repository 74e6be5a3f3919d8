/*
 * Runs a drag-the-train game in which fragments spawn at free scene points and each one the train
 * collects reveals the next hidden carriage. Init builds the child widgets and Start collects the
 * spawn points and carriages. InitGame moves the camera, and after 0.5 s it starts the volcano
 * effects and lets the head call InitTrain to link the carriage chain. StartGame begins spawning,
 * tips and input. AddTrainLength drives progress: it reveals a carriage, plays a voice line and
 * re-tunes the spawn timer, until the last carriage starts the two-leg ending run that calls
 * finishAction. The spawn, tip and ending timers are tracked in fields so that CancelTip and
 * OnDispose can stop them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class LongGameControl : BaseWidgetWithSObject
    {
        public Transform CameraTF { get; private set; }
        public Transform PointParent { get; private set; }

        /// <summary>
        /// Carriage transforms and their widgets share one order: child 1 onward under the train's
        /// parent, with child 0 skipped as the head.
        /// </summary>
        private List<Transform> _trainCarriageTFList = new List<Transform>();
        private List<LongTrainComponent> _trainCarriageComList = new List<LongTrainComponent>();


        public System.Action finishAction;

        public LongVolcanoItem[] volcanoItems;
        public LongTrainHead longTrainHead;
        private Transform _trainTF;
        public float moveToShowTime = 2f;

        /// <summary>
        /// Number of carriages revealed so far; it indexes the next carriage to show and picks the
        /// spawn interval.
        /// </summary>
        private int _curTrainCNum;

        public Transform[] gameOverShowPos;

        [Header("片段在场景最多总数量 ")] public int totalNum = 3;
        public int totalGenarateNum = 5;
        /// <summary>
        /// Total fragments spawned over the whole game, capped by totalGenarateNum; totalNum
        /// instead caps how many are on the map at once.
        /// </summary>
        private int _curTotalGnum;
        /// <summary>
        /// Fragments on the map that have not been collected yet, whereas allCarriageItems keeps
        /// every fragment ever spawned.
        /// </summary>
        private List<LongCarriageItem> _curCarriageItems = new List<LongCarriageItem>();
        public List<LongCarriageItem> allCarriageItems = new List<LongCarriageItem>();

        [Header("长度分割点 （数组长度为2,最大值不可超过最长长度）")] public int[] changeGenerateTimeNum = new int[] { 2, 4 };
        [Header("长度分割点 对应 生成片段时间（数组长度为3）")] public float[] generateTime = new float[] { 3f, 1.6f, 1f };

        private int _index = 0;

        public ItemPoolWidget carriagePool;

        public float curGenerateTime;

        private bool _isGuideOver;

        private bool _isGameOver;

        private Camera _cam;

        private string _character;

        private ILRSCoroutine.CoroutineID _inArrivedCor;

        private ITimeHandler _invoke;
        private ITimeHandler _invokeShow;

        private List<Transform> _pointList = new List<Transform>();
        /// <summary>
        /// Spawn points still free; a point is removed when a fragment is placed on it.
        /// </summary>
        private List<Transform> _unUsePointList = new List<Transform>();
        private List<ITimeHandler> _repeating;

        private List<ITimeHandler> _firstRepeating;
        private List<ITimeHandler> _tipSoundRepeating;

        /// <summary>
        /// Makes the first spawn use a fixed guide point instead of searching for a free one.
        /// </summary>
        private bool _isUseGuidePos = true;


        private float _mul = 0.1f;
        /// <summary>
        /// The order matters: AddTVInput reads _isTV, so the flag is set just before it. Each key
        /// under JeanParent is reached through its first child, which is where LongJeanItem
        /// attaches its trigger.
        /// </summary>
        public void Init(Interaction_0x957f_Widget widget, string character)
        {
            _character = character;
            volcanoItems = new LongVolcanoItem[]
            {
                AddWidget<LongVolcanoItem>(widget.LonVolcanoItems0.transform),
                AddWidget<LongVolcanoItem>(widget.LonVolcanoItems1.transform),
                AddWidget<LongVolcanoItem>(widget.LonVolcanoItems2.transform)
            };
            gameOverShowPos = new Transform[]
            {
                widget.LonGameOverShowPos0.transform, widget.LonGameOverShowPos1.transform
            };
            carriagePool = AddWidget<ItemPoolWidget>(widget.ItemPool.transform);


            longTrainHead = AddWidget<LongTrainHead>(widget.TrainHead.transform);
            longTrainHead.FindOutside(widget.transform, character);
            //长蛇碰到琴键后琴键下沉
            Transform jeanTF = widget.JeanParent.transform;
            for (int i = 0; i < jeanTF.childCount; i++)
            {
                AddWidget<LongJeanItem>(jeanTF.GetChild(i).GetChild(0));
            }

            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            Start();
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
        }

        private void Start()
        {
            // Every spawn point is a child of PointParent, and all of them start out unused.
            var pointParent = AddWidget<TransformCommonMethodWidget>(PointParent);
            _pointList = pointParent.GetChildrenTransforms(true);
            _unUsePointList.AddRange(_pointList);
            _trainTF = longTrainHead.transform.parent;
            for (int i = 1; i < _trainTF.childCount; i++)
            {
                _trainCarriageTFList.Add( _trainTF.GetChild(i));
                _trainCarriageComList.Add(AddWidget<LongTrainComponent>(_trainTF.GetChild(i)));
            }
        }

        /// <summary>
        /// 生成小片段 计时器
        /// </summary>
        private void InvokeGenerate()
        {
            // Once the game is over or the lifetime cap is reached, the repeating spawn timer is
            // stopped for good.
            if (_isGameOver || _curTotalGnum >= totalGenarateNum)
            {
                CancelGenerate();
                return;
            }

            // Before the first collection, only one fragment is spawned per call. After it, the
            // repeating timer is rebuilt only when the interval for the current length differs
            // from the one running; otherwise the existing timer keeps going.
            if (!_isGuideOver)
            {
                _invoke = ChineseCharacterUtility.Invoke(RefSObject, GenerateOneCarriage, 0f);
            }
            else if (curGenerateTime != GetGenerateTime())
            {
                CancelGenerate();
                curGenerateTime = GetGenerateTime();
                _repeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, GenerateOneCarriage, 0.5f, curGenerateTime, 0);
            }
        }

        public void CancelGenerate()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
        }

        /// <summary>
        /// 获取当前 生成时间
        /// </summary>
        /// <returns></returns>
        public float GetGenerateTime()
        {
            // With the defaults {2,4} and {3,1.6,1}: 0–1 carriages give 3 s, 2–3 give 1.6 s, and 4
            // or more give 1 s.
            float time = generateTime[0];
            if (_curTrainCNum >= changeGenerateTimeNum[0] && _curTrainCNum < changeGenerateTimeNum[1])
            {
                time = generateTime[1];
            }
            else if (_curTrainCNum >= changeGenerateTimeNum[1])
            {
                time = generateTime[2];
            }

            return time;
        }

        /// <summary>
        /// 生成一片
        /// </summary>
        private void GenerateOneCarriage()
        {
            // Returns silently while the map already holds totalNum fragments (3 by default) or
            // the lifetime total has been reached.
            if (_curCarriageItems.Count >= totalNum || _curTotalGnum >= totalGenarateNum)
            {
                return;
            }

            //长蛇身体的位置集合
            List<Transform> snakeShowBody = GetSnakeShowBody();
            Transform generatePos = GetGeneratePosTF(snakeShowBody);

            //符合条件才进行生成
            if (generatePos == null)
            {
                XPI.Log.Info("没有符合条件的未使用的点");
                return;
            }

            // Removing the point first keeps a later spawn from picking the same spot; the running
            // _index gives each pooled object a distinct name.
            _unUsePointList.Remove(generatePos);
            var obj = carriagePool.GetItemByType<LongCarriageItem>();
            obj.transform.name = "车厢片段" + _index;
            _index++;
            _curCarriageItems.Add(obj);
            allCarriageItems.Add(obj);
            _curTotalGnum++;
            obj.ShowInMap(generatePos);
        }

        /// <summary>
        /// A train part counts as visible only when its first child's scale is exactly one. A
        /// carriage still hidden at x-scale 0, or partway through its grow tween, is not counted.
        /// </summary>
        private List<Transform> GetSnakeShowBody()
        {
            //显示部分的火车位置集合
            List<Transform> list = new List<Transform>();
            list.Clear();
            for (int i = 0; i < _trainTF.childCount; i++)
            {
                var body = _trainTF.GetChild(i).GetChild(0);
                if (body.localScale == Vector3.one)
                {
                    list.Add(_trainTF.GetChild(i));
                }
            }

            return list;
        }

        /// <summary>
        /// 获取符合条件的片段生成位置
        /// </summary>
        /// <param name="snakeShowBody"></param>
        /// <returns></returns>
        private Transform GetGeneratePosTF(List<Transform> snakeShowBody)
        {
            // The first spawn always uses the seventh unused point and skips the distance test.
            if (_isUseGuidePos)
            {
                _isUseGuidePos = false;
                return _unUsePointList[6];
            }

            bool useable = false;
            Transform returnTF = null;
            // Returns the first unused point that is at least 0.8 units from every visible train
            // part, since 0.64 is 0.8 squared. If every point is too close, it returns null and no
            // fragment spawns.
            for (int i = 0; i < _unUsePointList.Count; i++)
            {
                useable = true;
                returnTF = _unUsePointList[i];
                //判断是否是火车旁的打个点
                for (int j = 0; j < snakeShowBody.Count; j++)
                {
                    if (Vector3.SqrMagnitude(_unUsePointList[i].position - snakeShowBody[j].position) < 0.64)
                    {
                        useable = false;
                        returnTF = null;
                        break;
                    }
                }

                if (useable)
                {
                    break;
                }
            }

            return returnTF;
        }

        /// <summary>
        /// 开始游戏初始化
        /// </summary>
        public void InitGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraTF);
            // The 0.5 s delay gives the camera move time to start before the effects turn on and
            // the head begins setup; InitTrain runs only once the head reports back.
            _invoke = ChineseCharacterUtility.Invoke(RefSObject, delegate
            {
                for (int i = 0; i < volcanoItems.Length; i++)
                {
                    volcanoItems[i].IsPlayAirBubbleEF(true);
                }

                longTrainHead.InitHead(this, delegate { InitTrain(); });
            }, 0.5f);
        }

        public void StartGame()
        {
            InvokeGenerate();
            FirstTip();
            longTrainHead.SetStartDrag();
            TVButtonListenSwitch(true);

        }
        /// <summary>
        /// 提示方法
        /// </summary>
        public void TipMethod()
        {
            if (_isGameOver)
            {
                return;
            }

            if (!_isGuideOver)
            {
                FirstTip();
            }
            else
            {
                InvokeTip();
            }
        }

        public void FirstTip()
        {
            CancelTip();
            _invokeShow = ChineseCharacterUtility.Invoke(RefSObject, ShowTipGesture, 1f);
            // The gesture shows after 1 s and the voice repeats with 1 and 7 as arguments; any
            // earlier tip timers are cleared first so that tips never stack.
            _firstRepeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, FirstTipSound, 1, 7, 0);
        }

        /// <summary>
        /// Stops the pending gesture and both voice loops, and hides any guide already shown.
        /// </summary>
        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_invokeShow);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundRepeating);
            ChineseCharacterUtility.CancelInvokeRepeating(_firstRepeating);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        public void InvokeTip()
        {
            CancelTip();
            _invokeShow = ChineseCharacterUtility.Invoke(RefSObject, ShowTipGesture, 5f);
            _tipSoundRepeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, TipSound, 5, 7, 0);
        }

        private void ShowTipGesture()
        {
            if (_isTV)
            {
                return;
            }

            if (_isGameOver)
            {
                return;
            }

            // Points from the head to the oldest fragment still on the map.
            GestureTip(longTrainHead.transform, _curCarriageItems[0].transform);
        }

        private void GestureTip(Transform startTF, Transform endTF)
        {
            // Projects each world point to the screen through the scene camera, then back to the
            // UI camera's world space, so that the drag guide lines up with the 3D objects. The
            // last argument scales with the distance, for example 500 units of distance gives 2.
            var startV3 = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(startTF.position));
            var endV3 = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(endTF.position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startV3, endV3, true,
                Vector2.Distance(startV3, endV3) / 250f);
        }

        private void FirstTipSound()
        {
            Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang008.ogg");
        }

        private void TipSound()
        {
            Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang008.ogg");
        }

        /// <summary>
        /// Links the head to the first carriage and chains each carriage to the next. Each carriage
        /// gets a 1-based index and is placed on its predecessor's NextNode, so that with 3
        /// carriages the indexes are 1, 2 and 3.
        /// </summary>
        public void InitTrain()
        {
            longTrainHead.SetChildNode(_trainCarriageComList[0]);
            _trainCarriageComList[0].SetHeadNode(longTrainHead);
            for (int i = 0; i < _trainCarriageTFList.Count; i++)
            {
                _trainCarriageComList[i].index = i + 1;
                if (i < _trainCarriageTFList.Count - 1)
                {
                    _trainCarriageComList[i].SetChildNode(_trainCarriageComList[i + 1]);
                }

                if (i >= 1)
                {
                    _trainCarriageComList[i].SetParentNodeAndPos(_trainCarriageComList[i - 1]);
                }
            }
        }

        /// <summary>
        /// Called with a collected fragment. The first call ends the guide phase, which switches
        /// spawning to the repeating timer and tips to the 5 s delay.
        /// </summary>
        public void AddTrainLength(LongCarriageItem carriageItem)
        {
            _curCarriageItems.Remove(carriageItem);
            if (!_isGuideOver)
            {
                _isGuideOver = true;
            }

         

            //所有组件都已装配完成
            if (_curTrainCNum >= _trainCarriageComList.Count)
            {
                return;
            }


            // Reveals the carriage at the current count and then increments the count, so the
            // count always equals the number of carriages shown.
            _trainCarriageComList[_curTrainCNum].ShowTrainCarrige();
            _curTrainCNum++;

            //所有组件都已装配完成
            if (_curTrainCNum >= _trainCarriageComList.Count)
            {
                // Revealing the last carriage disables dragging and TV input, starts the ending
                // run and clears tips. InvokeGenerate below then cancels spawning because the game
                // is over.
                longTrainHead.isCanClick = false;
                _isGameOver = true;
                TVButtonListenSwitch(false);
                GameOverEvent();
                CancelTip();
            }

            PlayChangeVoice(_curTrainCNum);

            InvokeGenerate();
        }

        private void PlayChangeVoice(int num)
        {
            //字词复用  不播放拼音
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                return;
            }

            // Switches on the updated count: counts 1 to 6 each map to one voice clip, and any
            // other count plays nothing.
            switch (_curTrainCNum)
            {
                case 1:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang001.ogg");
                    break;
                case 2:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang003.ogg");
                    break;
                case 3:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang004.ogg");
                    break;
                case 4:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang005.ogg");
                    break;
                case 5:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang006.ogg");
                    break;
                case 6:
                    Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang007.ogg");
                    break;
            }
        }

        public void GameOverEvent()
        {
            float distance1 = Vector3.Distance(longTrainHead.transform.position, gameOverShowPos[0].transform.position);
            float distance2 = Vector3.Distance(gameOverShowPos[1].transform.position, gameOverShowPos[0].transform.position);
            // Both legs are covered in moveToShowTime, for example 6 + 4 units over 2 s gives a
            // speed of 5 units per second. Fragments still on the map fade out over 0.3 s.
            float moveSpeed = (distance1 + distance2) / moveToShowTime;
            if (_curCarriageItems.Count > 0)
            {
                for (int i = 0; i < _curCarriageItems.Count; i++)
                {
                    _curCarriageItems[i].HideInMap(0.3f);
                }
            }


            longTrainHead.StartShowTrain(gameOverShowPos[0], moveSpeed);
            // The second leg starts only after the head is within range of the first point, and
            // finishAction fires after the second. Only the first coroutine's id is stored;
            // OnDispose also clears the second through RemoveAllCor.
            _inArrivedCor = ChineseCharacterUtility.StartCor(RefSObject, IsArrivedTarget(gameOverShowPos[0], delegate
            {
                longTrainHead.SetTrainShowEndPos(gameOverShowPos[1]);
                ChineseCharacterUtility.StartCor(RefSObject, IsArrivedTarget(gameOverShowPos[1], delegate
                {
                    longTrainHead.SetTrainStop();
                    finishAction?.Invoke();
                }));
            }));
        }

        /// <summary>
        /// Steps the head toward the target every 0.04 s until it is within 0.1 units, then runs
        /// the action. If the head is already that close, the action runs without any update.
        /// </summary>
        private IEnumerator IsArrivedTarget(Transform target, Action action)
        {
            float distance = Vector3.Distance(target.position, longTrainHead.transform.position);
            while (distance > 0.1f)
            {
                longTrainHead.UpdateShowTrain(target);
                yield return Coro.Wait(0.04f);
                distance = Vector3.Distance(target.position, longTrainHead.transform.position);
            }

            action?.Invoke();
        }

        public void HideAllTrain()
        {
            longTrainHead.transform.parent.gameObject.SetActive(false);
            for (int i = 0; i < volcanoItems.Length; i++)
            {
                volcanoItems[i].IsPlayAirBubbleEF(false);
            }

 
        }

        /// <summary>
        /// Cancels every timer and coroutine this game holds, so that no callback fires on a
        /// disposed widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_repeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
            }

            if (_firstRepeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_firstRepeating);
            }

            if (_tipSoundRepeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_tipSoundRepeating);
            }
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }

            if (_invokeShow != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invokeShow);
            }
            if (_inArrivedCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_inArrivedCor);
            }

  

            if (_repeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
            }

            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        protected LongGameControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            CameraTF = BaseView.FindObject("CameraPos", transform).transform;
            PointParent = BaseView.FindObject("PointParent", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        #region TV输入

        private bool _isTV = false;
        private NavMeshHit _navMeshHit;
        private PlayerInputProxy _playerInputProxy;

        private PlayerInputWidget _playerInputWidget;

        /// <summary>
        /// On TV only, shows the input window and routes the move button's press and release to the
        /// train head.
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }

        private void OnPressTVButton()
        {
            if (longTrainHead.isCanClick == false)
            {
                return;
            }
            // The direction, scaled by _mul (0.1), is read once when the button is pressed. Each
            // hold tick then aims the head at its current position plus that offset.
            Vector3 pos = _playerInputProxy.GetMoveDirection3D(_mul);
            longTrainHead.StartTVMove();
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnTVMove(longTrainHead.transform.position + pos);
            });
        }

        private void OnReleaseTVButton()
        {
            if (longTrainHead.isCanClick == false)
            {
                return;
            }

            StopWalk();
        }

        private void StopWalk()
        {
            longTrainHead?.StopTVMove();
        }

        private void OnTVMove(Vector3 targetPos)
        {
            //需要进行导航采样，否则会出现位置无法移动
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 0.5f, NavMesh.AllAreas))
            {
                targetPos += (_navMeshHit.position - longTrainHead.transform.position).normalized * 0.5f;
            }

            longTrainHead.AutoTVMove(targetPos);
        }

        /// <summary>
        /// Does nothing off TV; turning listening off also stops any movement in progress.
        /// </summary>
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }


        private void OnEnableAction(bool enable)
        {
            if (enable == false)
            {
                StopWalk();
            }
        }
        #endregion
    }
}
