/*
 * Runs a monkey-catching game on two clothesline trees that swap places on screen. Succeed counts
 * catches and either resumes the monkey controller or calls Next. Next rebuilds the clothes and
 * either slides the trees quickly, with each fast slide calling Next again when it ends, or slowly
 * through Change, which starts the next round. The call after nextCount reaches 3 ends the game:
 * caught monkeys are shown at the end points and overFunction is invoked. FindOutside must run
 * before OnInit, and OnInit before Init, because each uses the transforms or widgets the one
 * before sets.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_GameController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Passed to the monkey controller and to Creat for each round; Next raises it by one just
        /// before the slow Change.
        /// </summary>
        public int gameCount;
        public System.Action overFunction;
        public Hou_CreatCloth tree1Cloth;
        public Hou_CreatCloth tree2Cloth;
        public Transform Tree1 { get; private set; }
        public Transform Tree2 { get; private set; }
        public Transform MonkeyParent { get; private set; }
        public GameObject House { get; private set; }
        public GameObject Tree3 { get; private set; }

        public GameObject Word { get; private set; }

        public Transform CatchParent { get; private set; }
        /// <summary>
        /// GameOver and PlayHideMonkeyAni index this list by the same index as EndPoss, so it must
        /// hold at least as many monkeys as there are end points by then.
        /// </summary>
        public List<Hou_Monkey> catchMonkeys;
        public Transform EndPos { get; private set; }
        public Hou_Guide guide;
        public Transform Point { get; private set; }

        public GameObject EnterEffect { get; private set; }

        public Hou_MomkeyController momkeyController;
        public Transform StartPoint { get; private set; }
        private SceneCameraProxy _cameraProxy;

        protected Hou_GameController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // Each path must match the scene hierarchy under outParent exactly.
            Tree1 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字后-晾衣绳02 (1)", outParent).transform;
            Tree2 = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字后-晾衣绳02", outParent).transform;
            MonkeyParent = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字后-晾衣绳02 (1)/路径", outParent).transform;
            House = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字后-晾衣绳02 (1)/新汉字-新字教学-第20课场景-汉字后-房子", outParent);
            Tree3 = BaseView.FindObject("新汉字-新字教学-第20课场景-汉字后-晾衣绳02 (2)", outParent);
            Word = BaseView.FindObject("字 ", outParent);
            CatchParent = BaseView.FindObject("结束父物体", outParent).transform;
            EndPos = BaseView.FindObject("结束父物体/结束点位", outParent).transform;
            Point = BaseView.FindObject("CameraPoint (1)", outParent).transform;
            EnterEffect = BaseView.FindObject("结束父物体/出现特效", outParent);
            StartPoint = BaseView.FindObject("CameraPoint (2)", outParent).transform;
            // EndPoss keeps the sibling order of the matching children, and that order decides
            // which caught monkey goes to which end point in GameOver.
            EndPoss = new List<Transform>();
            var endParent = BaseView.FindObject("结束父物体", outParent).transform;
            var childCount = endParent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = endParent.GetChild(i);
                if (child.name.Contains("结束点位"))
                {
                    EndPoss.Add(child);
                }
            }
        }

        public void OnInit(SceneCameraProxy cameraProxy, Hou_MomkeyController momkeyController)
        {
            _cameraProxy = cameraProxy;
            this.momkeyController = momkeyController;
            // The wiring is crossed: tree1Cloth lives on Tree2 and tree2Cloth lives on Tree1, and
            // Next pairs each cloth with the matching tree in the same crossed way.
            tree1Cloth = AddWidget<Hou_CreatCloth>(Tree2);
            // Both cloth widgets search from this widget's parent rather than from their own tree.
            tree1Cloth.FindOutside(transform.parent);
            tree1Cloth.OnInit(this, momkeyController);
            tree2Cloth = AddWidget<Hou_CreatCloth>(Tree1);
            tree2Cloth.FindOutside(transform.parent);
            tree2Cloth.OnInit(this, momkeyController);
            catchMonkeys = new List<Hou_Monkey>();
            guide = AddWidget<Hou_Guide>(transform);
            guide.OnInit(this, momkeyController);
        }

        public void Init()
        {
            // The camera moves and the monkey controller is armed with the cloth on Tree1 at once,
            // before anything else is shown.
            _cameraProxy.mainCameraWidget.MoveToPoint(StartPoint, 0.5f);
            momkeyController.Init(gameCount, tree2Cloth);
            // After 8 s Tree2 is shown, reset to unit scale and placed at x -7.8441, and the first
            // voice clip plays; the guide and the Tree1 cloth start only when that clip has
            // finished.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    guide.Init();
                    tree2Cloth.SetStart();
                }, Audio.Voice.Play("z_0x540e.seg/audio/voice/vxzhou001.ogg").Length);
                Tree2.gameObject.SetActive(true);
                Tree2.localScale=Vector3.one;
                Tree2.localPosition=new Vector3(-7.8441f,0,0);
            }, 8f);
        }

        public int succeedCount;
        public int destoryCount;
        public int nextCount;

        /// <summary>
        /// A round ends after three successes. If destoryCount has also reached 3, the down events
        /// on both clothes are removed and Next runs 1 s later; otherwise the monkey controller
        /// carries on. This method only reads destoryCount.
        /// </summary>
        public void Succeed()
        {
            succeedCount++;
            if (succeedCount >= 3)
            {
                if (destoryCount >= 3)
                {
                    tree2Cloth.DestoryDownEvent();
                    tree1Cloth.DestoryDownEvent();
                    ChineseCharacterUtility.Invoke(RefSObject, Next, 1f);
                }
                else
                {
                    momkeyController.ContinueRun();
                }
            }
        }

        public void Next()
        {
            // The counters are reset on every call, including the calls chained from ChangeFast.
            succeedCount = 0;
            destoryCount = 0;
            // This branch runs on the call after nextCount has reached 3. The guide is removed,
            // and 0.1 s later the guide overlay is hidden, the camera moves to Point, part of
            // Tree3 and all of Tree1 are hidden, and GameOver starts.
            if (nextCount >= 3)
            {
                RemoveWidget(guide, false);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    _cameraProxy.mainCameraWidget.MoveToPoint(Point, 0.5f);
                    BaseView.FindObject("新字教学-第20课场景-汉字后-晾衣绳", Tree3.transform).SetActive(false);
                    Tree1.gameObject.SetActive(false);
                    ChineseCharacterUtility.StartCor(RefSObject, GameOver());
                }, 0.1f);
                return;
            }

            // Trace from 0: the first Next sets 1 (odd, ChangeFast), and the end of that slide
            // calls Next for 2 (even, ChangeFast). That slide's end calls Next for 3 (odd,
            // Change), which stops the chain until the next round succeeds.
            nextCount++;
            Action a;
            // Creat runs at once. Even counts prepare the cloth on Tree1 and hang the monkey path
            // under Tree1; odd counts use the cloth and path on Tree2.
            if (nextCount % 2 == 0)
            {
                tree1Cloth.isClick = false;
                tree1Cloth.isStarted = false;
                tree2Cloth.Creat(gameCount);
                a = () =>
                {
                    tree2Cloth.SetStart();
                    MonkeyParent.SetParent(Tree1);
                    momkeyController.Init(gameCount, tree2Cloth);
                };
            }
            else
            {
                tree2Cloth.isClick = false;
                tree1Cloth.isStarted = false;
                tree1Cloth.Creat(gameCount);
                a = () =>
                {
                    tree1Cloth.SetStart();
                    MonkeyParent.SetParent(Tree2);
                    momkeyController.Init(gameCount, tree1Cloth);
                };
            }


            // This is the slow swap, so the round it starts gets the raised gameCount.
            if (nextCount == 3 || nextCount == 6)
            {
                gameCount++;
                Change(a);
                return;
            }

            if (nextCount < 7)
            {
                ChangeFast(a);
            }
        }

        private IEnumerator GameOver()
        {
            yield return Coro.Wait(0.5f);
            for (int i = 0; i < EndPoss.Count; i++)
            {
                // Each caught monkey is put on its end point with position, scale and rotation
                // reset, then scaled from zero to 1.6 over 0.5 s. Its handcuffs and the first
                // child of its end point are switched on.
                catchMonkeys[i].transform.SetParent(EndPoss[i]);
                catchMonkeys[i].transform.localPosition = Vector3.zero;
                catchMonkeys[i].transform.localScale = Vector3.zero;
                catchMonkeys[i].transform.localEulerAngles = Vector3.zero;
                catchMonkeys[i].transform.DOScale(Vector3.one * 1.6f, 0.5f).SetLink(catchMonkeys[i].gameObject);
                catchMonkeys[i].gameObject.SetActive(true);
                catchMonkeys[i].HandCuffs.SetActive(true);
                ChineseCharacterUtility.ChangeLayer(catchMonkeys[i].transform, 0);
                EndPoss[i].GetChild(0).gameObject.SetActive(true);
            }

            // Waits for the closing voice clip plus 0.3 s, then reparents Tree3 under Tree2, puts
            // the trees on layer 0 and calls overFunction.
            yield return Coro.Wait(Audio.Voice.Play("z_0x540e.seg/audio/voice/vxzhou002.ogg").Length + 0.3f);
            Tree3.transform.SetParent(Tree2.transform);
            ChineseCharacterUtility.ChangeLayer(Tree3.transform, 0);
            ChineseCharacterUtility.ChangeLayer(Tree2.transform, 0);
            ChineseCharacterUtility.ChangeLayer(Tree1, 0);
            overFunction?.Invoke();
        }

        public void PlayHideMonkeyAni()
        {
            for (int i = 0; i < EndPoss.Count; i++)
            {
                // Uses EndPoss.Count like GameOver, so it shrinks the same monkeys that GameOver
                // showed.
                catchMonkeys[i].transform.DOScale(0, 0.5f).SetLink(catchMonkeys[i].gameObject);
            }
        }

        /// <summary>
        /// Both values serve as tween durations in seconds: moveSpeed for the ChangeFast slides and
        /// moveSpeedSlowly for Change.
        /// </summary>
        public float moveSpeed = 0.25f;
        public float moveSpeedSlowly = 1.5f;

        public void Change(System.Action action)
        {
            // Tree1 at the origin means Tree1 is the centered tree. It slides right to x 6.77
            // while Tree2 slides into the center; otherwise the two trees swap roles.
            if (Tree1.localPosition == Vector3.zero)
            {
                Tree1.DOLocalMoveX(6.77f, moveSpeedSlowly)
                    .SetEase(ease).SetLink(Tree1.gameObject).OnComplete(() =>
                    {
                        // Tween callbacks can fire after the widget has been disposed, so each
                        // callback returns early in that case.
                        if (IsDisposed)
                            return;
                        action?.Invoke();
                        tree2Cloth.DestroyClothes();
                        House.SetActive(false);
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            // Half a second later the tree that left is moved to x -6.77, off the
                            // left side, ready to slide in on the next swap.
                            Tree1.localPosition = new Vector3(-6.77f, Tree1.localPosition.y, Tree1.localPosition.z);
                            Tree3.transform.localScale = Vector3.one;
                            Tree3.SetActive(true);
                        }, 0.5f);
                    });
                Tree2.DOLocalMoveX(0, moveSpeedSlowly)
                    .SetEase(ease).SetLink(Tree2.gameObject);
            }
            else
            {
                Tree1.DOLocalMoveX(0, moveSpeedSlowly)
                    .SetEase(ease).SetLink(Tree1.gameObject);
                Tree2.DOLocalMoveX(6.77f, moveSpeedSlowly)
                    .SetEase(ease).SetLink(Tree2.gameObject).OnComplete(() =>
                    {
                        if (IsDisposed)
                            return;
                        tree1Cloth.DestroyClothes();
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            Tree2.localPosition = new Vector3(-6.77f, Tree2.localPosition.y, Tree2.localPosition.z);
                            Tree3.SetActive(true);
                        }, 0.5f);
                        action?.Invoke();
                    });
            }

            // Tree3 slides to x -9 in 0.2 s, then hides and snaps back to x -6.72 for the next
            // swap.
            Tree3.transform.DOLocalMoveX(-9, 0.2f).SetEase(Ease.Linear).SetLink(Tree3.gameObject).OnComplete(() =>
            {
                Tree3.SetActive(false);
                Tree3.transform.DOLocalMoveX(-6.72f, 0.01f).SetLink(Tree3.gameObject);
            });
        }


        private int _enterCount;

        /// <summary>
        /// Does the same swap as Change, but linear and lasting moveSpeed seconds. The tree that
        /// left is wrapped at once instead of after 0.5 s, and Next is called when the slide ends,
        /// which makes Next and ChangeFast a chain.
        /// </summary>
        private void ChangeFast(System.Action action)
        {
            _enterCount++;
            if (Tree1.localPosition == Vector3.zero)
            {
                Tree1.DOLocalMoveX(6.77f, moveSpeed)
                    .SetEase(Ease.Linear).SetLink(Tree1.gameObject).OnComplete(() =>
                    {
                        if (IsDisposed)
                            return;
                        // _enterCount counts ChangeFast calls and wraps to 0 once it passes 3.
                        if (_enterCount > 3)
                            _enterCount = 0;
                        tree2Cloth.DestroyClothes();
                        House.SetActive(false);
                        Tree1.localPosition = new Vector3(-6.77f, Tree1.localPosition.y, Tree1.localPosition.z);
                        Tree3.transform.localScale = Vector3.one;
                        Tree3.SetActive(true);
                        if (_enterCount < 4)
                            Next();
                    });
                Tree2.DOLocalMoveX(0, moveSpeed)
                    .SetEase(Ease.Linear).SetLink(Tree2.gameObject);
            }
            else
            {
                Tree1.DOLocalMoveX(0, moveSpeed)
                    .SetEase(Ease.Linear).SetLink(Tree1.gameObject);
                Tree2.DOLocalMoveX(6.77f, moveSpeed)
                    .SetEase(Ease.Linear).SetLink(Tree2.gameObject).OnComplete(() =>
                    {
                        if (IsDisposed)
                            return;
                        if (_enterCount > 3)
                            _enterCount = 0;
                        tree1Cloth.DestroyClothes();
                        Tree2.localPosition = new Vector3(-6.77f, Tree2.localPosition.y, Tree2.localPosition.z);
                        Tree3.SetActive(true);
                        if (_enterCount < 4)
                            Next();
                    });
            }

            Tree3.transform.DOLocalMoveX(-9, 0.2f).SetEase(Ease.Linear).SetLink(Tree3.gameObject).OnComplete(() =>
            {
                Tree3.SetActive(false);
                Tree3.transform.DOLocalMoveX(-6.72f, 0.01f).SetLink(Tree3.gameObject);
            });
        }

        private void ShowEnterEffect()
        {
            // Switching the effect off before on makes it restart even when it is already active.
            EnterEffect.SetActive(false);
            EnterEffect.SetActive(true);
        }

        public Ease ease = Ease.Linear;
        public List<Transform> EndPoss { get; private set; }

        public void ShowWord(Transform tf)
        {
            // Places Word 0.3 units below tf and toggles it off and on so it appears again.
            var newpos = new Vector3(tf.position.x, tf.position.y - 0.3f, tf.position.z);
            Word.transform.position = newpos;
            Word.SetActive(false);
            Word.SetActive(true);
        }

        public async void LoadCharacterEffect(string character)
        {
            Word.SetActive(true);
            // Word stays active while the prefab loads. On success the instance is parented under
            // Word, set up for the given character with a red face and white outline, and Word is
            // hidden again. If the load yields nothing, Word stays active.
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res != null && res.Result != null)
            {
                var eff = UnityEngine.Object.Instantiate(res.Result, Word.transform);
                var comp = AddWidget<CharacterEffectWidget>(eff.transform);
                comp.GetCharacterEffect(character, CharacterEffectType.叠字);
                // The face color is RGB 207, 78, 62, scaled to the 0–1 range.
                comp.SetFaceColor(new Color(207f / 255f, 78f / 255f, 62f / 255f, 1f));
                comp.SetOutLineColor(Color.white);
                Word.SetActive(false);
            }
        }
    }
}
