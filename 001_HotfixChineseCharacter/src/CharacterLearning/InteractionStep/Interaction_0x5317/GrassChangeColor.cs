/*
 * Animates the "_Transitions" shader float of a grass renderer from 0 to 1. The tween runs either
 * on the renderer's own material or on a private copy of a supplied end material that replaces it.
 * Init must run first, because it caches the renderer and both materials.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UINamespace = UnityEngine.UI;
using Babybus.Evo;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    /// <summary>
    /// GrassChangeColor
    /// </summary>
    public class GrassChangeColor : BaseWidgetWithSObject
    {
        //Fill in all components that need to be serialized

        public Renderer Renderer { get; private set; }
        public Material endColorMat;

        private Material _endMat;
        private Material _mat;

        protected GrassChangeColor(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void Init(Material endMat) 
        {
            endColorMat = endMat;
            if (Renderer == null)
            {
                // Looked up once; later Init calls reuse the cached renderer.
                Renderer = transform.GetComponent<Renderer>();
            }

            if (endColorMat!=null)
            {
                // The material is copied so the tween changes this instance rather than the shared
                // asset passed in.
                _endMat = new Material(endColorMat);
            }
            _mat = Renderer.material;
        }

        public void ChangeToMiddle(float d) 
        {
            // The getter always returns 0, so every call restarts the blend from 0 whatever the
            // current value.
            DOTween.To(() => 0f, x => _mat.SetFloat("_Transitions", x), 1f, d).SetEase(Ease.Linear).SetLink(gameObject);
        }
        public void ChangeColor(float d) 
        {
            if (_endMat!=null)
            {
                // Swapping in the copy replaces the material that ChangeToMiddle animated, and the
                // blend then runs again from 0 on the copy.
                Renderer.material = _endMat;
                DOTween.To(()=>0f,x=>_endMat.SetFloat("_Transitions", x),1f,d).SetEase(Ease.Linear).SetLink(gameObject);
            }
            else
            {
                DOTween.To(() => 0f, x => _mat.SetFloat("_Transitions", x), 1f, d).SetEase(Ease.Linear).SetLink(gameObject);
            }

        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
