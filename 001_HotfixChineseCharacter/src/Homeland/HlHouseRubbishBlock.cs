/*
 * Runs a once-a-day rubbish pick-up game in the house scene. On registration it either restores
 * today's remaining count from saved home data or resets it to 10 for a new day. When the init
 * notice arrives, and only after the free checkpoint is finished, it loads a bin, reads spawn
 * points from the view and spawns one rubbish piece. Pressing that piece flies it into the bin,
 * awards a flower, hides the bin and then spawns the next piece. Each spawn decrements and saves
 * the count, so spawning stops once the day's count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Mediator block that holds at most one live rubbish widget at a time and one bin widget, both
    /// added through AddWidget so they belong to the block.
    /// </summary>
    public class HlHouseRubbishBlock : BlockMediator
    {
        public const string NAME = "HlHouseRubbishBlock";
        
        /// <summary>
        /// Set in OnRegistered; its RubbishPoint transform supplies both the spawn positions and
        /// the parent for spawned rubbish.
        /// </summary>
        private HomelandSpriteHouseSceneView _view;
        /// <summary>
        /// 垃圾桶 
        /// </summary>
        private HlHouseRubbishBinWidget _rubbishBinWidget;
        /// <summary>
        /// 出生点
        /// </summary>
        private Dictionary<HouseAreaType, Vector3[]> _rubbishBornPos;
        
        /// <summary>
        /// 垃圾类型随机栈
        /// </summary>
        private List<RubbishType> _stackRubbishType;
        
        /// <summary>
        /// 家园的proxy
        /// </summary>
        private HomelandProxy _homelandProxy; 
        /// <summary>
        /// 每天的垃圾数量
        /// </summary>
        private int _rubbishCount;
        
        /// <summary>
        /// 垃圾
        /// </summary>
        private HlHouseRubbishWidget _rubbishWidget;

        public HlHouseRubbishBlock() : base(NAME) { }

        #region OverrideMethod

        /// <summary>
        /// Registers no proxies or commands of its own; it uses ones fetched from AppCore.Facade.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "homelandspritehousecmds_init_rubbish_data"
            };
        }

        /// <summary>
        /// Ignores every notice except the rubbish init one.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "homelandspritehousecmds_init_rubbish_data")
            {
                var isFreeCheckpointFinish =
                    AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsFinishFreeCheckpoint();
                if (!isFreeCheckpointFinish)
                {
                    return;
                }

                // Rubbish appears only when the free checkpoint is finished; otherwise the notice
                // is dropped with no state change.
                InitRubbish();
            }
        }

        protected override void OnRegistered()
        {
            this._view = ViewComponent as HomelandSpriteHouseSceneView;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            // Must run after _homelandProxy is assigned on the line above, because it reads and
            // writes the proxy's local data.
            CheckIsAnotherDay();
        }

        protected override void OnRemoved()
        {
        }

        #endregion
        
        #region MyMethod

        /// <summary>
        /// 检查是不是新的一天
        /// </summary>
        private void CheckIsAnotherDay()
        {
            //如果是同一天 数量为本地存储的剩余数量
            if (ChineseCharacterUtility.IsToday(_homelandProxy.HomelandLocalData.houseEnterTime))
            {
                Log.Info("旧的一天 读取本地存储辣鸡数量");
                _rubbishCount = _homelandProxy.HomelandLocalData.houseRubbishCount;
            }//如果是新的一天 数量为10 并且存储一次时间
            else
            {
                Log.Info("新的一天 初始化辣鸡数量");
                // Saving the entry time and count here makes later same-day entries take the
                // stored branch. For example, if 3 pieces spawn and the player leaves, 7 is stored
                // and the next entry that day can spawn up to 7 more.
                _rubbishCount = 10;
                _homelandProxy.HomelandLocalData.houseEnterTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                _homelandProxy.HomelandLocalData.houseRubbishCount = _rubbishCount;
                _homelandProxy.Save();
            }
        }
        
        private async void InitRubbish()
        {
            // The count is already known from CheckIsAnotherDay, so a zero count skips loading the
            // bin entirely.
            if (_rubbishCount <= 0)
            {
                Log.Info("旧的一天 辣鸡数量为0 不生了");
                return;
            }

            var res =
                await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/交互道具/垃圾桶.prefab",
                    Token, default(ReleasePolicy));
            //生成过程中 区块摧毁 出现未知错误
            if (!res.IsLoaded || Destroyed)
            {
                return;
            }

            // The bin is placed on the UI window layer, not under the scene view like the rubbish.
            _rubbishBinWidget = AddWidget<HlHouseRubbishBinWidget>(Object.Instantiate(res.Result,
                AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            _rubbishBinWidget.InitRubbishBin();

            _rubbishBornPos = new Dictionary<HouseAreaType, Vector3[]>();
            var index = 0;
            // Areas are walked in enum order from 厨房 to 卧室, and index rises with them. The n-th
            // area therefore reads the n-th child of RubbishPoint, and each of that child's first
            // three children gives one spawn position.
            for (var area = HouseAreaType.厨房; area <= HouseAreaType.卧室; area++)
            {
                _rubbishBornPos.Add(area, new Vector3[3]);
                for (var i = 0; i < _rubbishBornPos[area].Length; i++)
                {
                    _rubbishBornPos[area][i] = _view.RubbishPoint.transform.GetChild(index).GetChild(i).position;
                }

                index++;
            }

            // Pool of rubbish types that GenerateRubbish draws from; it is rebuilt with the same
            // three types whenever it is found empty.
            _stackRubbishType = new List<RubbishType>()
            {
                RubbishType.塑料瓶,
                RubbishType.易拉罐,
                RubbishType.苹果核
            };
            //生成垃圾
            GenerateRubbish();
        }

        private async void GenerateRubbish()
        {
            if (_rubbishCount <= 0)
            {
                return;
            }

            // The count drops and is saved when a piece spawns, before it is collected. Leaving
            // mid-pickup therefore still uses up that piece.
            _rubbishCount--;
            _homelandProxy.HomelandLocalData.houseRubbishCount = _rubbishCount;
            _homelandProxy.Save();

            if (_stackRubbishType.Count <= 0)
            {
                _stackRubbishType = new List<RubbishType>()
                {
                    RubbishType.塑料瓶,
                    RubbishType.易拉罐,
                    RubbishType.苹果核
                };
            }
            // Picks uniformly from the pool; Random.Range with int arguments excludes the upper
            // bound.
            var index = Random.Range(0, _stackRubbishType.Count);
            var curRubbishType = _stackRubbishType[index];
            var res = await AppCore.Res.LoadAsync<GameObject>(GetRubbishPath(curRubbishType),
                Token, default(ReleasePolicy));
            //生成过程中 区块摧毁 出现未知错误
            if (!res.IsLoaded || Destroyed)
            {
                return;
            }

            List<HouseAreaType> areaTypes = new List<HouseAreaType>()
            {
                HouseAreaType.厨房, HouseAreaType.客厅, HouseAreaType.卫生间, HouseAreaType.卧室
            };
            // Drops the area the camera is currently in, so the piece spawns in another room. If
            // that area is not in the list, Remove changes nothing and all four rooms stay
            // candidates.
            areaTypes.Remove(AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").CurrentCameraAreaType);
            var areaType = areaTypes[Random.Range(0, areaTypes.Count)];

            _rubbishWidget = AddWidget<HlHouseRubbishWidget>(Object.Instantiate(res.Result,
                _view.RubbishPoint.transform).transform);
            // Chooses one of the three spawn positions of the chosen area at random and wires the
            // press callbacks.
            _rubbishWidget.InitRubbish(_rubbishBornPos[areaType][Random.Range(0, _rubbishBornPos[areaType].Length)],
                ClickRubbishDownCallback, ClickRubbishUpCallback);
            Log.Info($"垃圾生成区块：{areaType} 位置：{_rubbishWidget.transform.position}");
        }

        private string GetRubbishPath(RubbishType rubbishType)
        {
            switch (rubbishType)
            {
                case RubbishType.塑料瓶:
                    return "homelandspritehouse.seg/prefab/交互道具/塑料瓶.prefab";
                case RubbishType.易拉罐:
                    return "homelandspritehouse.seg/prefab/交互道具/易拉罐.prefab";
                case RubbishType.苹果核:
                    return "homelandspritehouse.seg/prefab/交互道具/苹果核.prefab";
            }
            // Any type not matched above falls back to the can prefab.
            return "homelandspritehouse.seg/prefab/交互道具/易拉罐.prefab";
        }

        private void ClickRubbishDownCallback()
        {
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01094.ogg");
            // The click mask and camera lock set here are released at the end of
            // CheckRubbishBinShow, using the same reason string.
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state",
                "点击辣鸡 ClickRubbishDownCallback");
            // The bin is shown relative to the main camera's current x position.
            _rubbishBinWidget.ShowRubbishBin(
                AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").mainCamera.transform.position.x);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CheckRubbishBinShow());
        }

        private void ClickRubbishUpCallback()
        {
            
        }

        /// <summary>
        /// Drives the whole collection sequence frame by frame. It waits for the bin to show, flies
        /// the rubbish in, awards a flower, hides the bin and then spawns the next piece.
        /// </summary>
        private IEnumerator CheckRubbishBinShow()
        {
            while (!_rubbishBinWidget.IsShow)
            {
                yield return null;
            }

            var isMoveEnd = false;
            _rubbishWidget.ChangeLayer();
            CurveMover.Move(_rubbishWidget.gameObject, _rubbishBinWidget.rubbishEnterPoint.position, 0.3f,
                 () =>
                {
                    isMoveEnd = true;
                },
                 0.5f, Ease.Linear);
            // isMoveEnd is flipped only by the move's completion callback, so this loop is what
            // holds the sequence until the rubbish reaches the bin.
            while (!isMoveEnd)
            {
                yield return null;
            }
            
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01016.ogg");
            
            _rubbishWidget.gameObject.SetActive(false);
            // The widget is disposed and its reference cleared, so GenerateRubbish can assign a
            // fresh one.
            _rubbishWidget.Dispose(true);
            _rubbishWidget = null;
            
            _rubbishBinWidget.PlayAnima();
            yield return Coro.Wait(0.1f);
            var flower = _rubbishBinWidget.ShowFlower().transform;
            // SetLink ties both tweens to the flower object, so they end if it is destroyed.
            flower.DOScale(200, 0.2f).SetLink(flower.gameObject);
            flower.DOLocalMoveY(125, 0.2f).SetRelative().SetLink(flower.gameObject);
            
            yield return Coro.Wait(0.4f);
            // Hands the flower transform, the amount 1 and the building type to the flower-bar fly
            // animation.
            AppCore.Facade.SendNotification("homelandcmds_play_fly_flower_to_flower_bar",
                flower, 1, HlBuildingType.精灵之家);
            _rubbishBinWidget.HideRubbishBin();
            while (_rubbishBinWidget.IsShow)
            {
                yield return null;
            }
            // Input and camera are unlocked only after the bin has fully hidden.
            AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state",
                "点击辣鸡 ClickRubbishDownCallback");
            
            // Chains the next spawn. The loop ends when GenerateRubbish finds the count at zero.
            GenerateRubbish();
        }
        
        #endregion
    }
}
