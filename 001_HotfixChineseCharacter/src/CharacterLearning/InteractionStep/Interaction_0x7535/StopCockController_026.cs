/*
 * Controls one faucet prop that the player activates with a click. The click stops the hint, shows
 * a light effect, spins the knob one full turn and reports the faucet's number through the finish
 * callback. Init must run after InitFinder because it reads Knob and Box, and it wires the click
 * and destroy handlers. Hint and StopHint share the single looping sequence s.
 */
using UnityEngine;
using Babybus.Evo.Gestures;
using static Hotfix.AppCore;
using System;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535 {
	public class StopCockController_026 : BaseWidgetWithSObject {

		private int _stopCockNum;
        public bool isFinish;
        public int targetRoundCount = 1; // 旋转目标圈数


        public GameObject Effect { get; private set; } // 水龙头平常时的光效
        public Transform StopCock { get; private set; } // 水龙头父根
        public Transform Knob { get; private set; } // 水龙头的旋钮
        public BoxCollider Box { get; private set; } // 水龙头碰撞器

        private Transform _hintTrans;

        private bool _isPlayAudio = true; // 是否进行提示音频
        /// <summary>
        /// 提示的时间间隔
        /// </summary>
        private float _hintInterval = 3;


        public Sequence s;
        
        
        private float _roundCount;
        private float _rate;
        
        // 完成的回调
        private Action<int> _finishCallBack;
        
        // 点击水龙头的回调
        private Action<bool> _clickCallBack;

        protected StopCockController_026(Transform transform) : base(transform) {
        }

        public StopCockController_026 SetStopCockNum(int num) {
	        _stopCockNum = num;
	        return this;
        }
        
        
        // 入口
        public void Init(Action<int> finishCallBack, Action<bool> clickCallBack) {
	        // The hint pulses the knob, not the whole faucet.
	        _hintTrans = Knob;
	        _finishCallBack = finishCallBack;
	        _clickCallBack = clickCallBack;
	        
	        SetScale(1);
	        // The click is bound to the GameObject that holds Box, found by name in InitFinder,
	        // not to this widget's own root.
	        Box.gameObject.OnClick(OnPointerClick);
	        gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        public void SetScale(int scale) {
	        StopCock.DOScale(scale, 0.5f).SetLink(StopCock.gameObject);
        }
        
        public void OnPointerClick() {
	        Box.enabled = false;
	        Effect.SetActive(true);
	        StopHint();
	        // Kill stops the hint for good; the false argument leaves the knob where it is instead
	        // of jumping to the end of the sequence.
	        s?.Kill(false);
			
			AutoRotate();
			Facade.SendNotification("guidecmds_hide_guide");
			_clickCallBack?.Invoke(true);
        }

        // 快速转完
        public void AutoRotate() {
	        Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzshen09901.ogg");
	        // Adds 360 to the current y angle. FastBeyond360 makes the knob spin a full turn
	        // instead of treating the target as the same angle and not moving.
	        Knob.DOLocalRotate(new Vector3(0, Knob.localEulerAngles.y + 360 * 1, 0), 1.2f, RotateMode.FastBeyond360)
		        .SetEase(Ease.Linear)
		        .SetLink(Knob.gameObject)
		        .OnComplete(() => {
			        // When the 1.2 s turn ends, the first collider in the children is disabled and
			        // isFinish is set, which stops later Hint calls from resuming the cue.
			        transform.GetComponentInChildren<Collider>().enabled = false;
			        if (!isFinish) {
				        isFinish = true;
			        }
		        });
	        // The finish callback fires 0.3 s after the turn starts, well before the 1.2 s turn
	        // ends, so callers cannot assume the knob has stopped turning.
	        RefSObject.Invoke(0.3f, () => {
		        _finishCallBack?.Invoke(_stopCockNum);
	        });
        }
        
        
        // 提示摇晃
        public void Hint() {
	        // Built once; each loop waits the interval before the sound and the scale pulses.
	        if (s == null) {
		        // One loop is the 3 s lead interval plus pulses of 0.12, 0.18, 0.18 and 0.12 s,
		        // 3.6 s in all, scaling the knob between 1.2 and 0.8.
		        s = DOTween.Sequence().SetLink(gameObject);
		        s.AppendCallback(() => { // 音频
				        Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg");
			        })
			        .Append(_hintTrans.DOScale(1.2f, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOScale(0.8f, 0.18f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOScale(1.2f, 0.18f).SetEase(Ease.Linear).SetLink(gameObject))
			        .Append(_hintTrans.DOScale(0.8f, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
			        .PrependInterval(_hintInterval)
			        .SetLoops(-1);
	        }
	        else {
		        // After the turn completes, repeated Hint calls leave the sequence as it is.
		        if (!isFinish) {
			        s.PlayForward();
		        }
	        }
        }
        public void StopHint() {
	        // Does nothing if Hint has never run, because s is still null here.
	        s?.Pause();
        }



        public void ShowGuidance() {
	        // The guide point sits 0.3 units above the faucet's root.
	        Facade.SendNotification("guidecmds_show_click_guide", transform.position + new Vector3(0f, 0.3f));
        }




        private void OnDestroy() {
	        s?.Kill(false);
        }

        protected override void InitFinder() {
	        base.InitFinder();
	        Effect = BaseView.FindObject("新汉字-新字教学-第14课道具-水龙头/水龙头效果", transform); // 水龙头的光效
	        // The faucet root is this widget's own transform, so SetScale scales the whole prop.
	        StopCock = transform; // 水龙头
	        Knob = BaseView.FindObject("新字教学-第14课道具-水龙头旋钮", transform).transform; // 水龙头上半部分
	        Box = BaseView.FindObject("新汉字-新字教学-第14课道具-水龙头", transform).GetComponent<BoxCollider>(); // 水龙头碰撞器
        }
    }
}
