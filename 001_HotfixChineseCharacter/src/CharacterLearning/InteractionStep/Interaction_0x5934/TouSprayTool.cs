/*
 * Drives a draggable spray tool. Pressing it tilts it to a spray angle and fires the down
 * callback. Releasing it stops the spray, restores the resting angle and fires the up callback.
 * StartSprayEffect runs a coroutine that triggers the spray animation, waits 0.2 s, then restarts
 * the particle holder and a looping sound; StopSprayEffect cancels that coroutine and silences
 * both. InitFinder resolves the child objects. Init must then run before In, because In moves the
 * tool back to the position Init records. SetCharacter must also precede In, since In builds the
 * character texture from that string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{

    public class TouSprayTool : DragToolBaseWidget
    {
        /// <summary>
        /// When set before Init, this texture replaces the main texture of the spray renderer, and
        /// the spray-word object is shown in place of the original character object.
        /// </summary>
        public Texture tex;
        public Animator Anim { get; private set; }
        public ParticleSystem Effect { get; private set; }
        public ParticleSystem FadeParticle { get; private set; }

        public EffectHolder EffectObj { get; private set; }

        public SkinnedMeshRenderer Renderer { get; private set; }
        public GameObject OriCharacterObj { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }
        /// <summary>
        /// Resting rotation, applied to DragTrans on release and before the tool leaves at the end
        /// of the step.
        /// </summary>
        public Vector3 oriRot = new Vector3(-20, 180, 0);
        /// <summary>
        /// Tilted rotation applied on press so the nozzle points at the target.
        /// </summary>
        public Vector3 sprayRot = new Vector3(0, 180, -35.581f);
        /// <summary>
        /// Handle of the EffectPlay coroutine, kept so StopSprayEffect can cancel a pending delayed
        /// start.
        /// </summary>
        private CoroutineID _effectWaitToEndCor;
        private Action _upCallback;
        private Action _downCallback;
        protected CoroutineID _sprayCor;
        private bool _isWork;
        /// <summary>
        /// Lets EffectPlay fire the "Spray" trigger only when the tool is not already playing; both
        /// StartSprayEffect and StopSprayEffect clear it.
        /// </summary>
        private bool _isPlaying;
        private Material _fadeEffectMat;
        private Tween _fadeTween;

        public void Init()
        {
            EffectObj.Stop();
            // With no texture assigned, the renderer and both character objects are left as the
            // scene set them.
            if (tex != null)
            {
                Renderer.material.SetTexture("_MainTex", tex);
                Renderer.gameObject.SetActive(true);
                OriCharacterObj.SetActive(false);
            }

            // The local position captured here is the resting spot that In returns the tool to.
            _oripos = DragTrans.localPosition;
        }

        private DragEvent3D _drag;

        public NoOperationHintControlWidget _hintControl;

        private Vector3 _oripos;
        private string _character;

        public void SetCharacter(string character)
        {
            _character = character;
        }

        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
        }

        public void SetUpCallback(Action upCallback)
        {
            _upCallback = upCallback;
        }

        public void SetDownCallback(Action callback)
        {
            _downCallback = callback;
        }

        protected override void OnDown(DragEvent3D eventData)
        {
            DragTrans.localEulerAngles = sprayRot;
            _downCallback?.Invoke();
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            // The effect is stopped before the rotation is restored and the up callback runs, so
            // the callback always sees the spray already off.
            StopSprayEffect();
            DragTrans.localEulerAngles = oriRot;
            _upCallback?.Invoke();
            if (_isWork)
            {
                //目的是为了解决功能引导重新触发OnUp
                eventData.enabled = true;
            }
        }

        /// <summary>
        /// Disables the tool root's collider so it no longer takes touches; the automatic TV path
        /// uses this once the spray starts.
        /// </summary>
        public void CloseCollider()
        {
            Collider coll = DragTrans.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = false;
            }
        }

        public void StartSprayEffect()
        {
            _isPlaying = false;
            _effectWaitToEndCor = ChineseCharacterUtility.StartCor(RefSObject, EffectPlay());
        }

        public void StopSprayEffect()
        {
            // If StartSprayEffect has never run there is no handle, and only the sound, particles
            // and animation are reset.
            if (_effectWaitToEndCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_effectWaitToEndCor);
            }

            // Stops the looping spray sound through its existing playback info, if one exists.
            Audio.Sound.GetInfo("z_0x5934.seg/audio/sound/sfxcgxzba03903.ogg")?.Stop();
            EffectObj.Hide();
            Anim.SetTrigger("Up");
            _isPlaying = false;
        }

        /// <summary>
        /// 特效播放
        /// </summary>
        private IEnumerator EffectPlay()
        {
            if (!_isPlaying)
            {
                Anim.SetTrigger("Spray");
                _isPlaying = true;
            }

            // The 0.2 s wait lets the spray animation begin before particles and sound start.
            yield return Coro.Wait(0.2f);
            // Hiding first restarts the particle holder from the beginning, even if a previous
            // burst is still running.
            EffectObj.Hide();
            EffectObj.Play();
            Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxzshou00303.ogg");
            // An existing playback of the looping sound is reused; only when none exists is a new
            // looping playback started.
            var info = Audio.Sound.GetInfo("z_0x5934.seg/audio/sound/sfxcgxzba03903.ogg");
            if (info != null)
            {
                info.Play();
            }
            else
            {
                Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxzba03903.ogg", true);
            }
        }

        /// <summary>
        /// Moves the tool 8 world units up, either linearly over 0.5 s or at once when snapping,
        /// then deactivates the whole tool object.
        /// </summary>
        public void OutGently(bool isSnap = false)
        {
            DragTrans.DOKill();
            if (_drag != null)
            {
                _drag.enabled = true;
            }
            if (isSnap)
            {
                DragTrans.Translate(Vector3.up * 8f, Space.World);
                gameObject.SetActive(false);
            }
            else
            {
                DragTrans.DOBlendableMoveBy(Vector3.up * 8f, 0.5f).SetEase(Ease.Linear)
                    .SetLink(gameObject).OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    });
            }

            _hintControl.StopHint();
        }

        /// <summary>
        /// Moves the tool 8 world units up and disables dragging. Unlike OutGently, the object
        /// stays active, so In can bring it back.
        /// </summary>
        public void Out(bool isSnap = false)
        {
            _hintControl?.StopHint();

            DragTrans.DOKill();
            if (_dragCtrl != null)
            {
                _dragCtrl.enabled = false;
            }

            if (isSnap)
            {
                DragTrans.Translate(Vector3.up * 8f, Space.World);
            }
            else
            {
                // InBack with overshoot 2 dips the tool slightly before it rises away.
                DragTrans.DOBlendableMoveBy(Vector3.up * 8f, 0.5f).SetEase(Ease.InBack, 2f)
                    .SetLink(DragTrans.gameObject);
            }
        }

        /// <summary>
        /// Dragging stays disabled after the tool comes back; callers enable it with
        /// SetInteractable once the entry tween has had time to finish.
        /// </summary>
        public void In(bool isSnap = false)
        {
            _hintControl?.StartHint();
            DragTrans.gameObject.SetActive(true);
            if (_dragCtrl != null)
            {
                _dragCtrl.enabled = false;
            }

            if (isSnap)
            {
                DragTrans.localPosition = _oripos;
            }
            else
            {
                Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxztou05802.ogg", false);
                // Tweens back to the Init position over 0.5 s with an elastic settle.
                DragTrans.DOLocalMove(_oripos, 0.5f).SetEase(Ease.OutElastic, 0.5f, 0.31f)
                    .SetLink(DragTrans.gameObject);
            }

            // Each call adds a CreatCharacterTextureWidget and renders the current character onto
            // the spray-word renderer's main texture.
            Transform characterTf = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/喷雾字", transform).transform;

            var createCharacterWidget = AddWidget<CreatCharacterTextureWidget>(BaseView.FindObject("CreatCharacterTexture", characterTf.transform).transform);
            createCharacterWidget.textureName = "_MainTex";
            createCharacterWidget.Create(_character, characterTf.GetComponent<SkinnedMeshRenderer>(), true);
        }

        public void SetInteractable(bool enable)
        {
            if (_dragCtrl != null)
            {
                _dragCtrl.enabled = enable;
            }
        }

        protected TouSprayTool(Transform transform) : base(transform)
        {
        }


        /// <summary>
        /// Both the public properties and the lower-case fields inherited from DragToolBaseWidget
        /// are pointed at the same objects, so this class and its base act on one transform and ray
        /// point.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压", transform).GetComponent<Animator>();
            EffectObj = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/penghu01/penghu02/penghu04/药膏喷雾", transform)
                .GetComponent<EffectHolder>();
            Renderer = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/喷雾字",transform).GetComponent<SkinnedMeshRenderer>();
            OriCharacterObj = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/象字", transform);
            DragTrans = transform;
            dragTrans = transform;
            rayPoint =
                BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/penghu01/penghu02/penghu04/RayPoint", transform).transform;
            hintTrans = BaseView.FindObject("中心父物体", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
