/*
 * Controls one breakable stone. Init grows it to full scale over 0.4 s, stores the hit callback
 * and binds ClickStone to a press. A press disables the collider so the stone cannot be hit twice,
 * reports stoneNum and replays the break effect; it hides the first child at once and the whole
 * stone 0.5 s later, then stops the hint loop. Hint and ShowGuidance are prompts a caller can
 * trigger while the stone waits. InitFinder supplies DestroyEffect and Col, which ClickStone
 * relies on.
 */
using System.Collections;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class StoneController_026 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Passed to the hit callback; this class does not assign it.
        /// </summary>
        public int stoneNum;
        public GameObject DestroyEffect { get; private set; }
        public BoxCollider Col { get; private set; }
        
        private Sequence _s;
        private Transform _hintTrans;
        
        private Vector3 _reviseVec3 = new Vector3(0, 0.3f, 0);
        private bool _isPlayAudio = true;
        
        private float _hintInterval = 3;

        private System.Action<int> _hitCallBack;

        public void Init(System.Action<int> hitCallBack)
        {
            _hintTrans = transform;
            _hintTrans.DOScale(1, 0.4f).SetLink(_hintTrans.gameObject);
            _hitCallBack = hitCallBack;
            transform.OnDown(ClickStone);
        }

        public void ClickStone()
        {
            Col.enabled = false;
            Audio.Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzdian10002.ogg");
            Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _hitCallBack?.Invoke(stoneNum);
            
            // Turning the effect off and then on restarts it even if it is already active.
            DestroyEffect.SetActive(false);
            DestroyEffect.SetActive(true);
            _hintTrans.GetChild(0).gameObject.SetActive(false);
            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowEffect());
            _s?.Kill();
        }

        public void Hint()
        {
            if (_s == null)
            {
                _s = DOTween.Sequence().SetLink(gameObject);
                // One loop is the sound, a 0.4 s pause, a wobble about local Y of +10, -20, +20
                // and -10 degrees (net 0, taking 0.36 s), then _hintInterval. With 3 s that makes
                // 3.76 s per loop, repeated without end.
                _s.AppendCallback(() =>
                {
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg");
                }).AppendInterval(0.4f).Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject)).AppendInterval(_hintInterval).SetLoops(-1);
                _s.Play();
            }
            else
            {
                // Later calls reuse the sequence already built instead of making a new one.
                _s.PlayForward();
            }
        }

        private IEnumerator WaitToShowEffect()
        {
            yield return Coro.Wait(0.5f);
            _hintTrans.gameObject.SetActive(false);
        }

        public void ShowGuidance()
        {
            // The guide points 0.3 units above the stone's position.
            Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, _hintTrans.position + _reviseVec3);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _s.Kill();
        }

        protected StoneController_026(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            DestroyEffect = BaseView.FindObject("石头破碎效果", transform);
            Col = gameObject.GetComponent<BoxCollider>();
        }
    }
}
