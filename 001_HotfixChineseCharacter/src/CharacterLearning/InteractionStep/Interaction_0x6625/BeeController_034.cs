/*
 * Drives the bee that carries a tool out of the flower and hands it to the player to drag.
 * FindOutside must run before FlyOut, because FlyOut flies to TargetTrans; Init stores the three
 * callbacks that the drag controllers built later will reach. FlyOut builds one sickle controller
 * in slot 0 for the first tool, or seed controllers in slots 1 to 4 for the second. SickleDis
 * hides the current tool and moves _toolNum on, and the first press on the sickle sends the bee
 * away.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class BeeController_034 : BaseWidgetWithSObject
    {
        // 工具id
        int _toolNum;
        //是否已飞出
        bool _isFlyAway;
        /// <summary>
        /// Slot 0 holds the sickle controller and slots 1 to 4 the seed controllers; entries stay
        /// null until FlyOut fills them.
        /// </summary>
        public DragController_034[] dragctrls = new DragController_034[5];
        System.Action<int> _tickHoles;
        System.Action _downCallBack;
        System.Action _upCallBack;

        protected BeeController_034(Transform transform) : base(transform)
        {
        }
         public GameObject DisEffect
         {
             get;
             private set;
         }

         public Transform TargetTrans
         {
             get;
             private set;
         }

         public Transform Tool0 
         {
             get;
             private set;
         }

         public Transform Tool1 
         {
             get;
             private set;
         }

         public GameObject[] Tools
         {
             get;
             private set;
         }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tool0 = BaseView.FindObject("汉字新字教学@蜜蜂_汉字-春_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/镰刀", transform).transform;
            Tool1 = BaseView.FindObject("汉字新字教学@蜜蜂_汉字-春_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/簸箕", transform).transform;
            // The array order matches _toolNum: index 0 is Tool0 and index 1 is Tool1.
            Tools = new GameObject[] { Tool0.gameObject, Tool1.gameObject };
        }

        public void FindOutside(Transform outParent)
        {
            DisEffect = BaseView.FindObject("牛消失特效", outParent);
            TargetTrans = BaseView.FindObject("花苞/目标位置", outParent).transform;
        }

        public void Init(System.Action<int> tickHoles,System.Action downCallBack,System.Action upCallBack)
        {
            _tickHoles = tickHoles;
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
        }

        public void SetBox()
        {
            // The null check is needed because only the slots of the tool already flown out have
            // been filled.
            for(int i = 0;i < dragctrls.Length;i++) { 
                if (dragctrls[i] != null) dragctrls[i].box.enabled = true;
            }
        }

        public void FlyOut()
        {
            // The tool appears at the start of the one-second flight, but its controllers are
            // built only when the move completes, so nothing can be dragged until the bee arrives.
            Tools[_toolNum].gameObject.SetActive(true);
            transform.DOScale(1, 1.0f).SetLink(transform.gameObject);
            transform.DOMove(TargetTrans.position, 1).SetLink(transform.gameObject).OnComplete(() =>
            {
                if(_toolNum==0)
                {
                    dragctrls[0] = AddWidget<SickleController_034>(Tool0);
                    dragctrls[0].SetMoveTran(transform.parent);
                    // The sickle gets DownCallBack, which also sends the bee away, while the seeds
                    // below get the plain down callback and leave the bee in place.
                    dragctrls[0].Init(CallBack, DownCallBack,_upCallBack);
                }
                else
                {
                    for (int i = 1; i < dragctrls.Length; i++)
                    {
                        // Seed children are found by name with suffix 1 to 4, matching slot i.
                        dragctrls[i] = AddWidget<SeedController_034>(Tool1.Find("种子" + i));
                        dragctrls[i].SetMoveTran(transform.parent);
                        dragctrls[i].Init(CallBack, _downCallBack, _upCallBack);
                    }
                }
            });
            // Rotation is reset at once, not when the tween ends.
            transform.localEulerAngles = Vector3.zero;
        }

        private void CallBack(int hitGoNum)
        {
            _tickHoles?.Invoke(hitGoNum);
        }
        private void DownCallBack()
        {
            _downCallBack?.Invoke();
            if (_isFlyAway)
                return;
            _isFlyAway = true;
            FlyAway();
        }
        public void FlyAway()
        {
            // Moves the bee up to world Y 10 over two seconds, then parks it at scale zero at its
            // local start, so the next FlyOut grows it back from nothing.
            transform.DOMoveY(10, 2).SetLink(transform.gameObject).OnComplete(() => {
                transform.localScale = Vector3.zero;
                transform.localPosition = new Vector3(-0.2f, 1.72f, -0.9f);
            });
        }
        public void SickleDis()
        {
            // After 0.3 s the current tool is hidden and _toolNum goes from 0 to 1, so the next
            // FlyOut carries the second tool.
            ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () => {
                dragctrls[_toolNum].gameObject.SetActive(false);
                _toolNum++;
            });
        }

        public void Dis()
        {
            DisEffect.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
