/*
 * Routes card-tool and building-interaction notices to overridable handlers, and ignores every
 * notice until the game proxy reports the free checkpoint finished. A SHOW_SCENE_TOOL notice makes
 * InitSceneTool fill the shared fields: the homeland proxy, the building's scene-tool data, and a
 * named child of the given pivot. These fields stay null until the first such notice passes the
 * gate. Open and stop notices from the sprite house and the park toggle one shared interaction
 * flag. GetPrefabPath maps each card tool type to a prefab path in one of two asset bundles.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TMPro;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.Homeland
{
    #region 家园类型的场景道具
    /// <summary>
    /// 家园类型的场景道具
    /// 以后通用的思路
    /// 每个类型的建筑挂一个功能的组件 每个建筑对应场景道具数据
    /// 场景道具拿到功能组件 初始化自己 自己监听功能控制什么时候表演时候播音 功能展开表演的动作 
    /// </summary>
    public class HomelandSceneToolCardBlock : BlockMediator
    {
        //常用属性操作
        protected HomelandProxy _homelandProxy;
        /// <summary>
        /// Comes from the homeland proxy lookup for the building type in InitSceneTool, and is
        /// replaced each time a new SHOW_SCENE_TOOL notice is handled.
        /// </summary>
        protected HlBuildingSceneToolData _buildingSceneToolData;
        /// <summary>
        /// The child of the notice's pivot named for card positions; Transform.Find returns null
        /// when no such child exists, so this can be null even after init.
        /// </summary>
        protected Transform _cardPointParent;
        
        /// <summary>
        /// Only SetIsCanInteractive writes this, and a bool field starts false, so interaction
        /// stays off until an open notice arrives.
        /// </summary>
        protected bool _isCanInteractive;//是否可以交互 

        public HomelandSceneToolCardBlock(string mediatorName):base(mediatorName, null)
        {
        }

        /// <summary>
        /// No proxies are returned here, and none are registered for this mediator.
        /// </summary>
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
            // The sprite house and the park each send their own open and stop notices, so both
            // names are listened for and handled alike below.
            return new List<string>()
            {
                HomelandSceneToolCardCmds.SHOW_SCENE_TOOL ,
                HomelandSceneToolCardCmds.CLOSE_QUESTION_PANEL_BY_CLOSE_BUTTON ,
                HomelandSceneToolCardCmds.FINISH_QUESTION_CARD ,
                HomelandSpriteHouseCmds.OPEN_FURNITURE_INTERACTIVE ,
                HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE ,
                HomelandParkCmds.OPEN_FURNITURE_INTERACTIVE ,
                HomelandParkCmds.FORCE_STOP_FURNITURE_INTERACTIVE ,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The gate covers every notice, stop notices included, so before unlock a FORCE_STOP
            // notice leaves _isCanInteractive unchanged.
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (!gameProxy.IsFinishFreeCheckpoint())
            {
                //未解锁自由模式界面: 不进行点击
                return;
            }
            
            switch (name)
            {
                // Both args are cast without checks, so a notice sent with too few args or other
                // types throws here instead of being ignored.
                case HomelandSceneToolCardCmds.SHOW_SCENE_TOOL:
                    //展示场景道具
                    //参数0: 建筑的类型类
                    //参数1: Transform枢轴点
                    InitSceneTool(
                        (HlBuildingType)args[0] , 
                        (Transform)args[1]);
                    break;
                case HomelandSceneToolCardCmds.CLOSE_QUESTION_PANEL_BY_CLOSE_BUTTON:
                    //点击右侧关闭按钮
                    //关闭面板
                    CloseQuestionPanelByCloseButton();
                    break;
                case HomelandSceneToolCardCmds.FINISH_QUESTION_CARD:
                    //正确答对字卡
                    //根据场景道具处理卡片的销毁时刻 和 建筑的动态光效
                    FinishQuestionCard((SceneToolType)args[0]);
                    break;
                // Both open notices fall through to the same case, so either building enables
                // interaction for this one flag.
                case HomelandSpriteHouseCmds.OPEN_FURNITURE_INTERACTIVE:
                case HomelandParkCmds.OPEN_FURNITURE_INTERACTIVE:
                    //开启建筑交互
                    SetIsCanInteractive(true);
                    break;
                case HomelandSpriteHouseCmds.FORCE_STOP_FURNITURE_INTERACTIVE:
                case HomelandParkCmds.FORCE_STOP_FURNITURE_INTERACTIVE:
                    //停止建筑交互
                    SetIsCanInteractive(false);
                    break;
            }
        }

        /// <summary>
        /// 初始化场景道具
        /// </summary>
        protected virtual async void InitSceneTool(HlBuildingType buildingType , Transform transform)
        {
            //临时属性赋值
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            // The data is looked up again on every SHOW_SCENE_TOOL notice, so it follows the
            // latest building type sent.
            _buildingSceneToolData = _homelandProxy.GetSceneToolData(buildingType);
            _cardPointParent = transform.Find("字卡位置管理");

            // The awaited task is already complete, so the method ends synchronously and the
            // fields are set by the time HandleNotices returns.
            await UniTask.CompletedTask.SuppressCancellationThrow();
        }
        
        /// <summary>
        /// 当用户点击右侧关闭按钮 如果有卡片 设置为已经取消得卡片(不会刷新)
        /// </summary>
        public virtual void CloseQuestionPanelByCloseButton()
        {
           
        }

        protected override void OnRegistered()
        {
           
        }

        protected override void OnRemoved()
        {
          
        }

        /// <summary>
        /// For example, 字卡道具_玉米串 gives the path under homelandpark.seg, while the fruit, fish,
        /// cheese and shrimp tools give paths under homelandspritehouse.seg.
        /// </summary>
        protected string GetPrefabPath(SceneToolType sceneToolType)
        {
            switch (sceneToolType)
            {
                case SceneToolType.字卡道具_菠萝:
                    return "homelandspritehouse.seg/prefab/字卡道具/字卡道具_菠萝.prefab";
                case SceneToolType.字卡道具_哈密瓜:
                    return "homelandspritehouse.seg/prefab/字卡道具/字卡道具_哈密瓜.prefab";
                case SceneToolType.字卡道具_鱼:
                    return "homelandspritehouse.seg/prefab/字卡道具/字卡道具_鱼.prefab";
                case SceneToolType.字卡道具_芝士:
                    return "homelandspritehouse.seg/prefab/字卡道具/字卡道具_芝士.prefab";
                case SceneToolType.字卡道具_虾:
                    return "homelandspritehouse.seg/prefab/字卡道具/字卡道具_虾.prefab";
                case SceneToolType.字卡道具_玉米串:
                    return "homelandpark.seg/prefab/字卡道具/字卡道具_玉米串.prefab";
                case SceneToolType.字卡道具_牛肉串:
                    return "homelandpark.seg/prefab/字卡道具/字卡道具_牛肉串.prefab";
                case SceneToolType.字卡道具_土豆串: 
                    return "homelandpark.seg/prefab/字卡道具/字卡道具_土豆串.prefab";
                case SceneToolType.字卡道具_鸡翅串:
                    return "homelandpark.seg/prefab/字卡道具/字卡道具_鸡翅串.prefab";
                case SceneToolType.字卡道具_香肠串: 
                    return "homelandpark.seg/prefab/字卡道具/字卡道具_香肠串.prefab";
                // Any other value logs an error and returns null, so a caller that loads the path
                // must handle null.
                default:
                    XPI.Log.Error($"传入 {sceneToolType} 未定义 检查报错");
                    return null;
            }
        }

        /// <summary>
        /// 完成字卡题目逻辑
        /// 因为存在相同建筑的不同字卡道具
        /// 所以这个逻辑还需要发送者携带字卡道具的类型来区分化
        /// 1. 设置为挑战完成状态
        /// 2. 销毁对应的字卡道具
        /// </summary>
        protected virtual async void FinishQuestionCard(SceneToolType sceneToolType)
        {
        }
        
        /// <summary>
        /// 设置是否可以交互
        /// 比如触发打气球命名开始后需要禁止交互
        /// </summary>
        protected virtual void SetIsCanInteractive(bool isCanInteractive)
        {
            _isCanInteractive = isCanInteractive;
        }
    }
    #endregion

}
