/*
 * Runs a bin that slides in and out along its own up axis, takes dropped targets into a row of
 * slots, and squashes and flashes an effect on each deposit. Initialize records the placed
 * position as the "in" position and parks the bin below it. PutInBin starts a coroutine that
 * carries one target into the next free slot and then hides it by scaling it to zero. In and Out
 * move the bin between the two positions and switch its collider, and Out also cancels every
 * deposit coroutine it has tracked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static Hotfix.Audio;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class Bin : BaseWidgetWithSObject
    {
        public Transform BinTrans { get; private set; }
        public Transform DuangTrans { get; private set; }
        public Transform ShakeTrans { get; private set; }
        public Transform DropPoint { get; private set; }
        public Collider Coll { get; private set; }
        public ParticleSystem Effect { get; private set; }
        public GameObject CharacterEffectObj { get; private set; }
        public GameObject HintEffect { get; private set; }
        public NoOperationHintControlWidget hintCtrl;
        public Transform[] pointList;
        public float inOutDis=3;
        public Transform LimitPoint { get; private set; }
        /// <summary>
        /// Both positions are fixed once in Initialize, and In and Out only ever tween BinTrans
        /// between them.
        /// </summary>
        private Vector3 _inPos;
        private Vector3 _outPos;
        /// <summary>
        /// Holds each deposit coroutine started by PutInBin, so Out can cancel any that are still
        /// running.
        /// </summary>
        private List<CoroutineID> _putInBinCorList = new List<CoroutineID>();
        /// <summary>
        /// Index of the next slot in pointList; it advances by one per deposit, so deposits fill
        /// slots 0 to 5 in order.
        /// </summary>
        private int _curentPointIndex = 0;
        protected override void Initialize()
        {
            base.Initialize();
            _inPos = BinTrans.position;
            // The out position is twice inOutDis along the bin's down direction; with the default
            // of 3 it is 6 units below the in position.
            _outPos = _inPos - BinTrans.up * inOutDis * 2;
            BinTrans.position = _outPos;
            hintCtrl = AddWidget<NoOperationHintControlWidget>(transform);
            hintCtrl.hintInterval = 3;

            // Slots come from the children of child 1 in the order 2, 3, 0, 1, 4, 5, so child 1
            // needs at least six children.
            pointList = new Transform[6];
            Transform irHint = transform.GetChild(1);
            for (int i = 0; i < 6; i++)
            {
                if (i < 2)
                {
                    pointList[i] = irHint.GetChild(2 + i);
                }
                else if (i < 4)
                {
                    pointList[i] = irHint.GetChild(i - 2);
                }
                else
                {
                    pointList[i] = irHint.GetChild(i);
                }
            }
            
            gameObject.HandleStartEvent(Start);
        }

        private void Start()
        {
            
        }
        protected Bin(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BinTrans = transform;
            DuangTrans=transform.GetChild(0).GetChild(0);
            Coll = DuangTrans.GetComponent<Collider>();
            CharacterEffectObj = transform.GetChild(2).gameObject;
            LimitPoint = transform.GetChild(3);
        }

        public Transform GetPoint(int index)
        {
            return pointList[index];
        }
        /// <summary>
        /// The 0.3 s returned when isNeedGotoPlace is set matches the first move in PutInBinCor, so
        /// the caller waits until the target reaches the bin.
        /// </summary>
        public  float PutInBin(Transform target,Transform ray, bool isNeedGotoPlace)
        {
            _putInBinCorList.Add(ChineseCharacterUtility.StartCor(RefSObject, PutInBinCor(target,ray, isNeedGotoPlace)));
            
            if (!isNeedGotoPlace)
                return 0;
            return 0.3f;
        }
        private IEnumerator PutInBinCor(Transform target,Transform ray, bool isNeedGotoPlace)
        {
            Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzer01603.ogg");
            StopHint();
            // Lifts the target to 0.25 units above LimitPoint first, so it comes from above the
            // bin before it is reparented.
            if (isNeedGotoPlace)
            {
                target.DOMove(LimitPoint.position+Vector3.up*0.25f, 0.3f).SetLink(target.gameObject);
                yield return 0.3f.Wait();
            }
            // Reparenting to the slot lets the later DOLocalMove to zero bring the target to that
            // slot's origin.
            target.SetParent(GetPoint(_curentPointIndex));
           
            // When the ray point is less than 1 unit above LimitPoint, the target is raised over
            // the rim on layer 14 and then returned to layer 13.
            if (ray!=null&&ray.position.y - 1 < LimitPoint.position.y )
            {
                ChineseCharacterUtility.ChangeLayer(target,14);
                target.DOMove(LimitPoint.position+Vector3.up*0.25f, 0.3f).SetLink(target.gameObject);
                yield return 0.3f.Wait();
                ChineseCharacterUtility.ChangeLayer(target,13);
            }
            // Moving to the slot and shrinking to 60% both take 0.3 s, but the target is hidden
            // after 0.18 s, so neither tween finishes.
            target.DOLocalMove(Vector3.zero, 0.3f).SetLink(target.gameObject);
            target.DOScale(target.localScale * 0.6f, 0.3f).SetLink(target.gameObject);

            _curentPointIndex++;
            yield return 0.08f.Wait();
            
            Duang();
            yield return 0.1f.Wait();

            // Kills the unfinished tweens so they do not restore a visible scale after the target
            // is set to zero scale.
            target.DOKill();
            target.localScale = Vector3.zero;
        }

        public void Duang()
        {
            // Squashes to 1.25 by 0.9 over 0.15 s, then springs back to unit scale over 0.3 s with
            // an overshoot.
            DOTween.Sequence().SetLink(DuangTrans.gameObject).Append(DuangTrans.DOScale(new Vector3(1.25f, 0.9f, 1), 0.15f).SetEase(Ease.OutQuad).SetLink(DuangTrans.gameObject))
                .Append(DuangTrans.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack).SetLink(DuangTrans.gameObject));
            CharacterEffectObj.SetActive(false);
            // Turning the effect off and on again restarts it when a deposit comes before the
            // previous effect has ended.
            CharacterEffectObj.SetActive(true);
        }

        public void In()
        {
            Coll.enabled = true;
            // Stops any running In or Out tween, so the two moves never run on BinTrans at the
            // same time.
            BinTrans.DOKill();
            BinTrans.DOMove(_inPos,0.3f).SetLink(BinTrans.gameObject).OnComplete(() =>
            {
                // The hint plays only if the collider is still enabled when the move finishes; Out
                // disables it.
                if (Coll.enabled)
                {
                    hintCtrl.HintOnce();
                }
            });
        }
        public void Out()
        {
            Log.Info("out");
            Coll.enabled = false;
            BinTrans.DOKill();
            // The bin object is deactivated only after the 0.6 s move out has finished.
            BinTrans.DOMove(_outPos,0.6f).SetLink(BinTrans.gameObject).OnComplete(() =>
            {
                BinTrans.gameObject.SetActive(false);
            });
            // Cancels every tracked deposit coroutine, including ones that have already finished.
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
             // Clears any rotation left on the hint transform when the hint stops partway through.
             hintCtrl.hintTrans.localEulerAngles = Vector3.zero;
        }
        public void ShowHintEffect()
        {
            
        }
        public void HideHintEffect()
        {
            
        }
        public void FindOutside(Transform outParent)
        {
           
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops all coroutines started on RefSObject, including deposit coroutines that are
            // still running.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
