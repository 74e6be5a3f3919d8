/*
 * A pooled cloud item that moves along lines or paths, switches between two loaded textures, tints
 * its text label, and reports hits and the crossing of an x threshold through callbacks.
 * InitFinder locates the animator, collider, skinned mesh and change effect. Initialize then
 * captures the start position, the material instance and the label color, wires a box trigger to
 * OnTriggerEnter and loads the textures. SetGetHitCallback arms the collider and sets the label,
 * and a matching trigger calls back once and disarms it. ResetItem restores the label color, hides
 * the effect and returns the cloud to its start position.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class CloudControl : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Filled by LoadCloudTex and indexed by SetCloudState, so only states 0 and 1 are valid.
        /// </summary>
        public Texture[] cloudTexes;

        public Transform CloudTrans { get; private set; }
        public Animator CloudAnim { get; private set; }
        public Collider Coll { get; private set; }
        public SkinnedMeshRenderer Renderer { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        public GameObject HideEffect { get; private set; }
        public GameObject DisapearEffect { get; private set; }

        public Color hitColor;
        private Color _oriColor;

        public TextMeshPro characterTmp;
        private Material _mat;
        private Vector3 _oriPos;
        private Action<ItemInPoolBaseWidget> _onGetHitBySunCallback;
        /// <summary>
        /// Set by SetCheckInPosition and invoked once by Update when the cloud's x reaches
        /// _inPositionX.
        /// </summary>
        private Action<Vector3> _onInPosition;
        private bool _isCheckInPosition;
        private float _inPositionX;

        private BoxTriggerWidget _triggerWidget;
        /// <summary>
        /// Handle of the pending color-restore call from SetCloudState, kept so OnDispose can
        /// cancel it.
        /// </summary>
        private ITimeHandler _invoke;

        protected CloudControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CloudTrans = transform;
            CloudAnim = BaseView.FindObject("云_NOani_0", transform).GetComponent<Animator>();
            Coll = gameObject.GetComponent<Collider>();
            Renderer = BaseView.FindObject("云_NOani_0/新汉字-新字教学-第2课角色-白云01", transform).GetComponent<SkinnedMeshRenderer>();
            ChangeEffect = BaseView.FindObject("云_NOani_0/云01/云02/变色特效", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _mat = Renderer.material;
            _oriPos = CloudTrans.position;

            characterTmp = CloudTrans.Find("云_NOani_0/云01/云02/复用显示字").GetComponent<TextMeshPro>();
            // This starting label color is reused by ResetItem and by the delayed restore in
            // SetCloudState.
            _oriColor = characterTmp.color;
            hitColor = Color.red;

            _triggerWidget = this.AddWidget<BoxTriggerWidget>(transform);
            _triggerWidget.Init(OnTriggerEnter, null, null);

            LoadCloudTex();
        }

        private void LoadCloudTex()
        {
            cloudTexes = new Texture[2];

            // Textures are read in reverse: i = 0 reads entry 2 and i = 1 reads entry 1, so
            // cloudTexes[0] is entry 2, cloudTexes[1] is entry 1, and entry 0 is never loaded.
            var texArray = R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5915.z_0x5915_seg
                .texture.all;
            for (var i = 0; i < 2; i++)
            {
                cloudTexes[i] = AppCore.Res.Load<Texture>(texArray[2 - i], ReleasePolicy.Temp).Result;
            }
        }

        /// <summary>
        /// Re-enables the collider that OnTriggerEnter disables after a hit and puts the given text
        /// on the label.
        /// </summary>
        public void SetGetHitCallback(Action<ItemInPoolBaseWidget> callback, string character)
        {
            Coll.enabled = true;
            _onGetHitBySunCallback = callback;
            characterTmp.text = character;
        }

        public void SetChracter(string character)
        {
            characterTmp.text = character;
        }

        public override void ResetItem()
        {
            base.ResetItem();
            if (null != characterTmp)
                characterTmp.color = _oriColor;
            // Hides any change effect left by SetCloudState; the texture set by SetCloudState is
            // not reset here.
            EffectManager.HideHolders("变色特效", ChangeEffect);
            CloudTrans.position = _oriPos;
        }

        public void SetCloudState(int state = 0, bool showEffect = false)
        {
            // state selects the texture; values other than 0 or 1 fall outside the two-element
            // array.
            _mat.SetTexture("_MainTex", cloudTexes[state]);
            if (showEffect)
            {
                if (null != characterTmp)
                {
                    // The label turns hitColor (red from Initialize) and reverts after 1.0 s; a
                    // second call within that second overwrites _invoke, so only the latest handle
                    // can be cancelled.
                    characterTmp.color = hitColor;
                    _invoke = ChineseCharacterUtility.Invoke(RefSObject, () => { characterTmp.color = _oriColor; }, 1.0f);
                }

                EffectManager.ShowHolders("变色特效", ChangeEffect);
            }
        }

        //生成后从右边进场并且向左移动，播放大小动画
        public void ShowCloudAndMoveTo(Vector3 sp, Vector3 ep, float d)
        {
            CloudTrans.position = sp;
            CloudTrans.localScale = Vector3.zero;
            // A linear move with no completion callback; arrival can instead be detected with
            // SetCheckInPosition.
            CloudTrans.DOMove(ep, d).SetEase(Ease.Linear)
                .SetLink(CloudTrans.gameObject);
            CloudTrans.DOScale(1, d).SetLink(CloudTrans.gameObject);
        }

        //生成后从movePos出发，再到destPos，播放大小动画
        public void ShowCloudFromPos(Vector3 sp, Vector3 ep, float d, Action callback)
        {
            CloudTrans.position = sp;
            CloudTrans.localScale = Vector3.zero;
            CloudTrans.DOMove(ep, d)
                .SetLink(CloudTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
            // Unlike ShowCloudAndMoveTo, the move uses DOTween's default ease, and the scale
            // overshoots with OutBack before it settles at 1.
            CloudTrans.DOScale(1, d).SetEase(Ease.OutBack).SetLink(CloudTrans.gameObject);
        }

        public void MoveToPoint(Vector3 ep, float d, Action callback)
        {
            CloudTrans.DOMove(ep, d).SetEase(Ease.Linear)
                .SetLink(CloudTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        public void DoPath(Vector3[] wps, float d, Action callback)
        {
            CloudTrans.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
                .SetLink(CloudTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        /// <summary>
        /// DOTogglePause flips every tween that targets this transform, so move, path and scale
        /// tweens pause or resume together.
        /// </summary>
        public void TogglePause()
        {
            if (CloudTrans != null)
                CloudTrans.DOTogglePause();
        }

        public void Hide(float delay)
        {
            // Shrinks to zero over 0.5 s after the delay; the object stays active, unlike
            // Hide(bool), which deactivates the animator object.
            CloudTrans.DOScale(0, 0.5f).SetDelay(delay).SetLink(gameObject);
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.name.Contains("小夕阳"))
            {
                // The callback runs before the collider is disabled, so a cloud reports at most
                // one hit per SetGetHitCallback.
                _onGetHitBySunCallback?.Invoke(this);
                Coll.enabled = false;
            }
        }

        public void Hide(bool showDisEffect = false)
        {
            CloudAnim.gameObject.SetActive(false);
            if (showDisEffect)
            {
                if (DisapearEffect != null)
                {
                    // Switching the effect off and then on restarts it even if it is still active;
                    // each effect is used only when it is set.
                    DisapearEffect.SetActive(false);
                    DisapearEffect.SetActive(true);
                }
            }
            else
            {
                if (HideEffect != null)
                {
                    HideEffect.SetActive(false);
                    HideEffect.SetActive(true);
                }
            }
        }

        public void SetCheckInPosition(float x, Action<Vector3> callback)
        {
            _onInPosition = callback;
            _inPositionX = x;
            _isCheckInPosition = true;
            // The threshold test then runs every frame until it is met, and Update unregisters
            // itself.
            gameObject.HandleUpdateEvent(Update);
        }

        private void Update()
        {
            // Example: with _inPositionX = 2, a cloud moving right from x = 0 fires on the first
            // frame its x is at least 2 and passes its current position, while a cloud already
            // past 2 fires on the next frame.
            if (_isCheckInPosition && CloudTrans.position.x >= _inPositionX)
            {
                _onInPosition.Invoke(transform.position);
                _isCheckInPosition = false;
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        public void Show()
        {
            CloudAnim.gameObject.SetActive(true);
        }

        public void PlayIdle()
        {
            CloudAnim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            CloudAnim.SetTrigger("Talk");
        }

        public void PlayHappy()
        {
            CloudAnim.SetTrigger("Happy");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels a pending label-color restore so it does not run after disposal.
            if (_invoke != null) ChineseCharacterUtility.CancelInvoke(_invoke);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
