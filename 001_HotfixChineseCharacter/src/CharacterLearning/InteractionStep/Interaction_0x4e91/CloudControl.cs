/*
 * Drives the talking cloud character on the page. InitFinder finds the animator child, its skinned
 * mesh and the effect holder under the widget's transform, and Initialize then caches a material
 * and the start position from them. Callers switch the animator between its Idle and Talk triggers
 * and scale the cloud in with PageItemShow. Hide and Show turn the animated model off and on, and
 * Hide also plays a sound and the hide effect.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    public class CloudControl : BaseWidgetWithSObject
    {
        public Transform CloudTrans { get; private set; }
        
        public Animator CloudAnim { get; private set; }
        
        public Collider Coll { get; private set; }
        
        public SkinnedMeshRenderer Renderer { get; private set; }
        
        public GameObject ChangeEffect { get; private set; }
        
        public GameObject HideEffect { get; private set; }
        
        public GameObject DisapearEffect { get; private set; }
        
        Material _mat;
        Vector3 _oriPos;

        System.Action<ItemInPoolBaseWidget> _onGetHitBySunCallback;

        System.Action _onInPosition;
        bool _isCheckInPosition = false;
        float _inPositionX = 0f;
        
        protected override void Initialize()
        {
            base.Initialize();
            // Reads Renderer and CloudTrans, so InitFinder must have assigned them before this
            // runs. In Unity, reading .material gives this renderer its own material instance
            // rather than the shared asset.
            _mat = Renderer.material;
            _oriPos = CloudTrans.position;
        }
        
        public void PageItemShow()
        {
            // Grows the cloud to full size over 0.5 s. Ease.OutBack overshoots slightly before
            // settling, and SetLink ends the tween if the object is destroyed.
            transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide(bool showDisEffect = false)
        {
            CloudAnim.gameObject.SetActive(false);
            Audio.Sound.PlayAsync("globalassets.seg/audio/sound/sfxcgxzty026.ogg", Token, false);
            App.Main.EffectManager.PlayHolders("通用变身效果", HideEffect);
            ChineseCharacterUtility.ChangeLayer(HideEffect.transform, 12);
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

        public void FindOutside(Transform outParent)
        {
            
        }

        protected CloudControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CloudTrans = transform;
            CloudAnim = BaseView.FindObject("云_NOani_0",transform).GetComponent<Animator>();
            Renderer = BaseView.FindObject("云_NOani_0/新汉字-新字教学-第2课角色-白云01",transform).GetComponent<SkinnedMeshRenderer>();
            HideEffect = BaseView.FindObject("通用变身效果", transform);
        }
    }
}
