/*
 * Pooled star used in the 0x591a game. InitStar resets it under a parent with a character on its
 * label; StarAwake plays the eat effect, lifts the model, arcs the star onto a new parent and then
 * eases it to that parent's origin before starting the floating DuoFlowStar motion. FlyToEndPos
 * and ScaleToZero stop the floating and kill running transform tweens before starting their own,
 * and HideRecycle restores scale and the Idle state before returning the item to the pool and
 * deactivating it. isAwake records whether the star has been woken since its last InitStar.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using DG;
using DG.Tweening.Plugins.Options;
using Hotfix;
using static ILRuntime.Redstone.ILRSCoroutine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TweenSettingsExtensions = DG.Tweening.TweenSettingsExtensions;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class DuoStarItem : ItemInPoolBaseWidget
    {
        private Animator _anim;
        private Transform _starModle;
        public bool isAwake = false;
        private DuoFlowStar _flowStar;
        /// <summary>
        /// Configured in Initialize: 15 degree tilt, squash to (1.25, 0.9, 1) for 0.15 s, with
        /// audio.
        /// </summary>
        public DragShakeTipHint_Widget shakeTipHint;
        private TransformCommonMethodWidget _methodWidget;
        private CoroutineID _moveCor;

        protected override void Initialize()
        {
            base.Initialize();
            _flowStar = AddWidget<DuoFlowStar>(transform);
            shakeTipHint = AddWidget<DragShakeTipHint_Widget>(transform);
            shakeTipHint.hintRotate = 15;
            shakeTipHint.isPlayAudio = true;
            shakeTipHint.duangScaleVec = new Vector3(1.25f,0.9f,1f);
            shakeTipHint.duangTime = 0.15f;
            shakeTipHint.isLRCPlayAudio = true;
            _methodWidget = AddWidget<TransformCommonMethodWidget>(transform);
        }

        public void InitStar(Transform parent,string character)
        {
            gameObject.SetActive(true);
            // The model is the first child and carries the animator and the ReUseCharacter text,
            // so InitStar must run before StarAwake, HideRecycle or ScaleToZero touch _starModle
            // or _anim.
            _starModle = transform.GetChild(0);
            _starModle.localScale = Vector3.one;
            _anim = _starModle.GetComponent<Animator>();
            _anim.transform.Find("ReUseCharacter").GetComponent<TextMeshPro>().text = character;
            isAwake = false;
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero;
        }

        public void StarAwake(Transform parent)
        {
            isAwake = true;
            shakeTipHint.StopHint();
            _anim.SetTrigger("Awake");
            EffectManager.PlayHolders("吃星星效果",EatEF);
            // Kills any tween still running on the model so the lift starts from its present
            // state.
            _starModle.DOKill();
            _starModle.DOLocalMove(new Vector3(0,0,0.16f),0.5f).SetLink(_starModle.gameObject).OnComplete(() =>
            {
                transform.SetParent(parent);
                var path = new Vector3[3];
                path[0] = transform.position;
                path[2] = parent.position;
                // The arc runs through a midpoint 1.5 units above halfway, e.g. from (0, 0, 0) to
                // (4, 0, 0) the middle point is (2, 1.5, 0).
                path[1] = (path[2] - path[0]) * 0.5f + path[0] + Vector3.up * 1.5f;
                _starModle.DOScale(Vector3.one * 0.8f, 0.2f).SetLink(_starModle.gameObject);
                transform.DOLocalRotate(Vector3.zero,0.2f).SetLink(gameObject);
                transform.DOPath(path,0.5f,PathType.CatmullRom,PathMode.Full3D).SetLink(gameObject).OnComplete(()=>
                {
                    // After the arc, a per-frame coroutine eases local position and angles toward
                    // zero; its handle is kept in _moveCor.
                    _moveCor = ChineseCharacterUtility.StartCor(RefSObject, MoveToEndPos(Vector3.zero));
                });
            });
        }

        private IEnumerator MoveToEndPos(Vector3 endPos)
        {
            while (transform.localPosition != Vector3.zero)
            {
                // Moves at 10 units per second; MoveTowards does not overshoot its target.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPos, 10 * Time.deltaTime);
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, endPos, 10 * Time.deltaTime);
                yield return 0;
            }

            // Snaps to exact zero before the floating motion starts.
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            _flowStar.StartFlow();
        }

        public void SetAgentEnable(bool isEnable)
        {
       
        }
        public void HideRecycle()
        {
            _starModle.localScale = Vector3.one;
            transform.DOKill();
            transform.localScale = Vector3.one;
            _anim.SetTrigger("Idle");
            // Returns the item to the pool before the GameObject is deactivated.
            Recycle();
            gameObject.SetActive(false);
        }

        public void FlyToEndPos(Transform pos,float time)
        {
            _flowStar.StopFlow();
            // Reparents first, then hands the move to _methodWidget with an empty callback and
            // unset eases for all three channels.
            transform.SetParent(pos);
            transform.DOKill();
            _methodWidget.DoChangeToTarget(pos,time,() => { },Ease.Unset,Ease.Unset,Ease.Unset);
        }

        public void ScaleToZero(float time = 0.3f)
        {
            // Resets the model to the lifted offset (0, 0, 0.16) and a -30 degree X tilt, then
            // shrinks the root to zero over time seconds (0.3 by default).
            _starModle.localPosition = new Vector3(0,0,0.16f);
            _starModle.localEulerAngles = new Vector3(-30,0,0);
            _flowStar.StopFlow();
            transform.DOKill();
            transform.DOScale(Vector3.zero, time).SetLink(gameObject);
        }
        #region 节点
        public GameObject LightEF { get; private set; }
        public GameObject SleepEF { get; private set; }
        public GameObject EatEF { get; private set; }
        #endregion

        #region 构造

        protected DuoStarItem(Transform transform) : base(transform)
        {

        }

        #endregion

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
            // EatEF is the effect node passed to EffectManager in StarAwake.
            EatEF = BaseView.FindObject("汉字新字教学@星星_多_NOani_0/星星1/星星3/吃星星效果", transform);
        }

        #endregion

        #region 加载外部Assets

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
