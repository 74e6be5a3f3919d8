/*
 * Drives a toy-assembly sequence tied to character writing, where each written stroke sends one or
 * more parts of the current toy flying from a given point onto a whole toy in the scene.
 * InitManager resets the counters and builds five toy widgets from the children of the toys root.
 * FlyToToyPartPos advances the stroke count and picks which part indexes fly. ToyPartFly wraps a
 * copy of the toy in a pooled parent and starts the FlyMethod coroutine, which recolors the
 * arrived parts, returns the copy and parent to their pools, and then checks whether the toy is
 * complete. CompleteGameMethod hides and pools every flying object, restores the original toy
 * poses and stops running flight coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Keeps two pools: hidden toy copies per toy index, and empty flight parents, each with an
    /// in-use counterpart, so copies are reused between strokes instead of being created each time.
    /// </summary>
    public class AssamblyToyMgrWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Indexed by the integer value of WriteToyType, since InitManager calls
        /// InitToy((WriteToyType)i) on element i; other methods look up the right widget with
        /// (int)toyTypeList[n].
        /// </summary>
        public List<ToyBaseWidget> toys = new List<ToyBaseWidget>();

        public RectTransform toysUITF;

        private Camera _mainCam;

        //整体玩具们
        private List<Vector3> _toyParentOriPos = new List<Vector3>();
        private List<Vector3> _toyParentOriScale = new List<Vector3>();

        //展示位置
        public Transform[] spriteShowPos;
        public Transform[] toyShowPos;

        //一次飞行的零件数量
        private int _perFlyNum = 1;

        private int _totalStrokeCount; //总笔顺数
        private int _currentStrokeCount; //当前笔顺数

        private int _curAssemblyToyNum; //当前已组装第几组玩具
        private int _curLightUINum; //当组装玩具到UI上时点亮的第几组UI
        private int _curToyIndex; //当前组装第几个玩具
        private int _curAssemblyPartIndex; //当前组装玩具的第几个部件

        /// <summary>
        /// Shared scratch list: FlyToToyPartPos fills it and ToyPartFly reads it, and it is cleared
        /// on the next stroke while earlier flights may still be running.
        /// </summary>
        private List<int> _showPartIndexs = new List<int>();

        private Dictionary<int, List<Transform>> _toyObjsDic; //存储关闭的整体玩具
        private Dictionary<int, List<Transform>> _useToyObjsDic; //存储打开使用的整体玩具

        /// <summary>
        /// Reused by GetToyCenterPos so collecting renderers does not allocate a new list each
        /// call.
        /// </summary>
        private List<Renderer> _rds = new List<Renderer>();
        /// <summary>
        /// Idle flight parents; GetPartParentTf takes index 0 first, and FlyMethod and
        /// CompleteGameMethod return parents here.
        /// </summary>
        private List<Transform> _partParentTfs = new List<Transform>();
        /// <summary>
        /// Flight parents currently carrying a toy copy, so CompleteGameMethod can strip and pool
        /// them mid-flight.
        /// </summary>
        private List<Transform> _usePartParentTfs = new List<Transform>();

        /// <summary>
        /// Holds the mover most recently started by MoveToUI; its end callback does nothing when
        /// this is null.
        /// </summary>
        private CurveMover _curveMover;

        //飞行携程
        private List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID> _flyCorList = new List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID>();

        //玩具图集
        private List<Sprite> _toyPics = new List<Sprite>();
        private List<Sprite> _toyBlackPics = new List<Sprite>();

        public GameObject ToysParent { get; private set; }
        public GameObject CloneTfs { get; private set; }
        public GameObject ToyShowPos { get; private set; }
        public GameObject SpriteShowPos1 { get; private set; }
        public GameObject SpriteShowPos2 { get; private set; }
        public GameObject SpriteShowPos3 { get; private set; }

        protected AssamblyToyMgrWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 汉字数据操作
        /// </summary>
        private AssamblyToyProxy AssemblyToyProxy
        {
            get
            {
                // Looks the proxy up by name on every access rather than caching it.
                return AppCore.Facade.GetProxy<AssamblyToyProxy>("AssamblyToyProxy");
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Paths are relative to this widget's transform, and the three sprite points are found
            // by their full child names.
            ToysParent = BaseView.FindObject("玩具", transform);
            CloneTfs = BaseView.FindObject("玩具/CloneTfs", transform);
            ToyShowPos = BaseView.FindObject("玩具/ToyShowPos", transform);
            SpriteShowPos1 = BaseView.FindObject("玩具/芒种_NOani_0(飞机警车)", transform);
            SpriteShowPos2 = BaseView.FindObject("玩具/芒种_NOani_0 (机器人小熊)", transform);
            SpriteShowPos3 = BaseView.FindObject("玩具/芒种_NOani_0 (手敲琴)", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            //获取玩具组整体对象
            _toyParentOriPos.Clear();
            _toyParentOriScale.Clear();
            // Assumes the toys root has at least five children, each with a first child holding
            // the toy widget; that child's parent is the group that is later moved and scaled.
            for (var i = 0; i < 5; i++)
            {
                var toyParent = ToysParent.transform.GetChild(i).GetChild(0);
                toys.Add(AddWidget<ToyBaseWidget>(toyParent));
                toys[i].gameObject.SetActive(false);
                _toyParentOriPos.Add(toys[i].transform.parent.position);
                _toyParentOriScale.Add(toys[i].transform.parent.localScale);
            }

            // Order matters: GetSpriteShowPos reads index 1 for AirPlane and PoliceCar, 0 for Bear
            // and Robot, and 2 for Jean.
            spriteShowPos = new Transform[3];
            spriteShowPos[0] = SpriteShowPos2.transform;
            spriteShowPos[1] = SpriteShowPos1.transform;
            spriteShowPos[2] = SpriteShowPos3.transform;

            //获取玩具展示位置
            toyShowPos = new Transform[5];
            for (var i = 0; i < 5; i++)
            {
                toyShowPos[i] = ToyShowPos.transform.GetChild(i);
            }

            //初始化字典
            _toyObjsDic = new Dictionary<int, List<Transform>>();
            _useToyObjsDic = new Dictionary<int, List<Transform>>();
        }

        /// <summary>
        /// 初始化玩具管理器
        /// </summary>
        /// <param name="strokeCount">笔顺数</param>
        public void InitManager(int strokeCount,Camera mainCam)
        {
            _mainCam = mainCam;

            _totalStrokeCount = strokeCount;
            _currentStrokeCount = 0;

            _perFlyNum = 1;

            _curAssemblyToyNum = 0;
            _curToyIndex = 0;
            _curAssemblyPartIndex = 0;
            _curLightUINum = 0;

            //设置玩具数据
            AssemblyToyProxy.assemblyToyData.SetToyData(AppCore.Facade.GetProxy<WriteStepProxy>("WriteStepProxy"), strokeCount);

            AppCore.Facade.SendNotification("w_assamblytoycmds_reset_u_i", GetAssemblyNum(), AssemblyToyProxy.assemblyToyData.toyTypeList);

            //初始化玩具
            toys.Clear();
            for (var i = 0; i < 5; i++)
            {
                var toyParent = ToysParent.transform.GetChild(i).GetChild(0);
                toys.Add(AddWidget<ToyBaseWidget>(toyParent));
                toys[i].InitToy((WriteToyType)i);
                toys[i].SetGrayToy();
                toys[i].IsShowEffect(false);
                toys[i].gameObject.SetActive(false);
                toys[i].gameObject.SetLayer(ChineseCharacterLayerType.Default, true);
            }

            // The first group's toy type becomes the current toy index.
            _curToyIndex = (int)AssemblyToyProxy.assemblyToyData.toyTypeList[_curAssemblyToyNum];
        }

        /// <summary>
        /// 重置玩具并且显示UI
        /// </summary>
        public void ResetToyAndShowUI()
        {
            ResetToy(toys[_curToyIndex]);

            AppCore.Facade.SendNotification("w_assamblytoycmds_show_u_i");
        }

        /// <summary>
        /// 重置玩具
        /// </summary>
        private void ResetToy(ToyBaseWidget toy)
        {
            toy.gameObject.SetActive(true);
            Animator animator = toy.transform.GetComponent<Animator>();

            // Setting the trigger, forcing an Update(0) and then zero speed holds the toy at the
            // first frame of the Play state.
            animator.SetTrigger("Play");
            animator.Update(0f);
            animator.speed = 0f;
            toy.RaiseToy();
        }

        /// <summary>
        /// 玩具零件飞向玩具位置
        /// </summary>
        public void FlyToToyPartPos(Vector3 pos, Action cb,Action finish)
        {
            // Incremented before the rollover test. With _perFlyNum 1, strokes 1 to 7 build group
            // 0; on stroke 8, 8 > 7*1, so group 1 starts at part 0; on stroke 15, 15 > 14 moves to
            // group 2.
            _currentStrokeCount++;

            if (_perFlyNum * _currentStrokeCount > 7 * (_curAssemblyToyNum + 1))
            {
                _curAssemblyToyNum++;
                _curAssemblyPartIndex = 0;
                _curToyIndex = (int)AssemblyToyProxy.assemblyToyData.toyTypeList[_curAssemblyToyNum];
            }

            _showPartIndexs.Clear();

            // On the last stroke every part not yet sent flies together and finish is passed on.
            // For a ten-part toy and five strokes, strokes 1 to 4 send parts 0 to 3 and stroke 5
            // sends parts 4 to 9.
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                for (var i = _curAssemblyPartIndex; i < toys[_curToyIndex].toyParts.Length; i++)
                {
                    _showPartIndexs.Add(i);
                }
                ToyPartFly(pos, _curToyIndex, cb,finish);
            }
            else
            {
                _showPartIndexs.Add(_curAssemblyPartIndex);
                ToyPartFly(pos, _curToyIndex,cb,null);
            }

            // Advanced after the flight starts, so the next stroke sends the following part.
            _curAssemblyPartIndex++;
        }

        /// <summary>
        /// 零件飞行
        /// </summary>
        private void ToyPartFly(Vector3 startPos,int toyIndex,Action cb,Action finish)
        {
            // The copy is placed at the real toy's pose, so after reparenting, moving the parent
            // to endPos lands the chosen parts exactly over the matching parts of the whole toy.
            var parentTF = GetToyPartsObjTF();
            var toyWidget = AddWidget<ToyBaseWidget>(parentTF.transform);
            toyWidget.InitToy((WriteToyType)_curToyIndex);
            toyWidget.SetShowParts(_showPartIndexs);
            var targetTF = GetPartParentTf(toyWidget, toys[toyIndex].transform.parent, _showPartIndexs);
            var endPos = targetTF.transform.position;
            targetTF.position = startPos;

            // Layer 13 is kept while the parts pop in; FlyMethod restores the Default layer after
            // 0.65 seconds.
            targetTF.gameObject.SetLayer(13, true);

            // Takes the smallest toyPartScales value among the flying parts as the pop-in factor;
            // for scales 0.8 and 1.2 the group first grows to 0.8 of its scale.
            float minScale = float.PositiveInfinity;

            for (int i = 0; i < _showPartIndexs.Count; i++)
            {
                float scale = toyWidget.toyPartScales[_showPartIndexs[i]];
                if(scale < minScale)
                {
                    minScale = scale;
                }
            }

            _flyCorList.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyMethod(targetTF, minScale, endPos, _showPartIndexs, toyIndex, cb,finish)));
        }

        IEnumerator FlyMethod(Transform curFlyTF, float partsScale, Vector3 flyEndPos, List<int> showPartIndexs, int toyIndex,Action cb, Action finish)
        {
            // Copied because _showPartIndexs is cleared and refilled by the next stroke while this
            // coroutine is still waiting.
            List<int> partIndexs = new List<int>(showPartIndexs);

            curFlyTF.gameObject.SetActive(true);

            Vector3 scale = curFlyTF.localScale;
            // Grows from zero to the reduced scale with a bounce in 0.25 seconds, then after the
            // 0.28 second wait eases back to the full scale while moving.
            curFlyTF.localScale = Vector3.zero;
            curFlyTF.DOScale(scale * partsScale, 0.25f).SetEase(Ease.OutBounce).SetLink(curFlyTF.gameObject);
            Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty090.ogg", false);
            yield return Coro.Wait(0.28f);

            Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty091.ogg", false);

            curFlyTF.DOScale(scale, 0.65f).SetEase(Ease.OutBack).SetLink(curFlyTF.gameObject);

            ChineseCharacterUtility.Invoke(RefSObject, ()=> 
            {
                curFlyTF.gameObject.SetLayer(ChineseCharacterLayerType.Default, true);
            }, 0.65f);

            CurveMover.Move(curFlyTF.gameObject, flyEndPos, 0.8f, null, 0.7f, Ease.InOutQuart, false, false);

            // cb runs as soon as the move starts, not when the parts arrive.
            cb?.Invoke();

            yield return Coro.Wait(0.65f);

            // After 0.65 seconds the matching parts on the whole toy are recolored, so the flying
            // copy can be hidden shortly after.
            toys[toyIndex].SetChangeColorParts(partIndexs);

            yield return Coro.Wait(0.1f);

            // The first child is the toy copy that GetPartParentTf placed under this parent.
            var copyTF = curFlyTF.transform.GetChild(0);
            
            Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty099.ogg", false);

            copyTF.gameObject.SetActive(false);

            // The copy goes back to the hidden pool for its toy index and leaves the in-use list,
            // so GetToyPartsObjTF can reuse it for a later stroke.
            if (_toyObjsDic.ContainsKey(toyIndex))
            {
                _toyObjsDic[toyIndex].Add(copyTF);
            }
            else
            {
                _toyObjsDic.Add(toyIndex, new List<Transform>());
                _toyObjsDic[toyIndex].Add(copyTF);
            }

            if (_useToyObjsDic.ContainsKey(toyIndex) && _useToyObjsDic[toyIndex].Contains(copyTF))
            {
                _useToyObjsDic[toyIndex].Remove(copyTF);
            }

            // The parent is returned to the idle pool.
            _partParentTfs.Add(curFlyTF);
            _usePartParentTfs.Remove(curFlyTF);

            // Both go under CloneTfs, which detaches the copy so the parent is empty when reused.
            copyTF.SetParent(CloneTfs.transform);
            curFlyTF.transform.SetParent(CloneTfs.transform);

            yield return Coro.Wait(0.5f);

            //判断是否同一个玩具多个组装
            JudgeIsShowNext(partIndexs, toyIndex, finish);
        }

        /// <summary>
        /// 判断是否点亮UI
        /// </summary>
        private void JudgeIsShowNext(List<int> showPartIndexs,int toyIndex,Action finish)
        {
            // A toy counts as complete only when the last index that flew is its final part. For a
            // seven-part toy, a flight ending with index 6 completes it.
            if (showPartIndexs[showPartIndexs.Count - 1] == toys[toyIndex].toyParts.Length - 1)
            {
                _curLightUINum++;

                // While groups remain, the finished toy flies to UI slot _curLightUINum - 1 and
                // the next group's toy is shown frozen at its first frame; after the final group
                // the last slot blinks and the UI is hidden instead.
                if (_curLightUINum < GetAssemblyNum())
                {
                    MoveToUI(toys[toyIndex], toysUITF.GetChild(_curLightUINum - 1).GetChild(0), _curLightUINum,toyIndex);

                    GameObject toyTF = toys[(int)AssemblyToyProxy.assemblyToyData.toyTypeList[_curLightUINum]].gameObject;

                    toyTF.SetActive(true);
                    Animator animator = toyTF.GetComponent<Animator>();

                    animator.SetTrigger("Play");
                    animator.Update(0f);
                    animator.speed = 0f;
                }
                else
                {
                    AppCore.Facade.SendNotification("w_assamblytoycmds_blink_u_i", _curLightUINum - 1,toyIndex);

                    AppCore.Facade.SendNotification("w_assamblytoycmds_hide_u_i");
                }

                // finish is only non-null for the flight started on the last stroke.
                finish?.Invoke();
            }
        }

        /// <summary>
        /// 组装玩具从世界坐标到UI坐标
        /// </summary>
        private void MoveToUI(ToyBaseWidget toyBaseWidget, Transform uiTf,int curLightUINum, int toyIndex)
        {
            // The parent group is moved, not the widget itself, and its pose is saved for
            // restoring afterwards.
            Transform toy = toyBaseWidget.transform.parent;
            Vector3 oriPos = toy.position;
            Vector3 oriScale = toy.localScale;

            toy.gameObject.SetLayer(13, true);

            // The target is the world point under the UI slot at the toy's current depth from the
            // main camera.
            Vector3 targetPos = UIPosToWorldPos(toy, uiTf,_mainCam, AppCore.UI.UICamera);
            toy.DOScale(toyBaseWidget.flyToUIDScale, 0.5f).SetLink(toy.gameObject);

            // At the end the toy is hidden and its group is put back at the saved position and
            // scale, ready for CompleteGameMethod or a later show.
            _curveMover = CurveMover.Move(toy.gameObject, targetPos, 0.5f, () =>
            {
                //玩具飞行结束要销毁
                if (_curveMover == null) return;
                toyBaseWidget.gameObject.SetActive(false);
                toy.gameObject.SetLayer(ChineseCharacterLayerType.Default, true);
                toy.position = oriPos;
                toy.localScale = oriScale;
                AppCore.Facade.SendNotification("w_assamblytoycmds_blink_u_i", curLightUINum - 1, toyIndex);
            }, 0.3f);
        }

        /// <summary>
        /// 玩具位置放到特定位置
        /// </summary>
        private Transform GetPartParentTf(ToyBaseWidget toyBase, Transform toyParent, List<int> showIndexs)
        {
            Transform partParent;

            // Reuses the oldest idle parent and renames it after the toy, or creates a new one
            // when the pool is empty.
            if (_partParentTfs.Count > 0)
            {
                partParent = _partParentTfs[0];
                partParent.name = toyBase.transform.name;
                _partParentTfs.RemoveAt(0);
            }
            else
            {
                partParent = new GameObject("飞行物体").transform;
            }

            partParent.SetParent(CloneTfs.transform);

            partParent.localEulerAngles = Vector3.zero;
            // Matching the whole toy's scale keeps the copy the same size as the toy it flies
            // onto.
            partParent.localScale = toyParent.localScale;

            List<Transform> partTfs = new List<Transform>();

            for (var i = 0; i < showIndexs.Count; i++)
            {
                partTfs.Add(toyBase.toyParts[showIndexs[i]].transform);
            }

            // The parent is centered on the chosen parts before the copy is attached, so scaling
            // the parent pops the parts around their own center. SetParent keeps the copy's world
            // pose by default.
            partParent.position = GetToyCenterPos(partTfs);

            toyBase.transform.SetParent(partParent);

            _usePartParentTfs.Add(partParent);

            return partParent;
        }

        /// <summary>
        /// 获取复制的部件
        /// </summary>
        /// <returns>复制的部件</returns>
        private GameObject GetToyPartsObjTF()
        {
            bool useCache = false;

            // The pool is used only when it holds a copy for the current toy index; otherwise the
            // real toy is cloned under CloneTfs.
            if (_toyObjsDic.Count > 0 && _toyObjsDic.ContainsKey(_curToyIndex))
            {
                if (_toyObjsDic[_curToyIndex].Count > 0)
                {
                    useCache = true;
                }
            }

            GameObject toyParent;

            if (!useCache)
            {
                toyParent = GameObject.Instantiate(toys[_curToyIndex].gameObject, CloneTfs.transform);

                // Only newly instantiated copies are recorded here.
                if (_useToyObjsDic.ContainsKey(_curToyIndex))
                {
                    _useToyObjsDic[_curToyIndex].Add(toyParent.transform);
                }
                else
                {
                    _useToyObjsDic.Add(_curToyIndex, new List<Transform>());
                    _useToyObjsDic[_curToyIndex].Add(toyParent.transform);
                }
            }
            else
            {
                toyParent = _toyObjsDic[_curToyIndex][0].gameObject;
                _toyObjsDic[_curToyIndex].RemoveAt(0);
            }

            toyParent.SetActive(true);
            // Rotation and position come from the toy widget, but scale comes from its parent
            // group.
            toyParent.transform.position = toys[_curToyIndex].transform.position;
            toyParent.transform.rotation = toys[_curToyIndex].transform.rotation;
            toyParent.transform.localScale = toys[_curToyIndex].transform.parent.localScale;

            return toyParent;
        }

        /// <summary>
        /// 获取部件中心位置
        /// </summary>
        private Vector3 GetToyCenterPos(List<Transform> tfs)
        {
            _rds.Clear();

            for (var i = 0; i < tfs.Count; i++)
            {
                // Renderers in child objects count too, so a part made of several meshes is
                // measured as a whole.
                _rds.AddRange(tfs[i].GetComponentsInChildren<Renderer>());
            }

            // With no renderer the method logs an error and returns the world origin.
            if (_rds.Count <= 0)
            {
                Debug.LogError("---没有Renderer---");
                return Vector3.zero;
            }

            // Starting from the first renderer's center with zero size keeps the origin out of the
            // union, which a default Bounds would include.
            Bounds bounds = new Bounds(_rds[0].bounds.center, Vector3.zero);

            for (var i = 0; i < _rds.Count; i++)
            {
                bounds.Encapsulate(_rds[i].bounds);
            }

            return bounds.center;
        }

        /// <summary>
        /// 整体玩具放到特定位置且缩小
        /// </summary>
        public void ToyChangeSmall(int toyIndex)
        {
            Transform toy = toys[toyIndex].transform.parent;

            // Moves and scales the whole group to its show point over 0.5 seconds; the tweens are
            // linked to the group so they end if it is destroyed.
            toy.DOMove(toyShowPos[toyIndex].position,0.5f).SetLink(toy.gameObject);
            toy.DOScale(toyShowPos[toyIndex].localScale, 0.5f).SetLink(toy.gameObject);
        }

        /// <summary>
        /// 获取最后收集的玩具
        /// </summary>
        public WriteToyType GetLastToy()
        {
            List<WriteToyType> typeList = AssemblyToyProxy.assemblyToyData.toyTypeList;
            // Reads the final entry of toyTypeList; an empty list throws an
            // ArgumentOutOfRangeException.
            return typeList[typeList.Count - 1];
        }

        /// <summary>
        /// 获取玩具展示点
        /// </summary>
        public Vector3 GetSpriteShowPos(WriteToyType type)
        {
            switch (type)
            {
                case WriteToyType.AirPlane:
                case WriteToyType.PoliceCar:
                    return spriteShowPos[1].position;
                case WriteToyType.Bear:
                case WriteToyType.Robot:
                    return spriteShowPos[0].position;
                case WriteToyType.Jean:
                    return spriteShowPos[2].position;
                default:
                    // Types not listed return Vector3.up.
                    return Vector3.up;
            }
        }

        /// <summary>
        /// 玩具播放展示动画
        /// </summary>
        public void ToyPlayShow(int toyIndex)
        {
            toys[toyIndex].gameObject.SetLayer(13, true);
            Animator animator = toys[toyIndex].transform.GetComponent<Animator>();

            // Same trigger-and-update step as ResetToy, but speed 1 lets the show animation play
            // from its start.
            animator.SetTrigger("Play");
            animator.Update(0f);
            animator.speed = 1f;
            toys[toyIndex].IsShowEffect(true);
        }

        /// <summary>
        /// 获取玩具动画的播放时间
        /// </summary>
        public float GetPlayShowTime(int toyIndex)
        {
            Animator animator = toys[toyIndex].transform.GetComponent<Animator>();

            // Returns 0 when the controller has no clip named PlayShow.
            return GetAnimatorLength(animator, "PlayShow");
        }

        /// <summary>
        /// 获取组装玩具数量
        /// </summary>
        public int GetAssemblyNum()
        {
            return AssemblyToyProxy.assemblyToyData.assemblyToyNum;
        }

        /// <summary>
        /// 完成游戏时的表现方法
        /// </summary>
        public void CompleteGameMethod()
        {
            //归还飞行物体
            if (_usePartParentTfs.Count > 0)
            {
                // Each in-flight parent's children are hidden and moved under CloneTfs, iterating
                // backwards because reparenting removes them from the parent; the empty parents
                // then join the idle pool.
                for (int i = 0; i < _usePartParentTfs.Count; i++)
                {
                    for (int j = _usePartParentTfs[i].childCount - 1; j >= 0; j--)
                    {
                        _usePartParentTfs[i].GetChild(j).gameObject.SetActive(false);
                        _usePartParentTfs[i].GetChild(j).SetParent(CloneTfs.transform);
                    }
                }
                _partParentTfs.AddRange(_usePartParentTfs);
            }
            _usePartParentTfs.Clear();

            //归还静态玩具
            if (_useToyObjsDic.Count > 0)
            {
                // In-use copies are hidden, and they are merged into the hidden pool only for toy
                // indexes that already have a pool entry.
                foreach (var item in _useToyObjsDic)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        item.Value[i].gameObject.SetActive(false);
                    }
                    if (_toyObjsDic.ContainsKey(item.Key))
                    {
                        _toyObjsDic[item.Key].AddRange(item.Value);
                    }
                }
            }
            _useToyObjsDic.Clear();

            // Kills tweens whose target is the CloneTfs transform without completing them.
            CloneTfs.transform.DOKill(false);

            // Restores each toy group to the position and scale recorded in Initialize.
            for (var i = 0; i < toys.Count; i++)
            {
                toys[i].gameObject.SetActive(false);
                toys[i].transform.parent.position = _toyParentOriPos[i];
                toys[i].transform.parent.localScale = _toyParentOriScale[i];
            }

            if (_flyCorList.Count > 0)
            {
                for (int i = _flyCorList.Count - 1; i >= 0; i--)
                {
                    ChineseCharacterUtility.RemoveCor(_flyCorList[i]);
                }
                _flyCorList.Clear();
            }
        }

        /// <summary>
        /// UI坐标转化世界坐标
        /// </summary>
        public static Vector3 UIPosToWorldPos(Transform flyTF, Transform targetUITF, Camera mainCamera, Camera uiCamera)
        {
            // Depth is the toy's offset projected on the camera's forward axis. With the camera at
            // the origin looking along +z, a toy at (3, 0, 10) gives depth 10.
            Vector3 flyVector =
                Vector3.Project(flyTF.position - mainCamera.transform.position, mainCamera.transform.forward);

            Vector3 uiWorldPos = uiCamera.WorldToScreenPoint(targetUITF.position);

            // The UI point's screen x and y are kept and z is replaced with that depth, so the
            // main camera unprojects it onto the ray through that pixel at the toy's distance.
            uiWorldPos = new Vector3(uiWorldPos.x, uiWorldPos.y, flyVector.magnitude);

            return mainCamera.ScreenToWorldPoint(uiWorldPos);
        }

        /// <summary>
        /// 获取动画长度(法二)
        /// </summary>
        protected float GetAnimatorLength(Animator animator, string name)
        {
            float length = 0;
            // Returns the length of the first clip whose name matches exactly, or 0 if none does.
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name.Equals(name))
                {
                    length = clip.length;
                    break;
                }
            }

            return length;
        }
    }
}
