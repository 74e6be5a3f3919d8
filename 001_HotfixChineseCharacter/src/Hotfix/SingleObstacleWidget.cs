/*
 * Models a passable obstacle and forwards each press and release on it, or on its optional
 * exclamation marker, to the down and up callbacks. InitFinder fetches the resource proxy and
 * starts loading the marker prefab asynchronously. Once the load is done, InitExclamationMark
 * creates the marker as a child, sizes and places it, turns it toward the camera on the horizontal
 * plane and attaches a pulsing ScaleWidget. Later calls only show it again. A pause or dispose
 * invokes the up callback directly.
 */
using DG.Tweening;
using static Hotfix.AppCore;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
using ReleasePolicy = XPI.Res.ReleasePolicy;

namespace Hotfix
{
    /// <summary>
    ///单个的障碍物（能通行的）
    /// </summary>
    public class SingleObstacleWidget : BaseWidget
    {
        /// <summary>
        /// Multiplies the marker's scale. It must be set before the marker is created, because it
        /// is read only then.
        /// </summary>
        private float _scaleFactor = 1;

        public const string AB = "vehicleworld/prefab/obstacle/singleobstacle.prefab";

        protected SingleObstacleWidget(Transform transform) : base(transform)
        {
        }

        private System.Action<SingleObstacleWidget> _downCallBack;
        private System.Action<SingleObstacleWidget> _upCallBack;
        private UGUIEventHandleData[] _clickDatas;
        private ScaleWidget _scaleWidget;
        private ObjBtnWidget _objBtnWidget;

        private GameObject _exclamationMark;
        private IRes<GameObject> _exclamationMarkRes;
        private Vector3 _exclamationMarkForward;
        /// <summary>
        /// Assigned in InitFinder before the preload starts, because PreLoadExclamationMark uses
        /// it.
        /// </summary>
        private ResManagerProxy _resProxy;
        public void SetCallBack(System.Action<SingleObstacleWidget> downCallBack,
            System.Action<SingleObstacleWidget> upCallBack)
        {
            this._downCallBack = downCallBack;
            this._upCallBack = upCallBack;
        }


        protected override void Initialize()
        {
            base.Initialize();
            _clickDatas = new[]
            {
                new UGUIEventHandleData(UGUIEventName.MouseDown, DownBtn),
                new UGUIEventHandleData(UGUIEventName.MouseUp, UpBtn)
            };
            // The same handler array is later registered on the marker as well, so pressing the
            // marker counts as pressing the obstacle.
            gameObject.HandleUGUIEvents(_clickDatas);

            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        void DownBtn(PointerEventData obj)
        {
            _downCallBack?.Invoke(this);
        }

        void UpBtn(PointerEventData obj)
        {
            _upCallBack?.Invoke(this);
        }

        private void OnApplicationPause(object pause)
        {
            if ((bool)pause)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                // Runs on every pause, even when no press is in progress.
                UpBtn(pointerEventData);
            }
        }

        protected override void OnDispose()
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            // Runs before base.OnDispose, so the up callback sees the widget while it is still
            // alive.
            UpBtn(pointerEventData);
            base.OnDispose();
            if (this._clickDatas != null)
            {
                gameObject.UnHandleUGUIEvents(_clickDatas);
                // The marker is created only by InitExclamationMark, so it may not exist here.
                if (_exclamationMark != null) _exclamationMark.UnHandleUGUIEvents(_clickDatas);
            }

            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            // The marker has its own pause registration from InitExclamationMark, so it is removed
            // separately.
            if (_exclamationMark != null) _exclamationMark.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        #region 缩放系数（用于单独制作关卡调试）

        public void SetScaleFactor(float scaleFactor)
        {
            _scaleFactor = scaleFactor;
        }

        #endregion

        #region 感叹号

        /// <summary>
        /// 创建感叹号标识
        /// </summary>
        public void InitExclamationMark(Vector3 camPos, bool isPosFix, Vector3 pos)
        {
            // Creation needs the preload to be finished. If the resource is not loaded yet and no
            // marker exists, the call does nothing.
            if (_exclamationMarkRes != null && null == _exclamationMark)
            {
                _exclamationMark = Object.Instantiate(_exclamationMarkRes.Result, transform);
                var markerTrans = _exclamationMark.transform;
                // Cancels the parent's scale; with a parent X scale of 2 and factor 1, the local
                // scale is 0.5 and the world size is 1.
                markerTrans.localScale = Vector3.one / transform.localScale.x * _scaleFactor;
                if (isPosFix)
                {
                    markerTrans.position = pos;
                }
                else
                {
                    // Places the marker 0.8 units above the pivot, scaled by the parent; with a
                    // parent scale of 2, it sits 1.6 units up.
                    markerTrans.position = transform.position + new Vector3(0, 0.8f * transform.localScale.x, 0);
                }

                _scaleWidget = this.AddWidget<ScaleWidget>(_exclamationMark.transform);
                _exclamationMark.HandleUGUIEvents(_clickDatas);
                _exclamationMark.HandleApplicationPauseEvent(OnApplicationPause);
                

                Vector3 pointPos = markerTrans.position;
                // Uses the camera's X and Z but the marker's own Y, so the marker faces the camera
                // while staying upright.
                markerTrans.forward = new Vector3(camPos.x, pointPos.y, camPos.z) - pointPos;
                _exclamationMarkForward = markerTrans.forward;
            }
            else if (null != _exclamationMark)
            {
                _exclamationMark.SetActive(true);
                _scaleWidget.StartFlow();
            }
        }

        /// <summary>
        /// 让标识的面部朝向始终与相机的平面正交
        /// </summary>
        public void UpdateForward()
        {
            if (null != _exclamationMark)
            {
                // The marker is a child, so rotating the parent turns it. Calling this restores
                // the stored direction after such turns.
                _exclamationMark.transform.forward = _exclamationMarkForward;
            }
        }

        /// <summary>
        /// 销毁感叹号标识
        /// </summary>
        public void DestroyExclamationMark()
        {
            // `_scaleWidget` is set together with the marker, so this checks that the marker was
            // created.
            if (_scaleWidget != null)
            {
                _exclamationMark.UnHandleUGUIEvents(_clickDatas);
                _exclamationMark.UnHandleApplicationPauseEvent(OnApplicationPause);
                RemoveWidget(_scaleWidget, false);
                Object.Destroy(_exclamationMark);
            }
        }

        /// <summary>
        /// 隐藏感叹号标识
        /// </summary>
        public void HideExclamationMark()
        {
            if (null != _exclamationMark)
            {
                // The pulse is paused before hiding. InitExclamationMark's reuse branch restarts
                // it.
                _scaleWidget.PauseFlow();
                _exclamationMark.gameObject.SetActive(false);
            }
        }

        private async void PreLoadExclamationMark()
        {
            // async void: the field is filled only when the load completes. Until then
            // InitExclamationMark does nothing.
            this._exclamationMarkRes = await _resProxy.mapObstacleResManager.LoadAsync<GameObject>("vehicleworld/prefab/obstacle/exclamationmark.prefab", releasePolicy: ReleasePolicy.Area);
        }
        #endregion
        protected override void InitFinder()
        {
            base.InitFinder();
            _resProxy = Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            PreLoadExclamationMark();

        }
    }
}
