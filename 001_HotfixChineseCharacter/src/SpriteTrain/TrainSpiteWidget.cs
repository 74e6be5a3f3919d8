/*
 * Drives a sprite's Animator from per-sprite animation clips. SetSpriteAnimator loads one shared
 * controller and wraps it in an AnimatorOverrideController. It then loads fourteen sprite-specific
 * clips one after another through GetSpriteAnimation, which puts each clip into the override slots
 * and records its length. The Animator gets the override controller only after every load
 * finishes. Initialize must run first, since it fetches the Animator and creates the length table
 * that the other methods use.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TrainSpiteWidget : SpriteBaseWidget
    {
        private Animator _animator;

        /// <summary>
        /// Clip length in seconds for each animation type; an entry exists only for clips that
        /// loaded, so the table is empty until SetSpriteAnimator runs.
        /// </summary>
        private Dictionary<SpriteAnimationType, float> _clipLengths;

        /// <summary>
        /// Holds the last trigger passed to PlaySpriteAnimation; nothing here clears it when that
        /// animation ends.
        /// </summary>
        private AnimationTrigger _currentSpiritAnimation;
        public AnimationTrigger CurrentSpiritAnimation => _currentSpiritAnimation;

        protected TrainSpiteWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _animator = transform.GetComponent<Animator>();
            _clipLengths = new();
        }
        
        /// <summary>
        /// Falls back to the widget's own transform when no head transform is set.
        /// </summary>
        public Transform GetSpriteHeadPos()
        {
            if (HeadTran != null)
            {
                return HeadTran;
            }

            return transform;
        }

        /// <summary>
        /// Returns a world position; the Vector3.zero fallback is the world origin, so callers
        /// cannot tell it apart from a mouth that really sits there.
        /// </summary>
        public Vector3 GetSpriteMouthPos()
        {
            if (MouthTransform != null)
            {
                return MouthTransform.position;
            }
            
            return  Vector3.zero;
        }

        /// <summary>
        /// Returns 0 after logging for any type whose clip was never loaded or failed to load.
        /// </summary>
        public float GetAnimationLength(SpriteAnimationType type)
        {
            if (_clipLengths.ContainsKey(type))
            {
                return _clipLengths[type];
            }
            else
            {
                Log.Error($"当前动作类型不存在:{type.ToString()}");
            }

            return 0;
        }

        public void PlaySpriteAnimation(AnimationTrigger trigger)
        {
            _currentSpiritAnimation = trigger;
            // The trigger name is the enum member name, so the controller's trigger parameters
            // must use exactly those names.
            _animator.SetTrigger(trigger.ToString());
        }

        public async UniTask SetSpriteAnimator(string spriteId)
        {
            // Uses the widget's own Token for cancellation.
            await SetSpriteAnimator(spriteId, Token);
        }

        public async UniTask SetSpriteAnimator(string spriteId, CancellationToken token)
        {
            var spriteAnim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("spritetraincommon.seg/animator/sprite_train.controller", token);
            // The widget can be disposed while the load is awaited; returning here keeps a
            // disposed widget's Animator untouched.
            if (IsDisposed) return;
            // If the load gives no handle, the Animator keeps whatever controller it already had.
            if (spriteAnim == null)
            {
                return;
            }
            
            var tdProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var overAnimator = new AnimatorOverrideController(spriteAnim.Result);

            //通用_待机
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.通用_待机, token);

            //训练_跳跃_1预备
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_跳跃_1预备,token);

            //训练_跳跃_2过度
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_跳跃_2过度,token);

            //训练_跳跃_3降落
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_跳跃_3降落,token);

            //通用_走路
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.通用_走路,token);
            
            //通用_开心反馈2
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.通用_开心反馈2,token);

            //通用_沮丧
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.通用_沮丧,token);

            //训练_吃东西
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_吃东西,token);
            
            //训练_魔法
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_魔法,token);

            //训练_击晕
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_击晕,token);
            
            //训练_玩球
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_玩球,token);
            
            //训练_跳舞1
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_跳舞1,token);

            //训练_喷东西
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.训练_喷东西,token);
            
            //战斗_跑步
            await GetSpriteAnimation(overAnimator, tdProxy, spriteId, SpriteAnimationType.战斗_跑步,token);

            // Checked again because the clip loads took time; the Animator never sees a partly
            // filled override controller.
            if (IsDisposed) return;
            _animator.runtimeAnimatorController = overAnimator;
        }

        public async UniTask GetSpriteAnimation(AnimatorOverrideController overAni, TableDataProxy tableDataProxy, string spriteId,
            SpriteAnimationType animationType)
        {
            await GetSpriteAnimation(overAni, tableDataProxy, spriteId, animationType, Token);
        }
        
        public async UniTask GetSpriteAnimation(AnimatorOverrideController overAni, TableDataProxy tableDataProxy, string spriteId,
            SpriteAnimationType animationType, CancellationToken token)
        {
            // With a type ID of "a1" and a type name of "cat", the walking type resolves to
            // "a1.seg/animation/cat_通用_走路.anim", where the enum member name forms the suffix.
            var clip = await AppCore.Res.LoadAsync<AnimationClip>(string.Format("{0}.seg/animation/{1}_{2}.anim",
                tableDataProxy.GetSpriteTypeID(spriteId),
                tableDataProxy.GetSpriteTypeName(spriteId), animationType), token);
            
            if (IsDisposed) return;
            // A missing clip leaves the base controller's clip in that slot and records no length.
            if (clip?.Result != null)
            {
                // The override key is built from the name marker plus the type name, so the base
                // clips must be named in that form. The same assignment repeats for every base
                // clip that carries the marker.
                for (int i = 0; i < overAni.animationClips.Length; i++)
                {
                    if (overAni.animationClips[i].name.Contains("太一"))
                    {
                        overAni["太一_"+animationType] = clip.Result;
                    }
                    else if (overAni.animationClips[i].name.Contains("小嘀嗒"))
                    {
                        overAni["小嘀嗒_"+animationType] = clip.Result;
                    }
                }
               
                // Uses the indexer, so calling SetSpriteAnimator again on one widget replaces the
                // stored length for a type already present.
                _clipLengths[animationType] = clip.Result.length;
            }
        }
    }
}
