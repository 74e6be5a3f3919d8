/*
 * Models a grid map that a player fills with pipes to carry water from a tap to a pool.
 * FindOutside collects the grid rows and Init creates the child pool and pipe-flow widgets and the
 * audio dictionary, so both must run before ShowMap or any call that reaches those objects.
 * ShowMap lays out the visible cells from hideCoordinateList and starts the tap's looping water
 * sound. HideMap, Stop and OnDispose stop that sound again. Most pipe queries and progress checks
 * are forwarded to the WaterRunningControl.
 */
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using App;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    /// <summary>
    /// Grid cell address: y selects the row in RowList and x the child index within that row.
    /// </summary>
    public class PoolMapCoordinate
    {
        public int x;
        public int y;
    }
    public class FishPoolMap : BaseWidgetWithSObject
    {
        /// <summary>
        /// Cells to keep hidden on the map; it must be assigned before ShowGreenCubes runs.
        /// </summary>
        public List<PoolMapCoordinate> hideCoordinateList;
        public FillPoolAndGrowControl pool;
        public WaterRunningControl runningControl;
        public GameObject WaterTap { get; private set; }//水龙头
        public List<Transform> RowList { get; private set; }
        public GameObject[] DefaultWaterCubes { get; private set; }
        public GameObject Pool { get; private set; }
        public GameObject RunningControl { get; private set; }

        /// <summary>
        /// Looping sounds keyed by clip path, at most one playback per key; created in Init, so the
        /// play and stop helpers need Init to have run.
        /// </summary>
        Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;

        protected FishPoolMap(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaterTap= BaseView.FindObject("水龙头", transform);
            int count = transform.childCount;
            List<GameObject> sTrans = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                Transform t = transform.GetChild(i);
                if(t.name== "新字教学-第17课场景-汉字水01-浅蓝水地块")
                {
                    sTrans.Add(t.gameObject);
                }
            }
            // Only direct children whose name matches exactly are treated as the default water
            // cubes.
            DefaultWaterCubes = sTrans.ToArray();
            RunningControl = BaseView.FindObject("水管", transform);
            Pool= BaseView.FindObject("鱼塘", transform);
            var wf = BaseView.FindObject("水龙头效果", WaterTap.transform);
            // The tap's effect is shown as soon as the objects are found, before ShowMap is
            // called.
            App.Main.EffectManager.ShowHolders(wf.name, wf);
        }

        public void FindOutside(Transform outParent) {
            RowList = new List<Transform>();
            //地图
            Transform map = BaseView.FindObject("新汉字-新字教学-第17课场景-汉字水01-土壤/地块", outParent).transform;
            int count = map.childCount;
            for (int i = 0; i < count; i++)
            {
                RowList.Add(map.GetChild(i));
            }

        }

        public void Init(int index,Interaction_0x8282_Widget widget)
        {
            // The pool widget is created here, so IsAllPoolFilled and Stop depend on Init having
            // run.
            pool = AddWidget<FillPoolAndGrowControl>(Pool.transform);

            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();
            runningControl = AddWidget<WaterRunningControl>(RunningControl.transform);
            // The pipe controller looks up its own objects under the whole interaction widget,
            // then is set up for the given index.
            runningControl.FindOutside(widget.transform);
            runningControl.Init(index);
        }

        public bool IsAllPipePlaced
        {
            get
            {
                if (!runningControl.IsAllPipePlaced)
                    return false;
                return true;
            }
        }

        public bool IsAllPoolFilled
        {
            get
            {
                // Reports the pool's isFilled flag, which starts as true.
                if (!pool.isFilled)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// 显示地图
        /// </summary>
        public void ShowMap()
        {
            // Cells are laid out before the map object is activated.
            ShowGreenCubes();
            ShowWaterTapAndOriWater();
            gameObject.SetActive(true);
        }
        /// <summary>
        /// 关闭地图
        /// </summary>
        public void HideMap()
        {
            runningControl.StopShowWater();
            gameObject.SetActive(false);
            StopLoopAudioEffect("z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg");
        }

        public void ShowGreenCubes()
        {
            for (int i = 0; i < RowList.Count; i++)
            {
                for(int j = 0; j < RowList[i].childCount; j++)
                {
                    // Every cell is switched on first, so cells hidden by an earlier layout come
                    // back before the current list is applied.
                    RowList[i].GetChild(j).gameObject.SetActive(true);
                }
            }
            for(int i = 0; i < hideCoordinateList.Count; i++)
            {
                // For example, {x = 2, y = 1} hides the third cell of the second row; both indices
                // must fall inside the grid, or GetChild fails.
                RowList[hideCoordinateList[i].y].GetChild(hideCoordinateList[i].x).gameObject.SetActive(false);
            }
        }
        public void ShowWaterTapAndOriWater()
        {
            WaterTap.SetActive(true);
            for (int i = 0; i < DefaultWaterCubes.Length; i++)
            {
                DefaultWaterCubes[i].SetActive(true);
            }
            //播放声音
            PlayLoopAudioEffect("z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg");
        }
        public void UpdateRunning()
        {
            runningControl.UpdatePipe();
        }
        /// <summary>
        /// 根据输入提示
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public PipeItemBase GetShowHintPipe(PipeType type, int dir)
        {
            PipeItemBase ele = runningControl.GetShinePipe(type, dir);
            return ele;
        }

        public void Stop()
        {
            pool.Stop();
            runningControl.StopPipeEffect();
            //停止喷水特效
            WaterTap.transform.GetChild(0).gameObject.SetActive(false);
            //停止水流流动声音
            StopLoopAudioEffect("z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg");
        }

        public PipeItemBase GetPipe(Transform trans)
        {
            return runningControl.GetPipe(trans);
        }

        public PipeItemBase GetPipe(OptionItem item)
        {
            return runningControl.GetPipe(item);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            StopLoopAudioEffect("z_0x8282.seg/audio/sound/sfxcgxzshui04501.ogg");
        }

        public void PlayLoopAudioEffect(string key)
        {
            if (_loopAudioInfoDict.ContainsKey(key))
            {
                // The key is already looping, so the call does nothing instead of starting a
                // second copy.
                return;
            }
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, true));
            return;

        }

        public void StopLoopAudioEffect(string key)
        {
            if (!_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            // The playback is stopped and its key removed, so a later PlayLoopAudioEffect with the
            // same path starts it fresh.
            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
            return;
        }
    }
}
