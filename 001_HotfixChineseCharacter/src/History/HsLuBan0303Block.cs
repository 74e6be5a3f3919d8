/*
 * Assembles scattered parts onto their finished poses, two parts for each right answer. On a right
 * answer the tapped item is hidden and two pooled effects fly from it toward the effect points of
 * the next two parts. Each landing starts a trail effect and moves, rotates and scales that part
 * onto the matching pose. Parts and effect points come from the children of the split root, and
 * target poses come from the children of the finished root, so both hierarchies must list children
 * in the same order. The round is counted only when the second part lands, and after 0.2 seconds
 * control passes to the base handler.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// HsLuBan0303Block
    /// </summary>
    public class HsLuBan0303Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLuBan0303Block);
        /// <summary>
        /// Parallel to _effectPos and _rightPos: the same index refers to one part, its effect
        /// point and its target pose.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private List<Transform> _rightPos = new List<Transform>();
        private Transform _root;
        private Transform _rightPosRoot;
        private GameObject _dragEffect;
        private GameObject _dragEffect_2;
        private List<Transform> _effectPos = new List<Transform>();
        private Transform _itemEffect;
        private Transform _itemEffect_2;

        /// <summary>
        /// Index of the next part to place; starts at 0 and rises by two per right answer, so round
        /// n uses parts 2n and 2n+1.
        /// </summary>
        private int _currentIndex;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // Two instances are needed so that both moves of one answer can run at the same time;
            // InitGameData takes them as _itemEffectTrans[0] and [1].
            _itemEffectNum = 2;
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _root = FindObjectInGame<Transform>("云梯/拆分部件");
            _rightPosRoot = FindObjectInGame<Transform>("云梯/组装完成");
            _dragEffect = FindObjectInGame("物件拖尾1");
            _dragEffect_2 = FindObjectInGame("物件拖尾2");
            
            foreach (var item in _root)
            {
                var Item = (Transform)item;
                _parts.Add(Item);
                // The first child of each part is the point the flying effect aims at and the
                // trail follows.
                _effectPos.Add(Item.GetChild(0));
            }
            
            foreach (var item in _rightPosRoot)
            {
                var Item = (Transform)item;
                _rightPos.Add(Item);
            }
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _itemEffect_2 = _itemEffectTrans[1];
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            // The index is passed before each increment, so with _currentIndex at 2 the first
            // effect serves part 2 and the second serves part 3.
            SetMove(_itemEffect, item.transform, _dragEffect, _currentIndex,null);
            _currentIndex++;
            // Only this second move carries a callback, so the round count rises once per answer,
            // after the later part has landed.
            SetMove(_itemEffect_2, item.transform, _dragEffect_2, _currentIndex,() =>
            {
                _currentRoundCount++;
                AddTimeOut(() =>
                {
                    // On the final round the camera first glides to its end point over one second,
                    // and base handling runs only when that move completes.
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1F)
                            .OnComplete(() =>
                             {
                                 base.OnAnswerRight(item);
                             }).SetLink(_sceneCamera.gameObject);
                        return;
                    }
                    base.OnAnswerRight(item);
                },0.2f);
            });
            _currentIndex++;
        }

        private void SetMove(Transform moveEffect, Transform itemTrans, GameObject dragEffect, int index,Action action)
        {
            // Deactivating and then reactivating the effect restarts it at the item's position, so
            // it replays on every use.
            moveEffect.position = itemTrans.position;
            moveEffect.gameObject.SetActive(false);
            moveEffect.gameObject.SetActive(true);
            // The flight lasts one second, and its target is the part's effect point passed
            // through OnSetPos with the scene camera.
            moveEffect.DOMove(OnSetPos(_effectPos[index].position, _sceneCamera), 1F).SetLink(moveEffect.gameObject)
                .OnComplete(() =>
                 {
                     Audio.Sound.PlayAsync(
                         "historystory.seg/audio/sound/hdty0000017.ogg",Token);
                     dragEffect.transform.position = _effectPos[index].position;
                     dragEffect.gameObject.SetActive(false);
                     dragEffect.gameObject.SetActive(true);
                     // The part sits on layer 2 while it travels and goes back to layer 0 in the
                     // landing callback.
                     _parts[index].gameObject.SetLayer(2, true);
                     // Only parts after index 5 pulse: after a one-second delay the effect point
                     // scales to 1.1 and back in two 0.07-second yoyo loops.
                     if (index > 5)
                     {
                         _effectPos[index].DOScale(1.1f, 0.07f).SetDelay(1).SetLoops(2, LoopType.Yoyo)
                             .SetLink(_effectPos[index].gameObject);
                     }
                     _parts[index].DORotateQuaternion(_rightPos[index].rotation, 1F).SetLink(_parts[index].gameObject);
                     _parts[index].DOScale(_rightPos[index].localScale, 1F).SetLink(_parts[index].gameObject);
                     // Each frame the trail is snapped to the part's effect point, so it follows
                     // the part along its one-second linear move.
                     _parts[index].DOMove(_rightPos[index].position, 1F).SetEase(Ease.Linear).SetLink(_parts[index].gameObject)
                         .OnUpdate(() =>
                         {
                             dragEffect.transform.position = _effectPos[index].position;
                         }).OnComplete(() =>
                         {
                             _parts[index].gameObject.SetLayer(0, true);
                             action?.Invoke();
                         });
                 });
        }
    }
}
