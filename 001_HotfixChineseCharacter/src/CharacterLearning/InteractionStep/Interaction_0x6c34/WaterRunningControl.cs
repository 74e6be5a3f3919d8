/*
 * Runs water through a chain of pipe pieces and shows a single outflow effect where the water
 * stops. The direct children of this transform become PipeItemBase widgets in hierarchy order, and
 * that order is the order the water flows; Init(index) then configures them for one of two
 * layouts. The expected call order is FindOutside, Init, InitRunningControl, and then UpdatePipe,
 * which each pipe receives as its callback. UpdatePipe steps _currentRunningIndex past pipes that
 * are placed and filled, starts filling the current placed pipe, or parks the outflow effect at
 * the end of the last filled pipe, and when every pipe is full it fires the completion callback
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    /// <summary>
    /// 交互界面水管流动控制
    /// </summary>
    public class WaterRunningControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 水流头效果
        /// </summary>
        public Transform WaterRunningOutEffect { get; private set; }
        /// <summary>
        /// Index of the pipe whose outflow point the effect was last moved to; -1 means it has not
        /// been placed yet.
        /// </summary>
        private int _currentShowRunningOutEffectIndex = -1; //当前限淼哪一个根

        /// <summary>
        /// Raw child objects in hierarchy order; _pipeItemList holds the matching widgets at the
        /// same indices.
        /// </summary>
        public System.Collections.Generic.List<GameObject> PipeItemList { get; private set; } //水管根item
        /// <summary>
        /// 获取水流出三通另一个点
        /// </summary>
        public bool isGetThreeWayOtherPoint;

        protected WaterRunningControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PipeItemList = new List<GameObject>();
            for (int i = transform.childCount, j = 0; j < i; j++)
            {
                PipeItemList.Add(transform.GetChild(j).gameObject);
            }
        }

        public void FindOutside(Transform outParent)
        {
            // Must run before UpdatePipe, StopShowWater or StopPipeEffect, because each of them
            // dereferences WaterRunningOutEffect.
            WaterRunningOutEffect = BaseView.FindObject("水流头效果们/水流头效果1", outParent).transform;
        }

        private int _currentRunningIndex;
        System.Action<WaterRunningControl> _allRunningCallback;
        private List<PipeItemBase> _pipeItemList;

        /// <summary>
        /// 是否所有管道都被正确放置
        /// </summary>
        public bool IsAllPipePlaced
        {
            // Needs Init to have run, since _pipeItemList is null before that; an empty list
            // counts as all placed.
            get
            {
                for (int i = 0; i < this._pipeItemList.Count; i++)
                {
                    if (!this._pipeItemList[i].isPlaced)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void Init(int index)
        {
            // Each call builds a new list and adds a fresh widget for every child.
            _pipeItemList = new List<PipeItemBase>();
            for (int i = PipeItemList.Count, j = 0; j < i; j++)
            {
                _pipeItemList.Add(AddWidget<PipeItemBase>(PipeItemList[j].transform));
            }

            // .Result waits for the load to finish, so both materials are ready before any pipe is
            // configured.
            var shineMat = AppCore.Res
                .Load<Material>("z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat", XPI.Res.ReleasePolicy.Latest).Result;
            var normalMat = AppCore.Res.Load<Material>("z_0x6c34.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat", XPI.Res.ReleasePolicy.Latest)
                .Result;
            // Only 0 selects the first layout; any other value, negative values included, selects
            // the second.
            switch (index)
            {
                case 0:
                    InitPipeDataForMap1(shineMat, normalMat);
                    break;
                default:
                    InitPipeDataForMap2(shineMat, normalMat);
                    break;
            }
        }

        /// <summary>
        /// Uses indices 0 to 4, so this layout needs at least five child pipes; any extra children
        /// get no InitData or Init call.
        /// </summary>
        private void InitPipeDataForMap1(Material shineMat, Material normalMat)
        {
            _pipeItemList[0].InitData(PipeType.RightAngled, Vector2.zero, 0.4f, false, shineMat, normalMat);
            _pipeItemList[0].Init();
            // The first pipe's water renderer is set explicitly to the Renderer on its first
            // child.
            _pipeItemList[0].waterRenders = new[]
                {_pipeItemList[0].transform.GetChild(0).GetComponent<Renderer>()};

            _pipeItemList[1].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[1].Init();
            _pipeItemList[2].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[2].Init();
            _pipeItemList[3].InitData(PipeType.Straight, Vector2.zero, 0.3f, true, shineMat, normalMat);
            _pipeItemList[3].Init();
            _pipeItemList[4].InitData(PipeType.Straight, Vector2.zero, 0.3f, false, shineMat, normalMat);
            _pipeItemList[4].Init();
        }

        /// <summary>
        /// Uses indices 0 to 7 and applies the same offset (-0.5, 0.5) to every pipe.
        /// </summary>
        private void InitPipeDataForMap2(Material shineMat, Material normalMat)
        {
            Vector2 offset = new Vector2(-0.5f, 0.5f);
            _pipeItemList[0].InitData(PipeType.Straight, offset, 0.3f, true, shineMat, normalMat);
            _pipeItemList[0].Init();
            _pipeItemList[1].InitData(PipeType.RightAngled, offset, 0.4f, true, shineMat, normalMat);
            _pipeItemList[1].Init();
            _pipeItemList[2].InitData(PipeType.RightAngled, offset, 0.4f, false, shineMat, normalMat);
            // dir is set between InitData and Init, so the value is in place when Init runs; pipes
            // not given one keep the dir InitData left.
            _pipeItemList[2].dir = 1;
            _pipeItemList[2].Init();
            _pipeItemList[3].InitData(PipeType.Straight, offset, 0.3f, true, shineMat, normalMat);
            _pipeItemList[3].Init();
            _pipeItemList[4].InitData(PipeType.RightAngled, offset, 0.4f, true, shineMat, normalMat);
            _pipeItemList[4].Init();
            _pipeItemList[5].InitData(PipeType.Straight, offset, 0.3f, true, shineMat, normalMat);
            _pipeItemList[5].Init();
            _pipeItemList[6].InitData(PipeType.RightAngled, offset, 0.4f, false, shineMat, normalMat);
            _pipeItemList[6].dir = 2;
            _pipeItemList[6].Init();
            _pipeItemList[7].InitData(PipeType.Straight, offset, 0.3f, false, shineMat, normalMat);
            _pipeItemList[7].dir = 1;
            _pipeItemList[7].Init();
        }

        /// <summary>
        /// Restarts the flow from pipe 0, gives every pipe UpdatePipe as its callback and resets
        /// each one with SetPipe(false).
        /// </summary>
        public void InitRunningControl(System.Action<WaterRunningControl> allRunningCallback)
        {
            this._currentRunningIndex = 0;
            this._allRunningCallback = allRunningCallback;

            for (int i = 0; i < this._pipeItemList.Count; i++)
            {
                this._pipeItemList[i].InitPipe(this.UpdatePipe);
                this._pipeItemList[i].SetPipe(false);
            }
        }

        /// <summary>
        /// 水管的从头到尾的动画表现，上一个执行完执行下一个
        /// </summary>
        public void UpdatePipe()
        {
            // Once every pipe has been passed, further calls do nothing, so the completion branch
            // can only run once.
            if (this._currentRunningIndex >= this._pipeItemList.Count)
            {
                return;
            }

            // Example with three pipes: pipe 0 is placed and full, so the index moves to 1; pipe 1
            // is placed but empty, so the effect is hidden and pipe 1 starts filling; when pipe 1
            // is full and pipe 2 is not placed, the effect moves to pipe 1's outlet.
            if (this._pipeItemList[this._currentRunningIndex].isPlaced)
            {
                if (this._pipeItemList[this._currentRunningIndex].isFilled)
                {
                    this._currentRunningIndex += 1;
                    if (this._currentRunningIndex >= this._pipeItemList.Count)
                    {
                        // The effect is switched off, moved to the last pipe's outlet and switched
                        // on again.
                        WaterRunningOutEffect.gameObject.SetActive(false);
                        _currentShowRunningOutEffectIndex = _currentRunningIndex - 1;
                        WaterRunningOutEffect.position = this._pipeItemList[_currentShowRunningOutEffectIndex].GetOutWaterPoints(isGetThreeWayOtherPoint).position;
                        // 这里流出水管的点的时候要判断管子的类型
                        WaterRunningOutEffect.gameObject.SetActive(true);
                        App.Main.EffectManager.ShowHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                        // Resetting the first child's local position and rotation keeps the
                        // visible effect exactly on the outlet point.
                        var effectRoot = WaterRunningOutEffect.transform.GetChild(0);
                        effectRoot.transform.localPosition = Vector3.zero;
                        effectRoot.transform.localEulerAngles = Vector3.zero;
                        // The callback is cleared right after it runs so it cannot fire a second
                        // time.
                        this._allRunningCallback?.Invoke(this);
                        this._allRunningCallback = null;
                    }
                    else
                    {
                        // Re-checks the next pipe in the same call; recursion depth is at most the
                        // number of pipes.
                        this.UpdatePipe();
                    }
                }
                else
                {
                    App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                    WaterRunningOutEffect.gameObject.SetActive(false);
                    // Skips PlayFilling if the pipe is already filling, so repeated calls do not
                    // restart it.
                    if (!this._pipeItemList[this._currentRunningIndex].isFilling)
                    {
                        this._pipeItemList[this._currentRunningIndex].PlayFilling();
                    }
                }
            }
            else
            {
                // 检查是否之前显示过
                if (_currentShowRunningOutEffectIndex != _currentRunningIndex - 1)
                {
                    App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                    WaterRunningOutEffect.gameObject.SetActive(false);
                    _currentShowRunningOutEffectIndex = _currentRunningIndex - 1;
                    WaterRunningOutEffect.position =
                        this._pipeItemList[_currentShowRunningOutEffectIndex].GetOutWaterPoints(isGetThreeWayOtherPoint).position;
                    WaterRunningOutEffect.gameObject.SetActive(true);
                    App.Main.EffectManager.ShowHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
                    var effectRoot = WaterRunningOutEffect.transform.GetChild(0);
                    effectRoot.transform.localPosition = Vector3.zero;
                    effectRoot.transform.localEulerAngles = Vector3.zero;
                }
            }
        }


        /// <summary>
        /// 结束显示水流
        /// </summary>
        public void StopShowWater()
        {
            // Hides only the outflow effect; StopPipeEffect also stops the effect on each pipe.
            App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
            WaterRunningOutEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// 获取可用于闪烁的管道
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dir"></param>
        public PipeItemBase GetShinePipe(PipeType type, int dir)
        {
            // Returns the first pipe in flow order that is not placed and matches both type and
            // dir, or null if none does.
            for (int i = 0; i < this._pipeItemList.Count; i++)
            {
                if (!this._pipeItemList[i].isPlaced &&
                    this._pipeItemList[i].type == type &&
                    this._pipeItemList[i].dir == dir)
                {
                    return this._pipeItemList[i];
                }
            }

            return null;
        }

        // 停止所有水请的展示
        public void StopPipeEffect()
        {
            for (int i = 0; i < this._pipeItemList.Count; i++)
            {
                this._pipeItemList[i].StopPipeEffect();
            }

            App.Main.EffectManager.HideHolders(WaterRunningOutEffect.name, WaterRunningOutEffect.gameObject);
            WaterRunningOutEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// 获取管道对象
        /// </summary>
        public PipeItemBase GetPipe(Transform trans)
        {
            // Matches by transform reference and also returns pipes that are already placed;
            // returns null if nothing matches.
            for (int i = this._pipeItemList.Count, j = 0; j < i; j++)
            {
                if (this._pipeItemList[j].transform == trans)
                {
                    return this._pipeItemList[j];
                }
            }

            return null;
        }
        /// <summary>
        /// 找到放置的管道
        /// </summary>
        /// <returns></returns>
        public PipeItemBase GetPipe(OptionItem item)
        {
            // Same rule as GetShinePipe, but type and dir come from the option item, so a null
            // item throws.
            for (int i = this._pipeItemList.Count, j = 0; j < i; j++)
            {
                if (!this._pipeItemList[j].isPlaced &&
                    this._pipeItemList[j].type == item.type &&
                    this._pipeItemList[j].dir == item.dir)
                {
                    return this._pipeItemList[j];
                }
            }

            return null;
        }
    }
}
