/*
 * Plays a character's besiege and rescue sequence with its prop. Init picks one of three variants
 * in rotation, stored in StorageGameDataProxy, and caches that variant's prop, broken prop and
 * effect objects. Later calls play the besiege effects with a camera shake, the rescue effect and
 * sound, and the happy ending. Init has to run before the methods that use the fields it sets, and
 * the Animator comes from InitFinder.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class Re_DiDaWidget : BaseWidget
    {
        private GameObject _propObj;
        private GameObject _propBrokenObj;
        private GameObject _propEffect;
        private GameObject _propUIEffect;
        private GameObject _rescueEffect;
        private Animator _rescueEffectAni;
        private Transform _cameraTf;
        
        private float _cameraShakeDelay;
        private int _cameraShakeCount;
        
        private string _besiegeName;
        private string _rescueSoundPath;
        
        private Animator _animator;
        
        public void Init(Transform cameraTf)
        {
            _cameraTf = cameraTf;
            var proxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            var index = proxy.LastChoseNervousType;
            // Advances the stored variant and wraps after 3: a stored 3 becomes 4 and then 1, and
            // a stored 0 becomes 1, so successive calls cycle 1, 2, 3.
            index = ++index > 3 ? 1 : index;
            proxy.LastChoseNervousType = index;
            switch (index)
            {
                case 1:
                    _cameraShakeDelay = 0.4f;
                    _cameraShakeCount = 7;
                    _besiegeName = "Vine";
                    _rescueSoundPath = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01019.ogg";
                    break;
                case 2:
                    _cameraShakeDelay = 0.55f;
                    _cameraShakeCount = 5;
                    _besiegeName = "Stump";
                    _rescueSoundPath = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01020.ogg";
                    break;
                case 3:
                    _cameraShakeDelay = 1.2f;
                    _cameraShakeCount = 3;
                    _besiegeName = "Clitter";
                    _rescueSoundPath = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01018.ogg";
                    break;
            }

            // The variant number doubles as the child index, so the prop objects are children 1 to
            // 3 of this transform.
            _propObj = transform.GetChild(index).gameObject;
            _propObj.SetActive(true);
            _propBrokenObj = _propObj.transform.GetChild(1).gameObject;
            // Moving the broken prop out from under the prop keeps it active when DoHappy
            // deactivates the prop.
            _propBrokenObj.transform.SetParent(transform);
            
            _propEffect = _propObj.transform.Find("围困特效").gameObject;
            _propUIEffect = _propObj.transform.Find("围困特效UI").gameObject;
            _rescueEffect = _propObj.transform.Find("通用解救特效").gameObject;
            EffectManager.ShowHolders(_rescueEffect.name, _rescueEffect);
            EffectManager.HideHolders(_rescueEffect.name, _rescueEffect);

            _rescueEffectAni = _rescueEffect.transform.GetChild(0).GetComponent<Animator>();
        }

        public void NervousEffectSwitch(bool enable)
        {
            if (enable)
            {
                _animator.SetTrigger(_besiegeName);
                EffectManager.ShowHolders(_propEffect.name, _propEffect);
                EffectManager.ShowHolders(_propUIEffect.name, _propUIEffect);
                var uiTf = _propUIEffect.transform;
                AppCore.Facade.SendNotification("oldWordreviewcmds_set_object_to_ui", new object[] { uiTf });

                uiTf.LocalIdentity();
                var seq = DOTween.Sequence();
                // ShakeCamera starts after the variant's delay, which ranges from 0.4 to 1.2
                // seconds.
                seq.SetDelay(_cameraShakeDelay).AppendCallback(ShakeCamera);
            }
            else
            {
                EffectManager.HideHolders(_propEffect.name, _propEffect);
                EffectManager.HideHolders(_propUIEffect.name, _propUIEffect);
            }
        }

        public void ShakeCamera()
        {
            var seq = DOTween.Sequence();
            // Each loop moves the camera's local Y to 4.3 and then to 4.36, taking 0.15 seconds
            // for each move, so one loop lasts 0.3 seconds. Variant 1 loops 7 times for 2.1
            // seconds and variant 3 loops three times for 0.9 seconds. The targets are absolute,
            // so the camera ends at local Y 4.36.
            var mainTweener = seq.Append(_cameraTf.DOLocalMoveY(4.3f, 0.15f).SetEase(Ease.Linear).SetLink(_cameraTf.gameObject))
                .Append(_cameraTf.DOLocalMoveY(4.36f, 0.15f).SetEase(Ease.Linear).SetLink(_cameraTf.gameObject));
            mainTweener.SetLoops(_cameraShakeCount).SetLink(_cameraTf.gameObject);
        }

        public void DoRescueEffect()
        {
            // Reparenting the rescue effect to this widget's parent detaches it from the prop,
            // which DoHappy deactivates.
            _rescueEffect.transform.SetParent(transform.parent);
            EffectManager.ShowHolders(_rescueEffect.name, _rescueEffect);
        }

        public void PlayRescueSound()
        {
            Audio.Sound.Play(_rescueSoundPath, false);
        }

        public void DoIdle()
        {
            _animator.SetTrigger("Idle");
        }
        
        /// <summary>
        /// 看镜头动作
        /// </summary>
        public void LookCamera()
        {
            _animator.transform.DOLocalRotate(new Vector3(-5, 0, 0), 0.25f).SetLink(_animator.gameObject);
        }

        public void DoHappy()
        {
            // The rescue effect's Animator is enabled here, so its animation runs along with the
            // happy reaction.
            _rescueEffectAni.enabled = true;
            _propObj.SetActive(false);
            _propBrokenObj.SetActive(true);
            _animator.SetTrigger("Happy");
        }
        
        protected Re_DiDaWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // The Animator found here backs NervousEffectSwitch, DoIdle, LookCamera and DoHappy.
            _animator = BaseView.FindObject("太一_NOani_0", transform).GetComponent<Animator>();
        }
    }
}
