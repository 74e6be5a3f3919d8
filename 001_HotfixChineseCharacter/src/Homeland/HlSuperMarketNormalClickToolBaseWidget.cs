/*
 * Base for scene objects that react to a press: Initialize attaches pointer-down and pointer-up
 * handlers and makes an input control named after the transform. Pressing starts that control,
 * which registers itself with the supermarket proxy; releasing ends it. Subclasses override
 * ClickDown and ClickUp and use CheckIsCanInteractive and CheckIsIgnoreClick to decide whether to
 * act.
 */
using UnityEngine;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketNormalClickToolBaseWidget : BaseWidget
    {
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        protected bool _isCanClick = true;
        protected bool _isClicking;
        protected Vector3 _downPos;
        /// <summary>
        /// Limit on how far the pointer may move, in the units of PointerEventData.position, before
        /// a press stops counting as a click.
        /// </summary>
        private float _checkDelta = 30f;
        private HlSuperMarketProxy _superMarketProxy;
        private HlSuperMarketInputControl _inputControl;
        /// <summary>
        /// The proxy is looked up the first time it is used and then kept.
        /// </summary>
        public HlSuperMarketProxy SuperMarketProxy
        {
            get
            {
                if (_superMarketProxy == null)
                {
                    _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy");
                }
                return _superMarketProxy;
            }
        }
        
        /// <summary>
        /// Refuses when clicks are turned off, or when the proxy already holds its maximum of
        /// inputs and this control's name is not among them; a press that is already counted is
        /// still allowed.
        /// </summary>
        protected bool CheckIsCanInteractive()
        {
            if (!_isCanClick)
            {
                Log.Info($"{transform.name} _isCanClick：{_isCanClick}  ", Color.magenta);
                return false;
            }
            if (SuperMarketProxy.CheckIsMaxInput() && !SuperMarketProxy.CheckIsContainTargetInput(_inputControl.InputName))
            {
                Log.Info($"{transform.name} CheckIsMaxInput：{SuperMarketProxy.CheckIsMaxInput()}  CheckIsContainTargetInput：{SuperMarketProxy.CheckIsContainTargetInput(_inputControl.InputName)}", Color.magenta);
                return false;
            }

            return true;
        }
        
        protected HlSuperMarketNormalClickToolBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // InitTool runs before _inputControl exists, so an override of InitTool must not use
            // the input control.
            InitTool();
            
            _inputControl = new HlSuperMarketInputControl();
            // Besides the name, this call makes the control fetch the proxy, which StartInput
            // needs for registering.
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
            // Unhooks only while the GameObject still exists.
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
        /// With the press at (100,100), a release at (140,100) is 40 away, more than 30, so it is
        /// ignored; at (120,100) the distance is 20 and the click counts.
        /// </summary>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            if (Vector3.Distance(currentPos, _downPos) > _checkDelta)
            {
                return true;
            }
            return false;
        }
    }
}
