/*
 * A pooled bird item that moves and scales itself with DOTween tweens tied to its GameObject,
 * detects trigger contacts and shows a burned state. InitFinder locates the animator, collider,
 * burn effect object and skinned mesh. Initialize then records the start position and material and
 * routes box-trigger enter events to OnTriggerEnter. OnTriggerEnter reports the bird through the
 * callback set by SetGetHitCallback. PlayBoommed disables the collider, shows the burn effect and
 * darkens the material, and ResetItem undoes these changes before the item is reused.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class BirdControl : ItemInPoolBaseWidget
    {
        public Transform BirdTrans { get; private set; }
        public Animator BirddAnim { get; private set; }
        public Collider Coll { get; private set; }
        public GameObject BurnEffect { get; private set; }
        public SkinnedMeshRenderer Renderer { get; private set; }

        /// <summary>
        /// Taken from Renderer.material, which gives this renderer its own material instance, so
        /// tinting one bird leaves others that share the asset unchanged.
        /// </summary>
        private Material _mat;
        private Vector3 _oriPos;
        /// <summary>
        /// Tint applied by PlayBoommed; ResetItem puts the color back to white.
        /// </summary>
        public Color blackColor = Color.gray;
        private Action<ItemInPoolBaseWidget> _onGetHitBySunCallback;
        private BoxTriggerWidget _boxWidget;

        protected BirdControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BirdTrans = transform;
            BirddAnim = BaseView.FindObject("燕子_NOani_0", transform).GetComponent<Animator>();
            Coll = gameObject.GetComponent<Collider>();
            BurnEffect = BaseView.FindObject("燕子_NOani_0/燕子_1/烧焦特效", transform);
            Renderer = BaseView.FindObject("燕子_NOani_0/燕子", transform).GetComponent<SkinnedMeshRenderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Captured once, so ResetItem returns the bird to the position it had when it was
            // first initialized.
            _oriPos = BirdTrans.position;
            _mat = Renderer.material;

            _boxWidget = this.AddWidget<BoxTriggerWidget>(transform);
            _boxWidget.Init(OnTriggerEnter, null, null);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            BirddAnim.gameObject.SetActive(true);
            BurnEffect.SetActive(false);
            BirdTrans.position = _oriPos;
            // Rotation is reset because DoPath's look-at turns the bird along its path.
            BirdTrans.localEulerAngles =new Vector3(0,90,0);
            _mat.SetColor("_Color",Color.white);
        }

        /// <summary>
        /// Re-enables the collider that PlayBoommed turns off, so each registration arms the bird
        /// for another hit.
        /// </summary>
        public void SetGetHitCallback(Action<ItemInPoolBaseWidget> callback)
        {
            Coll.enabled = true;
            _onGetHitBySunCallback = callback;
        }

        //生成后从movePos出发，再到destPos，播放大小动画
        public void ShowBirdFromPos(Vector3 sp, Vector3 ep, float d, Action callback)
        {
            BirdTrans.position = sp;
            BirdTrans.localScale = Vector3.zero;
            // Move and scale share the duration d, so the bird grows from zero to full size while
            // it travels; only the move tween fires the callback.
            BirdTrans.DOMove(ep, d).SetEase(Ease.Linear)
                .SetLink(BirdTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
            BirdTrans.DOScale(1, d).SetLink(BirdTrans.gameObject);
        }

        public void MoveToPoint(Vector3 ep, float d, Action callback)
        {
            BirdTrans.DOMove(ep, d).SetEase(Ease.Linear)
                .SetLink(BirdTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        public void DoPath(Vector3[] wps, float d, Action callback)
        {
            // A CatmullRom spline through the waypoints; SetLookAt(0.01f) keeps the bird facing a
            // point slightly ahead on the path.
            BirdTrans.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLookAt(0.01f)
                .SetLink(BirdTrans.gameObject).OnComplete(() => { callback?.Invoke(); });
        }

        /// <summary>
        /// DOTogglePause flips every tween that targets this transform, so move, path and scale
        /// tweens pause or resume together.
        /// </summary>
        public void TogglePause()
        {
            if (BirdTrans != null)
                BirdTrans.DOTogglePause();
        }

        public void Hide(float delay)
        {
            BirdTrans.DOScale(0, 0.5f).SetDelay(delay).SetLink(gameObject);
        }

        /// <summary>
        /// Matches any collider whose name contains the given substring; the collider stays enabled
        /// here, so repeated contacts keep calling back until PlayBoommed disables it.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {
            if (other.name.Contains("小夕阳"))
            {
                _onGetHitBySunCallback?.Invoke(this);
            }
        }

        public void PlayBoommed()
        {
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            // Disabling the collider stops the same bird from reporting another hit while it shows
            // the burned state.
            Coll.enabled = false;
            BurnEffect.SetActive(true);
            _mat.SetColor("_Color",blackColor);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
