/*
 * Runs a round-based character game in which four objects, drawn from a shrinking pool, are shown
 * each round, and a correct pick flies into an animated bag. FindGameObject resolves the scene
 * references. InitGameData wraps every child of the item root as a widget and starts loading the
 * bag's animator controller, and InitItems picks each round's four items. OnAnswerRight removes
 * the chosen item from the pool and tweens it into the bag along a three-point curve built by
 * GetPath. After the final round it clears the leftover items with an effect and moves the bag to
 * a display pose before handing back to the base class.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0402Block";

        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;

        /// <summary>
        /// _scale, _offestY and _offestZ shape the middle point of the flight curve in GetPath; see
        /// the worked example there.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 1.5f;
        private readonly float _offestZ = 0.4f;
        /// <summary>
        /// Reused by every GetPath call. DOPath in OnAnswerRight reads this field right after
        /// GetPath fills it, so the two calls must stay in that order.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Pool of all item widgets. Correct answers are removed from it, so later rounds draw only
        /// from unanswered items, and whatever is left at the end gets the disappear effect.
        /// </summary>
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();

        protected override void InitData()
        {
            base.InitData();
            // Both proxy loading flags are switched off; the items shown come from the scene
            // children wrapped in InitGameData instead.
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0f);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var widget = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(widget);
                // Each show effect is moved under the UI root and placed at the world point that
                // OnSetPos derives from the word text's position through the scene camera. Its
                // local rotation and scale are then reset to identity under the new parent.
                widget.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var newWorldPos = OnSetPos(widget.WordText.transform.position, _sceneCamera);
                widget.ShowEffect.transform.position = newWorldPos;
                widget.ShowEffect.transform.localEulerAngles = Vector3.zero;
                widget.ShowEffect.transform.localScale = Vector3.one;
                widget.SetClickCallback(ItemOnClick);
            }
            // Not awaited, so the controller is assigned later, once loading finishes.
            LoadBag();
        }

        private async void LoadBag()
        {
            var anim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // Stops if the block was destroyed during the await, before _anim is touched.
            if (Destroyed)
            {
                return;
            }
            // The null check is on the load result wrapper; its Result becomes the base controller
            // of a new override controller.
            if (anim != null)
            {
                var overrideAnim = new AnimatorOverrideController(anim.Result) { };
                _anim.runtimeAnimatorController = overrideAnim;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Hides the previous round's four items before new ones are chosen.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            // OutOfOrder reorders the pool and the first four entries become this round's items.
            // The pool must therefore still hold at least four widgets at every round, or indexing
            // runs past its end.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // Opening the bag here pairs with the Put trigger that OnAnswerRight fires after 0.8
            // s.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var itemWidget = (HsWoodenItemWidget)itemBase;
            // Removing the item here keeps it out of later draws and out of the final disappear
            // pass.
            _itemAllList.Remove(itemWidget);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // Shrinking starts 0.4 s in and ends at 1.2 s, the same moment the 1.2 s path tween
            // reaches the bag.
            itemWidget.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(itemWidget.gameObject);
            // GetPath fills _paths; its return value is ignored because DOPath reads the field
            // directly.
            GetPath(itemWidget.transform.position, _endPoint.position);
            itemWidget.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(itemWidget.gameObject)
                .OnStart(() =>
                {
                    itemWidget.gameObject.SetLayer(0);
                })
                .OnComplete(() =>
                {
                    // The round counter advances only when a flight finishes, so reaching
                    // RoundCount takes RoundCount completed flights.
                    _currentRoundCount++;
                    itemWidget.gameObject.SetActive(false);
                    if (_currentRoundCount >= RoundCount)
                    {
                        // Every remaining pool item gets a disappear effect at its position. All
                        // but the last get a clone of the scene effect, the last reuses the scene
                        // effect itself, and each item is then scaled to zero. With three items
                        // left, two clones are made and the original plays at the third.
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            if (i == _itemAllList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect = Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(effect.name, effect);
                            }
                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }
                        // After 0.8 s the bag scales, rotates and moves to the show point over 1
                        // s. Only when the move completes does the bag shake and the base class
                        // continue, about 1.8 s after the final flight.
                        AddTimeOut(() =>
                        {
                            _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                            _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() =>
                            {
                                _anim.SetTrigger("Shake");
                                base.OnAnswerRight(itemWidget);
                            });
                        }, 0.8f);
                    }
                    else
                    {
                        base.OnAnswerRight(itemWidget);
                    }
                });
        }

        /// <summary>
        /// Builds the control points: the start, a point 80% of the way to the end lifted along the
        /// end point's up and forward axes, and the end. With start (0,0,0), end (10,0,0), up = Y
        /// and forward = Z, the middle point is (8,0,0) + (0,1.5,0) + (0,0,0.4) = (8,1.5,0.4).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var nextPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = nextPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The end point is a child of the bag object, so the flight target moves with the bag.
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/BagShowPos");
            _endPoint = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
