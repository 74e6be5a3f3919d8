/*
 * Moves water through a chain of pipes in list order: each child of this transform becomes a
 * PipeItemBase configured for one of two maps. InitRunningControl registers UpdatePipe as each
 * pipe's filled callback. UpdatePipe then advances an index along the list, filling each placed
 * pipe in turn; when it reaches an unplaced pipe, it parks the water-head effect at the outflow of
 * the last filled pipe. Once every pipe is filled, it places the effect at the last pipe and fires
 * the completion callback once. FindOutside must run first, or UpdatePipe returns without doing
 * anything.
 */
using App;
using System.Collections.Generic;
using System;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class WaterRunningControl : BaseWidgetWithSObject
    {
        public Transform WaterRunningOutEffect { get; private set; }
        public List<GameObject> PipeItemList { get; private set; }
        /// <summary>
        /// Chooses which outflow point of a three-way pipe the water-head effect uses.
        /// </summary>
        public bool isGetThreeWayOtherPoint = false;
        /// <summary>
        /// True when no pipe is left unplaced, and also true for an empty list. Init must have
        /// created _pipeItemList before this is read.
        /// </summary>
        public bool IsAllPipePlaced
        {
            get
            {
                for (int i = 0; i < _pipeItemList.Count; i++)
                {
                    if (!_pipeItemList[i].isPlaced)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Index of the first pipe that is not yet filled; it only ever moves forward.
        /// </summary>
        private int _currentRunningIndex = 0;
        /// <summary>
        /// Index of the pipe whose outflow currently shows the effect; -1 means none.
        /// </summary>
        private int _currentShowRunningOutEffectIndex = -1;
        private Action<WaterRunningControl> _allRunningCallback;
        private List<PipeItemBase> _pipeItemList;
        #region Init

        protected WaterRunningControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PipeItemList = new List<GameObject>();
            for (int i = 0, len = transform.childCount; i < len; i++)
            {
                PipeItemList.Add(transform.GetChild(i).gameObject);
            }
        }
        /// <summary>
        /// index 0 selects the map 1 layout and any other value selects map 2. The child count must
        /// cover the indices each layout sets: 5 pipes for map 1 and 8 for map 2. Both materials
        /// act as templates that SetPipe copies for each pipe.
        /// </summary>
        public void Init(int index)
        {
            _pipeItemList = new List<PipeItemBase>();
            var count = PipeItemList.Count;
            for (int i = 0; i < count; i++)
            {
                _pipeItemList.Add(this.AddWidget<PipeItemBase>(PipeItemList[i].transform));
            }
            var shineMat = AppCore.Res.Load<Material>("z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat").Result;
            var normal = AppCore.Res.Load<Material>("z_0x8282.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat").Result;
            if (index == 0)
            {
                InitPipeDataForMap1(shineMat, normal);
            }
            else
            {
                InitPipeDataForMap2(shineMat, normal);
            }
        }
        #endregion Init

        #region 逻辑层

        public void FindOutside(Transform outParent)
        {
            WaterRunningOutEffect = BaseView.FindObject("GameManage/水流头效果们/水流头效果", outParent).transform;
        }

        /// <summary>
        /// Resets progress to the first pipe. SetPipe(false) applies the shine material only to
        /// unplaced pipes. Calling this again registers UpdatePipe a second time on every pipe.
        /// </summary>
        public void InitRunningControl(Action<WaterRunningControl> allRunningCallback)
        {
            _currentRunningIndex = 0;
            _allRunningCallback = allRunningCallback;
            for (int i = 0; i < _pipeItemList.Count; i++)
            {
                _pipeItemList[i].InitPipe(UpdatePipe);
                _pipeItemList[i].SetPipe(false);
            }
        }
        /// <summary>
        /// Called directly and as each pipe's filled callback. Example: pipes 0 and 1 are placed
        /// and pipe 2 is not. A call fills pipe 0; its callback advances to 1 and recurses to fill
        /// it; the next callback advances to 2, which is unplaced. The effect then moves to pipe
        /// 1's outflow and waits until pipe 2 is placed and this method is called again.
        /// </summary>
        public void UpdatePipe()
        {
            if (_pipeItemList == null || _pipeItemList.Count <= 0) return;
            if (_currentRunningIndex >= _pipeItemList.Count) return;
            if (_pipeItemList[_currentRunningIndex] == null || WaterRunningOutEffect == null) return;
            if (_pipeItemList[_currentRunningIndex].isPlaced)
            {
                if (_pipeItemList[_currentRunningIndex].isFilled)
                {
                    _currentRunningIndex++;
                    if (_currentRunningIndex >= _pipeItemList.Count)
                    {
                        // All pipes are filled: the effect sits at the last pipe's outflow, and
                        // the callback is cleared so it fires at most once.
                        _currentShowRunningOutEffectIndex = _currentRunningIndex - 1;
                        WaterRunningOutEffect.position = _pipeItemList[_currentShowRunningOutEffectIndex].GetOutWaterPoints(isGetThreeWayOtherPoint).position;
                        App.Main.EffectManager.ShowHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                        // After each move, the effect's first child is reset to the effect's
                        // origin with no rotation.
                        Transform go = WaterRunningOutEffect.transform.GetChild(0);
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localEulerAngles = Vector3.zero;
                        _allRunningCallback?.Invoke(this);
                        _allRunningCallback = null;
                    }
                    else
                    {
                        UpdatePipe();
                    }
                }
                else
                {
                    // Hides the water-head effect while a placed pipe fills; the isFilling check
                    // stops a fill that is already running from being started again.
                    App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                    if (!_pipeItemList[_currentRunningIndex].isFilling)
                    {
                        _pipeItemList[_currentRunningIndex].PlayFilling();
                    }
                }
            }
            else
            {
                // If pipe 0 itself is unplaced, the computed index is -1, which equals the initial
                // value, so no effect is shown. After that, the check avoids showing the effect
                // again at the same spot.
                if (_currentShowRunningOutEffectIndex != _currentRunningIndex - 1)
                {
                    _currentShowRunningOutEffectIndex = _currentRunningIndex - 1;
                    WaterRunningOutEffect.position = _pipeItemList[_currentShowRunningOutEffectIndex].GetOutWaterPoints(isGetThreeWayOtherPoint).position;
                    App.Main.EffectManager.ShowHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                    Transform go = WaterRunningOutEffect.transform.GetChild(0);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localEulerAngles = Vector3.zero;
                }
            }
        }
        public void StopShowWater()
        {
            App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
        }
        /// <summary>
        /// Returns the first unplaced pipe whose type and dir match, or null. In map 2, dir
        /// separates pipes of the same type, for example pipe 2 (right-angled, dir 1) and pipe 6
        /// (right-angled, dir 2).
        /// </summary>
        public PipeItemBase GetShinePipe(PipeType type, int dir)
        {
            for (int i = 0; i < _pipeItemList.Count; i++)
            {
                if (!_pipeItemList[i].isPlaced && _pipeItemList[i].type == type && _pipeItemList[i].dir == dir)
                {
                    return _pipeItemList[i];
                }
            }
            return null;
        }
        public void StopPipeEffect()
        {
            for (int i = 0; i < _pipeItemList.Count; i++)
            {
                _pipeItemList[i].StopPipeEffect();
            }
            App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
        }

        #endregion 逻辑层

        #region 地图1优化后的管道初始化

        /// <summary>
        /// Map 1: pipes 0 and 4 start unplaced and pipes 1 to 3 are already placed. Right-angled
        /// pipes fill in 0.4 s and straight ones in 0.3 s. Pipe 0's waterRenders is assigned after
        /// its Init has run.
        /// </summary>
        private void InitPipeDataForMap1(Material shineMat, Material normalMat)
        {
            _pipeItemList[0].InitData(PipeType.RightAngled, Vector2.zero, 0.4f, false, shineMat, normalMat);
            _pipeItemList[0].Init();
            _pipeItemList[0].waterRenders = new Renderer[]
            {
            _pipeItemList[0].transform.GetChild(0).GetComponent<Renderer>()
            };
            _pipeItemList[1].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[1].Init();
            _pipeItemList[2].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[2].Init();
            _pipeItemList[3].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[3].Init();
            _pipeItemList[4].InitData(PipeType.Straight, Vector2.zero, 0.3f, false, shineMat, normalMat);
            _pipeItemList[4].Init();
        }

        #endregion 地图1优化后的管道初始化

        #region 地图2优化后的管道初始化

        /// <summary>
        /// Map 2: all eight pipes fill their first renderer from -0.5 to 0.5. Pipes 2, 6 and 7
        /// start unplaced with dir 1, 2 and 1, so each unplaced pipe has a distinct type and dir
        /// pair, while placed pipes keep dir 0.
        /// </summary>
        private void InitPipeDataForMap2(Material shineMat, Material normalMat)
        {
            var range = new Vector2(-0.5f, 0.5f);
            _pipeItemList[0].InitData(PipeType.Straight, range, 0.3f, true, shineMat, normalMat);
            _pipeItemList[0].Init();
            _pipeItemList[1].InitData(PipeType.RightAngled, range, 0.4f, true, shineMat, normalMat);
            _pipeItemList[1].Init();
            _pipeItemList[2].InitData(PipeType.RightAngled, range, 0.4f, false, shineMat, normalMat);
            _pipeItemList[2].dir = 1;
            _pipeItemList[2].Init();
            _pipeItemList[3].InitData(PipeType.Straight, range, 0.3f, true, shineMat, normalMat);
            _pipeItemList[3].Init();
            _pipeItemList[4].InitData(PipeType.RightAngled, range, 0.4f, true, shineMat, normalMat);
            _pipeItemList[4].Init();
            _pipeItemList[5].InitData(PipeType.Straight, range, 0.3f, true, shineMat, normalMat);
            _pipeItemList[5].Init();
            _pipeItemList[6].InitData(PipeType.RightAngled, range, 0.4f, false, shineMat, normalMat);
            _pipeItemList[6].dir = 2;
            _pipeItemList[6].Init();
            _pipeItemList[7].InitData(PipeType.Straight, range, 0.3f, false, shineMat, normalMat);
            _pipeItemList[7].dir = 1;
            _pipeItemList[7].Init();
        }

        #endregion 地图2优化后的管道初始化

        /// <summary>
        /// Lookup by transform identity; returns null when the transform is not one of this chain's
        /// pipes.
        /// </summary>
        public PipeItemBase GetPipe(Transform trans)
        {
            var count = _pipeItemList.Count;
            for (int i = 0; i < count; i++) { if (_pipeItemList[i].transform == trans) { return _pipeItemList[i]; } }
            return null;
        }

        /// <summary>
        /// Uses the same match as GetShinePipe, taking type and dir from the option.
        /// </summary>
        public PipeItemBase GetPipe(OptionItem item)
        {
            var count = _pipeItemList.Count;

            for (int i = 0; i < count; i++)
            {
                if (!_pipeItemList[i].isPlaced && _pipeItemList[i].type == item.type && _pipeItemList[i].dir == item.dir) { return _pipeItemList[i]; }
            }

            return null;
        }
    }
}
