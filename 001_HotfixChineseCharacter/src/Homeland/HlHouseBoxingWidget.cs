/*
 * Runs a punching-bag toy. When unlocked it registers with HouseProxy, and normal-state setup
 * caches its animator, sprite points, sit trigger, face mesh and empty face caches. PutSprite
 * seats a sprite and starts PlayAttackCor, which repeats attack, hit effect, sound, hit trigger
 * and face change while counting hits. On the third hit, AutoMove drops the sprite at the fall
 * point and removes the coroutine. SetFace steps the bag's face through FaceType, loading each
 * texture and effect on first use via LoadFace, and RevertSpriteByDrag stops the loop when the
 * sprite is dragged off.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;
using static ILRuntime.Redstone.SGlobal;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBoxingWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Declaration order is the face cycle: SetFace increments the value and wraps from
        /// FaceType.不屑 back to FaceType.超开心.
        /// </summary>
        public enum FaceType
        {
            超开心,
            开心,
            沮丧,
            尴尬,
            不屑
        }
        private Animator _animator;
        private Transform _spritePoint;
        private Transform _spriteFallPoint;
        private GameObject _sitTriggerObj;
        private SkinnedMeshRenderer _changeFaceMesh;
        private MaterialPropertyBlock _faceMatBlock;
        /// <summary>
        /// Hits landed by the current sprite; reset to 0 whenever the sprite leaves.
        /// </summary>
        private int _hitTime;
        /// <summary>
        /// Starts at FaceType.超开心 (value 0), so the first hit shows FaceType.开心. It is not reset
        /// when a sprite leaves, so the next sprite continues the cycle.
        /// </summary>
        private FaceType _faceType;
        /// <summary>
        /// Filled only by a successful LoadFace; a missing key means the face still has to be
        /// loaded.
        /// </summary>
        private Dictionary<FaceType, Texture> _faceDic;
        /// <summary>
        /// LoadFace stores the effect holder before checking the texture, so a face can have an
        /// effect entry without a texture.
        /// </summary>
        private Dictionary<FaceType, GameObject> _faceEffectDic;
        /// <summary>
        /// Found only when FaceType.不屑 is first loaded, and shown only while that face is active.
        /// </summary>
        private GameObject _buXieSheTouEffect;
        private CoroutineID _attckCoroutineId;
        private HlHouseSpriteWidget _currentSprite;
        private GameObject _boxingEffect;

        protected HlHouseBoxingWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (!_isLock)
            {
                HouseProxy.AddToolMissionFurniture(this);
                HouseProxy.boxingWidget = this;
                _checkBoxCollider = FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_拳击沙袋_无进度条", transform).GetComponent<BoxCollider>();
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_attckCoroutineId != null)
            {
                CurrentScene.Coroutine.Remove(_attckCoroutineId);
            }
        }
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Null until SetNormalState has run.
            if (_sitTriggerObj != null)
            {
                _sitTriggerObj.SetActive(isCanInteractive);
            }

        }

        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                _tag = FindObject("标签", transform);
                AddTagInteractive();
                _animator = FindObject("正常/汉字@拳击沙袋_NOani_0", transform).GetComponent<Animator>();
                _spritePoint = FindObject("正常/玩耍区_玩耍道具_拳击沙袋|精灵点位", transform).transform;
                _sitTriggerObj = FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_拳击沙袋_无进度条", transform);
                _changeFaceMesh = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh", transform).GetComponent<SkinnedMeshRenderer>();
                _spriteFallPoint = FindObject("正常/玩耍区_玩耍道具_拳击沙袋_落地点位", transform).transform;
                _faceMatBlock = new MaterialPropertyBlock();
                _faceDic = new Dictionary<FaceType, Texture>();
                _faceEffectDic = new Dictionary<FaceType, GameObject>();
            }
            await base.SetNormalState().SuppressCancellationThrow();
        }
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            // The tool tip for this sprite point is placed at the fall point, where AutoMove will
            // drop the sprite.
            HouseProxy.SetToolTipPosByName(_spritePoint.name, _spriteFallPoint.position);
            _currentSprite = sprite;
            _sitTriggerObj.SetActive(false);
            _currentSprite.transform.SetParent(_spritePoint);
            _currentSprite.transform.LocalIdentity();
            _currentSprite.ShowShadow();

            _attckCoroutineId = CurrentScene.Coroutine.Add(CurrentScene, PlayAttackCor());
        }
        private IEnumerator PlayAttackCor()
        {
            // The hit effect is looked up and its holder shown once, on the first attack.
            if (_boxingEffect == null)
            {
                _boxingEffect = FindObject("正常/汉字@拳击沙袋_NOani_0/通用受击02_Holder", transform);
                App.Main.EffectManager.ShowHolders(_boxingEffect.name, _boxingEffect);
            }
            // This first attack's duration times every later attack, too; the later
            // PlayFinalAttack calls' return values are not read.
            var attackTime = _currentSprite.PlayFinalAttack();
            while (true)
            {
                // The hit lands 23% into the attack and the rest is waited after it. With
                // attackTime 2 s, the effect fires at 0.46 s, idle starts at 2.0 s, and the next
                // attack starts at 3.0 s.
                yield return Coro.Wait(attackTime * 0.23f);
                // Switching the effect off and on again restarts it on every hit.
                _boxingEffect.SetActive(false);
                _boxingEffect.SetActive(true);
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01093.ogg");
                _animator.SetTrigger("挨揍");
                SetFace();
                yield return Coro.Wait(attackTime * 0.77f);
                //attackTime后播放待机动画
                _currentSprite.PlayIdle(0.25f);
                _hitTime++;
                // The third hit ends the session; AutoMove removes this coroutine by its stored
                // ID.
                if (_hitTime >= 3)
                {
                    AutoMove();
                }
                else
                {
                    yield return Coro.Wait(1);//等待1秒后播放下次攻击动作
                    _currentSprite.PlayFinalAttack();
                }
            }
        }
        private void SetFace()
        {
            // The outgoing face's effect is hidden, if it was ever loaded.
            if (_faceEffectDic.ContainsKey(_faceType))
                _faceEffectDic[_faceType].SetActive(false);
            if (_faceType == FaceType.不屑)
            {
                _buXieSheTouEffect.SetActive(false);
                _faceType = FaceType.超开心;
            }
            else
            {
                _faceType++;
            }
            // On a failed load the method returns before the property block is applied, so the
            // mesh keeps its previous face. _faceType has already advanced, so the next hit tries
            // the following face.
            if (!_faceDic.ContainsKey(_faceType))
            {
                if (!LoadFace()) return;
            }
            _faceMatBlock.SetTexture("_MainTex", _faceDic[_faceType]);
            _faceEffectDic[_faceType].SetActive(true);
            if (_faceType == FaceType.不屑)
            {
                _buXieSheTouEffect.SetActive(true);
            }
            // The property block carries the face texture onto the mesh without editing the shared
            // material.
            _changeFaceMesh.SetPropertyBlock(_faceMatBlock);
        }

        private bool LoadFace()
        {
            IRes<Texture> texture;
            // The default branch serves FaceType.不屑 and also fetches and shows its extra effect
            // holder.
            switch (_faceType)
            {
                case FaceType.超开心:
                    texture = AppCore.Res.Load<Texture>("homelandspritehouse.seg/texture/garden/沙袋表情_超开心.png");
                    _faceEffectDic[_faceType] = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_超开心_Holder", transform);
                    break;
                case FaceType.开心:
                    texture = AppCore.Res.Load<Texture>("homelandspritehouse.seg/texture/garden/沙袋表情_开心.png");
                    _faceEffectDic[_faceType] = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_开心_Holder", transform);
                    break;
                case FaceType.沮丧:
                    texture = AppCore.Res.Load<Texture>("homelandspritehouse.seg/texture/garden/沙袋表情_沮丧.png");
                    _faceEffectDic[_faceType] = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_沮丧_Holder", transform);
                    break;
                case FaceType.尴尬:
                    texture = AppCore.Res.Load<Texture>("homelandspritehouse.seg/texture/garden/沙袋表情_尴尬.png");
                    _faceEffectDic[_faceType] = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_尴尬_Holder", transform);
                    break;
                default:
                    texture = AppCore.Res.Load<Texture>("homelandspritehouse.seg/texture/garden/沙袋表情_不屑.png");
                    _faceEffectDic[_faceType] = FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_不屑_Holder", transform);
                    _buXieSheTouEffect = FindObject("正常/汉字@拳击沙袋_NOani_0/沙袋_1/沙袋_2/沙袋_3/沙袋表情特效_不屑_舌头_Holder", transform);
                    App.Main.EffectManager.ShowHolders(_buXieSheTouEffect.name, _buXieSheTouEffect);
                    break;
            }
            // The texture is used only if it is already loaded and the widget is still alive.
            // Otherwise nothing is cached, and the load is tried again when this face comes round.
            if (!texture.IsLoaded || IsDisposed)
            {
                return false;
            }
            _faceDic.Add(_faceType, texture.Result);
            App.Main.EffectManager.ShowHolders(_faceEffectDic[_faceType].name, _faceEffectDic[_faceType]);
            if (_faceType == FaceType.超开心)
            {
                // For FaceType.超开心, two glow objects inside the effect are turned off; they are
                // looked up after ShowHolders has run for that holder.
                FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_超开心_Holder/通用开心特效01(Clone)/effect/Eff_glow", transform).SetActive(false);
                FindObject("正常/汉字@拳击沙袋_NOani_0/换表情mesh/沙袋表情特效_超开心_Holder/通用开心特效01(Clone)/effect/Eff_glow add 1", transform).SetActive(false);
            }

            return true;
        }

        public void AutoMove()
        {
            // Only acts while a sprite is present, so a repeated call does nothing.
            if (_currentSprite != null)
            {
                _currentSprite.ExitSitState(_spriteFallPoint.position, true);
                _sitTriggerObj.SetActive(true);
                CurrentScene.Coroutine.Remove(_attckCoroutineId);
                _currentSprite = null;
                _hitTime = 0;
            }
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            _sitTriggerObj.SetActive(true);
            // Stops the attack loop and resets the count whether or not a sprite is still held;
            // PlayIdle(0f) switches the sprite to idle with no blend.
            CurrentScene.Coroutine.Remove(_attckCoroutineId);
            if (_currentSprite != null)
            {
                _currentSprite.PlayIdle(0f);
                _currentSprite = null;
            }
            _hitTime = 0;
        }
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2);
            // SetNewState runs 0.1 s later on the scene timer; 0.6 is returned immediately.
            CurrentScene.Time.AddTimeout(CurrentScene, SetNewState, 0.1f);
            return 0.6f;
        }
    }
}
