/*
 * Runs a round-based game in which each correct answer flies the chosen scene object along a
 * curved path into an animated container, and the last answer clears the remaining objects and
 * moves the container to a display spot. InitGameData starts loading the container's animator
 * controller without waiting for it. InitItems picks four objects from the pool and places one
 * answer widget above each. OnAnswerRight removes the answered object from the pool, counts the
 * answer and starts the flight. Only when the flight (and, on the last round, the closing
 * animation) completes is the base OnAnswerRight called, so the next round waits for the tweens.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0102Block : HsGameBaseBlock
    {
        /// <summary>
        /// Hides the base block's NAME with this block's own identifier.
        /// </summary>
        public new const string NAME = "HsZhengHe0102Block";
        private Camera _sceneCamera;
        private Animator _packageAnim;
        private Transform _endPoint;
        private RectTransform _woodAll;
        private List<Transform> _woodLists = new List<Transform>();
        private List<Transform> _currentWoodLists = new List<Transform>();
        /// <summary>
        /// Fraction of the straight start-to-end line where the curve's middle control point sits.
        /// </summary>
        private readonly float _scale = 0.7f;
        /// <summary>
        /// Offsets for the middle control point, along _endPoint's up and forward axes. Example:
        /// start (0,0,0), end (10,0,0), scale 0.7 gives (7,0,0); if up is world Y and forward world
        /// Z, the point becomes (7,1.2,0.8).
        /// </summary>
        private readonly float _offestY = 1.2f;
        private readonly float _offestZ = 0.8f;
        /// <summary>
        /// Counts correct answers so OnFlyToBag can tell when it reaches RoundCount; nothing shown
        /// resets it.
        /// </summary>
        private int _currentIndex;
        private Transform _showPoint;
        private GameObject _dispearEffect;
        /// <summary>
        /// Three-point buffer that GetPath overwrites in place and DOPath then reads, so each
        /// flight replaces the previous path.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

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
            _woodAll = FindObjectInGame<RectTransform>("物资");
            // Fills the pool with every child of the container in hierarchy order; correct answers
            // later remove entries from it.
            for (int i = 0; i < _woodAll.childCount; i++)
            {
                _woodLists.Add(_woodAll.GetChild(i));
            }
            _showPoint = FindObjectInGame<Transform>("Camera/背包展示点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0102ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// async void, so InitGameData goes on before the controller arrives. The Destroyed check
        /// keeps a late result from touching a torn-down animator, and a null result leaves the
        /// current controller in place.
        /// </summary>
        private async void LoadBag()
        {
            var rac = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller", Token);

            if (Destroyed)
                return;

            if (rac != null)
            {
                var pair = new AnimatorOverrideController(rac.Result);
                _packageAnim.runtimeAnimatorController = pair;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentWoodLists.Clear();
            // After OutOfOrder is applied to the pool, its first four entries become this round's
            // candidates; the pool must still hold at least four entries.
            _woodLists.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentWoodLists.Add(_woodLists[i]);
            }
            
            // Items.Length must not exceed four, because each widget is paired with
            // _currentWoodLists[i].
            for (var i = 0; i < Items.Length; i++)
            {
                var pos = OnSetPos(_currentWoodLists[i].position, _sceneCamera);
                // Lifts the widget 60 units scaled by the UI root's x scale, so the offset follows
                // UI scaling; at scale 0.01 it adds 0.6.
                pos.y += 60 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = pos;
                ((HsZhengHe0102ItemWidget)Items[i]).SetItem(_currentWoodLists[i]);
            }
            
            // Called last so the base sees widgets that are already placed and bound.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhengHe0102ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the object stops later rounds from drawing it, and leaves only uncollected
            // objects for the final cleanup.
            _woodLists.Remove(item.Wood);
            _currentIndex++;  
            OnFlyToBag(item.Wood, item);
            AddTimeOut(() =>
            {
                _packageAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
        }

        private void OnFlyToBag(Transform trans, HsZhengHe0102ItemWidget item)
        {
            // Shrinking starts after 0.4s and lasts 0.8s, so it ends at 1.2s, when the 1.2s path
            // ends.
            trans.DOScale(0, 0.8f).SetLink(trans.gameObject).SetDelay(0.4f);
            GetPath(trans.position, _endPoint.position);
            trans.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(trans.gameObject)
                .OnStart(() =>
                {
                    trans.gameObject.SetLayer(0, true);
                }).OnComplete(() =>
                {
                    trans.gameObject.SetActive(false);
                    // Final answer: each leftover object gets a vanish effect and shrinks over
                    // 0.3s. The last entry reuses the scene's effect object and the others get
                    // copies under the same parent. With an empty pool, only the container
                    // animation runs.
                    if (_currentIndex == RoundCount)
                    {
                        for (int i = 0; i < _woodLists.Count; i++)
                        {
                            if (i == _woodLists.Count - 1)
                            {
                                _dispearEffect.transform.position = _woodLists[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var go = GameObject.Instantiate(_dispearEffect, _woodLists[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(go.name, go);
                            }
                            _woodLists[i].transform.DOScale(0, 0.3f).SetLink(_woodLists[i].gameObject);
                        }
                        // After 0.8s the container turns, scales and moves to _showPoint over 1s.
                        // Only then does Shake fire and the round complete.
                        AddTimeOut(() =>
                        {
                            _packageAnim.transform.DOLocalRotate(_showPoint.localEulerAngles, 1f).SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_packageAnim.gameObject).OnComplete(() =>
                            {
                                _packageAnim.SetTrigger("Shake");
                                base.OnAnswerRight(item);
                            });

                        }, 0.8f);
                    }
                    else
                    {
                        // Rounds before the last complete as soon as the object reaches the
                        // container.
                        base.OnAnswerRight(item);
                    }
                });

        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Middle point lies _scale of the way from start to end before the offsets are added.
            Vector3 mid = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = mid + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
    
    public class HsZhengHe0102ItemWidget : HsGameItemBaseWidget
    {
        public Transform Wood { get; private set; }

        protected HsZhengHe0102ItemWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Binds the scene object and makes it the base shake target, with shake vector
        /// (0.3,0.3,0).
        /// </summary>
        public void SetItem(Transform item)
        {
            Wood = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
