/*
 * Runs a game in which a widget is built once for every child of _itemAll, and each round shows
 * four items taken from a reordered pool. A correct pick is removed from the pool at once, flies
 * along a three-point path into the bag animator while shrinking, and fires the Put trigger. When
 * _currentRoundCount reaches RoundCount, every item left in the pool plays a disappear effect and
 * is hidden, and the bag then moves to the show point and shakes before the base handler runs.
 * _itemAllList is the shared state: it loses one entry per correct answer, and InitItems draws
 * from what remains.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks; // UniTask
using XPI;
using App.Main;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsLuBan0302Block";
        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;
        /// <summary>
        /// The path's middle point sits three quarters of the way from start to end, raised along
        /// the end point's up and forward axes. With start (0,0,0), end (4,0,0), up (0,1,0) and
        /// forward (0,0,1), the centre is (3,0,0) and the middle point is (3,2,0.5).
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2.0f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// A single buffer that GetPath overwrites on every call and DOPath then reads.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            // Items are built from the children of _itemAll in InitGameData and assigned to Items
            // in InitItems.
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                // Each ShowEffect is moved onto the UI object at the position OnSetPos gives for
                // the word text's world position and the scene camera, with its rotation and scale
                // reset.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var localpos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = localpos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }
            // Not awaited, so the bag's controller is assigned some time after InitGameData
            // returns; LoadBag skips it if the block was destroyed meanwhile.
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed == false)
            {
                if (res != null)
                {
                    // The loaded controller is wrapped in a new override controller and not
                    // assigned directly.
                    var clip = new AnimatorOverrideController(res.Result);
                    _anim.runtimeAnimatorController = clip;
                }
            }
        }
        protected override void InitItems(List<string> words)
        {
            // Items shown in the previous round are hidden before the list is rebuilt.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            // After reordering, the first four pool entries become this round's items, so the pool
            // needs at least four entries.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            // Items is replaced before the base call so the base initialises only these four
            // widgets.
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg",Token);
            // A right answer also opens the bag, so it is open before the Put trigger fires in
            // OnAnswerRight.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg",Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // Removing the item at once keeps it out of later rounds and out of the final
            // disappear pass.
            _itemAllList.Remove(item);
            // Timings overlap: the path lasts 1.2 seconds, the shrink starts at 0.4 seconds and
            // lasts 0.8, so the scale reaches zero as the path ends, and Put fires at 0.8 seconds.
            AddTimeOut(()=>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            },0.8f);
            item.transform.DOScale(0f, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.Linear, PathMode.Full3D, 10).SetLink(item.gameObject).OnStart(() =>
            {
                // When the flight starts, SetLayer(0, true) moves the item to layer 0.
                item.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                item.gameObject.SetActive(false);
                if (_currentRoundCount >= RoundCount)
                {
                    for (int i = 0; i < _itemAllList.Count; i++)
                    {
                        // The last remaining item reuses the scene's effect object, and the others
                        // get clones under the same parent; with three items left, two clones play
                        // plus the original.
                        if (i == _itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var obj = UnityEngine.Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(obj.name, obj);
                        }
                        _itemAllList[i].transform.localScale = Vector3.zero;
                    }
                    // After 0.8 seconds the bag tweens to the show point's scale, rotation and
                    // position over one second, then shakes and hands off to the base handler.
                    AddTimeOut(() =>
                    {
                        _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() =>
                        {
                            _anim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 0.8f);
                    return;
                }
                base.OnAnswerRight(item);
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The midpoint weight _scale sets where the path bends, and the end point's axes give
            // the offsets.
            Vector3 center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // The bag animator and its EndPoint are found under the camera, so the path ends at a
            // point that moves with the camera.
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
