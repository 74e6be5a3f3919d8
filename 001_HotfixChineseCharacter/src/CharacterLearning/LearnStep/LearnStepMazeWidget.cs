/*
 * Runs a drag-along-a-path maze step for one word. Init picks a map prefab from the proxy's map
 * index, instantiates it and loads this step's voice and sound clips. Start then slides the widget
 * into place and, once that tween ends, samples a path, creates the item and prop widgets and
 * starts a looping drag guide. DoMerge pauses movement and the guide, and CheckFinish counts
 * completions, either ending the step or resuming play. Start relies on the map fields that Init
 * sets, so Init's loading must finish first, and the public setters and switches fan a value out
 * to every item widget.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// 学一学迷宫玩法界面
    /// </summary>
    public class LearnStepMazeWidget : BaseWidget
    {
        /// <summary>
        /// One widget per ItemGroup child, created in AddItemWidget, so this stays null until
        /// Start's move tween completes.
        /// </summary>
        private MazeItemWidget[] _mazeItemWidgets;
        /// <summary>
        /// A slot stays null when its child is named neither Haystack nor Portals;
        /// PropObstacleSwitch uses ?. for that reason.
        /// </summary>
        private PropItemBaseWidget[] _propItemWidgets;
        private Transform _itemGroup;
        private Transform _spawnPointParent;
        private Transform _propParent;
        private Transform _pathParent;
        /// <summary>
        /// Evenly sampled points along the map path, passed to every item widget.
        /// </summary>
        private Vector3[] _pathArray;
        private WordLibrary _wordData;
        private LearnStepMazeProxy _mazeProxy;
        private Tween _guideTween;
        private int _targetCount;
        /// <summary>
        /// Completions so far; the step ends when this reaches _targetCount.
        /// </summary>
        private int _count;
        /// <summary>
        /// Index of the one item shown alone on first play, or -1 when no second item is waiting to
        /// be shown.
        /// </summary>
        private int _firstShowIndex;
        private bool _isFinish;
        private bool _isFirstGuide;
        /// <summary>
        /// Set by DoMerge and cleared by CheckFinish; while true, StartGuide does nothing.
        /// </summary>
        private bool _isDisplayPanelState;
        /// <summary>
        /// Each await is followed by an IsDisposed check so a widget destroyed mid-load stops
        /// there; SuppressCancellationThrow makes a cancelled load return instead of throwing.
        /// </summary>
        public async void Init(WordLibrary data)
        {
            _firstShowIndex = -1;
            _isFirstGuide = true;
            // Two completions end the step.
            _targetCount = 2;
            _mazeProxy =AppCore.Facade.GetProxy<LearnStepMazeProxy>("LearnStepMazeProxy");
            _wordData = data;

            await LoadMapPrefab().SuppressCancellationThrow();
            if (IsDisposed) return;
            await AppCore.UI.ShowAsync(UIs.WndLearnStepDisplayPanel);
            if (IsDisposed) return;
            var proxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            await proxy.LoadAllAudioClip(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep.learnstepmaze_seg.audio.voice.all).SuppressCancellationThrow();
            if (IsDisposed) return;
            await proxy.LoadAllAudioClip(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep.learnstepmaze_seg.audio.sound.all).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Marked registered only after both clip sets have loaded.
            proxy.SetRegisteredLearn(true);
        }

        private async UniTask LoadMapPrefab()
        {
            string path;
            // Indices 0 to 4 choose their own prefab; any other value, negatives included, falls
            // through to map5.
            switch (_mazeProxy.GetMapIndex())
            {
                case 0:
                    path = "learnstepmaze.seg/prefab/map0.prefab";
                    break;
                case 1:
                    path = "learnstepmaze.seg/prefab/map1.prefab";
                    break;
                case 2:
                    path = "learnstepmaze.seg/prefab/map2.prefab";
                    break;  
                case 3:
                    path = "learnstepmaze.seg/prefab/map3.prefab"; 
                    break;
                case 4:
                    path = "learnstepmaze.seg/prefab/map4.prefab";
                    break;
                default:
                    path = "learnstepmaze.seg/prefab/map5.prefab";
                    break;
            }
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // When the load fails, the map transforms stay null.
            if (res.IsLoaded&&!IsDisposed)
            {
                var tf = UnityEngine.Object.Instantiate(res.Result, transform).transform;
                _spawnPointParent = FindObject("SpawnPoints", tf).transform;
                _pathParent = FindObject("PathParent", tf).transform;
                // Find returns null when there is no Props child, which AddPropItem and
                // PropObstacleSwitch both check for.
                _propParent = tf.Find("Props");
            }
        }

        private void AddPath()
        {
            // Child order defines the waypoint order; the first child is also the object the
            // sampling tween is built on.
            var count = _pathParent.childCount;
            Vector3[] wayPoint = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                wayPoint[i] = _pathParent.GetChild(i).position;
            }

            // A duration of 1 makes path percentages run from 0 to 1; timeScale 0 keeps the tween
            // from playing, and ForceInit builds the path so PathGetPoint can be read without
            // running it.
            var tweener = _pathParent.GetChild(0).DOPath(wayPoint,1, PathType.Linear).SetEase(Ease.Linear).SetLookAt(0.01f).SetLink(_pathParent.gameObject);
            tweener.timeScale = 0;
            tweener.ForceInit ();
            tweener.PathGetDrawPoints();
            
            // For example, 100 points give a segment of 0.01 and samples at 0, 0.01 … 0.99, so the
            // exact end point (1.0) is not sampled.
            var pointsCount = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low ? 50 : 100;
            var segment = 1.0f / pointsCount;
            _pathArray = new Vector3[pointsCount];
            for (int i = 0; i < pointsCount; i++)
            {
                _pathArray[i] = tweener.PathGetPoint(i * segment);
            }
        }

        private void AddItemWidget()
        {
            int count = _spawnPointParent.childCount;
            Vector3[] positions = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                positions[i] = _spawnPointParent.GetChild(i).position;
            }

            // Spawn positions are shuffled only after the first maze has been saved; first play
            // keeps the authored order.
            if (_mazeProxy.IsLearnStepFirstMazeEd)
            {
                positions.OutOfOrder();//打乱顺序
            }

            // Item i takes positions 2i and 2i+1, so SpawnPoints needs at least twice as many
            // children as ItemGroup, and terms and sentences need an entry per item.
            count = _itemGroup.childCount;
            _mazeItemWidgets = new MazeItemWidget[count];
            int positionIndex = 0;
            var terms = _wordData.Terms;
            var sentences = _wordData.Sentences;
            var wordLibraryWord = _wordData.WORD;

            for (int i = 0; i < count; i++)
            {
                _mazeItemWidgets[i] = AddWidget<MazeItemWidget>(_itemGroup.GetChild(i));
                _mazeItemWidgets[i].Init(wordLibraryWord, terms[i], sentences[i] ,positions[positionIndex], positions[positionIndex + 1],_pathArray);
                positionIndex += 2;
            }
            
            // Each of the first two items gets the other's drag transform, so at least two items
            // are required.
            _mazeItemWidgets[0].SetOtherItemTf(_mazeItemWidgets[1].GetDragTf());
            _mazeItemWidgets[1].SetOtherItemTf(_mazeItemWidgets[0].GetDragTf());
        }

        private void AddPropItem()
        {
            if (_propParent==null)
            {
                return;
            }
         
            var count = _propParent.childCount;
            _propItemWidgets = new PropItemBaseWidget[count];
            for (int i = 0; i < count; i++)
            {
                var child = _propParent.GetChild(i);
                // Exact name match; any other child gets no widget.
                if (child.name.Equals("Haystack"))
                {
                    _propItemWidgets[i]= AddWidget<HaystackItemWidget>(child);
                }else if (child.name.Equals("Portals"))
                {
                    _propItemWidgets[i] = AddWidget<PortalsItemWidget>(child);  
                }
   
            }
        }

        public void Start()
        {
            // The camera switch happens before the widget is made visible.
            AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").CameraChangeToOrthographic(transform.parent.position);
            gameObject.SetActive(true);
            // All setup waits until the widget has moved to local Y 0.3 over 0.5s; SetLink kills
            // the tween if the gameObject is destroyed first.
            transform.DOLocalMoveY(0.3f, 0.5f).OnComplete(() =>
            {
                AddPath();
                AddItemWidget();
                AddPropItem();
                _itemGroup.gameObject.SetActive(true);
                // On first play only item 0 is shown and CheckFinish reveals the other later;
                // otherwise items appear staggered by 0.8s each (0s, 0.8s, …).
                if (!_mazeProxy.IsLearnStepFirstMazeEd)
                {
                    //引导一个一个显示
                    _firstShowIndex = 0;
                    _mazeItemWidgets[_firstShowIndex].Show(0);
                }
                else
                {
                    for (int i = 0; i < _mazeItemWidgets.Length; i++)
                    {
                        _mazeItemWidgets[i].Show(i *0.8f);
                    }
                }
                StartGuide();
                Audio.Voice.Play("learnstepmaze.seg/audio/voice/vxzty1401.ogg", false);
            }).SetLink(gameObject);
        }
        public void Hide()
        {
            StopGuide();
            if (gameObject)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            // Tells the display panel to hide along with the widget.
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
        }

        public void CheckFinish()
        {
            // With _targetCount 2, the first call gives 1 and resumes play; the second gives 2 and
            // finishes.
            _count++;
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");
            if (_count>=_targetCount)
            {
                _isFinish = true;
                StopGuide();
                // Moves the widget up out of view with an InBack ease while announcing that the
                // interaction is over.
                transform.DOLocalMoveY(15, 0.5f).SetEase(Ease.InBack).SetLink(gameObject);
                AppCore.Facade.SendNotification("learnstepcmds_learn_interaction_over");
                return;
            }

            if (_firstShowIndex != -1)
            {
                // Reveals the item that was held back during first play.
                _mazeItemWidgets[_firstShowIndex==0?1:0].Show(0);
                _firstShowIndex = -1;
            }
            // Clears the flag DoMerge set so the StartGuide below can run.
            _isDisplayPanelState = false;
            StartGuide();
            MoveSwitch(true);
        }

        public void StartGuide()
        {
            // Stopping first keeps only one guide sequence looping at a time.
            StopGuide();
            
            if (_isFinish||_isDisplayPanelState)
            {
                return;
            }

            // The sequence is delay, guide callback, then 4 + vxTime, repeated forever; on first
            // play that is 0.5 + 9 = a 9.5s cycle, and on later plays 5 + 4 = a 9s cycle.
            var delayTime = _mazeProxy.IsLearnStepFirstMazeEd? 5:0.5f;
            float vxTime = delayTime == 5 ? 0 : 5;
            
            _guideTween = DOTween.Sequence().AppendInterval(delayTime).AppendCallback(() =>
            {
                var points = GetGuidePoints();
                // Null means no item is visible, so nothing is guided this cycle.
                if (points == null)
                {
                    return;
                }


                AppCore.Facade.SendNotification("guidecmds_show_drag_guide_path", points, 1.2f, PathType.Linear);
                Audio.Voice.Play("learnstepmaze.seg/audio/voice/vxzty1401.ogg", false);
            
            }).AppendInterval(4 + vxTime).SetLoops(-1).SetLink(gameObject);
        }
        
        /// <summary>
        /// 设置速度
        /// </summary>
        public void SetSpeed(float speed)
        {
            // Overwrites the value on each existing item; items created later do not get it.
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                _mazeItemWidgets[i].baseSpeed = speed;
            }
        }
        
        /// <summary>
        /// 设置最小速度
        /// </summary>
        public void SetMinValue(float value)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                _mazeItemWidgets[i].minValue = value;
            }
        }
        
        public void SetMaxTurnAngle(float angle)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                _mazeItemWidgets[i].maxTurnAngle = angle;
            }
        }
        
         public void StopGuide()
         {
             _guideTween?.Kill();
             // Also stops the guide voice so it does not keep playing after the guide is hidden.
             var info = Audio.Voice.GetInfo("learnstepmaze.seg/audio/voice/vxzty1401.ogg");
             info?.Stop(false, true);
             AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 找出距离最短的路径点
        /// </summary>
        private Vector3[] GetGuidePoints()
        {
            Vector3[] points = null;
            // Starting value for the smallest-distance search.
            float minValue = 9999;
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                MazeItemWidget itemWidget = _mazeItemWidgets[i];
                // Hidden items and items whose drag object is scaled to zero are skipped.
                if (itemWidget.gameObject.activeInHierarchy&&itemWidget.GetDragTf().localScale!=Vector3.zero)
                {
                    var targetPoints = itemWidget.GetGuidePoints();
                    if (targetPoints.Length<0)
                    {
                        return null;
                    }
                    // Compares the straight-line distance between the first and last guide points,
                    // not the length of the path.
                    var distance = Vector3.Distance(targetPoints[0], targetPoints[targetPoints.Length - 1]);
                    if (distance<minValue)
                    {
                        minValue = distance;
                        points = targetPoints;
                    }
                }
            }

            return points;
        }

        public void ShowWrongOutlineEffect(MazeItemWidget currentItem)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                var itemWidget = _mazeItemWidgets[i];
                // Reference comparison, so every item except the one passed in is affected.
                if (itemWidget!=currentItem)
                {
                    itemWidget.ShowWrongEffect();
                }
            }
        }

        public void OtherObstacleSwitch(MazeItemWidget currentItem, bool enable)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                var itemWidget = _mazeItemWidgets[i];
                if (itemWidget!=currentItem)
                {
                    itemWidget.ObstacleSwitch(enable);
                }
            }
        }

        public void PropObstacleSwitch(bool enable)
        {
            if (_propParent==null)
            {
                return;
            }
            for (int i = 0; i < _propItemWidgets.Length; i++)
            {
                _propItemWidgets[i]?.PropObstacleSwitch(enable);
            }
        }

        public void KillOtherShakeTween(MazeItemWidget currentItem)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                var itemWidget = _mazeItemWidgets[i];
                if (itemWidget != currentItem)
                {
                    itemWidget.KillTipsShake();
                }
            }
        }
        
        public void DoMerge()
        {
            MoveSwitch(false);
            // The first merge saves the first maze, so later runs shuffle spawns and use the
            // longer guide delay.
            if (!_mazeProxy.IsLearnStepFirstMazeEd)
            {
                _mazeProxy.SaveFirst();
            }
            // Blocks StartGuide until CheckFinish clears the flag.
            _isDisplayPanelState = true;
            StopGuide();
        }
        public void MoveSwitch(bool isCanMove)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                _mazeItemWidgets[i].SetIsCanMove(isCanMove);
            }
        }

        public void MoveSwitch(Transform tf,bool isCanMove)
        {
            for (int i = 0; i < _mazeItemWidgets.Length; i++)
            {
                var itemWidget = _mazeItemWidgets[i];
                // Items are matched by drag transform; enabling also sends the guide-switch
                // notification, while disabling calls StopMove rather than SetIsCanMove(false).
                if (tf==itemWidget.GetDragTf())
                {
                    if (isCanMove)
                    {
                        AppCore.Facade.SendNotification("learnstepmazecmds_guide_switch",true);
                        itemWidget.SetIsCanMove(true);
                    }
                    else
                    {
                        itemWidget.StopMove();
                    }
                }
            }
        }
        
        /// <summary>
        /// ItemGroup is looked up under the widget's own transform, not inside the map prefab.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _itemGroup = FindObject("ItemGroup", transform).transform;
        }

        protected LearnStepMazeWidget(Transform transform) : base(transform)
        {
        }
    }
}
