/*
 * Lets an object be faded instead of switched off. At Initialize, each renderer material is
 * replaced by a copy of the shared hide material that keeps the original _MainTex and uses a white
 * _MainColor. Hide tweens every copy's alpha to 0.3 over 0.5 s, and Show tweens it back to 1.
 * Objects whose name ends in "Hide", or that have no Renderer, keep their materials, leaving _mats
 * null. For them, Hide and Show deactivate and activate the whole object instead.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class HideTargetWidget : BaseWidget
    {
        /// <summary>
        /// Template for the fade materials. It is loaded only when it was not assigned beforehand.
        /// </summary>
        public Material oriMat;
        private Material[] _mats;
        protected override void Initialize()
        {
            base.Initialize();
            
            // These objects skip the material swap, so _mats stays null and Hide or Show toggles
            // active state.
            if (gameObject.name.EndsWith("Hide")) return;
            
            var renderer = gameObject.GetComponent<Renderer>();
            if (null == renderer)
            {
                XPI.Log.Info("----"+gameObject.name+" 不存在 Renderer -----");
                return;
            }

            if (null == oriMat)
            {
                var matHandle = Res.Load<Material>("vehicleworld/material/hidemat.mat", default(XPI.Res.ReleasePolicy));
                oriMat = matHandle.Result;
            }

            // Renderer.materials returns an array of this renderer's own instances. Its entries
            // are replaced and the array is assigned back at the end, because editing the returned
            // array alone does not change the renderer.
            _mats = renderer.materials;
            for (var i = 0; i < _mats.Length; i++)
            {
                var mat = new Material(oriMat);
                mat.SetTexture("_MainTex",_mats[i].GetTexture("_MainTex"));
                mat.SetColor("_MainColor",Color.white);
                _mats[i] = mat;
            }

            renderer.materials = _mats;

        }

        public void Hide()
        {
            if (_mats == null)
            {
                gameObject.SetActive(false);
                return;
            }
            
            for (int i = 0; i < _mats.Length; i++)
            {
                // Killing the running tween first keeps a quick Hide then Show from two fades on
                // the same material competing.
                _mats[i].DOKill();
                _mats[i].DOFade(0.3f, 0.5f);
            }
        }

        public void Show()
        {
            if (_mats == null)
            {
                gameObject.SetActive(true);
                return;
            }
            
            for (int i = 0; i < _mats.Length; i++)
            {
                _mats[i].DOKill();
                _mats[i].DOFade(1f, 0.5f);
            }
        }

        protected HideTargetWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
