/*
 * Runs a packing round game. A fixed pool of wooden item widgets is built from the children of
 * "木桩", and four of them are drawn each round. A right answer throws the chosen widget along a
 * curved path into a bag character whose animator controller is loaded during setup. Answered
 * widgets leave the pool, so it shrinks by one each round. After the final round every widget
 * still in the pool vanishes with an effect, and the bag tweens to a show point and shakes. Only
 * then does the base answer handling run.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsZuChongZhi0302Block";
        private Camera _sceneCamera;//场景
        private Animator _anim;//角色
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;

        private const float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private readonly Vector3[] _paths = new Vector3[3];
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();

        protected override void InitData()
        {
            base.InitData();
            // The proxy loads neither items nor stay effects here; the widgets come from scene
            // children in InitGameData instead.
            _proxy.isLoadStayItemEffect = false;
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
                // Each widget's ShowEffect is moved under the UI object and placed at its word
                // text's position, converted by OnSetPos with the scene camera. Its rotation and
                // scale are then reset relative to that new parent.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var newPos = OnSetPos(item.WordText.transform.position, _sceneCamera);
                item.ShowEffect.transform.position = newPos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }

            // LoadBag is async void and not awaited, so setup returns before the controller is
            // assigned.
            LoadBag();
        }

        async private void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be destroyed while loading; in that case the result is dropped.
            if (Destroyed) return;
            if (res != null)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController before the bag
                // animator gets it.
                AnimatorOverrideController _controller = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = _controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            int i;
            // Hides the widgets shown last round before drawing new ones.
            for (i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();

            // Takes the first four entries after OutOfOrder, so the pool must still hold at least
            // four widgets. With N children and R rounds, N - (R - 1) must be at least 4; for
            // example, 3 rounds need 6 children.
            _itemAllList.OutOfOrder();
            for (i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            // Items is replaced with this round's four widgets before base.InitItems receives the
            // words.
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            // Neither sound override calls the base version; the right-answer one also opens the
            // bag.
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsWoodenItemWidget)itemBase;
            // Taken out of the pool so it can't be drawn again and is skipped by the final vanish
            // loop.
            _itemAllList.Remove(item);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // The shrink runs from 0.4 s to 1.2 s, ending with the 1.2 s path flight; the Put
            // trigger fires at 0.8 s.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            // Flies through the three points GetPath writes into _paths with Catmull-Rom
            // smoothing, and the layer switches to UI as the tween starts.
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10, null)
                    .OnStart(() =>
                    {
                        item.gameObject.SetLayer(LayerMask.NameToLayer("UI"));
                    }).OnComplete(() =>
                     {
                         _currentRoundCount++;
                         item.gameObject.SetActive(false);
                         // The round count advances only when the flight completes, so this check
                         // sees the updated count.
                         if (_currentRoundCount >= RoundCount)
                         {
                             //物品打包完成
                             for (int i = 0; i < _itemAllList.Count; i++)
                             {
                                 // The last remaining widget reuses the scene's effect object, and
                                 // every other one gets a clone under the same parent, so one
                                 // effect plays per widget.
                                 if (i == _itemAllList.Count - 1)
                                 {
                                     _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                     EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                 }
                                 else
                                 {
                                     var dispearEffect = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity,
                                        _dispearEffect.transform.parent);
                                     EffectManager.PlayHolders(dispearEffect.name, dispearEffect);
                                 }
                                 _itemAllList[i].transform.localScale = Vector3.zero;
                             }
                             // After 0.8 s the bag scales, rotates and moves to the show point
                             // over 1 s, shakes, and then hands off to the base.
                             AddTimeOut(() =>
                             {
                                 _anim.transform.DOScale(_showPoint.localScale, 1).SetLink(_anim.gameObject);
                                 _anim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_anim.gameObject);
                                 _anim.transform.DOMove(_showPoint.position, 1).SetLink(_anim.gameObject).OnComplete(() =>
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

        /// <summary>
        /// Fills the shared _paths buffer in place. The middle point lies 75% of the way from start
        /// to end, lifted 2 along the end point's up and 0.5 along its forward. Example: start
        /// (0,0,0), end (4,0,0), up (0,1,0) and forward (0,0,1) give a middle point of (3,2,0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var interPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = (interPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ);
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0 (1)");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("BagShowPos");
            // The bag animator and its EndPoint child are found through the same object name, so
            // renaming that object breaks both lookups.
            _endPoint = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }


}
