/*
 * Runs a round in which scene items are bound to item widgets, and each right answer flies the
 * chosen item along a curved path into a bag attached to the camera, whose animator controller is
 * loaded at runtime. _itemAllList is shared state: InitItems draws the first four entries from it,
 * and OnAnswerRight removes each answered item. When the round count is reached, the entries still
 * in the list are the unpicked items, which vanish with an effect before the bag moves to a show
 * point. base.OnAnswerRight is always deferred until the flight animation ends.
 */
using App.Main;
using UnityEngine;

using DG.Tweening;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0104Block : HsGameBaseBlock
    {

        public const string NAME = "HsSunSiMiao0104Block";

        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private Camera _sceneCamera;
        private Animator _packageAnim;
        private List<Transform> _currentItemLists = new List<Transform>();
        private Transform _endPoint;
        /// <summary>
        /// GetPath overwrites this one array on every call, and OnFlyToBag passes the same array to
        /// DOPath, so only one flight path exists at a time.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Transform _itemAll;
        /// <summary>
        /// Starts with every child of the item parent. Right answers remove entries, so at the end
        /// it holds only the items that were never picked.
        /// </summary>
        private List<Transform> _itemAllList = new List<Transform>();
        private Transform _showPoint;
        private GameObject _dispearEffect;
        /// <summary>
        /// The middle waypoint sits 75% of the way from start to end, lifted along the end point's
        /// up axis and pushed along its forward axis. Example: start (0,0,0), end (4,0,0), up
        /// (0,1,0), forward (0,0,1) gives middle (3,0,0)+(0,2,0)+(0,0,0.5) = (3,2,0.5).
        /// </summary>
        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
          
            return _paths;
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _packageAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _itemAll = FindObjectInGame<Transform>("草药");
            // The children are collected once here, in hierarchy order, before any shuffling.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemAllList.Add(_itemAll.GetChild(i));
            }
            _showPoint = FindObjectInGame<Transform>("Camera/BagPoint (1)");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunSiMiao0104ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be torn down while the load is awaited, so the animator is not touched
            // after that.
            if (Destroyed)
            {
                return;
            }
            if (res != null)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController rather than
                // being assigned directly.
                var as_Controller = new AnimatorOverrideController(res.Result);
                _packageAnim.runtimeAnimatorController = as_Controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItemLists.Clear();
            // The list is passed through OutOfOrder and its first four entries are taken. This
            // needs at least four entries, and Items.Length must not exceed four, or the indexing
            // below fails.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentItemLists.Add(_itemAllList[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Widget i is placed by OnSetPos from scene item i and the scene camera, then
                // bound to it, so widgets and scene items stay paired by index.
                Items[i].transform.position = OnSetPos(_currentItemLists[i].position, _sceneCamera);
                ((HsSunSiMiao0104ItemWidget)Items[i]).SetItem(_currentItemLists[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens as soon as a right answer is played, before the item starts flying.
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var itemCmp = (HsSunSiMiao0104ItemWidget)itemBase;
            // Removed before the flight starts, so the end-of-round sweep in OnFlyToBag does not
            // include the answered item.
            _itemAllList.Remove(itemCmp.Item);
            _currentRoundCount++;
            OnFlyToBag(itemCmp.Item, itemCmp);
            // "Put" fires at 0.8 s, while the 1.2 s flight is still running.
            AddTimeOut(delegate 
            {
                _packageAnim.SetTrigger("Put");
            }, 0.8f);
        }
        private void OnFlyToBag(Transform trans, HsSunSiMiao0104ItemWidget item)
        {
            // Scaling starts after 0.4 s and lasts 0.8 s, ending at 1.2 s together with the path
            // tween, so the item shrinks to nothing as it arrives. SetLink ties both tweens to the
            // item's GameObject.
            trans.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(trans.gameObject).OnStart(delegate
            {
                PlayPutBagSound();
            });

            // The return value is ignored because GetPath has already filled _paths.
            GetPath(trans.position, _endPoint.position);
            trans.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(trans.gameObject).OnStart(delegate 
            {
                trans.gameObject.SetLayer(0, true);
            }).OnComplete(delegate ()
            {
                trans.gameObject.SetActive(false);
                // On the final round, each remaining item gets a vanish effect and is scaled to
                // zero. After 0.8 s the bag then moves, rotates and scales to the show point over
                // 1 s. When the move completes, the bag plays "Shake" and the base handler runs.
                if (_currentRoundCount >= RoundCount)
                {
                    for (int i = 0; i < _itemAllList.Count; i++)
                    {
                        // The last item reuses the scene's own effect object, moved to it. Every
                        // other item gets a copy under the same parent. If the list is empty, no
                        // effect plays.
                        if (i == _itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var effect = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effect.name, effect);
                        }
                        _itemAllList[i].localScale = Vector3.zero;
                    }
                    AddTimeOut(delegate 
                    {
                        var rotateTweener = _packageAnim.transform.DOLocalRotate(_showPoint.localEulerAngles, 1f).SetLink(_packageAnim.gameObject);
                        var scaleTweener = _packageAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_packageAnim.gameObject);
                        var moveTween = _packageAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_packageAnim.gameObject).OnComplete(() =>
                        {
                            _packageAnim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    },0.8f);
                    return;
                }
                {
                    // On earlier rounds, the base handler runs right after the item is hidden.
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
