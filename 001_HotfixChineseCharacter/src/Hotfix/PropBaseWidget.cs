/*
 * Base behaviour for map props: it caches scene and proxy references and animates the prop with
 * DOTween. Initialize fills the references through InitParamer. InitFlow starts an endless idle
 * bob. TipFlow plays a short faster bob and then hands back to InitFlow, with _isTipFlow blocking
 * re-entry in the meantime.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class PropBaseWidget : BaseWidget
    {
        //出生点
        public Transform pointPos;
        //游戏内的道具类型
        public List<MapItemProxy.AllPropType> propTypeList;
        //游戏内的道具名
        public List<string> propNameList;
        //游戏内的道具实例化对象
        public List<GameObject> propObjList;

        protected SArea _sArea;
        protected ResManagerProxy _resProxy;
        protected MapItemProxy _mapItemProxy;
        protected EventStatisticsProxy _eventStatisticsProxy;
        protected AudioSource _audioSource = null;
        protected Tween _soundT = null;

        //恒定上下移动，用于初始化和曲奇点的在开始晃动使用
        protected float _oriY = 0;

        protected bool _isTipFlow = false;

        public const string AB = "vehicleworld/prefab/prop/propbase.prefab";

        protected PropBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitParamer();
        }

        public virtual void InitParamer()
        {
            _sArea = SGlobal.CurrentScene.GetArea("MapArea");
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
        }

        /// <summary>
        /// 初始化流程
        /// </summary>
        public virtual void InitFlow()
        {
            // Killing the transform's running tweens first keeps a leftover tip bob from fighting
            // the new loop.
            transform.DOKill();
            //默认都是存在于要复用的对象中，存在的时候的默认流程
            transform.DOLocalMoveY(_oriY + 0.3f, 1.5f).SetLink(gameObject).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// 吹一吹流程
        /// </summary>
        public virtual void TipFlow()
        {
            //记录是否已经开始提示状态，如果开始了，轮询结束进入初始流程
            if (!pointPos || pointPos.name.Split('_')[1].Contains("Z") || _isTipFlow)
            {
                // Skips props with no pointPos, props whose name segment after the first
                // underscore contains "Z", and calls while a tip is already running.
                return;
            }

            _isTipFlow = true;
            transform.DOKill();
            transform.DOLocalMoveY(_oriY, 0.05f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Ten yoyo legs of 0.3 seconds each take 3 seconds and end back at _oriY, because
                // the count is even.
                transform.DOLocalMoveY(_oriY + 0.3f, 0.3f).SetLink(gameObject).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo)
                    .OnComplete(() =>
                    {
                        //再次进入正常流程
                        InitFlow();
                        // Clearing the flag here lets the next TipFlow call run.
                        _isTipFlow = false;
                    });
            });
        }
    }
}
