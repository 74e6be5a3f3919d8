/*
 * Silhouette widget whose Type chooses which child silhouette and material it drives. Init caches
 * that object and material, ShowOutLine shows the dashed outline and hides the silhouette, and
 * Show fades the outline out while the silhouette fades in. Fade fades the silhouette out again.
 * Init must run before Show or Fade, because both use _mat.
 */
using System.Dynamic;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
    public class ShadowWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set this before Init; once _mat is cached, Init skips the lookup, so a later change of
        /// Type does not rebind the silhouette.
        /// </summary>
        public int Type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// -1 means no type has been chosen; Init then uses this object's own renderer.
        /// </summary>
        private int _type = -1;
        private GameObject _outLine;
        private GameObject _shadow;
        private Material _mat;
        protected ShadowWidget(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            // The guard means only the first Init call does the lookup.
            if (null == _mat)
            {
                switch (Type)
                {
                    case 0:
                        _shadow = BaseView.FindObject("手字剪影", transform);
                        _mat = _shadow.GetComponent<Renderer>().material;
                        break;
                    case 1:
                        _shadow = BaseView.FindObject("鸭子剪影", transform);
                        _mat = _shadow.GetComponent<Renderer>().material;
                        break;
                    case 2:
                        _shadow = BaseView.FindObject("小狗手影", transform);
                        _mat = _shadow.GetComponent<Renderer>().material;
                        break;
                    default:
                        _shadow = gameObject;
                        _mat = transform.GetComponent<Renderer>().material;
                        break;
                }
            }
        }

        public void Show()
        {
            if (null != _outLine)
            {
                // The outline exists only after ShowOutLine has found it for a matching Type.
                _outLine.GetComponent<Renderer>().material.DOFade(0,0.3f).SetLink(gameObject);
            }
            
            // Pending fades are killed and the color is set to opaque white. From() then tweens
            // alpha from 0 up to that full value over 0.3 seconds.
            _mat.DOKill();
            _mat.color = Color.white;
            _mat.DOFade(0, 0.3f).From().SetLink(gameObject);
            _shadow.SetActive(true);
            gameObject.SetActive(true);
            // The Animator is optional; it is enabled only when one is present.
            var anim = transform.GetComponent<Animator>();
            if (null != anim)
            {
                anim.enabled = true;
            }
        }

        /// <summary>
        /// Shows the dashed outline state: the outline is shown and the shadow object hidden here, and
        /// Show later fades the outline out while the silhouette fades in.
        /// </summary>
        public void ShowOutLine()
        {
            // For a Type outside 0 to 2, _outLine keeps its previous value, which is null if it
            // was never set.
            switch (Type)
            {
                case 0:
                    _outLine = BaseView.FindObject("汉字主版本-新字学习-手认环节-手车重构-虚线-手字", transform);
                    break;
                case 1:
                    _outLine = BaseView.FindObject("汉字主版本-新字学习-手认环节-手车重构-虚线-鸭子", transform);
                    break;
                case 2:
                    _outLine = BaseView.FindObject("汉字主版本-新字学习-手认环节-手车重构-虚线-小狗", transform);
                    break;
            }

            if (null != _outLine)
            {
                _outLine.SetActive(true);
            }
            
            // _shadow is null until Init has run, so the check lets this be called before Init.
            if (null != _shadow)
            {
                _shadow.SetActive(false);
            }
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// This only fades the alpha to 0 over 0.3 seconds; the object stays active.
        /// </summary>
        public void Fade()
        {
            _mat.DOFade(0, 0.3f).SetLink(gameObject);
        }
    }
}
