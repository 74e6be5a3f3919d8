/*
 * Adds a spray action to a draggable tool. Pressing tilts the tool into a pressing pose and runs
 * the down callback. StartSpray then starts the spray animation, particle effect and sound, and
 * makes the given target disappear. Releasing stops all of these, restores the upright pose, runs
 * the up callback and, in the work state, makes the tool interactable again. In finds the effect's
 * parent, re-shows it and builds the character texture on the spray's text mesh from the string
 * given to SetCharacter, so SetCharacter must come before In. _isPlaying keeps the animation,
 * effect and sound from restarting while a spray is already going.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 喷雾工具组件
    /// </summary>
    public class SprayToolWidget : DragToolBaseWidget
    {
        /// <summary>
        /// 落笔姿势
        /// </summary>
        public Vector3 oriRot = new Vector3(0, 180, 0);

        /// <summary>
        /// 按压喷雾姿势角度
        /// </summary>
        public Vector3 sprayRot = new Vector3(0, 180, -35.581f);

        /// <summary>
        /// 工作状态下的字体纹理
        /// </summary>
        public Texture tex;

        /// <summary>
        /// 特效协程
        /// </summary>
        ILRSCoroutine.CoroutineID _effectCor;

        /// <summary>
        /// Up的回调
        /// </summary>
        private Action _upCallback;

        /// <summary>
        /// Down的回调
        /// </summary>
        private Action _downCallback;

        /// <summary>
        /// Coroutine fields kept alongside the other state.
        /// </summary>
        protected Coroutine _sprayCor;

        /// <summary>
        /// 是否是工作状态
        /// </summary>
        private bool _isWork;

        /// <summary>
        /// 是否正在播放动画
        /// </summary>
        private bool _isPlaying;

        /// <summary>
        /// 喷雾特效
        /// </summary>
        private ParticleSystem _sprayEffect;

        /// <summary>
        /// 特效父节点
        /// </summary>
        private Transform _effectP;

        /// <summary>
        /// 喷雾音效key
        /// </summary>
        private string _sprayAudioKey;

        private string _character;

        /// <summary>
        /// 喷雾工具的动画组件
        /// </summary>
        public Animator anim;

        /// <summary>
        /// 字体替代的renderer
        /// </summary>
        public SkinnedMeshRenderer renderer;

        /// <summary>
        /// 原始喷雾的字体模型
        /// </summary>
        public GameObject oriCharacterObj;

        protected override void Initialize()
        {
            // When a texture is set, the replacement renderer shows it and the original character
            // model is hidden.
            if (tex != null)
            {
                renderer.material.SetTexture("_MainTex", tex);
                renderer.gameObject.SetActive(true);
                oriCharacterObj.SetActive(false);
            }
            base.Initialize();
            // Set after the base initialization so they replace its values: 6 s between idle hints
            // and 7 units of travel for moving in and out.
            hintInterval = 6;
            inOutDistance = 7;
        }


        /// <summary>
        /// 设置字符
        /// </summary>
        /// <param name="character"></param>
        public void SetCharacter(string character)
        {
            _character = character;
        }

        /// <summary>
        /// 设置工作状态
        /// </summary>
        /// <param name="isWork"></param>
        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
        }

        /// <summary>
        /// 设置落笔回调
        /// </summary>
        /// <param name="upCallback"></param>
        public void SetUpCallback(Action upCallback)
        {
            _upCallback = upCallback;
        }


        /// <summary>
        /// 设置按下回调
        /// </summary>
        /// <param name="callback"></param>
        public void SetDownCallback(Action callback)
        {
            _downCallback = callback;
        }

        protected override void OnDown(DragEvent3D obj)
        {
            base.OnDown(obj);
            PlayDown();
            _downCallback?.Invoke();
        }

        protected override void OnUp(DragEvent3D obj)
        {
            // StopSpray with true also hides the effect's parent and stops the spray sound.
            StopSpray(true);
            if(_isPlaying)
            {
                anim.SetTrigger("Up");
                _isPlaying = false;
            }

            base.OnUp(obj);
            // The upright pose is set after the base release handling, so it is the pose the tool
            // ends in.
            dragTrans.localEulerAngles = oriRot;
            _upCallback?.Invoke();
            // Outside the work state, interaction stays as the base release left it.
            if(_isWork)
            {
                SetInteractable(true);
            }
        }


        /// <summary>
        /// 按压特效
        /// </summary>
        public void PlayDown()
        {
            // Only the tool's rotation changes here; effect and sound start in StartSpray.
            dragTrans.localEulerAngles = sprayRot;
        }


        /// <summary>
        /// 结束特效：按压归位
        /// </summary>
        public void PlayUp()
        {
            StopSpray(true);
            if (_isPlaying)
            {
                anim.SetTrigger("Up");
                _isPlaying = false;
            }
            dragTrans.localEulerAngles = oriRot;
        }
            

        /// <summary>
        /// 开始喷雾动作
        /// </summary>
        public void StartSpray(HitTargetItemWidget target, string sprayAudioKey)
        {
            // StartSpray can be called again and again during one press. The animation, effect and
            // sound start only on the first call, but every call makes its target disappear.
            if(!_isPlaying)
            {
                anim.SetTrigger("Spray");
                _isPlaying = true;
                CheckSprayEffect();
                _sprayEffect?.Play();
                // The key is stored so StopSpray can find and stop this sound later.
                _sprayAudioKey = sprayAudioKey;
                Audio.Sound.Play(sprayAudioKey, true);
            }
            target?.Disappear();
        }
        

        /// <summary>
        /// 停止喷雾
        /// </summary>
        /// <param name="isStopEffect"></param>
        public void StopSpray(bool isStopEffect = false)
        {
            // The Up trigger and the stop calls run whether or not a spray is playing.
            anim.SetTrigger("Up");
            _isPlaying = false;
            // Hiding the effect's parent is optional here. CheckSprayEffect is what shows it
            // again.
            if(isStopEffect)
                _effectP?.gameObject.SetActive(false);
            _sprayEffect?.Stop();
            if (_sprayAudioKey != null)
            {
                Audio.Sound.GetInfo(_sprayAudioKey)?.Stop(false, true);
            }
        }

        /// <summary>
        /// 是否放回去
        /// </summary>
        /// <param name="isSnap"></param>
        public void OutGently(bool isSnap = false)
        {
            // Passing false to DOKill stops any move already running without jumping it to its
            // end.
            dragTrans.DOKill(false);
            SetInteractable(false);
            StopSpray(true);
            if (isSnap)
            {
                // With a snap the tool jumps up by inOutDistance and hides at once. Otherwise it
                // moves up over 0.5 s and hides when the move ends.
                dragTrans.Translate(Vector3.up * inOutDistance);
                Hide();
            }
            else
            {
                dragTrans.DOBlendableMoveBy(Vector3.up * inOutDistance, 0.5f).SetEase(Ease.Linear).SetLink(dragTrans.gameObject).OnComplete(() =>
                {
                    Hide();
                });
            }
            StopHint();
        }
        public override void Out(bool isSnap = false)
        {
            // The spray is stopped before the base move out, so no effect or sound keeps running
            // while the tool leaves.
            StopSpray(true);
            base.Out(isSnap);
        }

        public override void In(bool isSnap = false)
        {
            base.In(isSnap);
            // These fixed hierarchy paths must exist under the tool's transform. The effect parent
            // is looked up from this node.
            Transform shapeT = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/penghu01/penghu02/penghu04", transform).transform;
            _effectP = shapeT.Find("药膏喷雾");
            CheckSprayEffect();
            // This stops any spray state and hides the effect's parent again, right after
            // CheckSprayEffect has shown it.
            StopSpray(true);
            Transform textureTrans = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/喷雾字", transform).transform;
            CreatCharacterTextureWidget creatTex = AddWidget<CreatCharacterTextureWidget>(BaseView.FindObject("CreatCharacterTexture", textureTrans).transform);
            creatTex.textureName = "_MainTex";
            // The texture is built from _character, so SetCharacter must be called before In.
            creatTex.Create(_character, textureTrans.GetComponent<SkinnedMeshRenderer>(), true);
        }

        /// <summary>
        /// 检查是否已找到喷雾特效
        /// </summary>
        private void CheckSprayEffect()
        {
            // The particle system is looked up only once, from the first child of the effect
            // parent, and is stopped together with its children so it does not play on its own.
            if(null == _sprayEffect && _effectP != null && _effectP.childCount > 0)
            {
                _sprayEffect = _effectP.GetChild(0).GetComponent<ParticleSystem>();
                _sprayEffect.Stop(true);
            }
            // Every call re-activates the effect parent when one has been found.
            _effectP?.gameObject.SetActive(true);
        }

        //找元素赋值的初始化找元素函数
        protected override void InitFinder()
        {
            base.InitFinder();
            // The tool expects a fixed child layout: the animated model is the first child's first
            // child, and the model's children at indexes 1 and 3 are the replacement renderer and
            // the original character.
            anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
            var model = anim.transform;
            renderer = model.GetChild(1).GetComponent<SkinnedMeshRenderer>();
            oriCharacterObj = model.GetChild(3).gameObject;
            dragTrans = transform;
            rayPoint = BaseView.FindObject("penghu01/penghu02/penghu04/RayPoint", model).transform;
            hintTrans = transform.GetChild(0);
        }

        protected SprayToolWidget(Transform transform) : base(transform)
        {
        }
    }
}
