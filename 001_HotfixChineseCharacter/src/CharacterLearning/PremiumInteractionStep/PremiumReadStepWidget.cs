using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
    [GenCode(false)]
#endif
    public class PremiumReadStepWidget : BaseWidgetWithSObject
    {
        #region Life

        protected PremiumReadStepWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Listener = FindObject("Listener", transform);
            Listener_RectTransform = Listener.GetComponent<RectTransform>();
            ProgressObj = FindObject("Listener/BackGround/Mask/Progress", transform);
            ProgressImage_Image = ProgressObj.GetComponent<Image>();
            ListenerAnim = FindObject("Listener/汉字@话筒_读字_收音", transform).GetComponent<Animator>();
            Speaker = FindObject("Speaker", transform);
            Speaker_RectTransform = Speaker.GetComponent<RectTransform>();
            SpeakerAnim = FindObject("Speaker/汉字@喇叭_读字_放音", transform).GetComponent<Animator>();
            TailEffectParentTrans = FindObject("Speaker/汉字@喇叭_读字_放音/laba_00/laba_01/laba_02/laba_03/laba_04/laba_06/能量特效初始位置", transform);
        }

        #endregion Life

        private float _maxReadTime = 5;

        private Tween _moveT;
        private Tween _speakerMoveT;
        private List<Tween> _delayTList;

        private bool _isTriggerFeedback = false;
        private bool _isRepeat = false;
        private bool _isPlayingRecord = false;
        private bool _isMachineReading = false;
        private bool _isResultFromSDK = false;
        private ReadStepProxy _readStepProxy;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _localRecordCoroutine;
        private VoiceEvaluateResult _localReadResult;
        
        public void ShowProgress(float duration)
        {
            XPI.Log.Info("跟读==话筒showprogress!!!!!!!",Color.green);
            _moveT?.Kill();
            Listener_RectTransform.anchoredPosition3D = new Vector3(250, -1500, -500);
            Listener.SetActive(true);
            _moveT = Listener_RectTransform.DOAnchorPosY(-550, 0.3f).OnComplete(()=>
            {
               ListenerAnim.SetBool("Play",true);
               App.Main.EffectManager.ShowHolders("通用话筒收音", Listener);
            }).SetLink(Listener);
            ProgressObj.transform.DOKill();
            ProgressObj.transform.localEulerAngles = Vector3.zero;
            ProgressObj.transform.DOLocalRotate(new Vector3(0, 0, 120), duration, RotateMode.Fast).SetEase(Ease.Linear).SetLink(ProgressObj);
        }

        public void HideProgress()
        {
            XPI.Log.Info("跟读==话筒HideProgress!!!!!!!",Color.green);
            _moveT?.Kill();
            App.Main.EffectManager.StopHolders("通用话筒收音", Listener);
            ListenerAnim.SetBool("Play", false);
            _moveT = Listener_RectTransform.DOAnchorPosY(-1500, 0.3f).OnComplete(() =>
            {
                Listener.SetActive(false);
            }).SetLink(Listener);
        }

        public bool isShowSpeaker = false;

        public void PlayEffectShow()
        {
            isShowSpeaker = true;
            XPI.Log.Info($"跟读==喇叭PlayEffectShow!!!!!!!==={isShowSpeaker}",Color.green);
            _speakerMoveT?.Kill();
            Speaker_RectTransform.anchoredPosition3D = new Vector3(250, -1500, -500);
            Speaker.SetActive(true);
            _speakerMoveT = Speaker_RectTransform.DOAnchorPosY(-550, 0.3f).OnComplete(()=>
            {
                App.Main.EffectManager.ShowHolders("跟读喇叭播音", Speaker);
                SpeakerAnim.SetBool("Play",true);
            }).SetLink(Speaker);
        }

        public void PlayEffectHide()
        {
            XPI.Log.Info($"跟读==喇叭PlayEffectHide!!!!!!!====={isShowSpeaker}",Color.green);
            isShowSpeaker = false;
            _speakerMoveT?.Kill();
            App.Main.EffectManager.StopHolders("跟读喇叭播音", Speaker);
            Speaker.SetActive(false);
            SpeakerAnim.SetBool("Play",false);
            _speakerMoveT = Speaker_RectTransform.DOAnchorPosY(-1500, 0.3f).OnComplete(() =>
            {
                Speaker.SetActive(false);
            }).SetLink(Speaker);
        }

        public void Skip()
        {
            _speakerMoveT?.Kill();
            _moveT?.Kill();
        }

        #region Component

        public GameObject Listener { get; private set; }
        public RectTransform Listener_RectTransform { get; private set; }
        public GameObject ProgressObj { get; private set; }
        public Image ProgressImage_Image { get; private set; }
        public Animator ListenerAnim { get; private set;}
        public GameObject Speaker { get; private set; }
        public RectTransform Speaker_RectTransform { get; private set; }
        public Animator SpeakerAnim { get; private set; }
        public GameObject TailEffectParentTrans { get; private set; }
        #endregion Component
    }
}
