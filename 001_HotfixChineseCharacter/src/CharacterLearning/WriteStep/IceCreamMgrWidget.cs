/*
 * Runs the ice cream reward for a writing step: each finished stroke spawns a copy of a ball that
 * flies into a cup, and once every stroke has landed a finish callback fires. Init(strokeCount)
 * must come first. It resets the counters, picks one to three cups by stroke count along with a
 * matching set of positions, and shuffles which cup widgets are used. ShowCup then places those
 * cups. FlyMethod maps each stroke to a cup and slot and starts a FlyToTable coroutine, tracked so
 * CompleteGame can stop it and destroy leftover copies. FlyToEatPos moves the cups to EatPos and
 * shrinks them.
 */
using System;
using System.Collections.Generic;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class IceCreamMgrWidget : BaseWidgetWithSObject
    {
        public GameObject IceCream { get; private set; }
        public GameObject PutPos { get; private set; }
        public GameObject FlyObjs { get; private set; }

        public Transform EatPos { get; private set; }
        
        /// <summary>
        /// Three slots, filled in the child order of IceCream.
        /// </summary>
        IceCreamItemWidget[] _iceCreams;
        Transform[] _iceCreamPos;
        private int _curShowNum;
        /// <summary>
        /// The pool that Init shuffles; the first _curShowNum entries become the cups shown this
        /// round.
        /// </summary>
        private List<IceCreamItemWidget> _allIceCreamItemWidgets;//所有冰棒
        public List<IceCreamItemWidget> curIceCreamItemWidgets;//本次显示冰棒
        private List<Transform> _curPos;
        /// <summary>
        /// _curStrokeNum counts strokes started and _completeStrokeNum counts strokes landed; both
        /// are checked against this total.
        /// </summary>
        private int _totalStrokeNum;
        private int _curStrokeNum;
        /// <summary>
        /// Coroutine ids kept so CompleteGame can stop flights that are still running.
        /// </summary>
        private List<ILRSCoroutine.CoroutineID> _flyCorList;
        protected IceCreamMgrWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            IceCream = BaseView.FindObject("冰淇淋", transform);
            PutPos = BaseView.FindObject("位置", transform);
            FlyObjs = BaseView.FindObject("FlyObjs", transform);
            EatPos = BaseView.FindObject("EatPos", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _iceCreams = new IceCreamItemWidget[3];
            _allIceCreamItemWidgets = new List<IceCreamItemWidget>();
            for (int i = 0; i < IceCream.transform.childCount; i++)
            {
                _iceCreams[i] = AddWidget<IceCreamItemWidget>(IceCream.transform.GetChild(i));
                _allIceCreamItemWidgets.Add(_iceCreams[i]);
            }
            _iceCreamPos = new Transform[3];
            for (int i = 0; i < PutPos.transform.childCount; i++)
            {
                _iceCreamPos[i] = PutPos.transform.GetChild(i);
            }

            _flyCorList = new List<ILRSCoroutine.CoroutineID>();
        }
        
        /// <summary>
        /// All three counters reset here, so a new character restarts the stroke-to-slot mapping at
        /// the first slot and the finish count at zero.
        /// </summary>
        public void Init(int strokeCount)
        {
            _totalStrokeNum = strokeCount;
            _curStrokeNum = 0;
            _completeStrokeNum = 0;
            GetShowNum(strokeCount);
            for (int i = 0; i < _iceCreams.Length; i++)
            {
                _iceCreams[i].Init();
            }
            //打乱顺序
            curIceCreamItemWidgets ??= new List<IceCreamItemWidget>();
            curIceCreamItemWidgets.Clear();
            // The pool is shuffled in place and the first _curShowNum cups are taken, so which cup
            // objects appear changes each round while ShowCup places them in _curPos order.
            ChineseCharacterUtility.OutOfOrder<IceCreamItemWidget>(_allIceCreamItemWidgets);
            for (int i = 0; i < _curShowNum; i++)
            {
                curIceCreamItemWidgets.Add(_allIceCreamItemWidgets[i]);
            }
        }

        /// <summary>
        /// Up to 6 strokes gives one cup, 7 to 12 gives two, and 13 or more gives three; for
        /// example, 10 strokes gives 2. The position set is PutPos child _curShowNum - 1, and its
        /// children are the individual cup spots.
        /// </summary>
        public void GetShowNum(int strokeCount)
        {
            _curShowNum = 1;
            if (strokeCount > 12)
            {
                _curShowNum = 3;
            }else if (strokeCount > 6)
            {
                _curShowNum = 2;
            }
            _curPos??=new List<Transform>();
            _curPos.Clear();
            Transform curPosParent = PutPos.transform.GetChild(_curShowNum - 1);
           
            for (int i=0;i<curPosParent.childCount;i++)
            {
                _curPos.Add(curPosParent.GetChild(i));
            }
        }

        public void ShowCup()
        {
            // _curPos is indexed by cup index, so the chosen position group needs at least as many
            // children as there are cups.
            for (int i = 0; i < curIceCreamItemWidgets.Count; i++)
            {
                curIceCreamItemWidgets[i].Show(_curPos[i].position);
            }
        }

        public void FlyMethod(Vector3 pos,Action cb,Action finish)
        {
            // The counter rises before the check, so calls beyond the total return without
            // starting a flight.
            _curStrokeNum++;
            if (_curStrokeNum > _totalStrokeNum)
            {
                return;
            }
            // Past 18 strokes, three cups of six slots are full, so later strokes rotate over cups
            // 0, 1 and 2 using slot 4. Stroke 19 goes to cup 0, stroke 20 to cup 1, and stroke 22
            // back to cup 0.
            if (_totalStrokeNum > 18 && _curStrokeNum > 18)
            {
                int cupIndex = (_curStrokeNum - 1 - 18) % 3;//18之后轮流飞向各个冰淇淋
                _flyCorList.Add(ChineseCharacterUtility.StartCor(RefSObject,FlyToTable(cupIndex,4,false,pos,cb,finish)));
                return;
            }
            // Strokes fill cups six at a time. Stroke 8 gives cup 7 / 6 = 1 and slot 7 % 6 = 1.
            int i = (_curStrokeNum -1) / 6;
            int index = (_curStrokeNum - 1) % 6;
            _flyCorList.Add(ChineseCharacterUtility.StartCor(RefSObject,FlyToTable(i,index,false,pos,cb,finish)));
        }

        private int _completeStrokeNum;
        /// <summary>
        /// isMore picks the whole ball group under child 0 (showing only balls from index up on the
        /// copy) or the single ball at index; FlyMethod always passes false.
        /// </summary>
        System.Collections.IEnumerator FlyToTable(int i, int index,bool isMore,Vector3 pos,Action cb,Action finish)
        {
            Transform targetIce = isMore? curIceCreamItemWidgets[i].transform.GetChild(0): curIceCreamItemWidgets[i].transform.GetChild(0).GetChild(index);
            Vector3 flyEndPos = targetIce.position;
            //生成一个冰棒
            Transform curFlyTF = UnityEngine.Object.Instantiate<GameObject>(targetIce.gameObject, FlyObjs.transform).transform;
            if (isMore)
            {
                for (int j = 0; j < curFlyTF.childCount; j++)
                {
                    curFlyTF.GetChild(j).gameObject.SetActive(j>=index);
                }
            }
            else
            {
                // The target ball may still be hidden, and the copy takes that state, so it is
                // switched on here.
                curFlyTF.gameObject.SetActive(true);
            }
            // Layer 13 applies during the flight; layer 0 returns 0.6 seconds into the 0.8 second
            // move.
            ChineseCharacterUtility.ChangeLayer(curFlyTF,13);
            curFlyTF.position = pos;
            curFlyTF.localScale = Vector3.zero;
            // The copy pops to 1.8 with a bounce, grows to 2 over 0.4 seconds, then shrinks to 1
            // from 0.5 seconds, after the grow has ended.
            curFlyTF.DOScale(1.8f, 0.25f).SetEase(Ease.OutBounce).SetLink(curFlyTF.gameObject);
            yield return Coro.Wait(0.27f);
            curFlyTF.DOScale(2, 0.4f).SetEase(Ease.Linear).SetLink(curFlyTF.gameObject);
            curFlyTF.DOScale(1f, 0.3f).SetDelay(0.5f).SetEase(Ease.Linear).SetLink(curFlyTF.gameObject);
            CurveMover.Move(curFlyTF.gameObject, flyEndPos, 0.8f,  null,0.7f, Ease.InOutQuart, false,false);
            yield return Coro.Wait(0.6f);
            ChineseCharacterUtility.ChangeLayer(curFlyTF,0);
            yield return Coro.Wait(0.2f);
            // The copy is hidden rather than destroyed, and the real target is shown in its place,
            // so the ball looks as if it landed.
            curFlyTF.gameObject.SetActive(false);
            if (isMore)
            {
                for (int j = 0; j < targetIce.childCount; j++)
                {
                    targetIce.GetChild(j).gameObject.SetActive(true);
                }
            }
            else
            {
                targetIce.gameObject.SetActive(true);
            }
            // cb runs once per landed stroke, before the 0.3 second pause.
            cb?.Invoke();
            yield return Coro.Wait(0.3f);
            // finish fires only when the landed count equals the total, after the last 0.3 second
            // pause; this counter is reset in Init.
            _completeStrokeNum++;
            if (_completeStrokeNum == _totalStrokeNum)
            {
                finish?.Invoke();
            }
        }

        public void FlyToEatPos(float delay = 0.8f)
        {
            // With three cups the middle one leaves first, then cups 0 and 2 at delay and 2 *
            // delay; with the default that is 0, 0.8 and 1.6 seconds.
            if (curIceCreamItemWidgets.Count >= 3)
            {
                FlyAndHide(curIceCreamItemWidgets[1].transform,0);
                FlyAndHide(curIceCreamItemWidgets[0].transform,delay);
                FlyAndHide(curIceCreamItemWidgets[2].transform,delay*2);
            }
            else
            {
                for (int j = 0; j < curIceCreamItemWidgets.Count; j++)
                {
                    FlyAndHide(curIceCreamItemWidgets[j].transform,delay*j);
                }
            }
        }

        /// <summary>
        /// Each cup waits for delay, moves to EatPos over 0.2 seconds, pauses 0.1 seconds and
        /// shrinks to zero over 0.2 seconds; it stays active at zero scale until Init resets it.
        /// </summary>
        public void FlyAndHide(Transform tf,float delay)
        {
            DOTween.Sequence()
                .AppendInterval(delay)
                .Append(tf.DOMove(EatPos.position,0.2f))
                .AppendInterval(0.1f)
                .Append(tf.DOScale(0,0.2f))
                .SetLink(tf.gameObject);
        }

        public void CompleteGame()
        {
            if (FlyObjs.transform.childCount>0)
            {
                // Children are destroyed from the last index down.
                for (int i = FlyObjs.transform.childCount-1; i >=0; i--)
                {
                    UnityEngine.Object.Destroy(FlyObjs.transform.GetChild(i).gameObject);
                }
            }

            // Stopped coroutines never reach their finish check, and the list is cleared so the
            // next round starts empty.
            if (_flyCorList.Count >0)
            {
                for (int i=_flyCorList.Count -1;i>=0;i--)
                {
                    ChineseCharacterUtility.RemoveCor(_flyCorList[i]);
                }
                _flyCorList.Clear();
            }
        }
    }
}
