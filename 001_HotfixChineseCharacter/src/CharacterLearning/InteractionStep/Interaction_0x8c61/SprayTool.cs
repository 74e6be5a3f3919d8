/*
 * Implements a draggable spray can. Pressing tilts it to sprayRot and runs the down callback.
 * StartSpray, guarded by _isPlaying, triggers the spray animation once per press and makes each
 * given target disappear. After 0.2 s, the mist effect starts with a looping sound. Releasing,
 * unless isTv, cancels the pending effect, stops the spray and restores oriRot. It then runs the
 * up callback and, in work state, re-enables dragging. In draws the character set through
 * SetCharacter onto the spray mesh, so SetCharacter must come before In. Out and OutGently both
 * stop the spray, and only OutGently hides the tool after it moves away.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class SprayTool : DragToolBaseWidget
    {
        public Texture tex;


        private ILRSCoroutine.CoroutineID _effectCor;


        private Action _upCallback;
        private Action _downCallback;

        //协程
        protected ILRSCoroutine.CoroutineID _sprayCor;

        private bool _isWork;
        private bool _isPlaying;

        public Animator Anim { get; private set; }
        public EffectHolder Effect { get; private set; }
        public ParticleSystem FadeParticle { get; private set; }
        public GameObject EffectObj { get; private set; }
        public SkinnedMeshRenderer Renderer { get; private set; }
        public GameObject OriCharacterObj { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }

        public Vector3 oriRot = new Vector3(0, 180, 0);
        public Vector3 sprayRot = new Vector3(0, 180, -35.581f);

        private Material _fadeEffectMat;
        private Tween _fadeTween;

        private ISObject _refObj;

        protected override void Initialize()
        {
            _refObj = new SObjectInternal();

            // When a texture is given, it is applied to the spray mesh, which is shown in place of
            // the original character object. This happens before base.Initialize.
            if (tex != null)
            {
                Renderer.material.SetTexture("_MainTex", tex);
                Renderer.gameObject.SetActive(true);
                OriCharacterObj.SetActive(false);
            }
            base.Initialize();

            // Multiplying by 1.0f forces float division. For example, 1080×1920 gives 0.5625,
            // which is at most 1, so portrait or square screens use 10. Integer division would
            // give 0 here for any portrait screen. Wider screens keep the inherited distance.
            if (1.0f * Screen.width / Screen.height <= 1.0f)
            {
                inOutDistance = 10f;
            }
        }

        private string _character;

        public void SetCharacter(string character)
        {
            _character = character;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // A destroyed gameObject compares equal to null in Unity, so the sound stop is skipped
            // in that case.
            if (null == gameObject)
            {
                return;
            }
            Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzxiang11703.ogg")?.Stop(false, true);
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
            base.OnDown(eventData);

            dragTrans.localEulerAngles = sprayRot;
            _downCallback?.Invoke();
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            if (!isTv)
            {
                StopWaitToStartEffect();
                StopSpray();
                Effect.Stop();

                if (_isPlaying)
                {
                    Anim.SetTrigger("Up");
                    _isPlaying = false;
                }

                dragTrans.localEulerAngles = oriRot;
            }

            base.OnUp(eventData);
            _upCallback?.Invoke();

            if (_isWork)
            {
                SetInteractable(true);
            }
        }

        public void StartSpray(HitTargetItem target)
        {
            // Only the first call after a press starts the animation and effect, and later calls
            // only remove targets. A null target is allowed.
            if (!_isPlaying)
            {
                Anim.SetTrigger("Spray");
                _isPlaying = true;
                StartEffect();
            }

            if (target != null) target.Disappear();
        }

        private void StartEffect()
        {
            StopWaitToStartEffect();
            _effectCor = ChineseCharacterUtility.StartCor(_refObj, EffectShow());
        }

        private void StopWaitToStartEffect()
        {
            if (_effectCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_effectCor);
            }
        }

        private System.Collections.IEnumerator EffectShow()
        {
            // The 0.2 s delay lets the spray animation begin first. Stop followed by Play restarts
            // the effect from its beginning.
            yield return Coro.Wait(0.2f);
            Effect.Stop();
            Effect.Play();
            Audio.Sound.Play("z_0x8c61.seg/audio/sound/sfxcgxzba03903.ogg", true);
        }

        /// <summary>
        /// Stops both spray sounds and the effect, and sets the Up trigger. Null-conditional calls
        /// skip sounds that have no info.
        /// </summary>
        public void StopSpray()
        {
            Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzba03903.ogg")?.Stop(false, true);
            Effect.Stop();
            Audio.Sound.GetInfo("z_0x8c61.seg/audio/sound/sfxcgxzxiang11703.ogg")?.Stop(false, true);
            Anim.SetTrigger("Up");
            _isPlaying = false;
        }

        public void OutGently(bool isSnap = false)
        {
            // Kills running tweens, disables interaction and silences the spray before moving, so
            // the tool leaves without an active effect.
            dragTrans.DOKill(false);
            SetInteractable(false);
            StopWaitToStartEffect();
            StopSpray();

            if (isSnap)
            {
                dragTrans.Translate(Vector3.up * inOutDistance, Space.World);
                Hide();
            }
            else
            {
                // The 0.5 s linear rise calls Hide in OnComplete. SetLink ties the tween to the
                // gameObject's lifetime.
                dragTrans.DOBlendableMoveBy(Vector3.up * inOutDistance, 0.5f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject)
                    .OnComplete(() =>
                    {
                        Hide();
                    });
            }

            StopHint();
        }

        public override void Out(bool isSnap = false)
        {
            // Stops the hint and spray, then leaves the movement to the base Out.
            StopHint();
            StopWaitToStartEffect();
            StopSpray();

            base.Out(isSnap);
        }

        public override void In(bool isSnap = false)
        {
            base.In(isSnap);

            // Finds the spray-character mesh and adds a texture widget on its
            // "CreatCharacterTexture" child. The widget draws _character into the mesh's _MainTex.
            Transform charTextureTrans = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/喷雾字", transform).transform;
            var widget = this.AddWidget<CreatCharacterTextureWidget>(
                BaseView.FindObject("CreatCharacterTexture", charTextureTrans).transform);
            widget.textureName = "_MainTex";
            widget.Create(_character, charTextureTrans.GetComponent<SkinnedMeshRenderer>(), true);
        }

        protected SprayTool(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // All parts are found by fixed child paths under the tool. RayPoint sits on the
            // nozzle, so hit checks follow the spray direction.
            this.Anim = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压", this.transform).GetComponent<Animator>();
            this.Effect = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/penghu01/penghu02/penghu04/喷雾效果", this.transform).GetComponent<EffectHolder>();
            this.Renderer = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/喷雾字", this.transform).GetComponent<SkinnedMeshRenderer>();
            this.OriCharacterObj = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/象字", this.transform);
            this.dragTrans = this.transform;
            this.rayPoint = BaseView.FindObject("中心父物体/汉字新字教学@喷雾_汉字-口_按压/penghu01/penghu02/penghu04/RayPoint", this.transform).transform;

            this.hintTrans = BaseView.FindObject("中心父物体", this.transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
