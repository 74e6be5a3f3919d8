/*
 * Drives a bin that slides between a shown position and a hidden one along its own up axis and
 * takes objects into child points with a shrink-and-squash animation. Initialize stores the scene
 * position as the shown position and moves the bin to the hidden one. It reads BinTrans, so
 * InitFinder must have set it first. In and Out tween between the two positions and toggle the
 * collider. Each PutInBin starts a coroutine whose handle is kept so that Out can stop pending
 * ones. A hint widget and a placement effect give the player prompts.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class Bin : BaseWidgetWithSObject
    {
        /// <summary>
        /// The hidden position lies twice this distance below the shown one.
        /// </summary>
        public float inOutDis = 3.0f;

        public Transform BinTrans { get; private set; }
        public Transform DuangTrans { get; private set; }
        public Transform ShakeTrans { get; private set; }
        public Transform DropPoint { get; private set; }
        public Collider Coll { get; private set; }
        public ParticleSystem Effect { get; private set; }
        public GameObject CharacterEffectObj { get; private set; }
        public EffectHolder HintEffect { get; private set; }
        public Transform LimitPoint { get; private set; }

        private Vector3 _inPos;
        private Vector3 _outPos;
        private int _currentPointIndex;
        public List<Transform> pointList;
        public NoOperationHintControlWidget hintCtrl;
        /// <summary>
        /// Coroutine handles from PutInBin, stopped by Out.
        /// </summary>
        private List<ILRSCoroutine.CoroutineID> _putInBinCorList;

        protected Bin(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _putInBinCorList = new List<ILRSCoroutine.CoroutineID>();
            _inPos = BinTrans.position;
            // Example: shown at (0,5,0) with up (0,1,0) and inOutDis 3 gives a hidden position of
            // (0,-1,0).
            _outPos = _inPos - BinTrans.up * inOutDis * 2.0f;
            BinTrans.position = _outPos;

            // The wobble hint runs on the first child with an interval of 3 and is limited to the
            // Z axis.
            hintCtrl = AddWidget<NoOperationHintControlWidget>(transform.GetChild(0));
            hintCtrl.hintInterval = 3;
            hintCtrl.axis = AxisConstraint.Z;
            pointList = new List<Transform>();

            // Takes children 0 to 2 of the named child. If one is missing, GetChild throws.
            pointList.Add(transform.Find("牙齿点").GetChild(0));
            pointList.Add(transform.Find("牙齿点").GetChild(1));
            pointList.Add(transform.Find("牙齿点").GetChild(2));
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BinTrans = transform;
            DuangTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent/新汉字-新字教学-第1课道具-垃圾筒", transform).transform;
            ShakeTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent", transform).transform;
            DropPoint = BaseView.FindObject("放置点", transform).transform;
            Coll = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent/新汉字-新字教学-第1课道具-垃圾筒", transform).GetComponent<Collider>();
            CharacterEffectObj = BaseView.FindObject("牙字特效", transform);
            HintEffect = BaseView.FindObject("通用放置提示", transform).GetComponent<EffectHolder>();
            LimitPoint = BaseView.FindObject("分界点 (2)", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public Transform GetPoint(int index)
        {
            return pointList[index];
        }

        /// <summary>
        /// Returns how long the caller should wait for the first leg: 0.3 when the target first
        /// flies above LimitPoint, otherwise 0.
        /// </summary>
        public float PutInBin(Transform target, bool isNeedGotoPlace)
        {
            _putInBinCorList.Add(ChineseCharacterUtility.StartCor(RefSObject, PutInBinCor(target, isNeedGotoPlace)));
            if (isNeedGotoPlace)
            {
                return 0.3f;
            }

            return 0;
        }

        private IEnumerator PutInBinCor(Transform target, bool isNeedGotoPlace)
        {
            Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzzu05903.ogg");
            StopHint();
            if (isNeedGotoPlace)
            {
                target.DOMove(LimitPoint.position + Vector3.up * 0.25f, 0.3f).SetLink(target.gameObject);
                yield return Coro.Wait(0.3f);
            }

            // Reparents first, so the later local move to zero lands exactly on the point.
            target.SetParent(GetPoint(_currentPointIndex));
            // A target below LimitPoint is first lifted to 0.25 above it on layer 14 and then set
            // back to layer 0.
            if (target.position.y < LimitPoint.position.y)
            {
                ChineseCharacterUtility.ChangeLayer(target.gameObject.transform, 14);
                target.DOMove(LimitPoint.position + Vector3.up * 0.25f, 0.3f).SetLink(gameObject);
                yield return Coro.Wait(0.3f);
                ChineseCharacterUtility.ChangeLayer(target.gameObject.transform, 0);
            }

            // Moves and shrinks toward 60% over 0.3 seconds. The squash plays at 0.08 seconds, and
            // at 0.3 seconds the scale is set to zero, hiding the target.
            target.DOLocalMove(Vector3.zero, 0.3f).SetLink(gameObject);
            target.DOScale(target.localScale * 0.6f, 0.3f).SetLink(gameObject);

            yield return Coro.Wait(0.08f);
            Duang();
            yield return Coro.Wait(0.22f);
            target.localScale = Vector3.zero;
        }

        public void Duang()
        {
            // Squashes to 1.25 by 0.9 in 0.15 seconds, then returns to 1 with overshoot in 0.3
            // seconds.
            DOTween.Sequence().SetLink(gameObject)
                .Append(DuangTrans.DOScale(new Vector3(1.25f, 0.9f, 1.0f), 0.15f).SetEase(Ease.OutQuad).SetLink(gameObject))
                .Append(DuangTrans.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f).SetEase(Ease.OutBack).SetLink(gameObject));
            // Turning the effect off and on again restarts it even if it was already active.
            CharacterEffectObj.SetActive(false);
            CharacterEffectObj.SetActive(true);
        }

        public void In()
        {
            Coll.enabled = true;
            // Kills any running Out tween so the two moves do not fight.
            BinTrans.DOKill();
            BinTrans.DOMove(_inPos, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                // Hints only if Out has not disabled the collider while the move was running.
                if (Coll.enabled)
                {
                    hintCtrl.HintOnce();
                }
            });
        }

        public void Out()
        {
            Coll.enabled = false;
            BinTrans.DOKill();
            BinTrans.DOMove(_outPos, 0.6f).SetLink(gameObject);
            // Stops every recorded put-in coroutine that is not null.
            for (int i = 0; i < _putInBinCorList.Count; i++)
            {
                if (_putInBinCorList[i] != null)
                {
                    ChineseCharacterUtility.RemoveCor(_putInBinCorList[i]);
                }

            }
        }

        public void StartHint()
        {
            hintCtrl.StartHint();
        }

        public void StopHint()
        {
            hintCtrl.StopHint();
            // Resets the rotation so a stopped wobble does not leave the bin tilted.
            hintCtrl.transform.localEulerAngles = Vector3.zero;
        }

        public void ShowHintEffect()
        {
            Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzzu05902.ogg");
            HintEffect.Show();
            // Puts the effect and all its children on layer 13 after showing it.
            ChineseCharacterUtility.ChangeLayerAll(HintEffect.transform, 13);
        }

        public void HideHintEffect()
        {
            HintEffect.Hide();
        }
    }
}
