/*
 * Runs the juice-making step of a writing exercise: each written stroke sends a coloured liquid
 * effect along a curved path into one of three cup widgets, filling the cups one after another.
 * InitManager must run before each round; it builds MakeDrinkData from the stroke count, picks the
 * cup and drinking position layouts from the number of juice types, and maps each type to its cup
 * widget. FlyToTable is called once per stroke: it counts strokes, moves to the next cup every
 * seven strokes, and starts a FlyToCup coroutine. Liquid effect instances are pooled per juice
 * type in dictionaries shared by GetOrInstanceLiquidEF, FlyToCup and SkipGameMethod.
 */
using System;
using System.Collections;
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.Caching;
using static Hotfix.Audio;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 制作道具管理
    /// </summary>
    public class MakeDrinkMgrWidget : BaseWidgetWithSObject
    {
        #region Finder GameObject Reference
        /*************************组件变量注释**************************
         杯子1,geter
         杯子2,geter
         杯子3,geter
         果汁位置,父节点
         喝果汁位置,父节点
         果汁特效_红,galeObj
         果汁特效_紫,galeObj
         果汁特效_黄,galeObj
        **************************************************************/
        public GameObject Cup1 { get; private set; }
        public GameObject Cup2 { get; private set; }
        public GameObject Cup3 { get; private set; }
        public GameObject CupPosParent { get; private set; }
        public GameObject DrinkPosParent { get; private set; }
        public GameObject Liquid_Red { get; private set; }
        public GameObject Liquid_Purple { get; private set; }
        public GameObject Liquid_Yellow { get; private set; }

        /// <summary>
        /// Three cup widgets built in Initialize, indexed by the integer value of WriteJuiceType.
        /// </summary>
        private MakeDrinkJuiceItemWidget[] _juices;

        #endregion

        #region Define

        public MakeDrinkData drinkData;

        private List<WriteJuiceType> _makeTypes = new List<WriteJuiceType>();//要制作的道具类型

        private int _totalStrokeCount;//总共要写多少个笔画

        private int _currentStrokeCount;//当前已写笔画

        private List<MakeDrinkJuiceItemWidget> _makeJuices = new List<MakeDrinkJuiceItemWidget>();//道具道具类

        private List<Transform> _useCupPosTFs = new List<Transform>();//道具位置 参数用

        private List<Transform> _drinkCupPosTfs = new List<Transform>();//摆放茶杯位置

        /// <summary>
        /// One-based number of the cup being filled; JucieFly reads _makeJuices[_curMakeCupNum-1].
        /// </summary>
        private int _curMakeCupNum = 1;//当前制作道具数量

        /// <summary>
        /// Amount passed to AddJuice: counts strokes inside the current cup, resets to 1 on a new
        /// cup and is forced to 7 on the last stroke.
        /// </summary>
        private int _addLiquidNum = 0;//触发增加JuciceEffect次数

        private int _curLiquidIndex;//当前使用果汁类型

        /// <summary>
        /// Effect templates indexed by juice type value; GetOrInstanceLiquidEF clones from here.
        /// </summary>
        public GameObject[] liquidEF;

        /// <summary>
        /// A pooled parent counts as free when it has no children.
        /// </summary>
        private List<GameObject> _flyObjs = new List<GameObject>();//果汁特效池

        /// <summary>
        /// Every liquid effect instance created so far, keyed by juice type value.
        /// </summary>
        private Dictionary<int,List<Transform>> _liquidObjs;

        /// <summary>
        /// Instances currently attached to a flying parent, keyed by type; FlyToCup removes them on
        /// arrival.
        /// </summary>
        private Dictionary<int, List<Transform>> _useLiquidObjs;

        /// <summary>
        /// Scratch list, rebuilt on each GetOrInstanceLiquidEF call with the free instances of the
        /// current type.
        /// </summary>
        private List<Transform> _unUseLiquidObjs;

        /// <summary>
        /// Handles of running FlyToCup coroutines, so InitManager and SkipGameMethod can stop them.
        /// </summary>
        private List<CoroutineID> _flyToAddJucieCor = new List<CoroutineID>();//果汁飞行 协程
        #endregion

        #region Life Cycle

        protected override void Initialize()
        {
            base.Initialize();
            _juices = new MakeDrinkJuiceItemWidget[3];
            _juices[0] = AddWidget<MakeDrinkJuiceItemWidget>(Cup1.transform);
            _juices[1] = AddWidget<MakeDrinkJuiceItemWidget>(Cup2.transform);
            _juices[2] = AddWidget<MakeDrinkJuiceItemWidget>(Cup3.transform);
            // The slot order sets which template a juice type value selects: 0 yellow, 1 purple, 2
            // red.
            liquidEF = new GameObject[3];
            liquidEF[0] = Liquid_Yellow;
            liquidEF[1] = Liquid_Purple;
            liquidEF[2] = Liquid_Red;
        }

        #endregion

        #region Base

        /// <summary>
        /// Resets all counters for a new round, rebuilds the cup list and its slots, and stops
        /// coroutines left from the last round.
        /// </summary>
        public void InitManager(int strokeCount)
        {
            if (drinkData == null)
            {
                drinkData = new MakeDrinkData();
            }
            drinkData.SetDrinkData(strokeCount);
            _totalStrokeCount = strokeCount;
            _curMakeCupNum = 1;
            _addLiquidNum = 0;
            _curLiquidIndex = 0;
            _currentStrokeCount = 0;
            // Hides the previous round's cups, because _makeJuices is rebuilt further down.
            HideCups();
            _makeTypes.Clear();
            _makeTypes = drinkData.drinkTypes;

            for (int i = 0; i < _juices.Length; i++)
            {
                _juices[i].gameObject.SetActive(false);
            }
            // The layout child is chosen by the type count, e.g. two juice types select child
            // index 1 under both position parents.
            var posIndex = _makeTypes.Count -1;
            _useCupPosTFs.Clear();
            // Children are taken in forward order, one slot per used cup, matched to _makeJuices
            // by index.
            _useCupPosTFs = GetChildrenTransforms(CupPosParent.transform.GetChild(posIndex), true);
            _drinkCupPosTfs.Clear();
            _drinkCupPosTfs = GetChildrenTransforms(DrinkPosParent.transform.GetChild(posIndex), true);
            for (int i = 0; i < _drinkCupPosTfs.Count; i++)
            {
                _drinkCupPosTfs[i].GetComponent<Animator>().enabled = false;
            }

            _makeJuices.Clear();
            for (int i = 0; i < _makeTypes.Count; i++)
            {
                // Casting the type to int picks a fixed cup object, so a juice type always uses
                // the same cup.
                _makeJuices.Add(_juices[(int)_makeTypes[i]]);
                _makeJuices[i].InitCup(_makeTypes[i], _useCupPosTFs[i]);

                // Scale zero keeps the cup invisible until ShowCup grows it.
                _makeJuices[i].transform.localScale = Vector3.zero;
            }
           
            //停止协程
            for (int i = 0; i < _flyToAddJucieCor.Count; i++)
            {
                ChineseCharacterUtility.RemoveCor(_flyToAddJucieCor[i]);
            }
            _flyToAddJucieCor.Clear();
        }

        /// <summary>
        /// 果汁杯子出来
        /// </summary>
        public void ShowCup()
        {
            // Each cup scales in over 0.3 s, staggered by 0.15 s per index; DOKill drops a running
            // tween first.
            for (int i = 0; i < _makeJuices.Count; i++)
            {
                _makeJuices[i].gameObject.SetActive(true);
                _makeJuices[i].transform.DOKill();
                _makeJuices[i].transform.DOScale(1.0f, 0.3f).SetDelay(i * 0.15f).SetEase(Ease.OutBack).SetLink(_makeJuices[i].gameObject);
            }

        }

        /// <summary>
        /// Example with 10 strokes: strokes 1 to 7 go to cup 1 with amounts 1 to 7; stroke 8
        /// exceeds 7, so cup 2 starts at amount 1; stroke 10 is the last, so the amount becomes 7
        /// and finish is passed on.
        /// </summary>
        public void FlyToTable(Vector3 startPos,Action cb, Action finish)
        {
            _currentStrokeCount++;
            _addLiquidNum++;
            // Cup n takes strokes 7(n-1)+1 through 7n.
            if (_currentStrokeCount > _curMakeCupNum * 7)
            {
                _curMakeCupNum++;
                _addLiquidNum = 1;
            }
            //其他情况当写满整一个杯子，则果汁注入杯子方式改变
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                // The last stroke always sends the full amount of 7, whatever count the cup had
                // reached.
                _addLiquidNum = 7;   
                 
                JucieFly(startPos, cb, finish);
                return;
            }
            JucieFly(startPos, cb, null);
        }
         
        private void JucieFly(Vector3 startPos, Action cb, Action finish)
        {
            // Taking the liquid index from the current cup's type makes the pooled effect match
            // that cup's colour.
            var juiceItem = (_makeJuices[_curMakeCupNum-1]);
            _curLiquidIndex = (int)juiceItem.writeJuiceType; 
            var curFlyTF = GetFlyObjTF();
            GetOrInstanceLiquidEF(curFlyTF);
            curFlyTF.SetParent(transform); 
            // The handle is kept so the flight can be stopped on reset or skip.
            _flyToAddJucieCor.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyToCup(curFlyTF, juiceItem,_addLiquidNum, startPos, cb, finish)));
        }

        /// <summary>
        /// Waits one frame, places the fly object, then moves it along a four-point Catmull-Rom
        /// path in 1 s. The effect switches on at 0.12 s and leaves layer 13 after a further 0.6 s.
        /// After 0.2 s more the cup gets its juice. Finish runs once the time returned by AddJuice
        /// has passed.
        /// </summary>
        private IEnumerator FlyToCup(Transform curFlyTF, MakeDrinkJuiceItemWidget juiceItem, int addNum,Vector3 startPos, Action cb, Action finish)
        {
            yield return null;
            PlayFlyAudio();
            curFlyTF.position = startPos;
            curFlyTF.gameObject.SetLayer(13, true);
            cb?.Invoke();
            Vector3[] vs = new Vector3[4];
            vs[0] = curFlyTF.position;
            // For a start at (0,0,0) and a cup at (4,0,0), this point is (4.25,1,0) and the arc
            // point below is (2.125,1.5,0).
            vs[2] = juiceItem.transform.position + Vector3.up + Vector3.right * 0.25f;
            vs[1] = (vs[2] - vs[0]) / 2f + vs[0] + Vector3.up;
            vs[3] = juiceItem.AddJuiceEF.transform.position;
            curFlyTF.DOPath(vs, 1f, PathType.CatmullRom,PathMode.Full3D, 10).SetEase(Ease.InOutQuart).SetLink(curFlyTF.gameObject);
            yield return Coro.Wait(0.12f);
            // Child 0 is the effect attached by GetOrInstanceLiquidEF just before this coroutine
            // began.
            curFlyTF.GetChild(0).gameObject.SetActive(true);
            yield return Coro.Wait(0.6f);
            curFlyTF.gameObject.SetLayer(0, true);
            yield return Coro.Wait(0.2f);
            var time = juiceItem.AddJuice(addNum);
            var itemType = (int) juiceItem.writeJuiceType;
            // Detaching every effect empties the fly parent, so GetFlyObjTF can reuse it. Taking
            // it out of the in-use map lets GetOrInstanceLiquidEF hand it out again.
            while (curFlyTF.childCount != 0)
            {
                Transform effectTF = curFlyTF.GetChild(0);
                effectTF.SetParent(transform);
                effectTF.gameObject.SetActive(false);
                if (_useLiquidObjs.ContainsKey(itemType))
                {
                    if (_useLiquidObjs[itemType].Contains(effectTF))
                    {
                        _useLiquidObjs[itemType].Remove(effectTF);
                    }
                }
            }
            yield return Coro.Wait(time);
            finish?.Invoke();
        }

        private void PlayFlyAudio()
        {
            // The integer Range excludes its upper bound, so rt is 0 or 1 and each clip has an
            // even chance.
            int rt = UnityEngine.Random.Range(0, 2);
            if (rt == 0)
            {
                Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty001.ogg", false);
            }
            else
            {
                Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty002.ogg", false);
            }
        }
        public void MoveToDrinkPos()
        {
            // Pairs cups with drinking slots by index, one cup per slot in that layout.
            for (int i = 0; i < _drinkCupPosTfs.Count; i++)
            {
                _makeJuices[i].SetDrinkPosParent(_drinkCupPosTfs[i]);
            }
            
        }

        public void DrinkJucies(float time)
        {
            for (int i = 0; i < _makeJuices.Count; i++)
            {
                _makeJuices[i].DrinkOver(time);
            }
        }

        public void HideCups()
        {
            for (int i = 0; i < _makeJuices.Count; i++)
            {
                _makeJuices[i].HideJuice();
            }
        }

        /// <summary>
        /// Puts the cup widgets back under this widget's first child and hides them. It also hides
        /// every pooled effect, clears the in-use map and stops running flights.
        /// </summary>
        public void SkipGameMethod()
        {
            if (_juices != null && _juices.Length > 0)
            {
                for (int i = 0; i < _juices.Length; i++)
                {
                    if (_juices[i] == null) continue;
                    if (null == transform) continue;
                    if (null==transform.GetChild(0)) continue;
                    _juices[i].transform.SetParent(transform.GetChild(0));
                    _juices[i].gameObject.SetActive(false);
                }
            }
            if (null != _liquidObjs && _liquidObjs.Count > 0)
            {
                
                foreach (var item in _liquidObjs)
                {
                    for (int j = 0; j < item.Value.Count; j++)
                    {
                        item.Value[j].SetParent(transform);
                        item.Value[j].gameObject.SetActive(false);
                    }
                }
            }
            _useLiquidObjs?.Clear();
            if (null != _flyToAddJucieCor && _flyToAddJucieCor.Count > 0)
            {
                //停止协程
                for (int i = 0; i < _flyToAddJucieCor.Count; i++)
                {
                    ChineseCharacterUtility.RemoveCor(_flyToAddJucieCor[i]);
                }

                _flyToAddJucieCor.Clear();
            }
        }
        #endregion

        #region private

        /// <summary>
        /// 获取果汁特效的父objTF
        /// </summary>
        private Transform GetFlyObjTF()
        {
            // Returns the first pooled parent with no children; when none is free, a new one is
            // created and added to the pool. JucieFly reparents it under this widget.
            bool isCanUse = false;
            int index = -1;
            for (int i = 0; i < _flyObjs.Count; i++)
            {
                if (_flyObjs[i].transform.childCount == 0)
                {
                    isCanUse = true;
                    index = i;
                    break;
                }
            }

            if (!isCanUse)
            {
                GameObject obj = new GameObject("飞行物体");
                _flyObjs.Add(obj);
                return obj.transform;
            }
            else
            {
                return _flyObjs[index].transform;
            }
        }

        /// <summary>
        /// Free instances are all instances of the current type minus the in-use ones. Example:
        /// three purple instances with two in flight leaves one, which is reused. With none free, a
        /// clone of the template is made under the parent. Either way the chosen instance is then
        /// marked in use.
        /// </summary>
        private void GetOrInstanceLiquidEF(Transform parent)
        {
            bool isCanUse= false;
            if (_liquidObjs==null)
            {
                _liquidObjs = new Dictionary<int, List<Transform>>();
            }
            if (_useLiquidObjs == null)
            {
                _useLiquidObjs = new Dictionary<int, List<Transform>>();
            }
            if (_unUseLiquidObjs == null)
            {
                _unUseLiquidObjs = new List<Transform>();
            }
            _unUseLiquidObjs.Clear();
             
            if (_liquidObjs.Count>0 && _liquidObjs.TryGetValue(_curLiquidIndex, out var useObjs)&&null!= useObjs&&useObjs.Count>0)
            {
                if (_useLiquidObjs.Count>0 && _useLiquidObjs.TryGetValue(_curLiquidIndex,out var notUseObjs)&&null!= notUseObjs&&notUseObjs.Count>0)
                {
                    _unUseLiquidObjs = ChineseCharacterUtility.Except<Transform>(_liquidObjs[_curLiquidIndex].ToArray(), notUseObjs);
             
                }else{
                    _unUseLiquidObjs.AddRange(_liquidObjs[_curLiquidIndex]);
                }

                if (_unUseLiquidObjs.Count > 0)
                {
                    isCanUse = true;
                } 
            }

            GameObject ef = null;
            if (!isCanUse)
            {
              ef=  GameObject.Instantiate(this.liquidEF[_curLiquidIndex].gameObject, parent);
              if (_liquidObjs.ContainsKey(_curLiquidIndex))
              {
                  _liquidObjs[_curLiquidIndex].Add(ef.transform);
              }
              else
              {
                  _liquidObjs.Add(_curLiquidIndex,new List<Transform>());
                  _liquidObjs[_curLiquidIndex].Add(ef.transform);
              }
            }
            else
            {
                ef = _unUseLiquidObjs[0].gameObject;
                ef.transform.SetParent(parent);
            }

            // Centres the effect on its flying parent, since a reused instance keeps its old local
            // position.
            ef.transform.localPosition = Vector3.zero;
            if (_useLiquidObjs.ContainsKey(_curLiquidIndex))
            {
                _useLiquidObjs[_curLiquidIndex].Add(ef.transform);
            }
            else
            {
                _useLiquidObjs.Add(_curLiquidIndex,new List<Transform>());
                _useLiquidObjs[_curLiquidIndex].Add(ef.transform);
            }
        }
        /// <summary>
        /// 杯子数量
        /// </summary>
        /// <returns></returns>
        public int GetCupNum()
        {
            // Reads the cup count from the data built in InitManager.
            return this.drinkData.cupNum;
        }
        /// <summary>
        /// 道具类型
        /// </summary>
        /// <returns></returns>
        public List<WriteJuiceType> MakeJuiceTypes()
        {
            // Returns the list itself, not a copy.
            return _makeTypes;
        }
         
        #endregion

        #region 通用方法

        /// <summary>
        /// Returns null when tf has no children; otherwise the children in order, or in reverse
        /// when isPositive is false.
        /// </summary>
        protected List<Transform> GetChildrenTransforms(Transform tf,bool isPositive = true)
        {
            if (tf.childCount==0)
            {
                return null;
            }
            List<Transform> results = new List<Transform>();
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    results.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (int i = tf.childCount-1; i >= 0; i--)
                {
                    results.Add(tf.GetChild(i));
                }
            }
            return results;
        }

        #endregion

        #region FinderBase
        protected MakeDrinkMgrWidget(Transform transform) : base(transform) { }
        /// <summary>
        /// Resolves the cups, position parents and effect templates by path relative to this
        /// widget's transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Cup1 = BaseView.FindObject("互动/新字教学-写字果汁-杯子 (1)", transform);
            Cup2 = BaseView.FindObject("互动/新字教学-写字果汁-杯子 (2)", transform);
            Cup3 = BaseView.FindObject("互动/新字教学-写字果汁-杯子 (3)", transform);
            CupPosParent= BaseView.FindObject("互动/果汁位置", transform);
            DrinkPosParent = BaseView.FindObject("互动/喝果汁位置", transform);
            Liquid_Red = BaseView.FindObject("果汁特效_红", transform);
            Liquid_Purple = BaseView.FindObject("果汁特效_紫", transform);
            Liquid_Yellow = BaseView.FindObject("果汁特效_黄", transform);
        }
        #endregion
    }
}
