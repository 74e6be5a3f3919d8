/*
 * Builds a round in which each correct book arcs into a bag, and the bag is shown up close once
 * the last book lands. Load caches a book prefab, and AddItemWidget gives every item widget an
 * instance of it. InitGameData recentres the item container, pins four item positions and starts
 * LoadBag without awaiting it, which gives the bag an override controller and moves it under the
 * UI root. OnAnswerRight sends the book along a three-point path to _endPoint and counts
 * _currentRoundCount when it arrives. The final arrival plays a bag close-up before the base class
 * handles the answer.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0404Block : HsGameBaseBlock
    {
        /// <summary>
        /// Fraction of the start-to-end distance at which the path's middle point is placed.
        /// </summary>
        private readonly float _scale = 0.8f;
        /// <summary>
        /// Lift of the middle point along _endPoint.up; _offestZ below is its push along
        /// _endPoint.forward.
        /// </summary>
        private readonly float _offestY = 200;
        private readonly float _offestZ = 40;
        /// <summary>
        /// Shared buffer that GetPath overwrites on every call.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private GameObject _itemPre;
        public const string NAME = "HsXuanZang0404Block";
        private Animator _anim;
        private Transform _endPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterxuanzang.seg/prefab/item/经书.prefab", Token);
            if (Destroyed) return;
            // _itemPre stays null if the prefab or its result is missing, and AddItemWidget then
            // attaches no book.
            if (res is not null)
            {
                if (null != res.Result)
                    _itemPre = res.Result;
            }
            await base.Load()
                .SuppressCancellationThrow();
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuanZang0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsXuanZang0404ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // LoadBag is async void and not awaited, so the layout below runs before the bag
            // controller is assigned.
            LoadBag();
            // The container two levels above the items gets centred anchors and pivot at zero, so
            // the four positions below count from its centre. This needs at least four items.
            var r = Items[0].transform.parent.parent.GetComponent<RectTransform>();
            r.anchorMax = Vector2.one * 0.5f;
            r.anchorMin = Vector2.one * 0.5f;
            r.pivot = Vector2.one * 0.5f;
            r.anchoredPosition3D = Vector3.zero;
            Items[0].transform.parent.localPosition = new Vector3(-285.6f,-245,0);
            Items[1].transform.parent.localPosition = new Vector3(-131.6f,218.4f,0);
            Items[2].transform.parent.localPosition = new Vector3(187.6f,-245,0);
            Items[3].transform.parent.localPosition = new Vector3(319.2f,218.4f,0);
            
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res is not null)
            {
                // The loaded controller is wrapped in an override controller. Without a result,
                // the animator keeps its own controller but is still moved and shown.
                var overRunTime = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = overRunTime;
            }
            // The bag is moved under the UI root, where its size is given by the 588 scale.
            _anim.transform.SetParent(_uiProfile.uiObj.transform);
            _anim.transform.localPosition = new Vector3(579.6f, -488.6f, 200);
            _anim.transform.localEulerAngles = new Vector3(0, -145, 0);
            _anim.transform.localScale = Vector3.one * 588;
            _anim.gameObject.SetActive(true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        
        private  Vector3[] GetPath( Vector3 starPos, Vector3 endPos)
        {
            // For a start of (0,0,0) and an end of (100,0,0), the control point is (80,0,0). If
            // _endPoint faces world axes, the middle point becomes (80,200,40), which gives an arc
            // over the bag.
            var controlPos = ((endPos - starPos) * _scale) + starPos;
            _paths[0] = starPos;
            _paths[1] = controlPos + (_endPoint.up * _offestY)+(_endPoint.forward *_offestZ);
            _paths[2] = endPos;
            return _paths;
        }

        protected override  void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsXuanZang0404ItemWidget item = (HsXuanZang0404ItemWidget)itemBase;
            // The bag's Put trigger fires at 0.8 s. The book shrinks from 0.4 s to 1.1 s, and the
            // 1.2 s path ends after it has vanished.
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
            },0.8f);
            item.Book.DOScale(0, 0.7f).SetDelay(0.4f).SetLink(item.Book.gameObject)
                .OnStart(() =>
                {
                    PlayPutBagSound();
                });
            // The return value is ignored, because GetPath fills _paths, which DOPath then reads.
            GetPath(item.Book.position,_endPoint.position);
            item.Book.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink((item.Book.gameObject)).OnComplete(() =>
                {
                    // The count is taken only when the book arrives, so answers that overlap are
                    // counted as they land rather than as they start.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // On the last arrival, the bag waits 0.8 s, then over 1 s grows to 780,
                        // turns to 225° and moves to (0,-100,300). It then plays Shake, and the
                        // base handling follows 0.5 s later.
                        AddTimeOut(() =>
                        {
                            _anim.transform.DOScale(780, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DOLocalRotate(Vector3.up * 225, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DOLocalMove(new Vector3(0,-100,300), 1).SetLink(_anim.gameObject)
                                .OnComplete(() =>
                                {
                                    _anim.SetTrigger("Shake");
                                    AddTimeOut(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    },0.5f);
                                   
                                });
                           
                        },0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
           
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _anim = FindObjectInGame<Animator>("背包");
            // The landing point is a child of the bag, so it follows the bag's placement under the
            // UI.
            _endPoint = FindObjectInGame<Transform>("背包/木头落点位置");
        }
    }
}
