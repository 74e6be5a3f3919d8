/*
 * Moves one monkey along a rope path for a round and plays its animations. The controller calls
 * Init every round with the rope's path transform and rope index. A picked monkey runs to the
 * point chosen by the cloth object, drops beneath it, becomes its child and shakes it, then waits
 * until ContinueRun plays the stored continuation that runs it off the rope, counts it in
 * destoryCount and deactivates it. An unpicked, active monkey appears at the rope's last point
 * after a random delay. The remaining coroutines and movement helpers build swaying and
 * rope-switching motions from the same tweens and triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_Monkey : BaseWidgetWithSObject
    {
        public GameObject HandCuffs { get; private set; }
        
        /// <summary>
        /// Fetched on every Init from the children, so the trigger helpers work only after the
        /// first Init.
        /// </summary>
        private Animator _animator;

        public bool isPick;

        private Hou_CreatCloth _currentColth;
        
        private Transform _currentPath;

        private Hou_GameController _gameController;
        
        /// <summary>
        /// Position of the hide point among the path's children; shared by the arrival tween and
        /// the continuation.
        /// </summary>
        private int _index;

        /// <summary>
        /// Set only for picked monkeys and kept until replaced by a later pick; the controller
        /// invokes it only while isPick is true.
        /// </summary>
        private Action _contionAction;

        /// <summary>
        /// Run is triggered before branching, so picked and unpicked monkeys both start in a
        /// running pose.
        /// </summary>
        public void Init(Hou_CreatCloth colth,Transform path,int num,Hou_GameController gameController)
        {
            _gameController = gameController;
            _currentColth = colth;
            _currentPath = path;
            _animator = transform.GetComponentInChildren<Animator>();
            Run();
            if (isPick)
            {
                JumpToHide(_currentColth,path,num);
            }
            else
            {
                // Inactive monkeys, such as ones that finished an earlier run, are skipped here,
                // while a picked inactive monkey still goes through JumpToHide.
                if (gameObject.activeSelf)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, LittleMonkeyIn(path));
                }
            }
        }

        private IEnumerator LittleMonkeyIn(Transform path)
        {
            // A random start delay between 0 and 1 s staggers the unpicked monkeys.
            float time = Random.Range(0f, 1f);
            yield return Coro.Wait(time);
            List<Vector3> points = new List<Vector3>();
            Transform[] paths = Utils_0x540e.GetComponentsInFirstHierarchyChildren<Transform>(path, true);
            for (int i = 0; i < paths.Length; i++)
            {
                points.Add(paths[i].position);
            }
            // Only the last point is used: the monkey is placed there directly without moving
            // along the path.
            transform.position = points[points.Count - 1];
            Jump();
        }
        
        private void JumpToHide(Hou_CreatCloth colth, Transform path, int num)
        {
            // colth.GetPoints()[num] is this rope's hide point; IndexOf gives -1 when it is not in
            // the returned array.
            _index = Array.IndexOf(Utils_0x540e.GetComponentsInFirstHierarchyChildren<Transform>(path, true), colth.GetPoints()[num]);
    
            List<Vector3> points = new List<Vector3>();
            // The path covers children 0 to _index − 1, stopping one step short so the monkey can
            // drop to the hide point separately.
            for (int i = 0; i < _index; i++)
            {
                points.Add(path.GetChild(i).position);
            }
            Run();
            transform.DOPath(points.ToArray(), 2).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                var hidePos = path.GetChild(_index);
                // Lands 0.65 below and 0.6 forward in z of the hide point: a point at (1, 2, 0)
                // gives (1, 1.35, 0.6).
                var pos = new Vector3(hidePos.position.x, hidePos.position.y - 0.65f, hidePos.position.z +0.6f);
                transform
                    .DOMove(pos, 0.5f).OnComplete(() =>
                    {
                        // isClick turns true only once the monkey is in place, and the
                        // continuation sets it false first, so it spans the time the picked monkey
                        // is hiding.
                        colth.isClick = true;
                        Rotate(hidePos);
                    }).SetLink(gameObject);
                Jump();
                // Reparenting as the drop starts leaves DOMove's world target unchanged while
                // making the monkey follow the hide point when Rotate swings it.
                transform.SetParent(hidePos);
            });
            
            _contionAction = () =>
            {
                colth.isClick = false;
                // Needs a child after the hide point; the monkey hops to it in 0.5 s before
                // running on.
                var hidePos = path.GetChild(_index + 1);
                Jump();
                
                transform.DOMove(hidePos.position, 0.5f).OnComplete(() =>
                {
                    Run();
                    List<Vector3> posList = new List<Vector3>();
                    Transform[] paths = Utils_0x540e.GetComponentsInFirstHierarchyChildren<Transform>(path, true);
                    for (int i = _index + 1; i < paths.Length; i++)
                    {
                        posList.Add(paths[i].position);
                    }

                    // With no points left the path tween is not started, so isPick, destoryCount
                    // and the active state stay as they were.
                    if (posList.Count != 0)
                    {
                        transform.DOPath(posList.ToArray(), 1.5f).SetLink(gameObject).OnComplete(
                            () =>
                            {
                                // Clearing isPick keeps this monkey out of the controller's next
                                // ContinueRun pass and its success check.
                                isPick = false;
                                _gameController.destoryCount++;
                                gameObject.SetActive(false);
                            });
                    }
                }).SetLink(gameObject);
            };
        }
        
        public void ContinueRun()
        {
            _contionAction?.Invoke();
        }

        public void Walk()
        {
            _animator.SetTrigger("Walk");
        }
        
        public void Find()
        {
            _animator.SetTrigger("Find");
        }
        
        /// <summary>
        /// Integer Random.Range(0, 2) returns 0 or 1, so Run1 and Run2 each play about half the
        /// time.
        /// </summary>
        public void Run()
        {
            if (Random.Range(0, 2) == 0)
            {
                _animator.SetTrigger("Run1");
            }
            else
            {
                _animator.SetTrigger("Run2");
            }
        }
        
        public void Hello()
        {
            _animator.SetTrigger("Hello");
        }
        
        public void Jump()
        {
            _animator.SetTrigger("Jump");
        }

        public void Droop()
        {
            _animator.SetTrigger("Droop");
        }

        public void DroopUp()
        {
            _animator.SetTrigger("DroopUp");
        }

        public void Fall()
        {
            _animator.SetTrigger("Fall");
        }

        public void Sad()
        {
            _animator.SetTrigger("sssss");
        }

        /// <summary>
        /// Counts once per second; on the tenth count it shakes tf, droops and hands over to
        /// TipsLoop, ending itself so only one of the pair runs at a time.
        /// </summary>
        private IEnumerator Tips(Transform tf)
        {
            float time = 0;
            
            while (true)
            {
                time++;
                
                if (time >= 10)
                {
                    time = 0;
                    Rotate(tf);
                    Droop();
                    ChineseCharacterUtility.StartCor(RefSObject, TipsLoop(tf));
                    yield break;
                }
                
                yield return Coro.Wait(1);
            }
        }

        private IEnumerator TipsLoop(Transform tf)
        {
            yield return null;
            float time = 0;
            // The integer Random.Range excludes its upper bound, so count is 1, 2 or 3.
            int count = Random.Range(1, 4);
            
            while (true)
            {
                time += Time.deltaTime;
                
                if (time >= count)
                {
                    break;
                }
            }
            time = 0;
            DroopUp();
            // Restarting Tips after DroopUp makes the two coroutines alternate with no exit of
            // their own.
            ChineseCharacterUtility.StartCor(RefSObject, Tips(tf));
        }
        
        /// <summary>
        /// Wobbles tf on local z: +20 in 0.1 s, then −20, +20, −20 at 0.2 s each, then back to 0 in
        /// 0.1 s, 0.8 s in all. Each step starts in the previous one's OnComplete, and every tween
        /// is linked to tf's object.
        /// </summary>
        private void Rotate(Transform tf)
        {
            int right = 20;
            int left = -20;

            tf.DOLocalRotate(new Vector3(0, 0, right), 0.1f).SetLink(tf.gameObject).OnComplete(()=>
            {
                tf.DOLocalRotate(new Vector3(0, 0, left), 0.2f).SetLink(tf.gameObject).OnComplete(()=>
                {
                    tf.DOLocalRotate(new Vector3(0, 0, right), 0.2f).SetLink(tf.gameObject).OnComplete(()=>
                    {
                        tf.DOLocalRotate(new Vector3(0, 0, left), 0.2f).SetLink(tf.gameObject).OnComplete(()=>
                        {
                            tf.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetLink(tf.gameObject);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Half the time it follows all of vss for 3 s; otherwise it passes the other two ropes to
        /// MoveOther, ordered by which rope _currentPath is.
        /// </summary>
        private void RamdonMove(List<Vector3> vss)
        {
            if (Random.Range(0, 2) == 0)
            {
                transform.DOPath(vss.ToArray(), 3).SetLink(transform.gameObject).OnComplete(() =>
                {
                    Jump();
                });
                
            }
            else
            {
                if (_currentPath == _currentColth.one.transform)
                {
                    MoveOther(vss,_currentColth.three.transform,_currentColth.two.transform);
                }
                else if (_currentPath == _currentColth.two.transform)
                {
                    MoveOther(vss,_currentColth.one.transform,_currentColth.three.transform);
                }
                else
                {
                    MoveOther(vss,_currentColth.one.transform,_currentColth.two.transform);
                }
            }
        }

        /// <summary>
        /// Starts num children into the other rope, so that rope needs more than num children for
        /// xxx[0] to exist; the monkey hops there in 0.5 s, then runs the rest in 2 s.
        /// </summary>
        private void MoveOtherRope(Transform tf,int num)
        {
            List<Vector3> xxx = new List<Vector3>();
            Transform[] paths = Utils_0x540e.GetComponentsInFirstHierarchyChildren<Transform>(tf, true);
            for (int i = num; i < paths.Length; i++)
            {
                xxx.Add(paths[i].position);
            }
            
            Jump();
            
            transform.DOMove(xxx[0], 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                Run();
                transform.DOPath(xxx.ToArray(), 2).SetLink(gameObject).OnComplete(() =>
                {
                    Jump();
                });
            });
        }

        private void MoveOther(List<Vector3> vss,Transform tf1,Transform tf2)
        {
            // two is 3, 4 or 5, so vss needs at least five points.
            int two = Random.Range(3, 6);
            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i < two; i++)
            {
                points.Add(vss[i]);
            }
            transform.DOPath(points.ToArray(), 2).SetLink(gameObject).OnComplete(() =>
            {
                // Parity chooses the rope: starting from rope two, two = 4 goes to rope one (tf1),
                // while 3 or 5 goes to rope three (tf2).
                if (two % 2 == 0)
                {
                    MoveOtherRope(tf1,two);
                }
                else
                {
                    MoveOtherRope(tf2,two);
                }
            });

        }
        
        protected Hou_Monkey(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// HandCuffs is looked up at a fixed child path under this monkey's own hierarchy.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            HandCuffs = BaseView.FindObject("汉字新字教学@新猴子_NOani_0/汉字新字教学@猴子_汉字-后_手铐_NOani_0", transform);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
