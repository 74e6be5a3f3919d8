/*
 * Builds and drives a two-part character: a face model and a body model found under this widget's
 * transform. Init gets two proxies and adds an Animancer component to the face. It then replaces
 * the body with a suit prefab from the "combatsuit" segment, and a fire-and-forget task retextures
 * that suit, may recolour its wings and may attach a suit effect. ShowCharacter activates both
 * models, adds the body's Animancer component on its first call and finds the weapon and bullet
 * point. PlayAnima returns 0 until ShowCharacter has run, and then plays each cached clip on face
 * and body together.
 */
using System;
using System.Collections.Generic;
using Animancer;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class NewProtagonistWidget: BaseWidget
    {
        /// <summary>
        /// FaceCharacter is found once in InitFinder; Character is replaced by UpdateSuit when a
        /// suit prefab loads, so references to the old body go stale.
        /// </summary>
        public GameObject  FaceCharacter { get; private set; }
        public GameObject  Character { get; private set; }
        
        /// <summary>
        /// Set by SetSkinRender to the first face child whose name contains "HeadOBJ"; stays null
        /// if no child matches.
        /// </summary>
        public GameObject renderObject;
        public Animator faceAnimator;
        public Animator bodyAnimator;
        /// <summary>
        /// Set by ActivateWeapon to the first body child whose name contains "WuQi"; keeps its
        /// previous value if none matches.
        /// </summary>
        public GameObject weaponObj;
        /// <summary>
        /// Searched again on every ShowCharacter call, against whichever body Character holds at
        /// that moment.
        /// </summary>
        public GameObject bulletPoint;

        /// <summary>
        /// Created lazily by PlayAnima; the first assetUrl given for a type is cached, and later
        /// URLs for the same type are ignored.
        /// </summary>
        private Dictionary<RoleAnimationType, AnimationClip> _spriteAnimaDic;
        private AnimancerComponent _faceAnimancer;

        private StorageCommonDataProxy _commonDataProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        
        
        /// <summary>
        /// Added to the body on the first ShowCharacter call and reused afterwards.
        /// </summary>
        private AnimancerComponent _animancer;
        private bool _isShowWeapon;
        private GameObject _shadows;

        public const string AB = "_com/prefab/character/newprotagonist.prefab";

        private bool _isShowSuitEffect;

        protected NewProtagonistWidget(Transform transform):base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both models are looked up by exact object name under this widget's transform.
            FaceCharacter = BaseView.FindObject("汉字@新多宝_NOani_0", transform);
            Character = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Needs FaceCharacter to be found already, since SetSkinRender walks its children.
            SetSkinRender(FaceCharacter);
        }
        
        public async UniTask Init(bool showWeapon = false, bool showSuitEffect = true)
        {
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            // Each call to Init adds another AnimancerComponent to the face.
            _faceAnimancer = FaceCharacter.AddComponent<AnimancerComponent>();
            faceAnimator = FaceCharacter.GetComponent<Animator>();
            _isShowWeapon = showWeapon;
            // Set before the suit swap, which can reach LoadSuitEffect before the await returns.
            _isShowSuitEffect = showSuitEffect;
            
            // Cancellation is suppressed so that Init still goes on to set the body animator and
            // the shadow.
            await UpdateCombatSuit().SuppressCancellationThrow();

            
            // Read after the suit swap, because UpdateSuit replaces Character before its first
            // await; on success this is the suit's Animator, not the original body's.
            bodyAnimator = Character.GetComponent<Animator>();
            // transform.Find returns null when the child is missing, so the .gameObject access
            // would then throw.
            _shadows = transform.Find("投影").gameObject;
        }
            
        /// <summary>
        /// 改变角色换装
        /// </summary>
        private async UniTask UpdateCombatSuit()
        {
            // The prefab name is the stored id up to its first underscore; for example "S1_2"
            // loads S1.prefab, while the textures later use the full "S1_2".
            var suitId = RemoveAfterUnderscore(FindCurrentSuitId());
            if(ShouldSkipUpdate(suitId)) return;
            
            // The segment catalog must load before any "combatsuit.seg" asset can be requested; a
            // false result ends the swap with the original body in place.
            var success = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("combatsuit", ProjectID.Main);
            
            if(IsDisposed || !success) return;
            var (isCanceled, newSuit) = await AppCore.Res.LoadAsync<GameObject>($"combatsuit.seg/prefab/{suitId}.prefab", Token).AsUniTask(true).SuppressCancellationThrow();

            if (!isCanceled && newSuit != null && newSuit.Result != null)
            {
                // Not awaited, so Init can finish while texture and effect loading is still
                // running.
                UpdateSuit(newSuit.Result).Forget();
            } 
            
        }

        /// <summary>
        /// 去掉第一个下划线之后的部分
        /// </summary>
        public string RemoveAfterUnderscore(string input)
        {
            // For example "A_B_C" gives "A"; input without an underscore comes back unchanged.
            int index = input.IndexOf('_');
            if (index != -1)
            {
                return input.Substring(0, index);
            }

            return input;
        }
        
        public string FindCurrentSuitId()
        {
            return _commonDataProxy.GetRolesuitDate();
        }
        
        public bool ShouldSkipUpdate(string currentSuitId)
        {
            // True means skip: either the segment still needs downloading, or the id equals the
            // default daily outfit name.
            return _segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit", false) || currentSuitId.Equals("日常");
        }
        
        private async UniTaskVoid UpdateSuit(GameObject newSuit)
        {
            // The new body is created as a sibling of the current one under the same parent.
            var obj = UnityEngine.Object.Instantiate(newSuit, Character.transform.parent);
                        
            if(IsDisposed || gameObject == null) return;
            
            UnityEngine.Object.Destroy(Character);
            Character = obj;
            // Uses the full stored id, not the trimmed one, so the texture folder is chosen per
            // variant.
            bool isCanceled = await LoadSuitTexture(FindCurrentSuitId(), obj.transform).SuppressCancellationThrow();
            if (isCanceled || IsDisposed || obj == null)
            {
                return;
            }

            //加载换装特效
            
            await LoadSuitEffect(FindCurrentSuitId(), obj.transform).SuppressCancellationThrow();
        }

        private async UniTask LoadSuitTexture(string suitId,Transform body)
        {
            // Only ids with an underscore, i.e. variants, get textures, and only while the segment
            // needs no update.
            if (suitId.Contains("_") &&
                _segmentDownloadProxy.CheckNeedUpdateSegment("combatsuit", false) == false)
            {
                //加载换装

                var color = Finder.Get<RoleSuits>(suitId);
                // Index 0 is the body texture and index 1 the weapon texture; the loop passes i ==
                // 1 as isWeaponTexture.
                var textureNameArr = new []{$"combatsuit.seg/texture/{suitId}/{color.Color}.png", $"combatsuit.seg/texture/{suitId}/{color.Color}_武器.png",};

                for (int i = 0; i < textureNameArr.Length; i++)
                {
                    var assetName = textureNameArr[i];

                    var (isCanceled, texture) = await AppCore.Res.LoadAsync<Texture>(assetName,
                            Token)
                        .AsUniTask(true).SuppressCancellationThrow();
                    
                    // A cancelled or missing texture skips only that entry; the loop goes on to
                    // the next one.
                    if(IsDisposed) return;
                        
                    if (!isCanceled && texture != null && texture.Result != null)
                    {
                        if (body != null)
                        {
                            ApplyTextureToBody(body, texture.Result, i == 1);
                        }
                    }
                }

                if (suitId.Contains("闪电"))
                {
                    await LoadSuitWing(suitId, body);
                }
            }
        }

        private void ApplyTextureToBody(Transform body, Texture texture, bool isWeaponTexture)
        {
            Action<string, Transform> action = (wuqi, childTransform) =>
            {
                // The weapon texture goes only to parts whose name contains the weapon marker. The
                // body texture goes to every other part except those named with "Body" or
                // "MianZhao".
                bool shouldApplyTexture = isWeaponTexture
                    ? childTransform.gameObject.name.Contains(wuqi) // 如果是武器纹理，只应用到武器材质
                    : !childTransform.gameObject.name.Contains("Body") &&
                      !childTransform.gameObject.name.Contains("MianZhao") &&
                      !childTransform.gameObject.name.Contains(wuqi);

                if (shouldApplyTexture)
                {
                    // GetComponent returns null on a matching part without a Renderer, and the
                    // next line would then throw.
                    var renderer = childTransform.GetComponent<Renderer>();
                    for (int ii = 0; ii < renderer.materials.Length; ii++)
                    {
                        renderer.materials[ii].mainTexture = texture;
                    }
                }
            };

            // With several children, child 0 is skipped and parts are matched on "WuQi"; with one
            // child or none, the body transform itself is tested against the other weapon marker.
            if (body.childCount > 1)
            {
                for (int i = 1; i < body.childCount; i++)
                {
                    var childTransform = body.GetChild(i);
                    action?.Invoke("WuQi", childTransform);
                }
            }
            else
            {
                action?.Invoke("武器", body);
            }
        }

        //加载换装特效
        private async UniTask LoadSuitEffect(string suitId, Transform body)
        {
            // Uses the flag stored by Init.
            if (_isShowSuitEffect)
            {
                var roleSuits = Finder.Get<RoleSuits>(suitId);

                // An empty SuitEffect name means this suit has no effect.
                if (roleSuits.SuitEffect == String.Empty) return;
                
                if (ShouldSkipUpdate(suitId)) return;
                
                GameObject newSuit = null;
                // The first tuple element is the cancellation flag, despite its name.
                var (suitEffect, effectResource) = await AppCore.Res
                    .LoadAsync<GameObject>("combatsuit.seg/prefab/suiteffect.prefab", Token)
                    .AsUniTask(true).SuppressCancellationThrow();

                if (IsDisposed) return;
                
                if (!suitEffect && effectResource != null && effectResource.Result != null)
                {
                    newSuit = effectResource.Result;
                    // The effect is parented under a fixed bone path inside the new body.
                    var parent = BaseView.FindObject("pelvis/Spine1/Spine2/ribcage/ZDF_ChiBang_00/ZDF_ChiBang_R_01",body).transform;

                    var eff = UnityEngine.Object.Instantiate(newSuit, parent);

                    var suitEffectWidget = AddWidget<SuitEffectWidget>(eff.transform);
                    
                    // Plays the effect named in the RoleSuits table on the new widget.
                    suitEffectWidget.Playeffect(roleSuits.SuitEffect);
                } 
            }
        }
        
        //加载换装翅膀
        private async UniTask LoadSuitWing(string suitId,Transform body)
        {
            var color = Finder.Get<RoleSuits>(suitId);
            
            // Colours containing 初 have no wing texture, so nothing is loaded for them.
            if (color.Color.Contains("初")) return;
            
            
            var textureName = $"combatsuit.seg/texture/{suitId}/{color.Color}_翅膀.png";
            
            var (isFail, wingTexture) = await AppCore.Res.LoadAsync<Texture>(textureName, Token)
                .AsUniTask(true).SuppressCancellationThrow();
            
            //加载换装翅膀
            
            if (!isFail && wingTexture != null && wingTexture.Result != null && body != null)
            {
                // As in ApplyTextureToBody, child 0 is skipped; only the first material of each
                // matching part is changed.
                for (int i = 1; i < body.childCount; i++)
                {
                    var childTransform = body.GetChild(i);
                    
                        if (childTransform.gameObject.name.Contains("ChiBang_"))
                        {
                            var renderer = childTransform.GetComponent<Renderer>();
                            renderer.materials[0].mainTexture = wingTexture?.Result;
                        }
                }
            }
        }

        /// <summary>
        /// 展示角色
        /// </summary>
        /// <param name="isShowShadows">是否显示投影</param>
        public void ShowCharacter(bool isShowShadows = true, bool isResetAngle = true)
        {
            // The face is always shown; the body steps below run only when Character exists.
            FaceCharacter.SetActive(true);
                
            if (null != Character)
            {
                if (_animancer == null)
                {
                    _animancer = Character.AddComponent<AnimancerComponent>();
                }
                    
                ActivateWeapon(Character);
                Character.SetActive(true);
                // The bullet point is looked up by a full bone path and is found afresh on every
                // call.
                bulletPoint = BaseView.FindObject("pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/子弹点", Character.transform);
            }
                
            SetShadows(isShowShadows);
                
            // Resetting sets both models' local rotation to zero, so earlier turns are undone.
            if (isResetAngle)
            {
                FaceCharacter.transform.localEulerAngles = Vector3.zero;
                if (Character != null) 
                    Character.transform.localEulerAngles = Vector3.zero;
            }
        }

        /// <summary>
        /// 设置阴影是否显示
        /// </summary>
        private void SetShadows(bool isShowShadows)
        {
            // _shadows is null until Init has finished, so calls made before that do nothing.
            if (null != _shadows)
            {
                _shadows.SetActive(isShowShadows);
            }
        }
        
        // 激活武器
        private void ActivateWeapon(GameObject obj)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                var tf = obj.transform.GetChild(i);
                if (tf.name.Contains("WuQi"))
                {

                    weaponObj = tf.gameObject;
                    weaponObj.SetActive(_isShowWeapon);
                    return;
                }
            }
        }

        void SetSkinRender(GameObject obj)
        {

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                var tf = obj.transform.GetChild(i);
                if (tf.name.Contains("HeadOBJ"))
                {
                    renderObject = tf.gameObject;
                    return;
                }
            }

        }

        public float PlayAnima(RoleAnimationType characterAnimationType, string assetUrl, bool isPlay = true, float dadeDuration = 0.25f, FadeMode mode = FadeMode.FromStart)
        {
            if (_spriteAnimaDic==null)
            {
                _spriteAnimaDic = new Dictionary<RoleAnimationType, AnimationClip>();
            }
            // On a cache miss the clip loads synchronously. A failed load returns 0 without
            // caching anything, so the next call tries again.
            if (!_spriteAnimaDic.ContainsKey(characterAnimationType))
            {
                var animationClip = LoadCharacterAnimationClip(assetUrl);
                
                if (animationClip == null || IsDisposed)
                {
                    return 0;
                };
                
                _spriteAnimaDic.Add(characterAnimationType, animationClip);
            }

            // Returns 0 until ShowCharacter has added the body's Animancer component, even when
            // the clip is now cached.
            if (_animancer == null)
            {
                return 0;
            }
            
            if (isPlay)
            {
                // Face and body play the same clip with the same fade and mode, which keeps them
                // in step; the result is the body state's length in seconds.
                _faceAnimancer.Play(_spriteAnimaDic[characterAnimationType], dadeDuration, mode);
                return _animancer.Play(_spriteAnimaDic[characterAnimationType], dadeDuration, mode).Length;
            }
            // With isPlay false the call only warms the cache.
            return 0;
        }


        public AnimationClip LoadCharacterAnimationClip(string animationName)
        {
            // A synchronous load; a null is returned when the asset is not loaded or has no
            // result.
            var assetResolve = AppCore.Res.Load<AnimationClip>(animationName, ReleasePolicy.Default);
            if (!assetResolve.IsLoaded || assetResolve.Result==null)
            {
                return null;
            }
            return assetResolve.Result;
        }
    }
}
