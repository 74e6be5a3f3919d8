/*
 * Runs a round-based game that pairs each child of "蚕茧/蚕茧" with the child at the same position
 * under the basket. It loads one prefab, places a hidden animated copy of it on the UI root and
 * gives each answer item its own copy. On a correct answer, the item's copy flies to the current
 * source object. The hidden copy then takes its place, an effect plays, and the source object
 * follows a four-point curve onto its paired target. `_currentIndex` is the one cursor into both
 * lists. After the last round, any unused source objects fly over too and the basket moves before
 * the base handler runs.
 */
using System.Collections.Generic;
using Babybus.Evo.ScreenAdapter;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0205Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0205Block";
        private Camera _sceneCamera;
        private Animator _jianDaoAnima;
        private GameObject _effectBoom;
        private Transform _basket;
        private GameObject _itemPre;
        /// <summary>
        /// Indexes `_oriLists` and `_endLists` together and advances once per correct answer, so
        /// both lists need at least `RoundCount` entries in matching order.
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// Shared waypoint buffer that `SetPath` overwrites on every call.
        /// </summary>
        private Vector3[] _path = new Vector3[4];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // This one effect object is reused every round by moving it to the current source
            // object.
            _effectBoom = FindObjectInGame("蚕茧/蚕茧/新汉字-嫘祖关卡-蚕茧 (1)/剪果子特效");
            _basket = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            var oriLists = FindObjectInGame<Transform>("蚕茧/蚕茧");
            foreach (Transform child in oriLists)
            {
                // Hierarchy order of these children sets which target each one is paired with.
                _oriLists.Add(child);
            }

            var endLists = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            foreach (Transform child in endLists)
            {
                _endLists.Add(child);
            }
        }

        private List<Transform> _oriLists = new List<Transform>();

        private List<Transform> _endLists = new List<Transform>();

        protected override async UniTask Load()
        {
            //动画
            var itemRes = await AppCore.Res.LoadAsync<GameObject>($"hscharacterleizu.seg/prefab/item/剪刀.prefab", Token);
            // The block can be destroyed while the load is awaited, so every step after an await
            // checks first.
            if (Destroyed) return;
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }

            // Cancellation of the base load is swallowed instead of thrown, and the `Destroyed`
            // check below decides whether to go on.
            await base.Load().SuppressCancellationThrow();
            if (Destroyed) return;
            // If the prefab failed to load, the shared animator is never created.
            if (_itemPre == null) return;
            var item = GameObject.Instantiate(_itemPre, _uiProfile.uiObj.transform);
            item.transform.localPosition = new Vector3(-254f, 12f, 0f);
            item.transform.localEulerAngles = new Vector3(-50f, 180f, 0f);
            item.transform.localScale = Vector3.one * 210;
            _jianDaoAnima = item.GetComponent<Animator>();
            // Stays hidden until `OnAnswerRight` shows it in place of the item's own copy.
            item.SetActive(false);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLeiZu0205ItemWidget>(tran);
            // Without a loaded prefab the widget gets no copy, so its `JianDao` stays unset.
            if (_itemPre != null)
            {
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsLeiZu0205ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLeiZu0205ItemWidget)itemBase;
            // Screen target is the `OnSetPos` result shifted right 100 and down 30 with z
            // flattened. For example, (400, 300, 5) becomes (500, 270, 0).
            var pos = OnSetPos(_oriLists[_currentIndex].position, _sceneCamera);
            pos.x += 100;
            pos.y -= 30;
            pos.z = 0;
            // The shared animator is placed first so that its rotation can serve as the end
            // rotation of the item's tween below.
            _jianDaoAnima.transform.position = pos;
            item.JianDao.DOMove(pos, 0.5f).SetLink(item.JianDao.gameObject);
            item.JianDao.DORotate(_jianDaoAnima.transform.eulerAngles, 0.5f).SetLink(item.JianDao.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync($"hscharacterleizu.seg/audio/sound/lzhd0205001.ogg", Token);
                item.JianDao.gameObject.SetActive(false);
                _jianDaoAnima.gameObject.SetActive(true);
                _jianDaoAnima.SetTrigger("Play");
                // Parenting to the source and zeroing local position puts the effect at the
                // source. Reparenting keeps that world position but takes it out of the source's
                // hierarchy, which is about to move and be hidden.
                _effectBoom.transform.SetParent(_oriLists[_currentIndex]);
                _effectBoom.transform.localPosition = Vector3.zero;
                _effectBoom.transform.SetParent(_view.GamePrefab.transform);
                AddTimeOut(() => { App.Main.EffectManager.PlayHolders(_effectBoom.name, _effectBoom); }, 0.25f);
                SetPath(_oriLists[_currentIndex].position, _endLists[_currentIndex].position);
                // Relative to this callback, rotation runs from 0.5 to 1.0 s, scaling from 1.0 to
                // 1.5 s and the path from 0.5 to 1.5 s. Only the path's completion continues the
                // round.
                _oriLists[_currentIndex].DOLocalRotate(new Vector3(-15f, -180f, 0f), 0.5f).SetDelay(0.5f).SetLink(_oriLists[_currentIndex].gameObject);
                _oriLists[_currentIndex].DOScale(_endLists[_currentIndex].localScale, 0.5f).SetDelay(1).SetLink(_oriLists[_currentIndex].gameObject);
                _oriLists[_currentIndex].DOPath(_path, 1f, PathType.CatmullRom, PathMode.Sidescroller2D).SetDelay(0.5f).SetLink(_oriLists[_currentIndex].gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync($"hscharacterleizu.seg/audio/sound/lzhd0205002.ogg", Token);

                    _jianDaoAnima.SetTrigger("End");
                    _jianDaoAnima.gameObject.SetActive(false);
                    _oriLists[_currentIndex].gameObject.SetActive(false);
                    _endLists[_currentIndex].gameObject.SetActive(true);
                    // The index is raised only after the current pair has been swapped, because
                    // the lines above still refer to the old index.
                    _currentIndex++;
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // Source objects beyond the rounds played are sent straight to their
                        // targets without the answer sequence.
                        for (int i = _currentIndex; i < _oriLists.Count; i++)
                        {
                            SetOtherMove(_oriLists[i], _endLists[i]);
                        }
                        // The basket starts moving after 1.5 s, for 1.5 s, and the base handler
                        // runs only once it arrives.
                        _basket.DOLocalMove(new Vector3(0.18f, 3.73f, -5.42f), 1.5f).SetDelay(1.5f).SetLink(_basket.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });

                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        void SetPath(Vector3 startPos, Vector3 endPos)
        {
            // Builds a four-point curve with two middle points at 70% and 90% of the way, raised
            // 1.4 and 0.8, pulled 1 toward negative z. For example, (0,0,0)→(10,0,0) gives
            // (7,1.4,-1) and (9,0.8,-1).
            var point2 = (endPos - startPos) * 0.7f + startPos;
            point2.y = point2.y + 1.4f;
            point2.z -= 1;

            var point3 = (endPos - startPos) * 0.9f + startPos;
            point3.y = point3.y + 0.8f;
            point3.z -= 1;
            _path[0] = startPos;
            _path[1] = point2;
            _path[2] = point3;
            _path[3] = endPos;
        }

        void SetOtherMove(Transform oriTrans, Transform endTrans)
        {
            // Same rotate, scale and path timing as a correct answer, but with no sound, effect or
            // round counting.
            SetPath(oriTrans.position, endTrans.position);
            oriTrans.DOLocalRotate(new Vector3(-15f, -180f, 0f), 0.5f).SetDelay(0.5f).SetLink(oriTrans.gameObject);
            oriTrans.DOScale(endTrans.localScale, 0.5f).SetDelay(1).SetLink(oriTrans.gameObject);
            oriTrans.DOPath(_path, 1f, PathType.CatmullRom, PathMode.Sidescroller2D).SetDelay(0.5f).SetLink(oriTrans.gameObject).OnComplete(() =>
            {
                oriTrans.gameObject.SetActive(false);
                endTrans.gameObject.SetActive(true);
            });
        }
    }
}
