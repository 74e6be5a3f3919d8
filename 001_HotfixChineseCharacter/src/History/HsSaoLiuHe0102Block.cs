/*
 * Runs a digging round: loads a tool prefab and a dig effect, gives each answer item its own copy
 * of both, and queues dig spots from two scene groups. On each correct answer the item's tool
 * moves to the first queued spot. When it gets there, the spot is hidden, a shared dust effect is
 * played at it, and the spot is taken off the queue. The round count advances 1.5 seconds later,
 * and after the final answer the camera moves to an end point before the base class handles the
 * answer.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0102Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        /// <summary>
        /// A single dust effect already in the scene, moved and turned to match each dig spot
        /// instead of being cloned per dig.
        /// </summary>
        private GameObject _dustEffectOriginal;

        private GameObject _itemPre;
        private GameObject _itemEffect;

        /// <summary>
        /// Queue of spots still to dig; index 0 is always the next target and is removed once it
        /// has been dug.
        /// </summary>
        private List<Transform> _digList = new List<Transform>();
        

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _dustEffectOriginal = FindObjectInGame("泥土消失");
        }

        /// <summary>
        /// Awaits both prefabs one after the other and then the base load. After each await it
        /// returns early if the block was destroyed. A missing result leaves its field null, so
        /// items get no tool.
        /// </summary>
        protected override async UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>($"historystory.seg/prefab/item/铲子.prefab", Token);
            if (Destroyed) return;
            if (item != null && item.Result != null)
            {
                _itemPre = item.Result;
            }
            
            var effect = await AppCore.Res.LoadAsync<GameObject>($"historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if (Destroyed) return;
            if (effect != null && effect.Result != null)
            {
                _itemEffect = effect.Result;
            }
            // SuppressCancellationThrow makes a cancelled base load return instead of throwing out
            // of this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            var parent1 = _sceneObj.transform.Find("场景/挖水渠/地表");
            var parent2 = _sceneObj.transform.Find("场景/挖水渠/水渠浅");
            
            // Every surface child is queued before any shallow-channel child, so digging works
            // through the whole first group before the second.
            for (int i = 0; i < parent1.childCount; i++)
            {
                _digList.Add(parent1.GetChild(i));
            }
            
            for (int i = 0; i < parent2.childCount; i++)
            {
                _digList.Add(parent2.GetChild(i));
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] =  AddWidget<HsSaoLiuHe0102ItemWidget>(tran);
            // A tool is attached only if Load stored the prefab. The effect is created as a child
            // of the tool so it moves with it.
            if (_itemPre != null)
            {
                var obj = GameObject.Instantiate(_itemPre, tran);
                var effect = GameObject.Instantiate(_itemEffect, obj.transform);
                ((HsSaoLiuHe0102ItemWidget)Items[index]).SetItem(obj.transform, effect);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsSaoLiuHe0102ItemWidget) itemBase;
            
            // The callback runs from MoveToTarget, 0.32 seconds after the tool reaches the spot,
            // when the dig effect appears.
            item.MoveToTarget(OnSetPos(_digList[0].position, _sceneCamera), () =>
            {
                _digList[0].gameObject.SetActive(false);
                _dustEffectOriginal.transform.position = _digList[0].position;
                _dustEffectOriginal.transform.rotation = _digList[0].rotation;
                EffectManager.PlayHolders(_dustEffectOriginal.name, _dustEffectOriginal);
                // The dust is hidden 2 seconds later. Because the object is shared, a later dig
                // moves this same instance.
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_dustEffectOriginal.name, _dustEffectOriginal);
                }, 2);
                // Removed only after its position was copied to the dust, so the next answer
                // targets the following spot.
                _digList.RemoveAt(0);
                
                AddTimeOut(() =>
                {
                    // Pre-increment counts this answer before comparing. For example, with
                    // RoundCount 3 the third answer makes the counter 3, so the camera turns and
                    // moves for 1 second and the base handling waits for the move to finish.
                    if (RoundCount == ++_currentRoundCount)
                    {
                        // 过渡动画
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        }).SetLink(_sceneCamera.gameObject);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 1.5f);
            });
        }
    }
}
