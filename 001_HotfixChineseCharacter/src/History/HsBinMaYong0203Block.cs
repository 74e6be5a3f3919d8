/*
 * Block game in which wooden-post items carry words, and a correct pick flies into a backpack.
 * InitGameData wraps every child of the post root as a widget. Each round, InitItems presents four
 * posts picked from those still unanswered. OnAnswerRight removes the chosen post from the pool,
 * tweens it along a three-point curve into the bag, and advances the round. After the final round,
 * the remaining posts vanish with an effect and the bag moves to a display point. The shared
 * _paths array is rebuilt by GetPath before each flight.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0203Block";

        private Camera _targetCamera;
        private Animator _bagAnim;
        private Transform _endPoint;
        private Transform _bagMovePos;
        private Transform _itemAll;
        /// <summary>
        /// Fraction of the start-to-end distance where the curve's middle point sits.
        /// </summary>
        private readonly float _scale = 0.8f;
        /// <summary>
        /// Lift and depth offsets for the middle point, applied along the bag end point's up and
        /// forward axes.
        /// </summary>
        private readonly float _offestY = 1f;
        private readonly float _offestZ = 0.5f;
        private Vector3[] _paths = new Vector3[3];
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        /// <summary>
        /// Scene effect object; it is reused for the last leftover post and copied for the others.
        /// </summary>
        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _proxy.isLoadItem = false;
            // Shake offset used by the base wrong-answer shake.
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");         
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _bagMovePos = FindObjectInGame<Transform>("Camera/展示点");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Every child of the post root becomes a widget in the pool, in hierarchy order.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                var item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                // The show effect is moved under the UI root and placed where the camera projects
                // the word text, so it shows in UI space over the post.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                var pos = OnSetPos(item.WordText.transform.position, _targetCamera);
                item.ShowEffect.transform.position = pos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                // All posts share ItemOnClick as their click handler.
                item.SetClickCallback(ItemOnClick);

            }

            LoadBag();
        }

        /// <summary>
        /// Runs without being awaited; until it finishes, the bag keeps whatever controller it had,
        /// and on a null result the controller is never replaced.
        /// </summary>
        private async void LoadBag()
        {
            var item = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }

            if (item != null)
            {
                // The loaded controller is wrapped in an override controller before it is given to
                // the bag.
                var controller = new AnimatorOverrideController(item.Result);
                _bagAnim.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Posts shown last round are hidden before a new set is chosen.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();

            // OutOfOrder reorders the pool before the first four are taken; the pool must still
            // hold at least four posts, so there must be at least four posts left after every
            // answered round.
            _itemAllList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            // Items is replaced with this round's four posts before the base class fills them with
            // words.
            base.Items = _currentShowItemList.ToArray();

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // The bag opens as the correct sound plays; the Put trigger follows in OnAnswerRight.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        //卷轴滑动动画最后，调用背包的入袋动画
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // Removing the post keeps it out of later rounds and out of the final vanish loop.
            _itemAllList.Remove(item);
            // The Put trigger fires 0.8 s in, while the post is still in flight.
            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            // The shrink runs from 0.4 s to 1.2 s, so it ends when the 1.2 s path ends.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject); ;


            // The return value is ignored because the flight reads the shared _paths array
            // directly.
            GetPath(item.transform.position,_endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Ignore).SetLink(item.gameObject)
                 .OnStart(() =>
                 {
                     item.gameObject.SetLayer(0, true);
                 }).OnComplete(() =>
                 {
                     _currentRoundCount++;
                     item.gameObject.SetActive(false);
                     // Last round: the round counter has reached RoundCount.
                     if (_currentRoundCount >= RoundCount)
                     {
                         // With an empty pool no effect plays, and the bag move still follows.
                         for (int i = 0; i < _itemAllList.Count; i++)
                         {
                             if (i == _itemAllList.Count - 1)
                             {
                                 // The last leftover post reuses the scene effect itself; earlier
                                 // ones get copies under the same parent.
                                 _dispearEffect.transform.position = _itemAllList[i].transform.position;
                                 App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                             }
                             else
                             {
                                 GameObject obj = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position,
                                    Quaternion.identity, _dispearEffect.transform.parent);
                                 App.Main.EffectManager.PlayHolders(obj.name, obj);
                             }                        
                             // Each leftover post is hidden by scaling it to zero rather than
                             // deactivating it.
                             _itemAllList[i].transform.localScale = Vector3.zero;                    
                         }
                         AddTimeOut(() =>
                         {
                             // Scale, rotation and position tween together for one second to match
                             // the display point.
                             _bagAnim.transform.DOScale(_bagMovePos.localScale, 1).SetLink(_bagAnim.gameObject);
                             _bagAnim.transform.DORotate(_bagMovePos.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                             _bagAnim.transform.DOMove(_bagMovePos.position, 1).SetLink(_bagAnim.gameObject)
                             .OnComplete(() =>
                             {
                                 _bagAnim.SetTrigger("Shake");
                                 base.OnAnswerRight(item);
                             });

                         }, 0.8f);
                         // Return here so base.OnAnswerRight runs only once, after the bag reaches
                         // the display point.
                         return;
                     }
                     base.OnAnswerRight(item);
                 });
        }

        //抛物线方程,求出三个点
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0), end (10,0,0), end point up (0,1,0) and forward (0,0,1) give
            // a middle point of (8,0,0) + (0,1,0) + (0,0,0.5) = (8,1,0.5).
            var middlePos = (endPos - starPos)*_scale+starPos;
            _paths[0] = starPos;

            //修改y轴坐标z轴坐标
            _paths[1] = middlePos+ _endPoint.up* _offestY +_endPoint.forward* _offestZ;

            _paths[2] = endPos;
            return _paths;
        }
    }
}
