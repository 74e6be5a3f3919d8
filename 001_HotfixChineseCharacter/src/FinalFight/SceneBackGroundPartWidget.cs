/*
 * Sets up the fight's background and drives its hazards. InitFinder runs first and gathers the
 * scene variants, four defence drop points, seven turtle-shell points, the attack-warning anchor,
 * and the address of an under-sea light effect. Init then activates the scene chosen by the level
 * data. Unless the mode is isBenBen, it also creates the light effect and loads turtle shells
 * asynchronously, and it always hands the drop points to the data proxy. DownTurtleShell drops
 * shells in random patterns. ResetAll stops and hides the shells and the warning. ShowPosEffect
 * places the warning at the soldier's position, either until hidden or for a set time.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Object = System.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class SceneBackGroundPartWidget:BaseWidget
    {
        private LevelData _levelData;
        private FinalFightDataProxy _dataProxy;
        private List<TurtleShellWidget> _turtleShellWidgets;
        private string _underSeaLightEffectAdd;
        public List<GameObject> Scenes {get ; private set;}
        public GameObject WhiteMask { get; private set; }
        public Transform WeaponEffect { get; private set; }
        public Transform[] DefenseParent { get; private set; }

        public Transform[] TurtleShellPoints { get; private set; }

        public Transform ShowPosEffectParent { get; private set; }
        public const string AB = "finalfight.seg/prefab/scenebackgroundpart.prefab";
        public void Init(LevelData data)
        {
            _levelData = data;
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            // sceneBackGroundNum indexes the children found under SceneParent, so it must be below
            // their count.
            Scenes[_levelData.sceneBackGroundNum].SetActive(true);
           if (!_dataProxy.isBenBen)
           {
               // The Result of the load is used directly as the prefab, parented under the UI
               // root.
               UnityEngine.Object.Instantiate(
                   AppCore.Res.Load<GameObject>(_underSeaLightEffectAdd).Result, AppCore.UI.UIRoot.transform);
               // Not awaited: _turtleShellWidgets stays null until the load completes.
               PreLoadTurtleShell();
           }
            
            _dataProxy.SetDefenseParent(DefenseParent);
        }

        private async void PreLoadTurtleShell()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("finalfight.seg/prefab/turtleshell.prefab",Token);
            // The load can fail or the widget can be disposed while waiting, so shells are only
            // created when both are fine.
            if (null != res && !IsDisposed && res.IsLoaded)
            {
                _turtleShellWidgets = new List<TurtleShellWidget>();
                for (int i = 0; i < TurtleShellPoints.Length; i++)
                {
                    var turtleShell = GameObject.Instantiate(res.Result, TurtleShellPoints[i]);
                    // One widget per point in order, so _turtleShellWidgets[i] sits at
                    // TurtleShellPoints[i].
                    _turtleShellWidgets.Add(AddWidget<TurtleShellWidget>(turtleShell.transform));
                    _turtleShellWidgets[i].Init();
                }
            }
        }
        public void DownTurtleShell()
        {
            // Integer Random.Range excludes the max, so pattern and direction are each 0 or 1.
            var pattern = Random.Range(0, 2);
            var direction = Random.Range(0, 2);
            if (pattern == 0)
            {
                Sound.Play("finalfight.seg/audio/sound/sfxcgboss01045.ogg");
                // firstShell is 0 to 2, so five consecutive shells end at most at index 6, the
                // last of seven points.
                var firstShell = Random.Range(0, 3);
                if (direction == 0)
                {
                    // Forward run. Each shell gets its own index, e.g. firstShell=1 gives shells 1 to 5.
                    for (int i = firstShell; i < firstShell + 5; i++)
                    {
                        _turtleShellWidgets[i].DownTurtleShell(i);
                    }
                }
                else
                {
                    // Same five shells in reverse order, e.g. firstShell=2 gives 6 down to 2.
                    for (int i = firstShell + 4; i >= firstShell; i--)
                    {
                        _turtleShellWidgets[i].DownTurtleShell(i);
                    }
                }
            }
            else
            {
                // With a step of 2, firstShell=0 drops shells 0, 2, 4, 6 and firstShell=1 drops 1,
                // 3, 5; each is passed 0 instead of its index.
                var firstShell = Random.Range(0, 2);
                Sound.Play("finalfight.seg/audio/sound/sfxcgboss01044.ogg");
                for (int i = firstShell; i < 7; i+=2)
                {
                    _turtleShellWidgets[i].DownTurtleShell(0);
                }
            }
        }

        public void ResetAll()
        {
            if (null == gameObject)
            {
                return;
            }
            // Shells exist only outside isBenBen mode and after the preload has finished, hence
            // both checks.
            if (!_dataProxy.isBenBen && null != _turtleShellWidgets)
            {
                for (int i = 0; i < _turtleShellWidgets.Count; i++)
                {
                    _turtleShellWidgets[i].StopDownTurtleShell();
                    _turtleShellWidgets[i].gameObject.SetActive(false);
                }
            }

            HidePosEffect();
        }

        public async void ShowPosEffect(float time)
        {
            // Anchors the warning at the soldier's current position.
            ShowPosEffectParent.position = _dataProxy.Soldier.position;
            var playbackInfo = Sound.Play("finalfight.seg/audio/sound/sfxcgboss01050.ogg", true);
            // Hiding before showing restarts the warning holders even if they are already visible.
            EffectManager.HideHolders("MonsterAttackSpotWarningEffect",gameObject);
            EffectManager.ShowHolders("MonsterAttackSpotWarningEffect",gameObject);
           // Delay follows the time scale; cancellation through Token is suppressed, so execution
           // continues to stop the looping sound.
           await UniTask.Delay(
                TimeSpan.FromSeconds(time), ignoreTimeScale: false,
                delayTiming: PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
           // The looped sound is stopped even when the delay was cancelled, before the disposal
           // check.
           playbackInfo?.Stop();
           if (null == gameObject || IsDisposed)
           {
               return;
           }
           EffectManager.HideHolders("MonsterAttackSpotWarningEffect",gameObject);
           
        }
        
        /// <summary>
        /// Untimed variant: the warning stays until HidePosEffect or ResetAll runs.
        /// </summary>
        public void ShowPosEffect()
        {
            ShowPosEffectParent.position = _dataProxy.Soldier.position;
            EffectManager.HideHolders("MonsterAttackSpotWarningEffect",gameObject);
            EffectManager.ShowHolders("MonsterAttackSpotWarningEffect",gameObject);
        }
        
        public void HidePosEffect()
        {
            EffectManager.HideHolders("MonsterAttackSpotWarningEffect",gameObject);
        }

        protected SceneBackGroundPartWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Scenes = new List<GameObject>();
            var parent = BaseView.FindObject("SceneParent", transform).transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                Scenes.Add(parent.GetChild(i).gameObject);
            }
            WeaponEffect = BaseView.FindObject("子弹消失效果父物体", transform).transform;
            // Four fixed drop points, handed to the data proxy in Init.
            DefenseParent = new Transform[4];
            DefenseParent[0] = BaseView.FindObject("DefenseParent/落点1", transform).transform;
            DefenseParent[1] = BaseView.FindObject("DefenseParent/落点2", transform).transform;
            DefenseParent[2] = BaseView.FindObject("DefenseParent/落点3", transform).transform;
            DefenseParent[3] = BaseView.FindObject("DefenseParent/落点4", transform).transform;
            TurtleShellPoints = new Transform[7];
            var parent2 = BaseView.FindObject("TurtleShellPoints", transform).transform;
            // The TurtleShellPoints object needs at least seven children, or GetChild fails.
            for (int i = 0; i < 7; i++)
            {
                TurtleShellPoints[i] = parent2.GetChild(i);
            }
            ShowPosEffectParent = BaseView.FindObject("MonsterAttackSpotWarningEffect", transform).transform;
            var underSeaLightEffect = BaseView.FindObject("UnderSeaLightEffect", transform);
            // Only the address is kept here; Init loads and instantiates the effect.
            _underSeaLightEffectAdd = underSeaLightEffect.GetComponent<EffectHolder>().Address;
        }
    }
}
