/*
 * Base for wheel widgets. It swaps the wheel renderer between its original material, an unselect
 * material and an alpha material. It also runs a looping alpha blink through the virtual
 * SetMeshRenderValue, which subclasses implement. InitFinder caches the renderer and its starting
 * material, which the material methods rely on. The blink writes values only while the alpha
 * material is active. Disposal kills the blink and then calls DisposeMethod so subclasses can stop
 * their own tweens.
 */
using UnityEngine;
using DG.Tweening;
namespace Hotfix.VehicleWorld
{
    public class WheelBaseWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/prop/wheel/wheelbase.prefab";
        public LoadAssetsDataProxy.WheelType type;
        protected Tween _blinkTween;
        private Material _normalMat;
        protected Material _aMat;
        public Renderer _rd;
        /// <summary>
        /// Set by SetAlphaMat and cleared by SetNormalMat. The blink and StopBlinkWheel write alpha
        /// only while it is true.
        /// </summary>
        private bool _isAlphaMat = false;
        private float _wheelRadius = 0.22f;
        /// <summary>
        /// One block shared by this widget's property writes, including the subclass overrides;
        /// each write reads the renderer's current block into it first.
        /// </summary>
        protected MaterialPropertyBlock _prop = new MaterialPropertyBlock();
        protected float WheelRadius
        {
            get
            {
                return _wheelRadius;
            }
            set
            {
                _wheelRadius = value;
            }
        }
        public virtual void BlinkWheel()
        {
            if (_blinkTween == null)
            {
                // Built when none is running and reused until stopped; it eases from 1 to 0.4 over
                // 0.5s, and with Yoyo a full pulse takes 1s.
                _blinkTween = DOVirtual.Float(1, 0.4f, 0.5f, (value) =>
                {
                    if (this != null)
                    {
                        // The tween keeps running while the alpha material is off but writes
                        // nothing, so SetAlphaMat can resume the pulse without building a new
                        // tween.
                        if (_aMat == null || _isAlphaMat == false)
                        {
                            return;
                        }
                        SetMeshRenderValue(value);
                    }
                });
            }
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }
        /// <summary>
        /// Clearing the reference lets the next BlinkWheel build a new tween. Alpha is reset to 1
        /// only while the alpha material is in use.
        /// </summary>
        public virtual void StopBlinkWheel()
        {
            _blinkTween?.Kill();
            _blinkTween = null;
            if (_aMat == null || _isAlphaMat == false)
            {
                return;
            }
            SetMeshRenderValue(1);
        }
        //设置MeshRenderer 透明度
        public virtual void SetMeshRenderValue(float value)
        {            
        }

        //轮子从启到停的整个正弦旋转
        public virtual void WheelRotate(float wheelAngle,float time)
        {
        }

        /// <summary>
        /// Only the first material given is kept; later calls ignore the argument and reapply the
        /// stored one.
        /// </summary>
        public virtual void InitAndSetAlphaMat(Material aMat)
        {
            if (_aMat == null)
            {
                _aMat = aMat;
            }
            SetAlphaMat();
        }

        /// <summary>
        /// Needs _aMat from InitAndSetAlphaMat and _normalMat from InitFinder. The original texture
        /// is copied into the renderer's property block so the alpha material shows the same
        /// texture as the normal one.
        /// </summary>
        public virtual void SetAlphaMat()
        {
            _isAlphaMat = true;
            _rd.material = _aMat;
            Texture textrue = _normalMat.GetTexture("_MainTex");
            _rd.GetPropertyBlock(_prop);  //获得属性块
            _prop.SetTexture("_MainTex", textrue);
            _rd.SetPropertyBlock(_prop); //设置属性块
        }
        public void SetUnselectMat(Material m)
        {
            // The original material is stored only when none is cached, so repeated swaps never
            // replace it with an unselect material.
            if (null == _normalMat)
            {
                _normalMat = _rd.material;
            }
            _rd.material = m;
        }
        //设置最原始材质
        public void SetNormalMat()
        {
            if(null != _normalMat)
            {
                _rd.material = _normalMat;
                _isAlphaMat = false;
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Tween cleanup runs only while the GameObject still exists; DisposeMethod lets
            // subclasses stop their own tweens.
            if(null != gameObject)
            {
                _blinkTween?.Kill();
                DisposeMethod();
            }
        }
        protected virtual void DisposeMethod()
        {
        }

        protected WheelBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Takes the second child's renderer, so the prefab needs at least two children.
            // Renderer.material yields a per-renderer instance, and SetNormalMat later restores
            // it.
            _rd = transform.GetChild(1).GetComponent<Renderer>();
            _normalMat = _rd.material;
        }
    }
}
