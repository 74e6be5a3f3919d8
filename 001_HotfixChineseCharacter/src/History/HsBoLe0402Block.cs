/*
 * Each round places answer widgets over four straws (children of "水草") taken from the front of
 * _itemList after OutOfOrder reorders it. Answering right pulls that straw up, flies it along a
 * curved three-point path into the bag, and removes it from the pool, so it is never offered
 * again. On the last round every straw still in the pool plays a vanish effect and is hidden, then
 * the bag grows to "bagShow" and shakes. The base answer handling is always delayed until these
 * tweens and timeouts have finished. The bag's animator controller is loaded asynchronously and
 * wrapped in an override controller.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0402Block : HsGameBaseBlock
    {
        public new const string NAME = "HsBoLe0402Block";
        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowPos;
        private GameObject _weedEffect;
        private GameObject _dispearEffect;
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 250f;
        private readonly float _offestZ = 10f;
        private readonly Vector3 _offsetPos = new Vector3(0f, 100f, 0f);

        /// <summary>
        /// Holds the four straws picked for the current round; widget i is tied to entry i.
        /// </summary>
        private List<Transform> _currentItems = new List<Transform>();
        /// <summary>
        /// Shared three-point buffer that GetPath rewrites on each answer and DOPath reads.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Straws still standing; a straw is removed once it is answered.
        /// </summary>
        private List<Transform> _itemList = new List<Transform>();
        private Transform _itemAll;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The load is awaited, so the block may already be gone; the controller is only
            // assigned while it is alive. A null result leaves the controller unchanged.
            if (Destroyed)
                return;
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = overrideController;
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBoLe0402ItemWidget>(tran);
        }
        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();

            _itemList.OutOfOrder();
            // At least four straws must remain in _itemList, and Items.Length must not exceed
            // four, or the indexing below goes out of range.
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget is placed at its straw's position raised 100 on Y, passed through
                // OnSetPos with the main camera.
                Vector3 pos = OnSetPos(_currentItems[i].position + _offsetPos, _targetCamera);
                Items[i].transform.position = pos;
                (Items[i] as HsBoLe0402ItemWidget).SetItem(_currentItems[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBoLe0402ItemWidget item = itemBase as HsBoLe0402ItemWidget;
            item.SpecialHide();
            _currentRoundCount++;
            // Removed before the tweens start, so the last-round cleanup and later rounds only see
            // straws that are still standing.
            _itemList.Remove(item.Straw);
            _weedEffect.transform.position = item.Straw.transform.position + _offsetPos;
            App.Main.EffectManager.PlayHolders(_weedEffect.name, _weedEffect);
            item.Straw.GetChild(0).gameObject.SetActive(false);
            // Sequence from here: the straw rises 100 in 0.5s, then its path starts after 0.5s and
            // lasts 1.2s, it shrinks to the drop point's scale from 1.1s to 1.7s, and the bag
            // plays "Put" at 1.3s, just before the straw arrives.
            item.Straw.DOMoveY(100, 0.5f).SetRelative().SetLink(item.Straw.gameObject).OnComplete(() =>
            {
                AddTimeOut(() =>
                {
                    _bagAnima.SetTrigger("Put");
                    PlayPutBagSound();
                }, 1.3f);
                // The return value is not needed, because DOPath below reads the same _paths array
                // that this call fills.
                GetPath(item.Straw.position, _downTran.position);
                item.Straw.DOScale(_downTran.lossyScale, 0.6f).SetDelay(1.1f).SetLink(item.Straw.gameObject);
                item.Straw.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(item.Straw.gameObject).OnComplete(() =>
                {
                    //水草回到包里
                    item.Straw.SetParent(_bagAnima.transform);
                    // Parenting the straw to the bag first makes it follow the bag when the bag
                    // moves to the show position.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            //显示消失的帐篷
                            for (int i = 0; i < _itemList.Count; i++)
                            {
                                // The last remaining straw reuses the scene effect object, and
                                // every other straw gets its own clone under the same parent, so
                                // all vanish effects can play at once.
                                if (i == _itemList.Count - 1)
                                {
                                    _dispearEffect.transform.position = _itemList[i].transform.position + _offsetPos;
                                    App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                }
                                else
                                {
                                    GameObject effect = GameObject.Instantiate<GameObject>(_dispearEffect, _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                    effect.transform.position = _itemList[i].transform.position + _offsetPos;
                                    App.Main.EffectManager.PlayHolders(effect.name, effect);
                                }
                                _itemList[i].gameObject.SetActive(false);
                            }
                            //包变大到屏幕中间
                            _bagAnima.transform.DOScale(_bagShowPos.lossyScale, 1f).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowPos.eulerAngles, 1f).SetLink(_bagAnima.gameObject);
                            // The bag scales, rotates and moves to "bagShow" together in 1s, and
                            // it shakes and finishes the game only when the move completes.
                            _bagAnima.transform.DOMove(_bagShowPos.position, 1f).SetLink(_bagAnima.gameObject).OnComplete(() =>
                            {
                                _bagAnima.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });
                        }, 1.6f);
                    }
                    else
                    {
                        // On other rounds the next round starts 1s after the straw lands in the
                        // bag.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1f);
                    }
                });
            });
        }
        /// <summary>
        /// The control point sits 75% of the way from start to end, lifted 250 along the drop
        /// point's up and 10 along its forward. Example: start (0,0,0), end (100,0,0), up +Y,
        /// forward +Z gives a middle point of (75,250,10).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 midPoint = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = midPoint + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("MainCamera");
            _bagAnima = FindObjectInGame<Animator>("背包");
            _downTran = FindObjectInGame<Transform>("落点位置");
            _bagShowPos = FindObjectInGame<Transform>("bagShow");
            _weedEffect = FindObjectInGame("拔草特效");
            _itemAll = FindObjectInGame<Transform>("水草");
            // Every child of "水草" is added once here, in hierarchy order.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }

    public class HsBoLe0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Straw { get; private set; }

        protected HsBoLe0402ItemWidget(Transform transform) : base(transform)
        {

        }
        /// <summary>
        /// The shake target is pointed at the straw as well, so the widget's own shake acts on the
        /// straw object.
        /// </summary>
        public void SetItem(Transform item)
        {
            Straw = item;
            _shakeTran = item;
        }
    }
}
