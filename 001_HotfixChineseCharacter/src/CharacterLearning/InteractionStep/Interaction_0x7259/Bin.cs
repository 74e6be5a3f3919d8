/*
 * Drives a bin prop that slides up into view and back out, takes items one at a time into three
 * slot transforms, and gives a squash bounce and a character effect on each drop. Initialize
 * records the placed position as the in-position and parks the bin below it. In and Out tween
 * between those two positions, and Out also disables the collider and cancels put-in coroutines.
 * Each PutInBin call starts its own coroutine, and all of them share _curentPointIndex, so each
 * call fills the next slot. A no-operation hint widget, with an interval of 3, is stopped whenever
 * an item goes in or the bin leaves.
 */
using System.Collections;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class Bin : BaseWidgetWithSObject
    {
        #region Variate
        public Transform BinTrans { get; private set; }
        public Transform DuangTrans { get; private set; }
        public Transform ShakeTrans { get; private set; }  
        public Transform DropPoint { get; private set; }  
        public Collider Coll { get; private set; }      
        public ParticleSystem Effect { get; private set; }
        public GameObject  CharacterEffectObj { get; private set; }
        public GameObject HintEffect { get; private set; }
        public NoOperationHintControlWidget hintCtrl;
        public Transform[] pointList;
        public float inOutDis = 3.5f;
        public Transform LimitPoint { get; private set; }
        /// <summary>
        /// Holds one entry per PutInBin call; Out walks this list to cancel any put-in that is
        /// still running.
        /// </summary>
        private List<ILRSCoroutine.CoroutineID> _putInBinCorList = new List<ILRSCoroutine.CoroutineID>();
        public bool isSetIn;
        public bool isIn;
        /// <summary>
        /// _inPos and _outPos are world positions fixed in Initialize; In and Out tween between
        /// them.
        /// </summary>
        private Vector3 _inPos;
        private Vector3 _outPos;
        /// <summary>
        /// Index of the next slot in pointList; it advances once per put-in and is read when the
        /// item is parented.
        /// </summary>
        private int _curentPointIndex;
        #endregion

        protected Bin(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BinTrans = transform;
            DuangTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent/新汉字-新字教学-第1课道具-垃圾筒",transform).transform;
            ShakeTrans = BaseView.FindObject("新汉字-新字教学-第1课道具-垃圾筒-Parent",transform).transform;
            DropPoint = BaseView.FindObject("放置点", transform).transform;
            Coll = DuangTrans.GetComponent<Collider>();
            CharacterEffectObj = BaseView.FindObject("牙字特效",transform);
            LimitPoint = BaseView.FindObject("分界点 (1)",transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            BinTrans.localPosition = new Vector3(-3.02f, -1f,2.02f);
            BinTrans.localScale = Vector3.one * 1.3f;
            _inPos = BinTrans.position;
            // The out-position lies twice inOutDis along the bin's negative up axis. With the
            // default 3.5 that is 7 units below the in-position, and the bin starts there.
            _outPos = _inPos - BinTrans.up * inOutDis * 2;
            BinTrans.position = _outPos;
            hintCtrl = AddWidget<NoOperationHintControlWidget>(transform);
            hintCtrl.hintInterval = 3;
            // Slots come from the second child's children in the order 1, 2, 0, so slot 0 is its
            // child 1 and slot 2 is its child 0.
            pointList = new Transform[3];
            Transform temp = transform.GetChild(1);
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                {
                    pointList[i] = temp.GetChild(0);
                    continue;
                }
                pointList[i] = temp.GetChild(i + 1);
            }
            gameObject.HandleStartEvent(Start);
            
        }

        public async void SetCharacter(string character)
        {
            CharacterEffectObj.SetActive(true);
            // The effect prefab loads asynchronously; if the widget was disposed during the wait,
            // nothing is instantiated.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed)
            {
                return;
            }
            GameObject effectObj = GameObject.Instantiate(res.Result, CharacterEffectObj.transform);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(effectObj.transform);
            ChineseCharacterUtility.ChangeLayer(effectObj.transform,13);//写字特效图层单独设置 为了在Boy之前，且不造成额外渲染
            characterEffectWidget.GetCharacterEffect(character,CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.棕色);
            characterEffectWidget.SetOutLineColor(Color.white);
            // The effect is built hidden and moved into place; Duang later switches it to layer 14
            // and shows it.
            CharacterEffectObj.SetActive(false);
            CharacterEffectObj.transform.localPosition = new Vector3(0.37f, 1.26f, -2.25f);
        }

        public void FindOutside(Transform outParent)
        {
            
        }

        private void Start()
        {

        }   


        public Transform GetPoint(int index)
        {
            return pointList[index];
        }

        /// <summary>
        /// 放入垃圾桶
        /// </summary>
        /// <param name="target"></param>
        /// <returns>第一个音效播放完后再播放下一个</returns>
        public float PutInBin(Transform target,bool isNeedGotoPlace)
        {            
            // The coroutine is tied to RefSObject and its id is kept so Out can stop it. The
            // returned 0.3 matches the first move-to-place tween; without that move the return is
            // 0.
            _putInBinCorList.Add(ChineseCharacterUtility.StartCor(RefSObject, PutInBinCor(target,isNeedGotoPlace)));
            if (isNeedGotoPlace)
            {
                return 0.3f;
            }
            return 0f;

        }

        private IEnumerator PutInBinCor(Transform target,bool isNeedGotoPlace)
        {
            // Plays the drop sound and silences the hint before any movement.
            Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01507.ogg", false);

            StopHint();

            if (isNeedGotoPlace)
            {
                // On TV the item is lifted to 0.6 above the limit point; elsewhere it is lifted to
                // 0.35 and moved to layer 14 for the flight.
                if (ChineseCharacterUtility.IsTV())
                {
                    target.DOMove(LimitPoint.position + Vector3.up * 0.6f, 0.3f).SetLink(target.gameObject);
                }
                else
                {
                    ChineseCharacterUtility.ChangeLayer(target, 14);
                    target.DOMove(LimitPoint.position + Vector3.up * 0.35f, 0.3f).SetLink(target.gameObject);
                }
                
                yield return Coro.Wait(0.3f);
            }            
            // Parenting happens after the optional flight, so the slot used is the one current at
            // that moment.
            target.SetParent(GetPoint(_curentPointIndex));
            // Items sitting less than 0.5 above the limit point are first raised to 0.25 above it.
            // For example, with the limit at y 0, a non-TV item placed at 0.35 gives 0.35 - 0.5 =
            // -0.15 < 0 and takes this path, while a TV item at 0.6 gives 0.1 and skips it.
            if (target.position.y - 0.5f < LimitPoint.position.y)
            {
                if (!isNeedGotoPlace)
                {
                    ChineseCharacterUtility.ChangeLayer(target, 14);
                }
                
                target.DOMove(LimitPoint.position + Vector3.up * 0.25f, 0.3f).SetLink(target.gameObject);
                yield return Coro.Wait(0.3f);
                // After the rise the item returns to layer 13 for the final move into the bin.
                ChineseCharacterUtility.ChangeLayer(target, 13);
            }
            // The item moves to the slot origin and shrinks to 60% over 0.3s. The squash starts
            // 0.08s in, and at 0.18s the tweens are killed and the item is scaled to zero, before
            // those tweens would end.
            target.DOLocalMove(Vector3.zero, 0.3f).SetLink(target.gameObject);
            target.DOScale(target.localScale * 0.6f, 0.3f).SetLink(target.gameObject);
            // The index grows with every put-in and pointList holds three slots, so only three
            // items can go in; a fourth would index past the array.
            _curentPointIndex++;
            yield return Coro.Wait(0.08f);
            Duang();
            yield return Coro.Wait(0.1f);
            target.DOKill();
            target.localScale = Vector3.zero;

        }

        public void Duang()
        { 
            // Squashes to 1.25 wide and 0.9 tall over 0.15s, then springs back to 1 over 0.3s with
            // overshoot; every tween is linked to the bin object so it ends with it.
            DOTween.Sequence().SetLink(DuangTrans.gameObject)
                .Append(DuangTrans.DOScale(new Vector3(1.25f, 0.9f, 1f), 0.15f).SetEase(Ease.OutQuad).SetLink(DuangTrans.gameObject))
                .Append(DuangTrans.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack).SetLink(DuangTrans.gameObject)); 
            // Deactivating before reactivating restarts the character effect on every drop, now on
            // layer 14 throughout its hierarchy.
            CharacterEffectObj.SetActive(false);
            ChineseCharacterUtility.ChangeLayerAll(CharacterEffectObj.transform,14);
            CharacterEffectObj.SetActive(true);
        }

        public void In()
        {
            // isSetIn is set at once, while isIn waits for the 0.3s move to finish.
            isSetIn = true;
            Coll.enabled = true;
            // Killing running tweens first lets In interrupt an Out slide, and Out does the same
            // to In.
            BinTrans.DOKill();
            BinTrans.DOMove(_inPos, 0.3f).SetLink(BinTrans.gameObject).OnComplete(() =>
            {
                isIn = true;
                // A single hint is given on arrival, but only if the collider is still enabled.
                if (Coll!=null && Coll.enabled == true)
                {
                    hintCtrl.HintOnce();
                }
            });
            Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzya01502.ogg", false);
        }

        public void Out()
        {
            Coll.enabled = false;
            StopHint();            
            BinTrans.DOKill();
            BinTrans.DOMove(_outPos, 0.6f).SetLink(BinTrans.gameObject).OnComplete(() =>
            {
                // The bin is deactivated only after the 0.6s slide ends.
                gameObject.SetActive(false);
            });
            for (int i = 0; i < _putInBinCorList.Count;i++)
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
        }

        public void ShowHintEffect()
        {
        }

        public void HideHintEffect()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops every coroutine started on RefSObject, including put-ins that have not
            // finished.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
        

    }
}
