/*
 * Lets the player paint into a screen-sized mask with a brush texture. Load fetches the brush,
 * builds a DrawMask sized to the UI camera's pixel rect, publishes its texture globally with the
 * _MASK_TEXTURE keyword on, hides the widget and wires drag gestures. Pointer down and drag stamp
 * the brush at the pointer position. StartDraw clears the mask, shows the widget and hides it
 * after 5 seconds; pointer up hides it at once and runs the callback given to SetPointUpCallback.
 * OnDispose turns the keyword off and releases the mask.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using System;
    using Babybus.Evo.DrawMask;
    using Babybus.Evo.Gestures;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using static XPI.Res;
    using UnityEngine;

    /// <summary>
    /// 墨水擦除
    ///墨水使用第三方asset实现
    /// </summary>
    public class InkEraseWidget : BaseWidget
    {
        private GameObject _shaderObj;
        private Shader _drawShader;
        private Texture2D _bursh;
        private DrawMask _maskTexture;
        private Action _onPointUpCallback;
        private Sequence _hideSeq;
        /// <summary>
        /// Passed to every Draw call, so a tap and a drag stamp the same size.
        /// </summary>
        private float _size = 512; //每次笔刷了大小
        private int _downSample = 3;//降采样参数

        protected InkEraseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _shaderObj = BaseView.FindObject("ShaderObj", transform);
        }

        protected override void Initialize()
        {
            
            Load(AppCore.UI.UICamera);
        }

        public void SetPointUpCallback(Action callback)
        {
            _onPointUpCallback = callback;
        }
        
        private async void Load(Camera camera)
        {
            var brushResource = await AppCore.Res.LoadAsync<Texture2D>("unittestingcommon.seg/texture/draw mask brush.png", Token);
            _bursh = brushResource.Result;
            // Uses the renderer on the object found in InitFinder, so _shaderObj must already be
            // set when this runs.
            _drawShader = _shaderObj.GetComponent<MeshRenderer>().material.shader;
            var rect = camera.pixelRect;
            // The cast truncates, e.g. a width of 1334.5 becomes 1334.
            var width = (int)rect.width;
            var height = (int)rect.height;
            _maskTexture = new DrawMask(width, height, _downSample);
            _maskTexture.Readable = true;
            _maskTexture.Init(_drawShader);
            _maskTexture.Reset();
            // Any shader sampling this global name now reads this mask until OnDispose turns the
            // keyword off.
            Shader.SetGlobalTexture(DrawMaskConstants.MaskTexture, _maskTexture.InternalTexture);
            Shader.EnableKeyword("_MASK_TEXTURE");
		    
            // Stays hidden until StartDraw shows it.
            gameObject.SetActive(false);
            
            //监听画板区域的手势
            gameObject.OnDrag3D(camera, OnPointerDown, OnDrag, OnPointerUp).SetUpdatePositionState(false);
        }
        
        /// <summary>
        /// 开始墨水覆盖的表演
        /// </summary>
        public void StartDraw()
        {
            _maskTexture.Reset();
            gameObject.SetActive(true);
            
            // Killing the earlier sequence lets repeated calls restart the 5-second timer instead
            // of an old timer hiding the widget early.
            _hideSeq?.Kill();
            Sequence seq = DOTween.Sequence();
            _hideSeq = seq;
            seq.AppendInterval(5f);
            seq.AppendCallback(() =>
            {
                gameObject.SetActive(false);
            });
            // Linking kills the sequence if the GameObject is destroyed first.
            seq.SetLink(gameObject);
        }

        /// <summary>
        /// 按下鼠标
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(DragEvent3D eventData)
        {
            // Stamping on down as well as drag lets a plain tap mark the mask.
            _maskTexture.Draw(_bursh, eventData.PointerEventData.position, _size);
        }

        /// <summary>
        /// 鼠标拖动
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(DragEvent3D eventData)
        {
            _maskTexture.Draw(_bursh, eventData.PointerEventData.position, _size);
        }

        /// <summary>
        /// 鼠标点击结束
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(DragEvent3D eventData)
        {
            //这里不再去判断mask的具体完成情况,直接去播放下一个动画
            gameObject.SetActive(false);
            // Runs after hiding. The pending 5-second sequence is not killed and will only set the
            // object inactive again.
            _onPointUpCallback?.Invoke();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // The keyword is global, so it is cleared here for every material, not just this
            // widget's.
            Shader.DisableKeyword("_MASK_TEXTURE");
            if (_maskTexture != null)
            {
                _maskTexture?.Dispose();
            }
            _maskTexture = null;
        }
    }
}
