/*
 * Runs one quiz round using a fixed set of scene items. Each round offers four of them at random.
 * A correct pick shrinks and arcs along a three-point curve into an animated bag. After the last
 * round, the remaining items vanish with an effect and the bag moves to a show point before the
 * base class completes the answer. InitGameData builds every widget once and loads the bag's
 * animator controller. InitItems reshuffles the pool each round, and OnAnswerRight removes each
 * answered item so it is never offered again.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsSuiRen0402Block";

        /// <summary>
        /// The curve's middle point sits at this fraction of the way from start to end, then is
        /// lifted by _offestY along the end point's up axis and by _offestZ along its forward axis.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f; //进入背包的改动曲线
        /// <summary>
        /// A single reused buffer that GetPath overwrites on each answer.
        /// </summary>
        private readonly Vector3[] _paths = new Vector3[3];

        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;

        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            // The items come from the scene's children, not from a load by the base class.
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
                // Each effect moves to the UI root and is placed at the point OnSetPos derives
                // from the word text and the scene camera, with its rotation and scale reset.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var pos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = pos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }

            LoadBag();
        }

        /// <summary>
        /// This runs without being awaited. Until the controller arrives, _anim keeps whatever
        /// controller it already had. The loaded controller is wrapped in an override controller
        /// before it is assigned.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if (res != null)
            {
                AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            var i = 0;
            // Hides the previous round's four items before new ones are chosen.
            for (; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }

            _currentShowItemList.Clear();
            // Shuffles the remaining pool and takes the first four, so at least four items must
            // remain. For example, 8 children over two rounds give a pool of 8 and then 7.
            _itemAllList.OutOfOrder();
            for (i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            // Items is replaced before base.InitItems, so the base binds the words to these four
            // widgets.
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // A right answer also opens the bag, ahead of the put trigger in OnAnswerRight.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWoodenItemWidget)itemBase;
            // Removing the item keeps it out of later shuffles and out of the final vanish loop.
            _itemAllList.Remove(item);
            AddTimeOut(
                () =>
                {
                    _anim.SetTrigger("Put");
                    PlayPutBagSound();
                }, 0.8f);
            // The shrink runs from 0.4 s to 1.2 s, ending together with the 1.2 s path.
            item.transform.DOScale(0, 0.8f).SetLink(item.gameObject).SetDelay(0.4f);
            // Only the filled _paths is used here. For a start of (0,0,0) and an end of (4,0,0),
            // the middle point is (3,0,0) plus 2 along the end point's up axis and 0.5 along its
            // forward axis.
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(item.gameObject).OnStart
                (() => { item.gameObject.SetLayer(0, true); }).OnComplete(() =>
                {
                    _currentRoundCount++;
                    item.gameObject.SetActive(false);
                    // Only the final round triggers the vanish effects and the bag presentation.
                    // Earlier rounds go straight to the base handling.
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            // The last remaining item uses the original effect object, and every
                            // other item gets a clone under the same parent, so each leftover item
                            // shows one effect.
                            if (i == _itemAllList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effectItem = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effectItem.name, effectItem);
                            }

                            // Scaling to zero hides the item without deactivating it.
                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }

                        AddTimeOut(
                            () =>
                            {
                                // After 0.8 s the bag takes the show point's scale, rotation and
                                // position over 1 s. The shake trigger and the base answer
                                // handling wait for the move to finish.
                                _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                                _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                                _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() =>
                                {
                                    _anim.SetTrigger("Shake");
                                    base.OnAnswerRight(item);
                                });
                            }, 0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var mid = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = mid + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("Camera/背包");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点");
            _endPoint = FindObjectInGame<Transform>("Camera/背包/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
