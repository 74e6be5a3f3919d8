/*
 * Serves as the base for park tool widgets that react to UGUI pointer down and up on their own
 * GameObject. Initialize registers both handlers through InitTool and then creates an
 * HlParkInputControl named after the transform. A press starts that input as click-only at the
 * press position, and a release ends it. Subclasses pair CheckIsCanInteractive, which applies the
 * click switch and the proxy's input limit, with CheckIsIgnoreClick, which rejects a release that
 * moved too far from the press.
 */
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkNormalClickToolBaseWidget : BaseWidget
    {
        protected bool _isCanClick = true;

        /// <summary>
        /// The largest distance between press and release, in PointerEventData screen positions,
        /// that still counts as a click.
        /// </summary>
        float _checkDelta = 30;

        UGUIEventHandleData _clickDownData;
        UGUIEventHandleData _clickUpData;

        protected bool _isClicking;
        protected Vector3 _downPos;

        HlParkProxy _parkProxy;

        /// <summary>
        /// Fetches the proxy on first access and caches it for later calls.
        /// </summary>
        public HlParkProxy ParkProxy => _parkProxy == null ? _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy") : _parkProxy;


        HlParkInputControl _inputControl; //输入响应者


        /// <summary>
        /// 检测能否可以交互
        /// </summary>
        /// <returns></returns>
        protected bool CheckIsCanInteractive()
        {
            //不能被点击
            if (!_isCanClick)
            {
                Log.Info($"{transform.name} _isCanClick：{_isCanClick}  ", Color.magenta);
                return false;
            }
            //满指且不包含自己的输入者
            if (ParkProxy.CheckIsMaxInput() && !ParkProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                Log.Info($"{transform.name} CheckIsMaxInput：{ParkProxy.CheckIsMaxInput()}  " +
                    $"CheckIsContainTargetInput：{ParkProxy.CheckIsContainTargetInput(_inputControl.InputName)}"
                    , Color.magenta);
                return false;
            }

            return true;
        }


        protected override void Initialize()
        {
            base.Initialize();

            InitTool();
            // Created after InitTool registers the pointer handlers. It must exist before
            // ClickDown or CheckIsCanInteractive runs, because both dereference it.
            _inputControl = new HlParkInputControl();
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }


        public virtual void InitTool()
        {
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);

            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
            }
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        protected virtual void ClickDown(PointerEventData data)
        {
            _downPos = data.position;
            _inputControl.StartInput(transform, true, _downPos);
        }

        protected virtual void ClickUp(PointerEventData data)
        {
            _inputControl.EndInput();
        }

        /// <summary>
        /// 检测是否忽略点击
        /// </summary>
        /// <returns></returns>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // Example: a press at (100,100) and a release at (125,120) are about 32 apart, which
            // is over 30, so the click is ignored; a release at (120,110) is about 22 away and
            // counts.
            if (Vector3.Distance(currentPos,_downPos) >_checkDelta)
            {
                return true;
            }
            return false;
        }

        protected HlParkNormalClickToolBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
