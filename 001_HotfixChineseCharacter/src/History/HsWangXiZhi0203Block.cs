/*
 * Runs a four-choice round in which each right answer sends a tool into a backpack. FindGameObject
 * collects the scene objects and the tool list, and InitGameData starts loading the backpack
 * animator. On each right answer, OnAnswerRight flies the item effect to the current tool, then
 * arcs that tool into the bag and advances _currentRoundCount. After the last round it hides all
 * tools, moves the bag to its show pose and then hands control to the base class; earlier rounds
 * hand control back as soon as the tool lands.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0203Block : HsGameBaseBlock
    {
        #region By Key

        public const string NAME = "HsWangXiZhi0203Block";

        #endregion

        #region AssetsPath

        #endregion
        /// <summary>
        /// _scale sets how far along the start-to-end line the arc's middle point sits; the two
        /// offsets lift that point along the drop point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f, _offestY = 1f, _offestZ = 0.5f;
        /// <summary>
        /// Start, middle and end points of the tool's drop arc, rebuilt by GetPath on every right
        /// answer and read by DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Camera _targetCamera;
        private Transform _downTran;
        private Transform _bagShowTran;
        private Animator _bagAnima;
        private List<Transform> _toolTrans;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        private GameObject[] _disappearEffects;

        /// <summary>
        /// One shared item effect is enough because each answer plays it once and it is reused from
        /// round to round.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            LoadBag();
        }

        /// <summary>
        /// The await can finish after the block is torn down, so Destroyed is checked before
        /// _bagAnima is touched. _bagAnima must already have been set by FindGameObject.
        /// </summary>
        async void LoadBag()
        {
            IRes<RuntimeAnimatorController> runtimeAnimatorController = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;

            if (runtimeAnimatorController != null)
            {
                // The loaded controller is wrapped in an override controller rather than assigned
                // directly.
                AnimatorOverrideController aoc = new AnimatorOverrideController(runtimeAnimatorController.Result);
                _bagAnima.runtimeAnimatorController = aoc;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _downTran = this.FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagShowTran = this.FindObjectInGame<Transform>("BagShowPos");
            _bagAnima = this.FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            Transform tool = this.FindObjectInGame<Transform>("文具");
            _toolTrans = new List<Transform>();
            for (int i = 0; i < tool.childCount; i++)
            {
                _toolTrans.Add(tool.GetChild(i));
            }

            // The order that OutOfOrder leaves here decides which tool each round uses, because
            // OnAnswerRight indexes this list by _currentRoundCount.
            _toolTrans.OutOfOrder();
            tool = this.FindObjectInGame<Transform>("消失特效");
            _disappearEffects = new GameObject[tool.childCount];
            for (int i = 0; i < tool.childCount; i++)
            {
                _disappearEffects[i] = tool.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// Lays out the four item slots at fixed x offsets before base setup runs, so exactly four
        /// Items are expected.
        /// </summary>
        protected override void InitItems(List<string> words)
        {
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// Tool motion timing after the effect lands: the rotation runs from 0.5 s to 1.2 s, the
        /// arc from 0.5 s to 1.7 s, the scaling from 1 s to 1.7 s, and the bag's Put trigger fires
        /// at 1.3 s.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            Transform tran = _toolTrans[_currentRoundCount];
            _moveEnd = OnSetPos(tran.position, _targetCamera);
            _itemEffectTran.position = item.transform.position;
            // Turning the effect off before turning it on makes each round a fresh enable, even if
            // it is still active from the last one.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                AddTimeOut(() =>
                {
                    _bagAnima.SetTrigger("Put");
                    PlayPutBagSound();
                }, 1.3f);
                // This must run before DOPath below, which reads the _paths field that GetPath
                // fills; the return value is not used.
                GetPath(tran.position, _downTran.position);
                tran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(1).SetLink(tran.gameObject);
                tran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(.5f).SetLink(tran.gameObject);
                tran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetDelay(.5f).SetLink(tran.gameObject)
                    .OnStart(() => { tran.gameObject.SetLayer(0); })
                    .OnComplete(() =>
                    {
                        // Scaling to zero and parenting to the bag hides the tool inside the bag,
                        // and it then moves with the bag's later tween.
                        tran.localScale = Vector3.zero;
                        tran.SetParent(_bagAnima.transform);
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            // On the last round the base handler runs only after the 1.6 s wait
                            // and the 1 s move of the bag to its show pose.
                            AddTimeOut(() =>
                            {
                                for (int i = 0; i < _toolTrans.Count; i++)
                                {
                                    if (i < _disappearEffects.Length)
                                    {
                                        _disappearEffects[i].transform.position =
                                            _toolTrans[_currentRoundCount + i].position;
                                        GameObject effectRoot = _disappearEffects[i].transform.GetChild(0).gameObject;
                                        EffectManager.PlayHolders(effectRoot.name, effectRoot);
                                    }

                                    // Every tool is hidden here, including those already in the
                                    // bag.
                                    _toolTrans[i].gameObject.SetActive(false);
                                }

                                _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                                _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                                _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject)
                                    .OnComplete(() =>
                                    {
                                        _bagAnima.SetTrigger("Shake");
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
        }

        /// <summary>
        /// Example: start (0,0,0) and end (4,0,0) give temp (3,0,0), three quarters of the way
        /// along. The middle point is then (3,0,0) plus 1 along _downTran.up and 0.5 along
        /// _downTran.forward.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 temp = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = temp + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
