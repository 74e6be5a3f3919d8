/*
 * Spawns and runs the monkey troop for each round of the clothesline game. FindOutside must run
 * first to fill Parent, LeaderMonkey and Monkeys, and OnInit must supply the game controller
 * before Init is called. The first round (gameCount 0) builds fifteen monkeys, shuffles them,
 * starts the leader's entrance coroutine and asks the cloth object to hang clothes; later rounds
 * reuse the same list and go straight to ChangMonkey. ChangMonkey marks one monkey in each block
 * of five as picked and sends each block along one of three rope paths. ContinueRun later releases
 * the picked monkeys and reports success.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_MomkeyController : BaseWidgetWithSObject
    
    {
        /// <summary>
        /// 父物體
        /// </summary>
        public Transform Parent {get; private set;}        
        
        public GameObject LeaderMonkey { get; private set; }        
        
        public List<GameObject> Monkeys { get; private set; }

        /// <summary>
        /// Scene instance of the leader, cloned from LeaderMonkey in Init and hidden at the end of
        /// its entrance.
        /// </summary>
        private GameObject _leaderMonkeys;

        public Hou_CreatCloth currentCreatCloth;

        /// <summary>
        /// Holds fifteen monkeys after the first Init and is shuffled once; positions 0–4, 5–9 and
        /// 10–14 are the blocks ChangMonkey sends along ropes one, two and three.
        /// </summary>
        public List<Hou_Monkey> creatMonkeys = new List<Hou_Monkey>();

        private Hou_GameController _gameController;

        public void OnInit(Hou_GameController gameController)
        {
            _gameController = gameController;
        }
    
        /// <summary>
        /// Later rounds depend on creatMonkeys having been filled by an earlier call with gameCount
        /// 0; a first call with a positive count would index an empty list in ChangMonkey.
        /// </summary>
        public void Init(int gameCount,Hou_CreatCloth cloth)
        {
            currentCreatCloth = cloth;
            
            if (gameCount > 0)
            {
                // Later rounds enable the guide and skip spawning, so the leader entrance and this
                // method's call to Creat happen only in round 0.
                _gameController.guide.canGuide = true;
                ChangMonkey(gameCount);
                return;
            }
            
            _leaderMonkeys = Object.Instantiate(LeaderMonkey, Parent) as GameObject;
            _leaderMonkeys.transform.localEulerAngles = new Vector3(0, 0, 0);
        
            for (int i = 0; i < 3; i++) //三件衣服
            {
                for (int k = 0; k < 5; k++) //每件5個猴子
                {
                    // Monkeys[k] for k from 0 to 4 needs at least five matches from FindOutside;
                    // the three outer passes clone the same five prefabs, giving three copies of
                    // each.
                    GameObject monkey = Object.Instantiate(Monkeys[k], Parent) as GameObject;
                    monkey.transform.localPosition = Vector3.zero;
                    monkey.transform.localEulerAngles = new Vector3(0, 0, 0);
                    creatMonkeys.Add(AddWidget<Hou_Monkey>(monkey.transform));
                }
            }

            // Shuffling before ChangMonkey splits the list into blocks gives each rope a random
            // mix of the fifteen clones rather than one of each prefab.
            creatMonkeys = Utils_0x540e.Shuffle(creatMonkeys); //洗牌
            
            // The entrance runs as a coroutine tied to RefSObject, so Creat below executes before
            // the leader has moved.
            ChineseCharacterUtility.StartCor(RefSObject,In(gameCount));
            
            currentCreatCloth.Creat(gameCount);
        }

        /// <summary>
        /// The leader runs to child 4 of rope two in 2 s, greets and squares its rotation in 0.3 s;
        /// the 3.5 s wait covers both before it runs on to child 7 in 1.5 s and is hidden.
        /// </summary>
        private IEnumerator In(int gameCount)
        {
            Animator ani = _leaderMonkeys.GetComponentInChildren<Animator>();
            Run1(ani);
            Audio.Sound.Play("z_0x540e.seg/audio/sound/sfxcgxzhou06604.ogg");
            _leaderMonkeys.transform.DOMove(currentCreatCloth.two.transform.GetChild(4).position, 2).
                SetEase(Ease.Linear).SetLink(_leaderMonkeys).OnComplete(()=>
                {
                    Hello(ani);
                    _leaderMonkeys.transform.DOLocalRotate(Vector3.zero, 0.3f).SetLink(_leaderMonkeys);
                });
           
            yield return Coro.Wait(3.5f);
            Run1(ani);
            _leaderMonkeys.transform.DOMove(currentCreatCloth.two.transform.GetChild(7).position, 1.5f).
                OnComplete(() =>
                {
                    _leaderMonkeys.SetActive(false);
                }).SetLink(_leaderMonkeys);
            // Called right after the second move starts, so the troop enters while the leader is
            // still running off.
            ChangMonkey(gameCount);
        }
        
        /// <summary>
        /// gameCount selects the slot inside each block of five: for gameCount 2 the picked monkeys
        /// are indices 2, 7 and 12. Values above 4 would land in the next block or past index 14.
        /// </summary>
        public void ChangMonkey(int gameCount)
        {
            
            for (int i = 0; i < 3; i++)
            {
                // isPick is set only here; Hou_Monkey clears it when a picked monkey finishes its
                // run, so completed picks do not carry into the next round.
                creatMonkeys[5*i + gameCount].isPick = true;
            }
            
            for (int i = 0; i < 5; i++)
            {
                // The third argument is the rope index Hou_Monkey uses with the cloth's point list
                // to find its hiding point.
                creatMonkeys[i].Init(currentCreatCloth,currentCreatCloth.one.transform, 0,_gameController);
                creatMonkeys[i+5].Init(currentCreatCloth,currentCreatCloth.two.transform,1,_gameController);
                creatMonkeys[i+10].Init(currentCreatCloth,currentCreatCloth.three.transform,2,_gameController);
            }

            // The later-round sound returns early, so only one of the two sounds plays per call.
            if (gameCount > 0)
            {
                Audio.Sound.Play("z_0x540e.seg/audio/sound/sfxcgxzhou06601.ogg");
                return;
            }

            Audio.Sound.Play("z_0x540e.seg/audio/sound/sfxcgxzhou06605.ogg");
        }

        /// <summary>
        /// Picked monkeys run their stored continuation, a 0.5 s hop plus a 1.5 s path, and the 2.1
        /// s delay lets those 2 s finish before Succeed. Success is scheduled only if at least one
        /// non-null monkey was picked.
        /// </summary>
        public void ContinueRun()
        {
            bool continueRun = false;
            for (int i = 0; i < creatMonkeys.Count; i++)
            {
                if (creatMonkeys[i] != null)
                {
                    if (creatMonkeys[i].isPick)
                    {
                        creatMonkeys[i].ContinueRun();
                        continueRun = true;
                    }
                }
            }
            if (continueRun)
            {
                ChineseCharacterUtility.Invoke(RefSObject, ()=>
                {
                    _gameController.Succeed();
                }, 2.1f);
            }
        }

        /// <summary>
        /// Trigger helpers for the leader's animator; each trigger name must exist in its animator
        /// controller.
        /// </summary>
        public void Walk(Animator ani)
        {
            ani.SetTrigger("Walk");
        }
        
        public void Find(Animator ani)
        {
            ani.SetTrigger("Find");
        }
        
        public void Run1(Animator ani)
        {
            ani.SetTrigger("Run1");
        }
        
        public void Run2(Animator ani)
        {
            ani.SetTrigger("Run2");
        }
        
        public void Hello(Animator ani)
        {
            ani.SetTrigger("Hello");
        }
        
        public void Jump(Animator ani)
        {
            ani.SetTrigger("Jump");
        }

        public void Droop(Animator ani)
        {
            ani.SetTrigger("Droop");
        }

        public void DroopUp(Animator ani)
        {
            ani.SetTrigger("DroopUp");
        }

        /// <summary>
        /// Returns the first direct child of parentTrans that belongs to creatMonkeys, or null.
        /// Picked monkeys are reparented under their hide point, so passing a hide point finds the
        /// monkey hiding there.
        /// </summary>
        public Hou_Monkey GetMonkeyByParentTransfrom(Transform parentTrans)
        {
            for (int i = 0 ,length = parentTrans.childCount; i < length; i++)
            {
                Hou_Monkey monkey = GetMonkeyByTransform(parentTrans.GetChild(i));
                if ( monkey != null)
                    return monkey;
            }
            return null;
        }

        /// <summary>
        /// Matches by transform reference in list order; returns null when the transform belongs to
        /// no spawned monkey.
        /// </summary>
        private Hou_Monkey GetMonkeyByTransform(Transform trans)
        {
            for (int i =0,length = creatMonkeys.Count;i < length;i++)
            {
                if (creatMonkeys[i].transform == trans)
                {
                    return creatMonkeys[i];
                }
            }
            return null;
        }
        
        
        protected Hou_MomkeyController(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();

        }

        /// <summary>
        /// Monkeys keeps hierarchy order and takes only children whose names contain the matched
        /// text, so Init's Monkeys[0..4] are the first five such children.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            Parent = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字后-晾衣绳02 (1)/路径/生成点",outParent).transform;
            LeaderMonkey = BaseView.FindObject("猴群集合/领头",outParent);
            Monkeys = new List<GameObject>();
            Transform obj = BaseView.FindObject("猴群集合",outParent).transform;
            for (int i = 0; i < obj.childCount; i++)
            {
                Transform monkey = obj.GetChild(i);
                if (monkey.name.Contains("猴子"))
                {
                    Monkeys.Add(monkey.gameObject);
                }
            }
        }
    }
}
