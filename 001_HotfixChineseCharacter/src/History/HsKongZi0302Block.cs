/*
 * Runs a pick-the-word round built on HsGameBaseBlock, in which each round shows four items taken
 * from a pool of wooden item widgets and a correct pick flies into a bag model. InitGameData fills
 * the pool and must run before InitItems, which takes four entries from it. A right answer removes
 * the item from the pool, plays the bag's "Put" trigger and sends the item along a curved
 * three-point path into the bag. After the last round, the items still left in the pool vanish
 * with effects, and the bag moves to a display point and shakes before the base class finishes the
 * answer.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsKongZi0302Block";

        #region GameObject

        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;

        private Transform _endPoint;

        private GameObject _dispearEffect;

        #endregion

        /// <summary>
        /// Both proxy flags are set false, and _shakePosDelta gets a 0.1 offset in x and y only.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("GameObject/Camera");
            _anim = FindObjectInGame<Animator>("GameObject/Camera/汉字@背包_剧情_NOani_0 (1)");
            _itemAll = FindObjectInGame<Transform>("GameObject/木桩");
            _showPoint = FindObjectInGame<Transform>("GameObject/Camera/展示点");
            _endPoint =
                FindObjectInGame<Transform>("GameObject/Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Every child of the item root becomes a pool widget. Its ShowEffect is moved under
            // the UI object and placed at OnSetPos of the word text's world position through the
            // scene camera.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 pos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = pos;
                // The local rotation and scale are reset after reparenting so the UI parent's
                // transform does not tilt or resize the effect.
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }
            LoadBag();
        }

        /// <summary>
        /// It is async void, so it is not awaited, and InitGameData returns before the controller
        /// is set.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // After the await the block may already be gone, so it stops before touching _anim.
            if (Destroyed) return;
            // If loading fails, the animator keeps whatever controller it already had.
            if (res != null)
            {
                var aoc = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = aoc;
            }
        }

        /// <summary>
        /// This is the fraction of the start-to-end distance at which GetPath places its middle
        /// point.
        /// </summary>
        private readonly float _scale = 0.75f;

        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;
        private Vector3[] _paths = new Vector3[3];

        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        /// <summary>
        /// It holds the four widgets shown this round and is hidden and refilled on each InitItems
        /// call.
        /// </summary>
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();

        protected override void InitItems(List<string> words)
        {
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }

            _currentShowItemList.Clear();
            // The pool is reordered with OutOfOrder before the first four entries are taken, so it
            // must hold at least four widgets or the loop below throws.
            _itemAllList.OutOfOrder();
            for (int i = 0;i<4;i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            // Items is set before base.InitItems so that the base assigns the words to these four
            // widgets.
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }
        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // A right answer also opens the bag by setting the "Open" trigger together with its
            // sound.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget) itemBase;
            // Removing the item from the pool keeps it out of later rounds and out of the
            // disappearance pass after the final round.
            _itemAllList.Remove(item);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // The shrink starts at 0.4s and lasts 0.8s, so it ends at 1.2s together with the path
            // tween.
            item.transform.DOScale(0, 0.8f)
            .SetDelay(0.4f)
            .SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(item.gameObject)
                .OnStart(() =>
                {
                    item.gameObject.SetLayer(0);
                })
                .OnComplete(() =>
                {
                    // The round count goes up only when the flight finishes, so the check below
                    // waits for the item to reach the bag.
                    _currentRoundCount++;
                    item.gameObject.SetActive(false);
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _itemAllList.Count; i++)
                        {
                            // The last remaining item reuses the scene's effect object itself.
                            // Each earlier item gets a clone of it under the same parent, so
                            // several effects can play at once.
                            if (i ==_itemAllList.Count-1)
                            {
                                _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name,_dispearEffect);
                            }
                            else
                            {
                                var _effect= Object.Instantiate(_dispearEffect,_itemAllList[i].transform.position,Quaternion.identity,_dispearEffect.transform.parent);
                                EffectManager.PlayHolders(_effect.name,_effect);
                            }
                            _itemAllList[i].transform.localScale = Vector3.zero;
                        }
                        // After 0.8s the bag tweens for 1s to the show point's scale, rotation and
                        // position, and base.OnAnswerRight runs only after the "Shake" trigger.
                        AddTimeOut(() =>
                        {
                            _anim.transform.DOScale(_showPoint.localScale, 1)
                            .SetLink(_anim.gameObject);
                            _anim.transform.DORotate(_showPoint.eulerAngles, 1)
                                .SetLink(_anim.gameObject);
                            _anim.transform.DOMove(_showPoint.position, 1)
                                .SetLink(_anim.gameObject)
                                .OnComplete(() =>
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

        /// <summary>
        /// Writes into the shared _paths array that DOPath receives. For example, start (0,0,0) and
        /// end (4,0,0), with _endPoint up (0,1,0) and forward (0,0,1), give a middle point of
        /// (3,0,0) + (0,2,0) + (0,0,0.5) = (3,2,0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
