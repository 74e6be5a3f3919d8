/*
 * Runs a bin that slides in and out along its own up axis, takes dropped targets into five slot
 * points and squashes with an effect on each drop. Initialize records the shown position as the in
 * position and parks the bin twice inOutDis below it. It also collects the slot transforms and
 * adds a hint widget. PutInBin runs PutInBinCor on RefSObject and keeps the coroutine ID, so that
 * Out can cancel drops still in flight. Each drop stops the hint, moves the target into the next
 * free slot, calls Duang and then hides the target. In enables the collider and slides the bin up.
 * Out disables the collider and slides it down.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class Bin : BaseWidgetWithSObject
    {
        /// <summary>
        /// Half the travel distance between the in and out positions, since the out position sits 2
        /// * inOutDis below.
        /// </summary>
        public float inOutDis = 3f;

        /// <summary>
        /// IDs of every drop coroutine started, so Out can remove them when the bin leaves.
        /// </summary>
        private readonly List<ILRSCoroutine.CoroutineID> _putInBinCorList = new List<ILRSCoroutine.CoroutineID>();

        private Vector3 _inPos;
        private Vector3 _outPos;

        public NoOperationHintControlWidget hintCtrl;
        public List<Transform> pointList;
        /// <summary>
        /// Next free slot in pointList; it only ever increases, so at most five drops fit before
        /// GetPoint indexes past the list.
        /// </summary>
        private int _curentPointIndex;

        protected override void Initialize()
        {
            base.Initialize();
            _inPos = BinTrans.position;
            // With the default inOutDis of 3 the bin rests 6 units below its scene position along
            // its up axis until In is called.
            _outPos = _inPos - BinTrans.up * inOutDis * 2;
            BinTrans.position = _outPos;
            hintCtrl = AddWidget<NoOperationHintControlWidget>(transform);
            hintCtrl.hintInterval=3f;
            pointList = new List<Transform>();
            // The second child of the root must hold at least five children, one per slot, or
            // GetChild throws.
            var pointParent= transform.GetChild(1);
            for (int i = 0; i < 5; i++)
            {
                pointList.Add(pointParent.GetChild(i));
            }

            gameObject.HandleStartEvent(Start);
        }

        private void Start()
        {
        }


        public Transform GetPoint(int index)
        {
            return pointList[index];
        }


        public void PutInBin(Transform target)
        {
            // StartCor runs on RefSObject rather than on this widget, and the returned ID is kept
            // for cancellation in Out.
            _putInBinCorList.Add(RefSObject.StartCor(PutInBinCor(target)));
        }

        IEnumerator PutInBinCor(Transform target)
        {
            StopHint();
            // Parenting to the slot first makes DOLocalMove(Vector3.zero) below land exactly on
            // that slot.
            target.SetParent(GetPoint(_curentPointIndex));
            // A target released below LimitPoint is first lifted to 0.25 above it over 0.3s on
            // layer 14, then set back to layer 0 before it moves into the slot.
            if (target.position.y < LimitPoint.position.y)
            {
                target.ChangeLayer(14);
                target.DOMove(LimitPoint.position + Vector3.up * 0.25f, 0.3f).SetLink(gameObject);
                yield return Coro.Wait(0.3f);
                target.ChangeLayer(0);
            }

            target.DOLocalMove(Vector3.zero, 0.3f).SetLink(gameObject);
            // Shrinks to 60% of the target's current scale, with the same 0.3s duration as the
            // move.
            target.DOScale(target.localScale * 0.6f, 0.3f).SetLink(gameObject);
            // Advanced before the waits, so a second PutInBin started during this animation
            // already gets the next slot.
            _curentPointIndex++;
            // 0.08s plus 0.22s adds up to the 0.3s tweens, so Duang fires partway through the drop
            // and the target is hidden at scale zero just as it arrives.
            yield return Coro.Wait(0.08f);
            Duang();
            yield return Coro.Wait(0.22f);
            target.localScale = Vector3.zero;
        }

        #region 晃动

        /// <summary>
        /// Root transform of the widget; In and Out move it, while Duang only scales the inner
        /// DuangTrans.
        /// </summary>
        public Transform BinTrans { get; private set; }
        public Transform DuangTrans { get; private set; }
        public Transform ShakeTrans { get; private set; }
        public Transform DropPoint { get; private set; }
        public Collider Coll { get; private set; }
        public ParticleSystem Effect { get; private set; }
        public GameObject CharacterEffectObj { get; private set; }
        public GameObject HintEffect { get; private set; }

        public Transform LimitPoint { get; private set; }

        public void Duang()
        {
            // Squashes the inner model to 1.25 wide and 0.9 tall in 0.15s, then springs back to 1
            // with OutBack overshoot in 0.3s. The tweens are linked to the GameObject so they die
            // with it.
            DOTween.Sequence().SetLink(gameObject)
                .Append(DuangTrans.DOScale(new Vector3(1.25f, 0.9f, 1F), 0.15f).SetEase(Ease.OutQuad)
                    .SetLink(gameObject))
                .Append(DuangTrans.DOScale(new Vector3(1F, 1f, 1f), 0.3f).SetEase(Ease.OutBack)
                    .SetLink(gameObject));
            // Turning the object off and then on re-enables it even when it is already active, so
            // whatever starts on enable runs again for each drop.
            CharacterEffectObj.SetActive(false);
            CharacterEffectObj.SetActive(true);
        }

        public void In()
        {
            Coll.enabled = true;
            // Kills a running Out slide so the two position tweens don't fight.
            BinTrans.DOKill();
            BinTrans.DOMove(_inPos, 0.3F).SetLink(gameObject).OnComplete(() =>
            {
                // An Out within the 0.3s slide disables the collider, so the one-time hint is
                // skipped when the bin has already left.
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
            // Null IDs are skipped; every other recorded drop is removed, so its target may stop
            // partway through the move.
            for (var i = 0; i < _putInBinCorList.Count; i++)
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
            // Resets the hint widget's tilt to -5 degrees about x after stopping it.
            hintCtrl.gameObject.transform.localEulerAngles = new Vector3(-5, 0, 0);
        }

        public void ShowHintEffect()
        {
            App.Main.EffectManager.ShowHolders("通用放置提示", HintEffect);
            // Puts the hint effect on layer 13 after showing it.
            App.Main.GameObjectExtension.SetLayer(HintEffect, 13, true);
        }

        public void HideHintEffect()
        {
            App.Main.EffectManager.DestoryHolders("通用放置提示", HintEffect);
        }

        #endregion

        protected Bin(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BinTrans = transform;
            DuangTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent/新汉字-新字教学-第1课道具-垃圾筒", transform).transform;
            ShakeTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent", transform).transform;
            DropPoint = BaseView.FindObject("放置点", transform).transform;
            // The collider sits on the same inner model that Duang scales, so the hit area
            // squashes along with it.
            Coll = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent/新汉字-新字教学-第1课道具-垃圾筒", transform)
                .GetComponent<Collider>();
            CharacterEffectObj = BaseView.FindObject("字特效", transform);
            HintEffect = BaseView.FindObject("通用放置提示", transform);
            LimitPoint = BaseView.FindObject("分界点 (2)", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
