/*
 * Drives a 3D sprite model. InitSprite attaches an Animancer component wired to the object's
 * Animator and plays idle; the Play methods load animation clips on first use through
 * HomelandProxy, cache them per animation type and return the clip length. Show and hide come in
 * instant and tweened-scale forms, and hiding resets rotation (and, for the tweened form, scale)
 * for the next show. SetGreyMaterial saves copies of each renderer's materials and switches them
 * to a grey shader; SetNormalMat copies the saved properties back and clears the saved set, and it
 * does nothing unless SetGreyMaterial ran first.
 */
using System;
using System.Collections.Generic;
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// ん的主界面3D精灵小部件
    /// </summary>
    public class HlLandSpriteAtlasSpriteWidget
        : SpriteBaseWidget
    {
        private string _spriteId;
    
        private AnimancerComponent _animancer;
        private Dictionary<SpriteAnimationType, AnimationClip> _spriteAnimaDic;
        private Material _texGreyMat;
        /// <summary>
        /// Per renderer, copies of its materials taken the first time it is greyed; SetNormalMat
        /// reads them and then clears them.
        /// </summary>
        private readonly Dictionary<SkinnedMeshRenderer, Material[]> _oriMats = new Dictionary<SkinnedMeshRenderer, Material[]>();
        public string SpriteId => _spriteId;

        protected HlLandSpriteAtlasSpriteWidget(Transform transform) : base(transform)
        {
        }

        public async UniTask InitSprite(string id)
        {
            // Awaits an already completed task, then stops if the widget was disposed in the
            // meantime.
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed) return;
        
            _spriteId = id;
            // Animancer is added at runtime and given the existing Animator; PlayAnima returns 0
            // until this has run.
            _animancer = gameObject.AddComponent<AnimancerComponent>();
            _animancer.Animator = gameObject.GetComponent<Animator>();
        
            _spriteAnimaDic = new Dictionary<SpriteAnimationType, AnimationClip>();
            
            PlayIdle();
        }
    
        protected override void OnDispose()
        {
            base.OnDispose();
            _texGreyMat = null;
            SkinnedMeshRenderer[] meshes = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < meshes.Length; i++)
            {
                for (int j = 0; j < meshes[i].materials.Length; j++)
                {
                    meshes[i].materials[j] = null;
                }
            }
            
        }


        public void NormalShow()
        {
            gameObject.SetActive(true);
            PlayIdle();
        }

        public void NormalHide()
        {
            gameObject.SetActive(false);
            transform.localEulerAngles = Vector3.zero;
        }

        //缩放显示
        public void ScaleShow(float time, Action action)
        {
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            proxy.ReadSpriteNameName(_spriteId);
            // Starts from zero scale so DOScale grows it to 1 over time; SetLink ties the tween to
            // the GameObject, and the callback runs on completion.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            PlayIdle();
            transform.DOScale(1f, time)
                .SetLink(gameObject)
                .OnComplete(() =>
            {
                action?.Invoke();
            });
        }

        public void ScaleHide(Action action)
        {
            // Shrinks over 0.125s; only after it completes is the callback run, then the object is
            // deactivated and its scale and rotation reset for a later show.
            transform.DOScale(0f, 0.125f)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    action?.Invoke();
                    gameObject.SetActive(false);
                    transform.localScale = Vector3.one;
                    transform.localEulerAngles = Vector3.zero;
                });
        }

        #region 动画部分

        /// <summary>
        /// Returns the played clip's length, or 0 when the clip fails to load, the widget is
        /// disposed, Animancer is missing, or isPlay is false. Each type is loaded once and then
        /// reused from the cache; with isPlay false the clip is still loaded and cached but not
        /// played.
        /// </summary>
        private float PlayAnima(SpriteAnimationType spriteAnimationType, bool isPlay = true, float dadeDuration = 0.25f, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (_spriteAnimaDic == null)
            {
                _spriteAnimaDic = new Dictionary<SpriteAnimationType, AnimationClip>();
            }

            if (!_spriteAnimaDic.ContainsKey(spriteAnimationType))
            {
                HomelandProxy HomelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
                AnimationClip clip = HomelandProxy.LoadSpriteAnimationClip(SpriteId, GetSpriteAnimationClipPath(SpriteId, spriteAnimationType));//对动画剪辑对象的直接引用
                
                // A failed load is not cached, so the next call tries again.
                if (clip == null || IsDisposed)
                {
                    return 0;
                }
                else
                {
                    _spriteAnimaDic.TryAdd(spriteAnimationType,clip);
                }
            }

            if (_animancer == null)
            {
                return 0;
            }
            
            if (isPlay)
            {
                // Fades in over dadeDuration (0.25 by default) using the given fade mode.
                return _animancer.Play(_spriteAnimaDic[spriteAnimationType] , dadeDuration, mode).Length;
            }

            return 0;
        }

        public void PlayIdle()
        {
            PlayAnima(SpriteAnimationType.通用_待机);
        }

        public void PlayJump_2()
        {
            PlayAnima(SpriteAnimationType.训练_跳跃_2过度);
        }

        public float PlayJump_3()
        {
            return PlayAnima(SpriteAnimationType.训练_跳跃_3降落);
        }

        public float PlaySayHi()
        {
            // The sound is started before the animation, whether or not the clip loads.
            PlayAnimationSound(SpriteAnimationType.家园_打招呼, SpriteId);
            return PlayAnima(SpriteAnimationType.家园_打招呼);
        }
        public float PlayDance_1()
        {
            PlayAnimationSound(SpriteAnimationType.训练_跳舞1, SpriteId);
            return PlayAnima(SpriteAnimationType.训练_跳舞1);
        }
        #endregion
        
        public override void SetGreyMaterial()
        {
            base.SetGreyMaterial();
            
            if (_texGreyMat == null)
            {
                // .Result blocks until the grey material has loaded; it is loaded once and kept
                // until SetNormalMat clears it.
                _texGreyMat = AppCore.Res.Load<Material>("_segment#homeland/material/texture grey.mat").Result;
            }

            List<Material> changeMats = new List<Material>();
            SkinnedMeshRenderer[] meshes = transform.GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < meshes.Length; i++)
            {
                // Originals are copied only the first time a renderer is seen, so greying twice
                // does not replace the saved materials with grey ones.
                if (!_oriMats.ContainsKey(meshes[i]))
                    _oriMats[meshes[i]] = Array.ConvertAll(meshes[i].materials, m => new Material(m));
                for (int j = 0; j < meshes[i].materials.Length; j++)
                {
                    changeMats.Add(meshes[i].materials[j]);
                }
            }
            
            for (int i = 0; i < changeMats.Count; i++)
            {
                changeMats[i].name = "新的_" + changeMats[i].name;
            }

            for (int i = 0; i < changeMats.Count; i++)
            {
                changeMats[i].shader = _texGreyMat.shader;
                // Only the shader, render queue 3010 and a white _Color change; SetNormalMat later
                // restores all of these from the saved copies.
                changeMats[i].renderQueue = 3010;
                changeMats[i].SetColor("_Color", Color.white);
            }
        }

        public void SetNormalMat()
        {
            // _texGreyMat also marks the grey state: without an earlier SetGreyMaterial this
            // returns at once.
            if (_texGreyMat == null)
                return;
            _texGreyMat = null;
            
            List<Material> changeMats = new List<Material>();
            SkinnedMeshRenderer[] meshes = transform.GetComponentsInChildren<SkinnedMeshRenderer>();

            List<Material> restoreMats = new List<Material>();
            for (int i = 0; i < meshes.Length; i++)
            {
                _oriMats.TryGetValue(meshes[i], out Material[] saved);
                for (int j = 0; j < meshes[i].materials.Length; j++)
                {
                    // Renderers with no saved entry, and material slots beyond the saved count,
                    // are left as they are; this keeps restoreMats and changeMats the same length
                    // and aligned by index.
                    if (saved == null || j >= saved.Length) continue;
                    restoreMats.Add(saved[j]);
                    changeMats.Add(meshes[i].materials[j]);
                }
            }
            
            for (int i = 0; i < changeMats.Count; i++)
            {
                changeMats[i].name = "新的正常_" + changeMats[i].name;
            }
            
            for (int i = 0; i < changeMats.Count; i++)
            {
                // The shader, properties and render queue all come from the saved copy at the same
                // index.
                changeMats[i].shader = restoreMats[i].shader;
                changeMats[i].CopyPropertiesFromMaterial(restoreMats[i]);
                // Takes back the render queue saved before greying.
                changeMats[i].renderQueue = restoreMats[i].renderQueue;
            }
            // Clearing lets the next SetGreyMaterial save fresh copies.
            _oriMats.Clear();
        }
    }
}
