/*
 * Sets up one grid of the water-pipe puzzle. Under its own transform it finds the tap, the default
 * water cells, the pipe container and the pond, and FindOutside collects the rows of ground cells
 * under an outside parent. Init builds the pond and pipe-running widgets, and the status
 * properties and most other members forward to them. ShowMap shows every ground cell, hides those
 * listed in hideCoordinateList, turns on the tap and default water and starts a looping sound that
 * HideMap and disposal stop.
 */
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    /// <summary>
    /// Grid cell index: y picks a row in RowList and x a child within that row.
    /// </summary>
    public class PoolMapCoordinate
    {
        public int x;
        public int y;
    }

    public class FishPoolMap : BaseWidgetWithSObject
    {
        public GameObject WaterTap { get; private set; }
        public List<Transform> RowList { get; private set; }
        public GameObject[] DefaultWaterCubes { get; private set; }
        public GameObject Pool { get; private set; }
        public GameObject RunningControl { get; private set; }

        public List<PoolMapCoordinate> hideCoordinateList;

        public FishPoolControl pool;
        public WaterRunningControl runningControl;
        

        protected FishPoolMap(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaterTap = BaseView.FindObject("水龙头", transform);

            List<GameObject> defaultWater = new List<GameObject>();
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = transform.GetChild(i);
                // Only children whose name matches exactly are taken as default water cells.
                if (child.name == "新字教学-第17课场景-汉字水01-浅蓝水地块")
                {
                    defaultWater.Add(child.gameObject);
                }
            }
            DefaultWaterCubes = defaultWater.ToArray();
            RunningControl = BaseView.FindObject("水管", transform);
            Pool = BaseView.FindObject("鱼塘", transform);



            var holderParent = BaseView.FindObject("水龙头效果", WaterTap.transform);
            // The tap's effect holders are shown as soon as the map is found, independent of
            // ShowMap.
            App.Main.EffectManager.ShowHolders(holderParent.name, holderParent);
        }

        /// <summary>
        /// index is handed to the running control's Init, and the widget's GameMange transform
        /// becomes the running control's outside parent.
        /// </summary>
        public void Init(int index, Interaction_0x6c34_Widget widget)
        {
            pool = AddWidget<FishPoolControl>(Pool.transform);
            pool.Init();

            // The dictionary is created here, so PlayLoopAudioEffect and StopLoopAudioEffect, and
            // with them ShowMap and HideMap, need Init to have run first.
            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();
            
            runningControl = AddWidget<WaterRunningControl>(RunningControl.transform);
            // The running control receives its outside parent before its Init call.
            runningControl.FindOutside(widget.GameMange.transform);
            runningControl.Init(index);
        }

        Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;

        public bool IsAllPipePlaced
        {
            get
            {
                if (!runningControl.IsAllPipePlaced) return false;
                return true;
            }
        }

        /// <summary>
        /// True once PlayFill has been called on the pond.
        /// </summary>
        public bool IsAllPoolFilled
        {
            get
            {
                if (!pool.isFilled) return false;
                return true;
            }
        }

        public void ShowMap()
        {
            ShowGreenCubes();
            ShowWaterTapAndOriWater();
            gameObject.SetActive(true);
        }

        public void HideMap()
        {
            // Water display is stopped before the map is hidden, and the looping tap sound is
            // stopped after.
            runningControl.StopShowWater();
            gameObject.SetActive(false);
            StopLoopAudioEffect("z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg");
        }

        public void ShowGreenCubes()
        {
            // Every cell is turned on first so that cells hidden for a previous layout come back
            // before the current list is applied. RowList must already exist from FindOutside.
            for (int i = 0; i < RowList.Count; i++)
            {
                for (int j = 0; j < RowList[i].childCount; j++)
                {
                    RowList[i].GetChild(j).gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < hideCoordinateList.Count; i++)
            {
                // Example: {x = 2, y = 1} hides the third child of the second row. An x or y past
                // the counts throws.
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
            PlayLoopAudioEffect("z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg");
        }

        public void UpdateRunning()
        {
            runningControl.UpdatePipe();
        }

        public PipeItemBase GetShowHintPipe(PipeType type, int dir)
        {
            // Forwards to the running control's GetShinePipe with the same type and direction.
            return runningControl.GetShinePipe(type, dir);
        }

        public void Stop()
        {
            pool.Stop();
            runningControl.StopPipeEffect();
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
            // After base disposal the game object may be gone, and the sound is stopped only when
            // it still exists.
            if (null == gameObject) return;
            StopLoopAudioEffect("z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg");
        }
        public void PlayLoopAudioEffect(string key)
        {
            // The key is the clip path. A second request for a clip that is already looping is
            // ignored, so it never plays twice on top of itself.
            if (_loopAudioInfoDict.ContainsKey(key)) return;
            _loopAudioInfoDict.Add(key,Audio.Sound.Play(key, true));
        }

        public void StopLoopAudioEffect(string key)
        {
            if (!_loopAudioInfoDict.ContainsKey(key)) return;
            // Stops the stored playback and removes the entry, so the same clip can be started
            // again later.
            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
        }

        public void FindOutside(Transform outParent)
        {
            RowList = new List<Transform>();
            // Rows are the children of the named ground-cell container under outParent, in
            // hierarchy order, which is the order that y indexes.
            var childT = BaseView
                .FindObject("新汉字-新字教学-第17课场景-汉字水01-土壤/地块",
                    outParent)
                .transform;
            int childCount = childT.childCount;
            for (int i = 0; i < childCount; i++)
            {
                RowList.Add(childT.GetChild(i));
            }
        }
    }
}
