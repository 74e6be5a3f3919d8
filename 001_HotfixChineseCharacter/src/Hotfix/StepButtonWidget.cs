/*
 * Base step button for contraptions. It finds the button nodes by child index, gives the button
 * its own material copy, and swaps between the up texture and a pressed texture loaded
 * asynchronously. BtnPress and BtnUp move the press node between two local Y values, toggle the
 * hint effect and use _isPressed to ignore repeats. Trigger enter and exit forward to the carEnter
 * and carExit delegates, and subclasses add their own behaviour on top of these methods.
 */
using System;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;


namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 踏板按钮抽象，主要用于各不同按钮进入/退出时的方法调用
    /// </summary>
    public class StepButtonWidget : ContraptionWidget
    {
        /// <summary>当车进入时会执行</summary>
        public Action carEnter;
        
        /// <summary>当车退出时会执行</summary>
        public Action carExit;

        /// <summary>按钮态为是否按下</summary>
        protected bool _isPressed = false;

        /// <summary>按钮踏板按下与松开的Y坐标位置</summary>
        protected Vector2 _buttonY;

        /// <summary>预制体资源路径</summary>
        public const string AB = "vehicleworld/prefab/contraptions/stepbutton.prefab";
        
        #region Life Cycles

        /// <summary>
        /// Needs _buttonPressTrans from InitFinder. The material copy keeps texture swaps on this
        /// button from changing the shared material.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            InitButtonY();

            var buttonRenderer = _buttonPressTrans.GetComponent<Renderer>();
            _btnMat = new Material(buttonRenderer.material);

            // The starting texture is kept as the released look that BtnUp restores.
            _upTex = _btnMat.mainTexture;
            buttonRenderer.material = _btnMat;
            
            //异步加载资源
            LoadPressedTex();
        }

        /// <summary>
        /// Because this is async void, the load finishes after Initialize returns. If the button
        /// was pressed before the texture arrived, the pressed look is applied here, since BtnPress
        /// skipped it while _pressedTex was null. Nothing is applied after disposal or a failed
        /// load.
        /// </summary>
        private async void LoadPressedTex()
        {
            var pressedTex = await _resProxy.mapResManager.LoadAsync<Texture>("vehicleworld/textures/map/stepbuttonpressed.png", releasePolicy: ReleasePolicy.CACHED_FACADE);
            if (IsDisposed || null == pressedTex || null == pressedTex.Result)
            {
                return;
            }

            _pressedTex = pressedTex.Result;

            if (_isPressed)
            {
                _btnMat.mainTexture = _pressedTex;
            }
        }

        /// <summary>初始化按钮状态</summary>
        protected virtual void InitButtonY()
        {
            // x holds the pressed local Y and y the released one: BtnPress moves the press node to
            // -0.073 and BtnUp moves it back to 0. Subclasses may override these values.
            _buttonY.x = -0.073f;
            _buttonY.y = 0;
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);

            carEnter?.Invoke();
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);

            carExit?.Invoke();
        }
        
        /// <summary>按钮按下</summary>
        public void BtnPress()
        {
            // Repeated presses return here, so the node moves and the sound plays only on the
            // change from up to down.
            if (_isPressed)
            {
                return;
            }

            var btnPos = _buttonPressTrans.localPosition;
            btnPos.y = _buttonY.x;
            _buttonPressTrans.localPosition = btnPos;
            _isPressed = true;

            if (null != _pressedTex)
            {
                _btnMat.mainTexture = _pressedTex;
            }

            hintEffect.SetActive(false);

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902032.ogg", false);
        }

        /// <summary>按钮弹起</summary>
        public void BtnUp()
        {
            // Mirrors BtnPress: a release while already up returns here and leaves the texture and
            // hint untouched.
            if (!_isPressed)
            {
                return;
            }

            var btnPos = _buttonPressTrans.localPosition;
            btnPos.y = _buttonY.y;
            _buttonPressTrans.localPosition = btnPos;
            _isPressed = false;

            _btnMat.mainTexture = _upTex;

            hintEffect.SetActive(true);
        }

        /// <summary>
        /// 用于解锁区域的踏板按钮被解锁后，不再显示了
        /// </summary>
        public void HideBtn()
        {
            _buttonTrans.gameObject.SetActive(false);
        }

        #endregion

        #region API

        /// <summary>按钮弹起时图片</summary>
        private Texture _upTex = null;

        /// <summary>按钮按下时图片</summary>
        protected Texture _pressedTex = null;

        /// <summary>按钮材质</summary>
        private Material _btnMat = null;

        /// <summary>按下/弹起的按钮节点</summary>
        protected Transform _buttonTrans = null;

        /// <summary>按下的按钮节点</summary>
        protected Transform _buttonPressTrans = null;

        /// <summary>按钮提示特效</summary>
        public GameObject hintEffect = null;

        #endregion

        #region BindUIComponents

        /// <summary>绑定结构体</summary>
        /// <param name="transform">eg:transform = BaseData.trans</param>
        protected StepButtonWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        /// <summary>
        /// The hierarchy is fixed by index: the root's second child is the button, its first child
        /// is the press node, and that node's first child is the hint effect. Reordering the prefab
        /// children breaks these lookups.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            _buttonTrans = transform.GetChild(1);
            _buttonPressTrans = _buttonTrans.GetChild(0);
            hintEffect = _buttonPressTrans.GetChild(0).gameObject;
            _isPressed = false;
            hintEffect.SetActive(true);
        }
    }
}
