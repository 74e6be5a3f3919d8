/*
 * Spawns collectible rubbish in the park scene one piece at a time, within a daily limit, and
 * plays a collection sequence when the rubbish is clicked. On registration the remaining count is
 * read from or reset in HomelandProxy's local data. The init notice loads the rubbish bin,
 * collects spawn points and calls GenerateRubbish. GenerateRubbish spends one unit of the count
 * and places a widget whose click callback starts CheckRubbishBinShow. That coroutine ends by
 * calling GenerateRubbish again, so pieces appear one after another until the count reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Mediator block with no proxies or commands of its own; it reacts to a single notice and
    /// drives the rubbish bin and rubbish widgets it creates.
    /// </summary>
    public class HlParkRubbishBlock : BlockMediator
    {
        public const string NAME = "HlParkRubbishBlock";

        private HomelandParkSceneView _view;
        private HlParkRubbishBinWidget _rubbishBinWidget;
        /// <summary>
        /// Spawn positions per park area, four world positions each, filled once in InitRubbish.
        /// </summary>
        private Dictionary<ParkAreaType, UnityEngine.Vector3[]> _rubbishBornPos;

        private HlParkRubbishWidget _rubbishWidget;
        /// <summary>
        /// Pool of rubbish types drawn from at random; GenerateRubbish refills it with all three
        /// types whenever it is empty.
        /// </summary>
        private List<RubbishType> _stackRubbishType;

        private HomelandProxy _homelandProxy;
        /// <summary>
        /// Spawns left for today, mirrored into parkRubbishCount and saved after each change so a
        /// restart keeps the value.
        /// </summary>
        private int _rubbishCount;

        private UnityEngine.Vector3 _currentPos = UnityEngine.Vector3.zero;
        /// <summary>
        /// Position of the previous spawn; starts at the zero vector, so on the first spawn only a
        /// point at the origin would be rerolled.
        /// </summary>
        private UnityEngine.Vector3 _lastPos = UnityEngine.Vector3.zero;

        public HlParkRubbishBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>() { "homelandparkcmds_init_rubbish_data" };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandparkcmds_init_rubbish_data":
                    // Rubbish only appears once the free checkpoint is finished; otherwise the
                    // notice is ignored.
                    if(!AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsFinishFreeCheckpoint())
                        return;
                    InitRubbish();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandParkSceneView;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            // Runs at registration, so _rubbishCount is set before any init notice can reach
            // InitRubbish.
            CheckIsAnotherDay();
        }

        protected override void OnRemoved()
        {
        }

        private void CheckIsAnotherDay()
        {
            // Same day as the stored enter time: continue with the saved count, which may already
            // be 0.
            if (ChineseCharacterUtility.IsToday(_homelandProxy.HomelandLocalData.parkEnterTime))
            {
                Log.Info("旧的一天 读取本地存储辣鸡数量");
                _rubbishCount = _homelandProxy.HomelandLocalData.parkRubbishCount;
            }
            else
            {
                Log.Info("新的一天 初始化辣鸡数量");
                // New day: reset to 10 spawns and store today's date and count together, so a
                // second registration today takes the branch above.
                _rubbishCount = 10;
                //更新时间
                _homelandProxy.HomelandLocalData.parkEnterTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                _homelandProxy.HomelandLocalData.parkRubbishCount = _rubbishCount;
                _homelandProxy.Save();
            }
        }

        private async void InitRubbish()
        {
            if (_rubbishCount <= 0)
            {
                Log.Info("旧的一天 辣鸡数量为0 不生了");
                return;
            }
            //垃圾桶生成
            var rubbishRes = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("homelandpark.seg/prefab/交互道具/垃圾桶.prefab", Token, ReleasePolicy.Temporary);
            // The block may be destroyed while awaiting the load; stopping here keeps widgets from
            // being added to a removed mediator.
            if (!rubbishRes.IsLoaded || Destroyed)
            {
                return;
            }

            // The bin is parented to the UI window layer, not to the scene's rubbish point.
            _rubbishBinWidget = AddWidget<HlParkRubbishBinWidget>(UnityEngine.Object.Instantiate(rubbishRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)) .transform);
            _rubbishBinWidget.InitRubbishBin();

            _rubbishBornPos = new Dictionary<ParkAreaType, UnityEngine.Vector3[]>();
            ParkAreaType type;
            var index = 0;
            // Starts and ends at 小岛1, so the body runs once and index stays 0 for that area.
            for (type = ParkAreaType.小岛1; type <= ParkAreaType.小岛1; type++)
            {
                _rubbishBornPos.Add(type, new UnityEngine.Vector3[4]);
                for (var i = 0; i < _rubbishBornPos[type].Length; i++)
                {
                    // Child index of RubbishPoint selects the area group; its child i gives the
                    // i-th spawn point, so the group needs at least four children.
                    _rubbishBornPos[type][i] = _view.RubbishPoint.transform.GetChild(index).GetChild(i).position;
                }

                index++;
            }
            _stackRubbishType = new List<RubbishType>()
            {
                RubbishType.塑料瓶,
                RubbishType.易拉罐,
                RubbishType.苹果核
            };

            GenerateRubbish();
        }

        private async void GenerateRubbish()
        {
            if (_rubbishCount <= 0)
                return;
                
            //消耗一次生成次数
            _rubbishCount--;
            // The count is spent and saved before the prefab loads, so a later failed load or
            // destroyed block still uses up this unit.
            _homelandProxy.HomelandLocalData.parkRubbishCount = _rubbishCount;
            _homelandProxy.Save();
            
            if(_stackRubbishType.Count == 0)
                _stackRubbishType = new List<RubbishType>()
                {
                    RubbishType.塑料瓶,
                    RubbishType.易拉罐,
                    RubbishType.苹果核
                };
            
            //随机出本次生成哪一种辣鸡
            var rubbishType = _stackRubbishType[Random.Range(0, _stackRubbishType.Count)];
            
            // The type is picked uniformly from the pool, e.g. index 0 to 2 when the pool holds
            // all three types.
            var rubbishRes = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(GetRubbishPath(rubbishType), Token, ReleasePolicy.Temporary);
            if (!rubbishRes.IsLoaded || Destroyed)
            {
                return;
            }
            var parkAreaType = ParkAreaType.小岛1;
            _rubbishWidget = AddWidget<HlParkRubbishWidget>(UnityEngine.Object.Instantiate(rubbishRes.Result, _view.RubbishPoint.transform) .transform);
            // A point is drawn and redrawn until it differs from the previous spawn, so two pieces
            // in a row never share a position; with four points this needs one or more draws.
            _currentPos = _rubbishBornPos[parkAreaType][Random.Range(0, _rubbishBornPos[parkAreaType].Length)];
            //确定生成位置
            while (_currentPos == _lastPos)
            {
                _currentPos = _rubbishBornPos[parkAreaType][Random.Range(0, _rubbishBornPos[parkAreaType].Length)];
            }
            _lastPos = _currentPos;
            
            // The down callback starts the collection sequence; the up callback does nothing.
            _rubbishWidget.InitRubbish(_currentPos, ClickRubbishDownCallback, ClickRubbishUpCallback);
            Log.Info($"垃圾生成区块：{parkAreaType} 位置：{_rubbishWidget.transform.position}");
        }

        private string GetRubbishPath(RubbishType rubbishType)
        {
            switch (rubbishType)
            {
                case RubbishType.易拉罐:
                    return "homelandpark.seg/prefab/交互道具/易拉罐.prefab";
                case RubbishType.塑料瓶:
                    return "homelandpark.seg/prefab/交互道具/塑料瓶.prefab";
                case RubbishType.苹果核:
                    return "homelandpark.seg/prefab/交互道具/苹果核.prefab";
            }
            // Any type not handled by the switch falls back to the 易拉罐 prefab.
            return "homelandpark.seg/prefab/交互道具/易拉罐.prefab";
        }

        //点击下落
        private void ClickRubbishDownCallback()
        {
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01094.ogg", false);
            //显示点击mask
            AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");
            //摄像机锁住
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state","点击辣鸡 ClickRubbishDownCallback");
            // The bin is shown relative to the main camera's current x position.
            _rubbishBinWidget.ShowRubbishBin(AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").mainCamera.transform.position.x);
            // The coroutine is tied to the current scene, not to this block.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckRubbishBinShow());
        }

        private void ClickRubbishUpCallback()
        {
        }


        /// <summary>
        /// Waits for the bin to finish showing, flies the rubbish into it, removes the rubbish
        /// widget, plays the reward, hides the bin, then releases the mask and camera lock sent in
        /// ClickRubbishDownCallback.
        /// </summary>
        private IEnumerator CheckRubbishBinShow()
        {
            //垃圾桶显示完成
            while (!_rubbishBinWidget.IsShow)
            {
                yield return null;
            }

            var isMoveEnd = false;
            // isMoveEnd is set only by CurveMover's completion callback, so the following wait
            // depends on that callback firing.
            _rubbishWidget.ChangeLayer();
            //点击的垃圾飞到垃圾桶入口
            CurveMover.Move(_rubbishWidget.gameObject, _rubbishBinWidget.rubbishEnterPoint.position, 0.3f,
                () => { isMoveEnd = true; }, 0.5f, Ease.Linear, false, false);
            //等待垃圾飞行结束
            while (!isMoveEnd)
            {
                yield return null;
            }
            
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01016.ogg", false);
            //关闭垃圾显示
            _rubbishWidget.gameObject.SetActive(false);
            // _rubbishWidget is cleared here; GenerateRubbish assigns a new one later.
            _rubbishWidget.Dispose(true);
            _rubbishWidget = null;
            //播放垃圾桶动画
            _rubbishBinWidget.PlayAnima();
            yield return Coro.Wait(0.1f);
            //出现爱心飞行
            var rubbishFlower = _rubbishBinWidget.ShowFlower();
            var rubbishFlowerTransform = rubbishFlower.transform;
            // Both tweens are linked to the flower object, so destroying it ends them; the 0.4 s
            // wait covers their 0.2 s duration.
            rubbishFlowerTransform.DOScale(200f, 0.2f).SetLink(rubbishFlowerTransform.gameObject);
            rubbishFlowerTransform.DOLocalMoveY(125f, 0.2f).SetRelative().SetLink(rubbishFlowerTransform.gameObject);
            yield return Coro.Wait(0.4f);
            //爱心飞到精灵之家
            AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar",  rubbishFlowerTransform, 1, HlBuildingType.精灵之家);
            //隐藏垃圾桶
            _rubbishBinWidget.HideRubbishBin();
            //垃圾桶隐藏完成
            while (_rubbishBinWidget.IsShow)
            {
                yield return null;
            }

            // Mask and camera lock are released only after the bin reports it is hidden.
            AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state","点击辣鸡 ClickRubbishDownCallback");
            // Starts the next piece; once _rubbishCount is 0 GenerateRubbish returns at once and
            // the cycle stops.
            GenerateRubbish();
        }
    }
}
