/*
 * Drives a reading-step page where a fire monster lights a firework machine, which then either
 * launches its firecrackers at target points, where firework effects appear, or breaks apart and
 * explodes. InitFinder builds every scene reference from fixed hierarchy paths, and Init then
 * resets the firecrackers, the machine and the effects before each attempt. PlayStart plays the
 * monster's spoken prompt and then calls back. AfterHidePanel runs the success sequence and
 * PlayBadFeedback runs the failure sequence, each as a coroutine on RefSObject. Both sequences
 * push the sounds they play into _soundList.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class FireworkWidget : ReadInteractionBase
    {
        /// <summary>
        /// Holds the launch plan for the current success run; each entry is matched by index with
        /// the firework object at the same position in _fireworkList.
        /// </summary>
        private List<Vector3> _feedbackList = new List<Vector3>();
        private List<GameObject> _fireworkList = new List<GameObject>();

        public Animator snowManAnim;

        public Animator monsterAnim;

        public Animator fireworkMachineAnim;

        public Transform[] firecrackers;
        public Transform firecrackerParent;
        /// <summary>
        /// Filled once on the first Init and used by every Init to put firecrackers back after a
        /// launch has moved them.
        /// </summary>
        private Vector3[] _firecrackerOriPosition; //初始位置

        /// <summary>
        /// 正确反馈，x-爆竹序号，y-发射目标点序号，z-发射延迟
        /// </summary>
        [Header("x-爆竹序号, y-发射目标点序号, z-发射延迟")] public List<Vector3> level2FireList;

        public Transform[] targetPoints;

        public const string AB = "readstepfirework.seg/prefab/firework.prefab";

        /// <summary>
        /// 对错位置打开时，也就是默认打开时播放的特效
        /// </summary>
        public GameObject fireEffect;

        public GameObject fireWorkEffect;

        public GameObject boomEffectObj;

        public GameObject[] shotFireWork;

        public GameObject[] normalFirework;

        public GameObject[] specialFireworkObjs;

        //在第一次初始的时候打乱normalFireworkObjIndexList
        private List<int> _normalFireworkObjIndexList;

        //打乱后的烟花序列
        private List<int> _specialFireworkObjIndexList;

        /// <summary>
        /// Both cursors start at -1 so that the first Get call moves them to 0. They carry over
        /// between runs, so later runs keep walking the same shuffled order.
        /// </summary>
        private int _normalFireworkIndex;
        private int _specialFireworkIndex; //特殊烟花，正确错误的时候都会使用计数
        private bool _isInited;

        /// <summary>
        /// The instance is built around an existing scene transform handed to the base class.
        /// </summary>
        protected FireworkWidget(Transform transform) : base(transform)
        {
        }

        public override void Init(GameObject[] gotoShowSpriteEffectObjs)
        {
            base.Init(gotoShowSpriteEffectObjs);
            // Position capture and shuffling happen only once, so the cursors and the shuffled
            // order survive repeated Init calls.
            if (!_isInited)
            {
                _firecrackerOriPosition = new Vector3[firecrackers.Length];
                for (int i = 0; i < firecrackers.Length; i++)
                {
                    _firecrackerOriPosition[i] = firecrackers[i].localPosition;
                }

                //烟花列表打乱
                //常规烟花
                _normalFireworkObjIndexList = new List<int>();
                //特殊烟花
                _specialFireworkObjIndexList = new List<int>();

                //记录常规烟花index
                for (int i = 0; i < normalFirework.Length; i++)
                {
                    _normalFireworkObjIndexList.Add(i);
                }

                for (int i = 0; i < specialFireworkObjs.Length; i++)
                {
                    _specialFireworkObjIndexList.Add(i);
                }

                // The two shuffles fix which firework objects come first; they are not shuffled
                // again afterwards.
                ChineseCharacterUtility.OutOfOrder(_normalFireworkObjIndexList);
                ChineseCharacterUtility.OutOfOrder(_specialFireworkObjIndexList);

                _normalFireworkIndex = -1;
                _specialFireworkIndex = -1;
                _isInited = true;
            }

            //爆竹归位
            for (int i = 0; i < firecrackers.Length; i++)
            {
                // A launch reparents each firecracker under the widget transform and leaves it
                // hidden. This loop puts it back under its rack, resets its transform, hides its
                // launch effect (child 0) and shows it again.
                firecrackers[i].SetParent(firecrackerParent);
                firecrackers[i].localPosition = _firecrackerOriPosition[i];
                firecrackers[i].localEulerAngles = Vector3.zero;
                firecrackers[i].localScale = Vector3.one;

                firecrackers[i].GetChild(0).gameObject.SetActive(false);
                firecrackers[i].gameObject.SetActive(true);
            }

            //烟花机归位
            fireworkMachineAnim.SetTrigger("Idle");

            //特效清理
            App.Main.EffectManager.StopHolders("通用炸弹爆炸01", boomEffectObj);
            // Clears the flame, spark and explosion holders that either feedback sequence may have
            // left running.
            App.Main.EffectManager.StopHolders("通用精灵喷火", boomEffectObj);
            App.Main.EffectManager.StopHolders("通用炸弹火星01", boomEffectObj);

            //烟花机恢复显示
            fireworkMachineAnim.gameObject.SetActive(true);
        }

        public override void PlayStart(System.Action cb)
        {
            base.PlayStart(cb);

            // The callback runs only after the voice clip has finished and another 0.3 s have
            // passed.
            ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        private System.Collections.IEnumerator StartCor(System.Action cb)
        {
            //怪兽开始讲话
            monsterAnim.SetTrigger("Talk");
            //提示音
            yield return Coro.Wait(Audio.Voice.Play("readstepfirework.seg/audio/voice/vxzty1101.ogg").Length);

            //怪兽停止讲话
            monsterAnim.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
            cb();
        }

        public override void ShowEffectFromFlower(int index)
        {
        }

        /// <summary>
        /// The first three launch entries take normal fireworks and the rest take special ones, so
        /// the six-entry plan uses 3 normal and 3 special. _feedbackList is the same list object as
        /// level2FireList, not a copy.
        /// </summary>
        public override float AfterHidePanel()
        {
            _fireworkList.Clear();
            _feedbackList = level2FireList;
            for (int i = 0; i < _feedbackList.Count; i++)
            {
                if (i < 3)
                {
                    _fireworkList.Add(GetNormalFirework());
                }
                else
                {
                    _fireworkList.Add(GetSpecialFirework());
                }
            }

            // Shuffling the objects after they are chosen randomizes which firecracker and target
            // each firework is paired with.
            ChineseCharacterUtility.OutOfOrder(_fireworkList);
            ChineseCharacterUtility.StartCor(RefSObject, PlayFireWork());
            // Returns a fixed 4. The timeline itself adds up to about 3.4 s: 0.35 + 0.5 + 0.96
            // before the first launch, plus 1.0 s of delays and six 0.05 s gaps, plus the 0.3 s
            // flight.
            return 4;
        }

        /// <summary>
        /// The success sequence plays the monster's flame, then the machine's sparks for 0.96 s,
        /// then the happy reactions, and then launches the firecrackers one by one.
        /// </summary>
        private System.Collections.IEnumerator PlayFireWork()
        {
            monsterAnim.SetTrigger("Fire");

            yield return Coro.Wait(0.35f);
            App.Main.EffectManager.ShowHolders("通用精灵喷火", fireEffect);
            _soundList.Add(Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty141.ogg"));

            yield return Coro.Wait(0.5f);
            fireworkMachineAnim.SetTrigger("Play");
            App.Main.EffectManager.ShowHolders("通用炸弹火星01", fireWorkEffect);
            yield return Coro.Wait(0.96f);
            App.Main.EffectManager.HideHolders("通用炸弹火星01", fireWorkEffect);

            monsterAnim.SetTrigger("Success");
            snowManAnim.SetTrigger("Happy");
            _soundList.Add(Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty143.ogg"));
            _soundList.Add(Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty144.ogg"));

            //烟花特效几个特效往外蹦
            for (int i = 0; i < _feedbackList.Count; i++)
            {
                Transform firecracker = firecrackers[(int)_feedbackList[i].x];
                GameObject firework = _fireworkList[i];

                // The z component is the pause before this firecracker fires. The first entry has
                // 0 and the others have 0.2 s.
                yield return Coro.Wait(_feedbackList[i].z);
                fireworkMachineAnim.SetTrigger("Fire");
                yield return Coro.Wait(0.05f);
                // The firecracker is detached from the machine hierarchy so the machine's
                // animation no longer moves it in flight. Init reparents it back.
                firecracker.SetParent(transform);
                Vector3[] vecpath = new Vector3[3];
                vecpath[0] = firecracker.position;
                vecpath[2] = targetPoints[(int)_feedbackList[i].y].position;
                // The middle control point sits 20% of the way across and 40% of the way up toward
                // the target, with no z offset. For example, start (0,0,0) and target (10,5,0)
                // give (2,2,0).
                vecpath[1] = vecpath[0] + new Vector3((vecpath[2].x - vecpath[0].x) * 0.2f,
                    (vecpath[2].y - vecpath[0].y) * 0.4f, 0);
                // The firework is hidden and moved to the target first, so it shows up there only
                // when the flight ends.
                firework.SetActive(false);
                firework.transform.position = vecpath[2];
                firecracker.GetChild(0).gameObject.SetActive(true);
                firecracker.DOPath(vecpath, 0.3f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InSine)
                    .SetLookAt(0.01f, firecracker.up, -firecracker.forward).OnComplete(() =>
                    {
                        // The swap from firecracker to firework is skipped if the widget has been
                        // deactivated mid-flight. SetLink ties the tween to the firecracker's
                        // GameObject.
                        if (gameObject && gameObject.activeSelf)
                        {
                            firecracker.gameObject.SetActive(false);
                            firework.SetActive(true);
                        }
                    }).SetLink(firecracker.gameObject);

                _soundList.Add(Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty145.ogg"));
            }
        }

        /// <summary>
        /// Starts the failure sequence and returns a fixed 3.65. The explosion comes 1.81 s in.
        /// </summary>
        public override float PlayBadFeedback()
        {
            //播放错误反馈
            ChineseCharacterUtility.StartCor(RefSObject, PlayBadFeedBackCor());
            return 3.65f;
        }

        private System.Collections.IEnumerator PlayBadFeedBackCor()
        {
            monsterAnim.SetTrigger("Fire");

            yield return Coro.Wait(0.35f);
            App.Main.EffectManager.ShowHolders("通用精灵喷火", fireEffect);
            var ps = Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty141.ogg");
            _soundList.Add(ps);

            yield return Coro.Wait(0.5f);
            fireworkMachineAnim.SetTrigger("Play");
            App.Main.EffectManager.ShowHolders("通用炸弹火星01", fireWorkEffect);
            yield return Coro.Wait(0.96f);
            //烟花机故障拆解
            fireworkMachineAnim.gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders("通用炸弹火星01", fireWorkEffect);
            //炸弹爆炸
            App.Main.EffectManager.ShowHolders("通用炸弹爆炸01", boomEffectObj);
            ps = Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty138.ogg");
            _soundList.Add(ps);
            snowManAnim.SetTrigger("Sad");

            monsterAnim.SetTrigger("Fail");
            ps = Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty139.ogg");
            _soundList.Add(ps);
            ps = Audio.Sound.Play("readstepfirework.seg/audio/sound/sfxcgxzty140.ogg");
            _soundList.Add(ps);
        }

        /// <summary>
        /// Steps cyclically through the shuffled order. With four objects, a run of three calls
        /// gets positions 0,1,2 and the next run gets 3,0,1. The list needs at least one entry.
        /// </summary>
        private GameObject GetNormalFirework()
        {
            _normalFireworkIndex = _normalFireworkIndex + 1;
            if (_normalFireworkIndex >= _normalFireworkObjIndexList.Count)
            {
                _normalFireworkIndex = 0;
            }

            return normalFirework[_normalFireworkObjIndexList[_normalFireworkIndex]];
        }

        /// <summary>
        /// Works the same way as GetNormalFirework, over the special firework objects.
        /// </summary>
        private GameObject GetSpecialFirework()
        {
            _specialFireworkIndex = _specialFireworkIndex + 1;
            if (_specialFireworkIndex >= _specialFireworkObjIndexList.Count)
            {
                _specialFireworkIndex = 0;
            }

            return specialFireworkObjs[_specialFireworkObjIndexList[_specialFireworkIndex]];
        }

        /// <summary>
        /// Every lookup uses a fixed child path under this transform, or under the monster or
        /// machine for their effect points. The firecracker, target and firework arrays are filled
        /// by child order.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // "书页内容/新汉字-新字教学-第33课角色-雪人_NOani_0"
            snowManAnim = BaseView.FindObject("书页内容/新汉字-新字教学-第33课角色-雪人_NOani_0", transform).transform
                .GetComponent<Animator>();
            // "书页内容/汉字新字教学@赤焰兽_NOani_0"
            monsterAnim = BaseView.FindObject("书页内容/汉字新字教学@赤焰兽_NOani_0", transform).transform
                .GetComponent<Animator>();
            // "书页内容/汉字新字教学@烟花鞭炮_NOani_0"
            fireworkMachineAnim = BaseView.FindObject("书页内容/汉字新字教学@烟花鞭炮_NOani_0", transform).transform
                .GetComponent<Animator>();
            // "书页内容/汉字新字教学@烟花鞭炮_NOani_0/烟花鞭炮_1/烟花鞭炮_2/鞭炮们"
            firecrackers = new Transform[6];
            // Exactly six firecrackers are taken, from the first six children of the rack.
            firecrackerParent = BaseView.FindObject("书页内容/汉字新字教学@烟花鞭炮_NOani_0/烟花鞭炮_1/烟花鞭炮_2/鞭炮们", transform).transform;
            for (int i = 0; i < firecrackers.Length; i++)
            {
                firecrackers[i] = firecrackerParent.GetChild(i);
            }

            // The plan sends firecrackers 3, 4 and 5 and then 0, 1 and 2 to targets 0 through 5 in
            // order. The y components index targetPoints, which has six entries.
            level2FireList = new List<Vector3>
            {
                // 序号，发射目标点
                new Vector3(3, 0, 0),
                new Vector3(4, 1, 0.2f),
                new Vector3(5, 2, 0.2f),
                new Vector3(0, 3, 0.2f),
                new Vector3(1, 4, 0.2f),
                new Vector3(2, 5, 0.2f)
            };
            // "烟花点"
            var targetR = BaseView.FindObject("烟花点", transform).transform;
            // Six target points are read from the first six children of the target container.
            targetPoints = new Transform[6];
            for (int i = 0; i < targetPoints.Length; i++)
            {
                targetPoints[i] = targetR.GetChild(i);
            }


            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new Dictionary<int, PageItemInfo>();
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                // Each page child scales up from 0 to its authored x scale, starting 0.05 s after
                // the one before it. For example, child 4 starts after 0.2 s.
                infoDic.Add(i, new PageItemInfo
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.缩放,
                    showDelay = i * 0.05f,
                    sizeRange = new Vector2(0, pageItem.transform.GetChild(i).localScale.x)
                });
            }

            // "all_ctrl/Spine1/Spine2/head/通用精灵喷火"
            fireEffect = BaseView.FindObject("all_ctrl/Spine1/Spine2/head/通用精灵喷火", monsterAnim.transform);
            // "特效挂点/通用炸弹火星01"
            fireWorkEffect = BaseView.FindObject("特效挂点/通用炸弹火星01", fireworkMachineAnim.transform);
            // "书页内容/通用炸弹爆炸01"
            boomEffectObj = BaseView.FindObject("书页内容/通用炸弹爆炸01", transform);

            // The launch effect is each firecracker's child 0, the same object that Init hides and
            // PlayFireWork shows.
            shotFireWork = new GameObject[firecrackers.Length];
            for (int i = 0; i < firecrackers.Length; i++)
            {
                shotFireWork[i] = firecrackers[i].GetChild(0).gameObject;
                // The effect holder is shown and its object is then deactivated, so it stays
                // hidden until a later SetActive(true).
                App.Main.EffectManager.ShowHolders("发射特效", shotFireWork[i]);
                shotFireWork[i].SetActive(false);
            }

            // The array has four slots, filled in child order from the normal-firework container.
            normalFirework = new GameObject[4];
            // "普通烟花"
            var normalFireworkR = BaseView.FindObject("普通烟花", transform).transform;
            for (int i = 0; i < normalFireworkR.childCount; i++)
            {
                normalFirework[i] = normalFireworkR.GetChild(i).gameObject;
                // Each firework starts its effect holder and is then hidden until a flight
                // completes.
                App.Main.EffectManager.ShowHolders("烟花特效", normalFirework[i]);
                normalFirework[i].SetActive(false);
            }

            // The array has four slots, filled in child order from the special-firework container.
            specialFireworkObjs = new GameObject[4];
            // "特殊烟花"
            var specialFireworkObj = BaseView.FindObject("特殊烟花", transform).transform;
            for (int i = 0; i < specialFireworkObj.childCount; i++)
            {
                specialFireworkObjs[i] = specialFireworkObj.GetChild(i).gameObject;
                // As with the normal fireworks, each effect holder is shown and its object hidden
                // until a flight completes.
                App.Main.EffectManager.ShowHolders("烟花特效", specialFireworkObjs[i]);
                specialFireworkObjs[i].SetActive(false);
            }
        }
    }
}
