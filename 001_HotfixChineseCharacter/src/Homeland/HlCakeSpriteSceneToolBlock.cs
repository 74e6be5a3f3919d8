/*
 * Drives the bowl and stick widgets of the cake scene in response to PureMVC notices routed
 * through HandleNotices. OnRegistered must run first, because it sets the view, the cake proxy and
 * the per-difficulty stick name lists that every handler reads. INIT_SCENE_WAN_TOOL loads a random
 * bowl prefab, bounces its spawn point and, on first entry, plays a voice line. It then shows the
 * tool UI and spawns a stick. Sticks are drawn from the current difficulty's list without repeats
 * until the list is used up. The fail path tints and plays a bowl shatter effect, disposes both
 * widgets, shakes the camera and asks for a restart.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using XPI.Impl;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.Homeland{
    public class HlCakeSpriteSceneToolBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's registration name.
        /// </summary>
        public const string NAME = "HlCakeSpriteSceneToolBlock";

        private HomelandCakeSpriteSceneView _view;
        private HlCakeSpriteProxy _cakeSpriteProxy;
        /// <summary>
        /// Set in InitSceneWanTool and cleared on destroy or fail; the stick handlers read it, so
        /// it must exist before them.
        /// </summary>
        private HlCakeSpriteWanBaseWidget _currentWanWidget;

        private HlCakeStickBaseWidget _currentStickWidget; //当前的棍子
        /// <summary>
        /// Index into _toolDics[_currentLevelType] of the stick now in the scene.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Difficulty that _toolTypeIndexLists was built for; when the proxy reports a different
        /// one, the list is cleared and refilled from that level.
        /// </summary>
        private HlCakeLevelType _currentLevelType = HlCakeLevelType.简单;
        /// <summary>
        /// Filled once in OnRegistered; maps each difficulty to the prefab names of its sticks.
        /// </summary>
        private Dictionary<HlCakeLevelType, List<string>> _toolDics;
        /// <summary>
        /// Indices not yet drawn for the current difficulty; refilled with every index once it is
        /// empty.
        /// </summary>
        private List<int> _toolTypeIndexLists = new(); //防止重复用
        private GameObject _stickBornEffect;
        private GameObject _wanDesEffect;

        public HlCakeSpriteSceneToolBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Registers no proxies or commands; the proxy it uses is fetched from the facade in
        /// OnRegistered.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// A notice reaches HandleNotices only if its name is listed here.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                HomelandCakeSpriteCmds.INIT_SCENE_WAN_TOOL,
                HomelandCakeSpriteCmds.INIT_SCENE_STICK_TOOL,
                HomelandCakeSpriteCmds.INIT_SCENE_STICK_CAKE,
                HomelandCakeSpriteCmds.CAKE_ENTER_WAN,
                HomelandCakeSpriteCmds.EXIT_SCENE_TOOL_CONTROL,
                HomelandCakeSpriteCmds.DESTORY_SCENE_TOOL_DURING_MASK,
                HomelandCakeSpriteCmds.HIDE_SCENE_TOOL,
                HomelandCakeSpriteCmds.FAIL_SCENE_TOOL
            };
        }

        /// <summary>
        /// Names not matched are ignored, and only CAKE_ENTER_WAN reads args.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandCakeSpriteCmds.INIT_SCENE_WAN_TOOL:
                    InitSceneWanTool();
                    break;
                case HomelandCakeSpriteCmds.INIT_SCENE_STICK_TOOL:
                    InitStickTool();
                    break;
                case HomelandCakeSpriteCmds.INIT_SCENE_STICK_CAKE:
                    FirstInitStickCake();
                    break;
                case HomelandCakeSpriteCmds.CAKE_ENTER_WAN:
                    SetSceneStickCakeEnterState(args);
                    break;
                case HomelandCakeSpriteCmds.EXIT_SCENE_TOOL_CONTROL:
                    SetSceneStickExitCurrentControl();
                    break;
                case HomelandCakeSpriteCmds.DESTORY_SCENE_TOOL_DURING_MASK:
                    SetSceneDestroyAllTool();
                    break;
                case HomelandCakeSpriteCmds.HIDE_SCENE_TOOL:
                    SetSceneStickHide();
                    break;
                case HomelandCakeSpriteCmds.FAIL_SCENE_TOOL:
                    FailDesTool();
                    break;
            }
        }

        /// <summary>
        /// Declared async void, so HandleNotices returns before loading ends and nothing awaits it.
        /// </summary>
        private async void InitSceneWanTool() //预加载状态
        {
            if (_wanDesEffect == null)
            {
                // Caches the first child of the bowl spawn point as the shatter effect used by
                // ShowWanDesEffect.
                _wanDesEffect = _view.WanBornPoint.transform.GetChild(0).gameObject;
            }

            //设置类型
            var proxy = AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME);
            // Picks the bowl type on the proxy, which GetAssetPath then maps to a prefab path.
            proxy.SetRandomWanType();
            var wanIRes = await AppCore.Res.LoadAsync<GameObject>(GetAssetPath(proxy.currentSceneWanType), Token);
            //创建
            if (Destroyed) return;
            // The method returns on the earlier Destroyed check; on a failed load no bowl is made,
            // no UI notice is sent and no stick is spawned.
            if (wanIRes.IsLoaded)
            {
                Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04004.ogg");
                _currentWanWidget =
                    AddWidget<HlCakeSpriteWanBaseWidget>(UnityEngine.Object.Instantiate(wanIRes.Result, _view.WanBornPoint.transform)
                        .transform);
                //特效预加载
                App.Main.EffectManager.PreloadHolders("碗砸碎特效", _wanDesEffect);
                // 创建一个序列
                Sequence seq = DOTween.Sequence();
                // Squash and stretch on the spawn point: up to 1.1 over 0.075 s, down to 0.9 over
                // 0.1 s, back to 1 over 0.15 s, 0.325 s in all; SetLink ties each tween to that
                // object's lifetime.
                seq.Append(
                    _view.WanBornPoint.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.075f)
                        .SetEase(Ease.OutQuad).SetLink(_view.WanBornPoint)
                );
                seq.Append(
                    _view.WanBornPoint.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f)
                        .SetEase(Ease.OutBack).SetLink(_view.WanBornPoint)
                );
                seq.Append(
                    _view.WanBornPoint.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f)
                        .SetEase(Ease.OutQuad).SetLink(_view.WanBornPoint)
                );
                
                // The flag is set to 1 before the voice plays, so the voice plays only while
                // CakeSpriteEnter still reads 0.
                if (TempData.GetInt("CakeSpriteEnter")==0)
                {
                    //第一次进入播放音效
                    TempData.SetInt("CakeSpriteEnter",1);
                    Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04001.ogg");
                    // Delays the tool UI and the stick until the voice has had 3.685 s, then
                    // checks again because the block may be removed while waiting.
                    await UniTask.DelaySeconds(3.685f).SuppressCancellationThrow();
                    if (Destroyed) return;
                }

                AppCore.Facade.SendNotification("homelandcmds_show_tool_ui");
                // Passing true makes the first stick's animated show receive isFirstInit.
                await InitStickTool(true).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Updates the bowl with the cake count, then either spawns a stick at once (animated) or
        /// hides and disposes the current one and spawns its replacement without animation.
        /// </summary>
        private async UniTask InitStickTool(bool isFirstInit=false) //正常生成一个棍子
        {
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (_stickBornEffect == null)
            {
                // Looked up by name under the stick spawn point and cached; ShowHolders runs only
                // on this first lookup.
                _stickBornEffect = _view.StickBornPoint.transform.Find("棍子生成特效_Holder").gameObject;
                EffectManager.ShowHolders("棍子生成特效_Holder",_stickBornEffect);
            }
            _currentWanWidget.InitWanData(_cakeSpriteProxy.currentCakeCount);
            if (_currentStickWidget == null)
            {
                Log.Info("当前无_currentSceneTool 直接新建");
                await GenerateTool(true, isFirstInit).SuppressCancellationThrow();
            }
            else
            {
                // The replacement is created inside HideTool's callback, so it appears only after
                // the old stick has finished hiding, and this method returns before that.
                _currentStickWidget.HideTool(() =>
                {
                    _currentStickWidget.Dispose(true);
                    _currentStickWidget = null;
                    Log.Info("删除旧的_currentSceneTool");
                    GenerateTool(false, isFirstInit);
                });
            }
        }

        /// <summary>
        /// Example on 简单 (5 names): the list fills to [0,1,2,3,4]; drawing 2 loads 棍子04 and leaves
        /// [0,1,3,4]; after five draws it is empty and refills.
        /// </summary>
        private async UniTask GenerateTool(bool isAnima,bool isFirstInit)
        {
            //难度更新 更新射序列
            if (_currentLevelType == _cakeSpriteProxy.currentCakeLevelType)
            {
                Log.Info("难度不变 继续当前去重随机序列");
            }
            else
            {
                Log.Info("难度变化  重置当前去重随机序列");
                _currentLevelType = _cakeSpriteProxy.currentCakeLevelType;
                _toolTypeIndexLists.Clear();
            }

            if (_toolTypeIndexLists.Count == 0)
            {
                // The dictionary indexer throws if a difficulty has no entry in _toolDics.
                for (int i = 0; i < _toolDics[_currentLevelType].Count; i++)
                {
                    Log.Info("新增当前难度棍子序列"+_toolDics[_currentLevelType][i]);
                    _toolTypeIndexLists.Add( i);
                }
            }

            // The integer Random.Range excludes its max, so any position from 0 to Count-1 can be
            // picked.
            _currentIndex = _toolTypeIndexLists[UnityEngine.Random.Range(0, _toolTypeIndexLists.Count)];
            // Removes by value; each index is added once per fill, so exactly that entry goes.
            _toolTypeIndexLists.Remove(_currentIndex);
            var stickIRes =
                await AppCore.Res.LoadAsync<GameObject>("homelandcakesprite.seg/prefab/" +
                                                        _toolDics[_currentLevelType][_currentIndex] + ".prefab",
                    Token);
            if (Destroyed) return;
            if (stickIRes != null && stickIRes.IsLoaded)
            {
                _currentStickWidget =
                    AddWidget<HlCakeStickBaseWidget>(UnityEngine.Object.Instantiate(stickIRes.Result, _view.StickBornPoint.transform)
                        .transform);
                // Checked again after instantiating, in case the block or view went away.
                if (Destroyed || _view == null)
                    return;
                // isAnima is true only when no stick existed before.
                if (isAnima)
                {
                    Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04005.ogg");
                    _currentStickWidget.ShowToolWithAnima(_toolDics[_currentLevelType][_currentIndex],
                        AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).currentSceneCakeType,
                        _cakeSpriteProxy.currentCakeCount,isFirstInit);
                }
                else
                {
                    Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04008.ogg");
                    // Turning the born effect off and on again restarts it for the replacement
                    // stick.
                    _stickBornEffect.SetActive(false);
                    _stickBornEffect.SetActive(true);
                    _currentStickWidget.ShowTool(_toolDics[_currentLevelType][_currentIndex],
                        AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).currentSceneCakeType,_cakeSpriteProxy.currentCakeCount);
                }
            }
        }

        /// <summary>
        /// Needs a current stick: the cake is generated, then initialised with the scene cake type,
        /// and only then is control started.
        /// </summary>
        private void FirstInitStickCake()
        {
            //创建一个蛋糕
            _currentStickWidget.GenerateCake(_cakeSpriteProxy.currentCakeCount);
            _currentStickWidget.InitCake(AppCore.Facade
                .GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).currentSceneCakeType);
            _currentStickWidget.StartControlState();
        }

        /// <summary>
        /// Each bowl type maps to a prefab of the same name; the default arm covers 蛋糕店_碗5_蓝色 and
        /// any other value.
        /// </summary>
        private string GetAssetPath(HlWanType wanType)=>wanType switch
        {
            HlWanType.蛋糕店_碗1_橙色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗1_橙色" + ".prefab",
            HlWanType.蛋糕店_碗1_绿色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗1_绿色" + ".prefab",
            HlWanType.蛋糕店_碗1_蓝色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗1_蓝色" + ".prefab",
            HlWanType.蛋糕店_碗2_橙色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗2_橙色" + ".prefab",
            HlWanType.蛋糕店_碗2_绿色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗2_绿色" + ".prefab",
            HlWanType.蛋糕店_碗2_蓝色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗2_蓝色" + ".prefab",
            HlWanType.蛋糕店_碗3_橙色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗3_橙色" + ".prefab",
            HlWanType.蛋糕店_碗3_绿色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗3_绿色" + ".prefab",
            HlWanType.蛋糕店_碗3_蓝色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗3_蓝色" + ".prefab",
            HlWanType.蛋糕店_碗4_橙色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗4_橙色" + ".prefab",
            HlWanType.蛋糕店_碗4_绿色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗4_绿色" + ".prefab",
            HlWanType.蛋糕店_碗4_蓝色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗4_蓝色" + ".prefab",
            HlWanType.蛋糕店_碗5_橙色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗5_橙色" + ".prefab",
            HlWanType.蛋糕店_碗5_绿色=> "homelandcakesprite.seg/prefab/" + "蛋糕店_碗5_绿色" + ".prefab",
            _ => "homelandcakesprite.seg/prefab/" + "蛋糕店_碗5_蓝色" + ".prefab"
        };

        public void SetSceneStickCakeEnterState(object[] args)
        {
            // args[0] must be a string; the cast throws otherwise.
            _currentStickWidget.StartSceneCakeEnterWanState((string) args[0]);
        }

        public void SetSceneStickExitCurrentControl()
        {
            _currentStickWidget.ExitControlState(false);
        }

        /// <summary>
        /// Both widgets must exist; afterwards the stick handlers have no widgets until
        /// INIT_SCENE_WAN_TOOL builds them again.
        /// </summary>
        public void SetSceneDestroyAllTool()
        {
            _currentStickWidget.Dispose(true);
            _currentStickWidget = null;
            _currentWanWidget.Dispose(true);
            _currentWanWidget = null;
        }

        public void SetSceneStickHide()
        {
            // Hides with no callback, so the widget stays referenced and is not disposed.
            _currentStickWidget.HideTool(null);
        }

        /// <summary>
        /// Cleanup waits for the bowl's fail callback; inside it the shatter effect is shown before
        /// the widgets are disposed, then the camera shakes (0.5 s, strength 0.3, vibrato 10) and
        /// the restart notice is sent.
        /// </summary>
        public void FailDesTool()
        {
            Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04010.ogg");
            _currentStickWidget.SetFailState();
            _currentWanWidget.SetFailState(() =>
            {
                ShowWanDesEffect();
                _currentStickWidget.Dispose(true);
                _currentStickWidget = null;
                _currentWanWidget.Dispose(true);
                _currentWanWidget = null;
                _view.Main_Camera.transform.DOShakePosition(0.5f, 0.3f, 10).SetLink(_view.Main_Camera);
                AppCore.Facade.SendNotification(HomelandCakeSpriteCmds.FAIL_RESTART_GAME);
            });
        }

        /// <summary>
        /// The tint follows only the bowl's colour group: all 橙色 types share one colour, all 蓝色
        /// types another, and every other type uses the default; all three have alpha 0.5019.
        /// </summary>
        private void ShowWanDesEffect()
        {
            var wanType = AppCore.Facade
                .GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME).currentSceneWanType;
            Color color;
            switch (wanType)
            {
                case HlWanType.蛋糕店_碗1_橙色:
                case HlWanType.蛋糕店_碗2_橙色:
                case HlWanType.蛋糕店_碗3_橙色:
                case HlWanType.蛋糕店_碗4_橙色:
                case HlWanType.蛋糕店_碗5_橙色:
                    color = new Color(0.6603f, 0.4701f, 0.4579f, 0.5019f);
                    break;
                case HlWanType.蛋糕店_碗1_蓝色:
                case HlWanType.蛋糕店_碗2_蓝色:
                case HlWanType.蛋糕店_碗3_蓝色:
                case HlWanType.蛋糕店_碗4_蓝色:
                case HlWanType.蛋糕店_碗5_蓝色:
                    color = new Color(0.4588f, 0.6157f, 00.6588f, 0.5019f);
                    break;
                default:
                    color = new Color(0.6132f, 0.5861f, 0.3499f, 0.5019f);
                    break;
            }
            // One property block is applied to the renderers of children 1 to 5 under the effect's
            // first child, so _TintColor changes per renderer without editing the shared material.
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetColor("_TintColor", color);
            _wanDesEffect.transform.GetChild(0).GetChild(1).GetComponent<ParticleSystemRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
            _wanDesEffect.transform.GetChild(0).GetChild(2).GetComponent<ParticleSystemRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
            _wanDesEffect.transform.GetChild(0).GetChild(3).GetComponent<ParticleSystemRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
            _wanDesEffect.transform.GetChild(0).GetChild(4).GetComponent<ParticleSystemRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
            _wanDesEffect.transform.GetChild(0).GetChild(5).GetComponent<ParticleSystemRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
            // Shown only after tinting, so the particles start with the new colour.
            EffectManager.ShowHolders("碗砸碎特效",_wanDesEffect);
        }

        /// <summary>
        /// Caches the view and proxy and refreshes the proxy's target level data before any notice
        /// is handled; the stick lists hold 5 names for 简单 and 6 each for 中等 and 困难.
        /// </summary>
        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandCakeSpriteSceneView;
            _cakeSpriteProxy =
                AppCore.Facade.GetProxy<HlCakeSpriteProxy>(HlCakeSpriteProxy.NAME);
            _cakeSpriteProxy.RefreshTargetLevelData();
            _toolDics = new Dictionary<HlCakeLevelType, List<string>>
            {
                {
                    HlCakeLevelType.简单,
                    new List<string>
                    {
                        "棍子02",
                        "棍子03",
                        "棍子04",
                        "棍子05",
                        "棍子06"
                    }
                },
                {
                    HlCakeLevelType.中等, new List<string>
                    {
                        "棍子07",
                        "棍子08",
                        "棍子09",
                        "棍子10",
                        "棍子11",
                        "棍子12",
                    }
                },
                {
                    HlCakeLevelType.困难, new List<string>
                    {
                        "棍子01",
                        "棍子13",
                        "棍子15",
                        "棍子16",
                        "棍子17",
                        "棍子18"
                    }
                },
            };
        }

        /// <summary>
        /// Releases nothing; widgets are disposed only by the destroy and fail handlers.
        /// </summary>
        protected override void OnRemoved()
        {
        }
    }
}
