/*
 * Builds a four-slot drag-to-bag round with a 3D bag model placed into the UI. Load fetches the
 * item prefab before the base load runs, and AddItemWidget clones it into each slot's widget.
 * InitGameData starts the bag controller load without waiting for it and lays out the slots. On
 * each right answer the item flies along a three-point path into the bag while the bag plays its
 * put animation. After the last round the bag turns, scales and moves to the show point and shakes
 * before the base handler runs.
 */
using System;
using UnityEngine;
using XPI.Impl;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0404Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        private GameObject _itemPre;
        /// <summary>
        /// Fraction of the start-to-end distance at which the path's middle point sits, before the
        /// offsets along the end point's up and forward axes are added.
        /// </summary>
        private float _scale = .75f;
        private float _offestY = 70f;
        private float _offestZ = 30f;
        /// <summary>
        /// Shared buffer that GetPath overwrites on every answer, so only the path of the latest
        /// flight is held here.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        public const string NAME = "HsQuYuan0404Block";

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterquyuan.seg/prefab/item/米.prefab", Token);
            // If the block was destroyed while the load was pending, the base load is skipped
            // entirely; a null result only leaves _itemPre unset, and the base load still runs.
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            // SuppressCancellationThrow makes a cancelled Token end the base load quietly instead
            // of throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _showPoint = FindObjectInGame<Transform>("背包展示点");
            _endPoint = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/endPos");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is created even when the prefab failed to load; only the model clone and
            // SetItem depend on it.
            Items[index] = AddWidget<HsQuYuan0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemObj = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsQuYuan0404ItemWidget).SetItem(itemObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // LoadBag is async void, so the slot layout below runs before the bag controller has
            // loaded.
            LoadBag();
            // Recentres the container two levels above the first slot, so the fixed slot positions
            // below are measured from its centre; this needs at least four items.
            RectTransform rec = Items[0].transform.parent.parent.GetComponent<RectTransform>();
            rec.anchorMax = Vector2.one * .5f;
            rec.anchorMin = Vector2.one * .5f;
            rec.pivot = Vector2.one * .5f;
            rec.anchoredPosition3D = Vector3.zero;
            Items[0].transform.parent.localPosition = new Vector3(-161f, 155.6f, 0);
            Items[1].transform.parent.localPosition = new Vector3(-361.2f, -109f, 0);
            Items[2].transform.parent.localPosition = new Vector3(334.6f, 155.6f, 0);
            Items[3].transform.parent.localPosition = new Vector3(117.6f, -109f, 0);
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller",Token);
            if (Destroyed)
                return;
            if (res != null)
            {
                // A null load result leaves the bag's existing controller in place, but the bag is
                // still reparented and shown.
                AnimatorOverrideController aoc = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = aoc;
            }
            
            // Moving the bag and the show point under the UI root makes their local position,
            // rotation and scale UI-space values.
            _bagAnim.transform.SetParent(_uiProfile.uiObj.transform);
            _bagAnim.transform.localPosition = new Vector3(491.4f, -490, -194.764f);
            _bagAnim.transform.localEulerAngles = new Vector3(0, -145f, 0);
            _bagAnim.transform.localScale = Vector3.one * 728f;
            _bagAnim.gameObject.SetActive(true);
            
            _showPoint.transform.SetParent(_uiProfile.uiObj.transform);
            _showPoint.transform.localPosition = new Vector3(-19.6f, -147f, -245f);
            _showPoint.transform.localEulerAngles = new Vector3(0, 225f, 0);
            _showPoint.transform.localScale = Vector3.one*932.4f;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsQuYuan0404ItemWidget;
            item.SpecialHide();
            // The count goes up before any tween starts, so the completion callback below compares
            // the updated value with RoundCount.
            _currentRoundCount++;
            // Put fires at 0.6 s, while the one-second flight is still running and the item is
            // shrinking.
            AddTimeOut(()=> { _bagAnim.SetTrigger("Put"); PlayPutBagSound(); }, .6f);
            // The return value is ignored because GetPath fills the shared _paths field that
            // DOPath reads.
            GetPath(item.Effect.position);
            // The path has already been computed from the unshifted position, so this 200-unit
            // local z shift does not move the path's first point.
            item.Effect.localPosition += new Vector3(0, 0, -200);
            // Shrinks from 0.55 s to 1.0 s, so the item reaches zero scale as the one-second path
            // ends.
            item.Effect.DOScale(Vector3.zero, 0.45f).SetDelay(.55f).SetLink(item.Effect.gameObject);
            item.Effect.DOPath(_paths, 1, PathType.Linear, PathMode.Full3D, 10).SetLink(item.Effect.gameObject)
                .OnStart(() => item.Shadow.SetActive(false))
                .OnComplete(() =>
                {
                    // On the last round the bag waits 0.8 s, then rotates, scales and moves to the
                    // show point over 1 s; only the move's completion triggers Shake and calls the
                    // base handler. Earlier rounds call it at once.
                    if (_currentRoundCount == RoundCount)
                    {
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject).SetDelay(.8f);
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnim.gameObject)
                            .SetDelay(.8f);
                        _bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject)
                            .SetDelay(.8f)
                            .OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                base.OnAnswerRight(itemBase);
                            });
                    }
                    else
                    {
                        base.OnAnswerRight(itemBase);
                    }
                });
        }

        private Vector3[] GetPath(Vector3 starPos)
        {
            // Example: start (0,0,0) and end (100,0,0) give mid (75,0,0) with _scale 0.75; the
            // middle point is then raised 70 along the end point's up axis and pushed 30 along its
            // forward axis.
            Vector3 mid = (_endPoint.position - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = mid + _endPoint.up * _offestY +
                        _endPoint.forward * _offestZ;
            _paths[2] = _endPoint.position;
            return _paths;
        }
    }
}
