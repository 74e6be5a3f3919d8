/*
 * Controls one breakable stone. After Init it listens for a press, and a press reports the stone's
 * number to the caller, plays the break effect and hides the stone. Until then Hint runs a looping
 * sound-and-wobble cue, ShowGuidance points a guide just above the stone, and disposal stops the
 * cue. SetStoneNum should run before Init because the press callback passes that number.
 */
using UnityEngine;
using Babybus.Evo.Gestures;
using static Hotfix.AppCore;
using System;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using XPI;
using Aud = XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535 {
	public class StoneController_026 : BaseWidgetWithSObject {

		public GameObject DestroyEffect { get; private set; } // 石头破碎的效果
        public BoxCollider Col { get; private set; } // 石块碰撞器



        public int stoneNum;

        /// <summary>
        /// Raises the guide point 0.3 units on y above the stone.
        /// </summary>
        private Vector3 _reviseVec3 = new Vector3(0f, 0.3f);

        private Sequence _s;

        private Transform _hintTrans;

        private Action<int> _hitCallBack;

        public bool isClick = false;

        private bool _isPlayAudio = true; // 是否进行提示音频
        /// <summary>
        /// 提示的时间间隔
        /// </summary>
        private float _hintInterval = 3;

        protected StoneController_026(Transform transform) : base(transform) {
        }

        // 设置对应的石头数字
        public StoneController_026 SetStoneNum(int num) {
	        stoneNum = num;
	        return this;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="hitCallBack">砍中的回调</param>
        public void Init(Action<int> hitCallBack) {
	        _hintTrans = transform;
	        _hintTrans.DOScale(1f, 0.4f).SetLink(_hintTrans.gameObject);
	        _hitCallBack = hitCallBack;
	        transform.OnDown(ClickStone);
        }

        public void ClickStone() {
	        // Setting isClick makes later Hint calls kill the cue instead of resuming it.
	        isClick = true;
			Col.enabled = false;
	        Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzdian10002.ogg");
	        AppCore.Facade.SendNotification("guidecmds_hide_guide");
	        _hitCallBack?.Invoke(stoneNum);
	        // Turning the effect off before turning it on makes it re-enable even if it was
	        // already active.
	        DestroyEffect.SetActive(false);
	        DestroyEffect.SetActive(true);
	        // The first child is hidden at once, while WaitToShowEffect hides the whole stone 0.5
	        // s later, which gives the effect time to show.
	        _hintTrans.GetChild(0).gameObject.SetActive(false);
	        RefSObject.StartCor(WaitToShowEffect());
	        _s?.Kill();
        }



        // 提示摇晃
        public void Hint() {
	        if (isClick == true) {
		        _s?.Kill(false);
		        return;
	        }
	        if (_s == null) {
		        _s = DOTween.Sequence().SetLink(gameObject);
		        _s.AppendCallback(() => { // 音频
				        Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", Aud.PlayPolicy.PlayIfNotAlreadyExists);
			        })
			        .AppendInterval(0.4f)
			        .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * 20, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOBlendableLocalRotateBy(Vector3.up * -10, 0.06f).SetEase(Ease.Linear).SetLink(gameObject))
			        .AppendInterval(_hintInterval)
			        .SetLoops(-1);
		        _s.Play();
	        }
	        else {
		        // Later calls resume the sequence already built rather than building another.
		        _s.PlayForward();
	        }
        }

        private IEnumerator WaitToShowEffect() {
	        yield return Coro.Wait(0.5f);
	        _hintTrans.gameObject.SetActive(false);
        }


        public void ShowGuidance() {
	        Facade.SendNotification("guidecmds_show_click_guide", _hintTrans.position + _reviseVec3);
        }

        protected override void OnDispose() {
	        base.OnDispose();
	        _s?.Kill(false);
        }

        protected override void InitFinder() {
	        base.InitFinder();
	        DestroyEffect = BaseView.FindObject("石头破碎效果", transform);
	        Col = gameObject.GetComponent<BoxCollider>();
        }
    }
}
