/*
 * Gives a sprite widget lookups into its own transform hierarchy, its animation clips and its
 * animation sounds. Mouth and head anchor nodes are found by name with a recursive search and
 * cached once found. Clip lengths are read from the Animator picked up in InitFinder. Animation
 * sounds come from one of two proxies, are cached per animation type in a dictionary that
 * OnDispose clears, and are played through the audio system with a cap on simultaneous instances.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Animations;
using Object = UnityEngine.Object;
using XPI;
using static XPI.Aud;
namespace Hotfix.ChineseCharacter
{
    public class SpriteBaseWidget : BaseWidget
    {
        /// <summary>
        /// Loaded clip per animation type. Both PlayAnimationSound overloads create it lazily on
        /// the first sound request and share it.
        /// </summary>
        private Dictionary<SpriteAnimationType, AudioClip> _spriteAnimaSoundDic;

        private Transform _mouthTrans;
        private Transform _headTran;

        public Animator SpriteAnimator { get; private set; }

        /// <summary>
        /// Tries the names Zui_Down, head, then Head, stopping at the first hit, which is cached.
        /// When none exists it logs and returns the widget's own transform without caching it, so
        /// every later access repeats the search and the log.
        /// </summary>
        public Transform MouthTransform
        {
            get
            {
                if (_mouthTrans == null)
                {
                    _mouthTrans = GetTransform(transform, "Zui_Down");
                }

                if (_mouthTrans == null)
                {
                    _mouthTrans = GetTransform(transform, "head");
                }

                if (_mouthTrans == null)
                {
                    _mouthTrans = GetTransform(transform, "Head");
                }
                
                if (_mouthTrans == null)
                {
                    Log.Error(transform.name + "未找到目标mouth点");
                    return transform;
                }

                return _mouthTrans;
            }
        }

        /// <summary>
        /// Uses the same lookup as MouthTransform but checks Head before head. A found node is
        /// cached; a miss falls back to the root transform and is searched for again on the next
        /// access.
        /// </summary>
        public Transform HeadTran
        {
            get
            {
                if (_headTran == null)
                {
                    _headTran = GetTransform(transform, "Head");
                }

                if (_headTran == null)
                {
                    _headTran = GetTransform(transform, "head");
                }
                
                if (_headTran == null)
                {
                    Log.Error(transform.name + "没有找到对应的head节点！！");
                    return transform;
                }

                return _headTran;
            }
        }

        protected SpriteBaseWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // This may be null when the root has no Animator; GetClipLengthByName checks for that.
            SpriteAnimator = gameObject.GetComponent<Animator>();
        }

        /// <summary>
        /// Returns the length in seconds of the first controller clip whose name contains clipName.
        /// It returns 0 when there is no Animator, no name or no match. For example, "idle" matches
        /// a clip named "Cat_idle_loop" if that clip comes first in the array.
        /// </summary>
        public float GetClipLengthByName(string clipName)
        {
            if (SpriteAnimator == null)
                return 0;

            if (clipName == null)
                return 0;

            var animationClips = SpriteAnimator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < animationClips.Length; i++)
            {
                if (animationClips[i].name.Contains(clipName))
                {
                    return animationClips[i].length;
                }
            }

            return 0;
        }

        /// <summary>
        /// Checks target's direct children first, then recurses into each child in order and
        /// returns the first match, or null. Because each branch is searched fully before the next,
        /// a deep match under an earlier child wins over a shallower match under a later one.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            Transform child = target.Find(childName);
            if (child != null)
            {
                return child;
            }
            
            Transform grandSonTransform = default;
            for (int i = 0; i < target.childCount; i++)
            {
                child = target.GetChild(i);
                grandSonTransform = GetTransform(child, childName);
                if (grandSonTransform != null)
                {
                    return grandSonTransform;
                }
            }

            return null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Drops cached clips; the null check covers a widget that never played a sound.
            _spriteAnimaSoundDic?.Clear();
        }

        public string GetSpriteAnimationClipPath(string spriteId, SpriteAnimationType animationType)
        {
            string segment = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy))
                .GetSpriteTypeID(spriteId);
            string spriteTypeName =
                AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetSpriteTypeName(spriteId);
            // Example: type ID "12", type name "Cat" and animationType Walk give
            // "12.seg/animation/Cat_Walk.anim".
            return $"{segment}.seg/animation/{spriteTypeName}_{animationType}.anim";
        }
        
        /// <summary>
        /// Empty hook for subclasses to override; on this class the call does nothing.
        /// </summary>
        public virtual void SetGreyMaterial()
        {
        }
        
        /// <summary>
        /// Loads the clip the first time this type is requested, then plays it with at most one
        /// instance allowed at a time. isHomeland chooses which proxy supplies the clip.
        /// </summary>
        public async void PlayAnimationSound(SpriteAnimationType type, string spriteId,bool isHomeland = false)
        {
            _spriteAnimaSoundDic ??= new Dictionary<SpriteAnimationType, AudioClip>();

            if (!_spriteAnimaSoundDic.ContainsKey(type))
            {
                AudioClip audioClip;
                if (isHomeland)
                {
                   var (success, clip) = await AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy))
                                    .GetSpriteAnimationSoundAudioClip(spriteId, type)
                        .SuppressCancellationThrow(); 
                    // A cancelled load yields a null clip, so this one check returns on
                    // cancellation, on a failed load and when the widget was disposed during the
                    // await.
                    if (clip == null || IsDisposed)return;
                    audioClip = clip;
                }
                else
                {
                  var (success,clip) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy))
                                    .GetSpriteAnimationSoundAudioClip(spriteId, type , null)
                        .SuppressCancellationThrow();
                       if (clip == null || IsDisposed)return;
                       audioClip  =  clip;
                }
              
                _spriteAnimaSoundDic.TryAdd(type, audioClip);
            }

            try
            {
                // Playback errors are logged here instead of escaping the async void method.
                Audio.Sound.Play(_spriteAnimaSoundDic[type].name, _spriteAnimaSoundDic[type], new PlayOptions()
                {
                    MaxNumAllowed = 1,
                    MaxNumPlayStrategy = MaxNumPlayStrategy.NoPlay
                });
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
            }
        }
        
        /// <summary>
        /// Uses the same load-and-cache path as the public overload, but playback allows up to four
        /// overlapping instances and sets no strategy for reaching that limit.
        /// </summary>
        protected async void PlayAnimationSound(SpriteAnimationType type, string spriteId,int max, bool isHomeland = false)
        {
            _spriteAnimaSoundDic ??= new Dictionary<SpriteAnimationType, AudioClip>();

            if (!_spriteAnimaSoundDic.ContainsKey(type))
            {
                AudioClip audioClip;
                if (isHomeland)
                {
                    var (success, clip) = await AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy))
                                    .GetSpriteAnimationSoundAudioClip(spriteId, type)
                        .SuppressCancellationThrow(); 
                    // As above, a cancelled load leaves clip null, so this also returns on
                    // cancellation.
                    if (IsDisposed || clip == null)return;
                    audioClip = clip;
                }
                else
                {
                    var (success,clip) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy))
                                    .GetSpriteAnimationSoundAudioClip(spriteId, type, null)
                        .SuppressCancellationThrow();
                    if (IsDisposed || clip == null)return;
                    audioClip  =  clip;
                }
              
                // TryAdd, because an overlapping call may already have cached this type during the await.
                _spriteAnimaSoundDic.TryAdd(type, audioClip);
            }

            try
            {
                Audio.Sound.Play(_spriteAnimaSoundDic[type].name, _spriteAnimaSoundDic[type],
                    new PlayOptions { MaxNumAllowed = 4 });
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
            }
        }
    }
}
