/*
 * Turns UGUI pointer-down and pointer-up on the widget's object into a tap for house furniture
 * widgets. InitTool subscribes ClickDown and OnPointerUp, and OnDispose unsubscribes the same
 * handler records. A press stores its position and starts an HlHouseInputControl input named after
 * the transform; a release ends that input, unless the widget is already disposed. Subclasses
 * check CheckIsCanInteractive before accepting a press and set _isClicking, so their release
 * handlers act only on a press they accepted.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 正常点击结束回调
    /// </summary>
    public class HlHouseNormalClickToolBaseWidget : BaseWidget
    {
        /// <summary>
        /// Kept as fields so that OnDispose can pass the same instances to UnHandleUGUIEvent.
        /// </summary>
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;

        /// <summary>
        /// Subclass release handlers return early while this is false, so a release without an
        /// accepted press does nothing.
        /// </summary>
        protected bool _isClicking;

        /// <summary>
        /// The screen position from the last press, widened from Vector2 with z set to 0.
        /// </summary>
        protected Vector3 _downPos;

        /// <summary>
        /// Looks the proxy up by name on first access and reuses the cached instance after that.
        /// </summary>
        public HlHouseProxy HouseProxy
        {
            get
            {
                if (_houseProxy == null)
                {
                    _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
                }

                return _houseProxy;
            }
        }

        /// <summary>
        /// Refuses when clicks are switched off. It also refuses when the proxy is at its input
        /// limit and this widget's input name is not among the current inputs. Each refusal is
        /// logged.
        /// </summary>
        protected bool CheckIsCanInteractive()
        {
            if (!_isCanClick)
            {
                Log.Info($"{this.transform.name} _isCanClick：{_isCanClick}  ", Color.magenta);
                return false;
            }

            if (HouseProxy.CheckIsMaxInput())
            {
                if (!HouseProxy.CheckIsContainTargetInput(_inputControl.InputName))
                {
                    Log.Info(
                        $"{this.transform.name} CheckIsMaxInput：{HouseProxy.CheckIsMaxInput()}  CheckIsContainTargetInput：{HouseProxy.CheckIsContainTargetInput(_inputControl.InputName)}",
                        Color.magenta);
                    return false;
                }
            }

            return true;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // InitTool runs before _inputControl exists, so it has to stay limited to subscribing
            // handlers that read the control only when an event fires.
            InitTool();
            _inputControl = new HlHouseInputControl();
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }

        private HlHouseProxy _houseProxy;

        private HlHouseInputControl _inputControl;

        public virtual void InitTool()
        {
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(this._clickDownData);
                gameObject.UnHandleUGUIEvent(this._clickUpData);
            }
        }


        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        protected bool _isCanClick = true;

        /// <summary>
        /// Distance in screen units from the press position; CheckIsIgnoreClick treats anything
        /// beyond it as a drag.
        /// </summary>
        private float _checkDelta = 30f;

        protected virtual void ClickDown(PointerEventData data)
        {
            _downPos = data.position;
            _inputControl.StartInput(transform, true, _downPos);
        }

        private void OnPointerUp(PointerEventData data)
        {
            if (IsDisposed) return;
            ClickUp(data);
        }

        protected virtual void ClickUp(PointerEventData data)
        {
            _inputControl.EndInput();
        }

        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // Example: a press at (100,100) and a current position of (120,125) are about 32.0
            // apart, which is more than 30, so the click is ignored.
            if (Vector3.Distance(currentPos, _downPos) > _checkDelta)
            {
                return true;
            }

            return false;
        }

        protected HlHouseNormalClickToolBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
