/*
 * Runs a round in which each correct answer sends a net to catch one firefly and carry it into a
 * bag. FindGameObject collects the nets and fireflies by child order, so the i-th net is paired
 * with the i-th firefly. InitGameData uses those arrays to start each firefly on an endless
 * looping path. Load fetches the net prefab, which AddItemWidget copies into every answer item.
 * OnAnswerRight raises _currentRoundCount, which picks the pair for CatchFireworn, and a chain of
 * tween callbacks calls base.OnAnswerRight only after the net reaches the bag.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0203Block : HsGameBaseBlock
    {
        /// <summary>
        /// 目标区域距离起点的比例，调整控制点坐标
        /// </summary>
        private readonly float _scale = 0.75f;

        /// <summary>
        /// Y轴偏移量，调整控制点坐标
        /// </summary>
        private readonly float _offestY = 2.0f;

        /// <summary>
        /// Z轴偏移量，调整控制点坐标
        /// </summary>
        private readonly float _offestZ = 0.5f;

        /// <summary>
        /// 飞行时间
        /// </summary>
        private readonly float _flyTime = 3.0f;

        /// <summary>
        /// 萤火虫的转圈半径
        /// </summary>
        private readonly float _radius = 0.3f;

        /// <summary>
        /// 萤火虫的补间动画
        /// </summary>
        private Tween[] _firewornTween = new Tween[12];

        /// <summary>
        /// 萤火虫与网之间的偏移值
        /// </summary>
        private Vector3[] _firewornOffset = new Vector3[12];

        /// <summary>
        /// 网的飞行路径坐标数组
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// 答案预制体
        /// </summary>
        private GameObject _itemPre;

        /// <summary>
        /// 网的终点坐标
        /// </summary>
        private Vector3 _pos;

        /// <summary>
        /// 全局曲线
        /// </summary>
        private AnimationCurve _curve;

        /// <summary>
        /// 萤火虫的透明度曲线
        /// </summary>
        private AnimationCurve _firewornCurve;

        public const string NAME = "HsCheYin0203Block";

        /// <summary>
        /// 相机
        /// </summary>
        private Camera _targetCamera;

        /// <summary>
        /// 网落地位置
        /// </summary>
        private Transform _downTran;

        /// <summary>
        /// 背包的动画组件
        /// </summary>
        private Animator _bagAnim;

        /// <summary>
        /// 背包打开时的显示位置
        /// </summary>
        private Transform _bagShowTran;

        /// <summary>
        /// 网
        /// </summary>
        private Transform[] _netTrans;

        /// <summary>
        /// 萤火虫
        /// </summary>
        private Transform[] _fireworns;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _fireworns.Length; i++)
            {
                // Records where the paired net sits relative to this firefly before it starts
                // moving. CatchFireworn adds this offset to wherever the firefly has drifted, so
                // the net keeps the same arrangement around it.
                _firewornOffset[i] = _netTrans[i].position - _fireworns[i].position;
                // Gives each firefly a random animator speed between 0.3 and 1.5 so they do not
                // animate in step.
                _fireworns[i].GetComponentInChildren<Animator>().SetFloat("Speed", Random.Range(0.3f, 1.5f));
                // Builds a closed CatmullRom loop from the firefly's pose at start-up and repeats
                // it forever (-1 loops). Each lap takes 3 to 4.5 seconds (3 × 1.0 to 3 × 1.5), and
                // SetLink ties the tween to the firefly's GameObject.
                _firewornTween[i] = _fireworns[i].DOPath(FirewornPath(_fireworns[i]), _flyTime * Random.Range(1.0f, 1.5f), PathType.CatmullRom, PathMode.Full3D, 10, null).SetLoops(-1).SetOptions(true).SetLink(_fireworns[i].gameObject);
                _firewornTween[i].SetEase(Ease.Linear).Play();
            }
            // Not awaited, so the bag's controller is replaced later, when the load finishes.
            LoadBag();
            // If ComplexData is missing, a constant zero curve is used here and for the firefly
            // curve below.
            if (AppCore.ComplexData != null)
            {
                _curve = AppCore.ComplexData.GetCurve("车胤_关卡2-3");
            }
            else
            {
                _curve = AnimationCurve.Constant(0, 1, 0);
            }

            if (AppCore.ComplexData != null)
            {
                _firewornCurve = AppCore.ComplexData.GetCurve("车胤_关卡2-3萤火虫");
            }
            else
            {
                _firewornCurve = AnimationCurve.Constant(0, 1, 0);
            }

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("背包/落点位置");
            _bagAnim = FindObjectInGame<Animator>("背包");
            _bagShowTran = FindObjectInGame<Transform>("BagShow");
            Transform netParent = FindObjectInGame<Transform>("BagShow/网");
            // Child order matters, because index i here is matched with firefly i and round i.
            _netTrans = new Transform[netParent.childCount];
            for (int i = 0; i < netParent.childCount; i++)
            {
                _netTrans[i] = netParent.GetChild(i);
            }
            Transform firewornParent = FindObjectInGame<Transform>("萤火虫");
            _fireworns = new Transform[firewornParent.childCount];
            for (int i = 0; i < firewornParent.childCount; i++)
            {
                _fireworns[i] = firewornParent.GetChild(i);
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed x positions for the parents of four answer slots, about 285 units apart. This
            // needs at least four items to exist before base.InitItems runs.
            Items[0].transform.parent.localPosition = new Vector3(-510f, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225f, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55f, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340f, 0, 0);
            base.InitItems(words);
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be destroyed while the load is awaited, so it returns before touching
            // _bagAnim.
            if (this.Destroyed)
                return;
            if (res != null)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController before being
                // assigned to the bag.
                var overrideAnimatorController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = overrideAnimatorController;
            }
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactercheyin.seg/prefab/item/网.prefab", Token);
            if (this.Destroyed)
                return;
            // If the load fails, _itemPre stays null and AddItemWidget creates widgets without a
            // net.
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // Any cancellation of the base load is swallowed here instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The midpoint lies 75% of the way from start to end. For a start at (0,0,0) and an
            // end at (4,0,0) it is (3,0,0). The control point is then raised 2 along _downTran.up
            // and pushed 0.5 along its forward, which makes the flight arc.
            Vector3 mid = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = mid + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            // Returns the shared _paths array, which each call overwrites. The caller in
            // CatchFireworn reads _paths directly.
            return _paths;
        }

        private Vector3[] FirewornPath(Transform fireworn)
        {
            // Three points around the firefly: ahead and below, straight below by twice the radius
            // (0.6), and behind and below. Because the path is closed, the firefly circles through
            // them, starting from where it currently is.
            return new Vector3[]
            {
                fireworn.position + fireworn.forward * _radius - fireworn.up * _radius,
                fireworn.position - 2 * fireworn.up * _radius,
                fireworn.position - fireworn.forward * _radius - fireworn.up * _radius
            };
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is always created, but it gets a net only when the prefab has loaded.
            Items[index] = AddWidget<HsCheYin0203ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsCheYin0203ItemWidget).SetItem(item.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // A right answer also opens the bag before the catch animation.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsCheYin0203ItemWidget item = itemBase as HsCheYin0203ItemWidget;
            // Incremented before CatchFireworn, so the first correct answer uses index 0 and the
            // last uses RoundCount - 1.
            _currentRoundCount++;
            item.SpecialHide();
            CatchFireworn(item);
        }

        /// <summary>
        /// 网去捉萤火虫
        /// </summary>
        /// <param name="item"></param>
        private void CatchFireworn(HsCheYin0203ItemWidget item)
        {
            Transform netTran = _netTrans[_currentRoundCount - 1];
            Transform fireworn = _fireworns[_currentRoundCount - 1];
            // Stops the looping flight so the firefly stays in place while it is caught. The null
            // lets the tween be released.
            _firewornTween[_currentRoundCount - 1].Kill();
            _firewornTween[_currentRoundCount - 1] = null;
            // Places the scene net at the firefly's current spot plus the offset recorded in
            // InitGameData.
            netTran.position = fireworn.position + _firewornOffset[_currentRoundCount - 1];
            // _pos is the target for the answer item's net, worked out by OnSetPos from the scene
            // net's position and the camera.
            _pos = OnSetPos(netTran.position, _targetCamera);
            item.NetTran.DOMove(_pos, 0.8f).SetLink(item.NetTran.gameObject);/// 将网移动到网与萤火虫对应物体的位置上
            item.NetTran.DOScale(248, .8f).SetLink(item.NetTran.gameObject);
            item.NetTran.DORotate(netTran.eulerAngles, 0.8f, RotateMode.Fast).SetLink(item.NetTran.gameObject).OnComplete(() =>
            {
                // Once the answer's net arrives, it is hidden by scaling it to zero and the scene
                // net takes its place. ShowItem later restores the scale.
                item.NetTran.localScale = Vector3.zero;
                Audio.Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0203001.ogg",Token);;
                netTran.gameObject.SetActive(true);
                /// 捉萤火虫
                netTran.DOLocalRotate(new Vector3(-60, 0, 0), 0.2f).SetRelative().SetLink(netTran.gameObject).SetEase(_curve).OnComplete(() =>
                {
                    fireworn.DOScale(3, 0.5f).SetEase(_firewornCurve).SetLink(fireworn.gameObject);
                    Transform firewornPos = netTran.Find("萤火虫位置");
                    // The 0.5 s delays make the rotation and the move into the net start only
                    // after the 0.5 s scale pulse.
                    fireworn.DORotate(firewornPos.eulerAngles, 0.2f).SetDelay(0.5f).SetLink(fireworn.gameObject);
                    // 捉萤火虫动画，放到网里
                    fireworn.DOMove(firewornPos.position, 0.3f).SetDelay(0.5f).SetLink(fireworn.gameObject).OnComplete(() =>
                    {
                        fireworn.gameObject.SetActive(false);
                        // Fills _paths from the net's current spot to the landing point in the
                        // bag, for the DOPath below.
                        GetPath(netTran.position, _downTran.position);
                        // The shrink to the landing scale starts 0.5 s into the 1.2 s flight.
                        netTran.DOScale(_downTran.lossyScale, 0.5f).SetDelay(0.5f).SetLink(netTran.gameObject);
                        netTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10, null).SetLink(netTran.gameObject).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Put");
                            PlayPutBagSound();
                            netTran.gameObject.SetActive(false);
                            // After the final round, the block waits 1.6 s, moves the bag to the
                            // BagShow pose and shakes it before continuing. Earlier rounds
                            // continue at once.
                            if (_currentRoundCount == RoundCount)
                            {
                                AddTimeOut(() =>
                                {
                                    _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1.0f).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1.0f).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DOMove(_bagShowTran.position, 1.0f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                                    {
                                        _bagAnim.SetTrigger("Shake");
                                        // The base handler runs only at the end of the whole
                                        // chain, so the round does not move on until the
                                        // animations finish.
                                        base.OnAnswerRight(item);
                                    });
                                }, 1.6f);
                            }
                            else
                            {
                                base.OnAnswerRight(item);
                            }
                        });
                    });
                });
            });
        }
    }
}
