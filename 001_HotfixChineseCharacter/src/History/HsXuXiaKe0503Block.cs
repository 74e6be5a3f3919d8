/*
 * Runs a round-based level in which each correct answer sends that item's tool to the next child
 * of _iceRoot, plays the tool's animation, a sound and a shared effect there, and then hides that
 * child. Load fetches the tool prefab before the base load so AddItemWidget can put a copy under
 * each item widget. InitGameData starts loading the effect without waiting for it and collects the
 * targets in hierarchy order. _currentRoundCount is read by every delayed callback to pick the
 * target, so it is only advanced in the last timeout, after the target is hidden.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0503Block";

        private GameObject _itemPre;
        private GameObject _iceEffect;
        private Camera _targetCamera;
        private Transform _iceRoot; //冰块
        private Transform _iceSkate; //溜冰鞋
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            // Set before the base class loads; this level plays its own effect, which
            // LoadBingEffect loads.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var pre = await AppCore.Res.LoadAsync<GameObject>("hscharacterxuxiake.seg/prefab/item/镐.prefab",
                Token);
            // The await can finish after the block is torn down; returning here keeps anything
            // from being stored on a destroyed block.
            if (Destroyed)
                return;
            if (pre is { Result: not null })
                _itemPre = pre.Result;
            // 加载渲染地图
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXuXiaKe0503ItemWidget>(tran);
            if (_itemPre != null)
            {
                // This is skipped if the prefab failed to load, which leaves the widget without a
                // tool and its ToolAnimator null.
                var obj = GameObject.Instantiate(_itemPre, tran);
                ((HsXuXiaKe0503ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        /// <summary>
        /// Called from InitGameData without being awaited, so _iceEffect stays null until the load
        /// ends; OnAnswerRight checks for that.
        /// </summary>
        private async void LoadBingEffect()
        {
            var pre = await AppCore.Res.LoadAsync<GameObject>("hscharacterxuxiake.seg/effect/碎冰特效/碎冰特效.prefab",
                Token);
            if (Destroyed)
                return;
            if (pre is { Result: not null })
            {
                _iceEffect = GameObject.Instantiate(pre.Result, _uiProfile.uiObj.transform);
                _iceEffect.transform.localScale = Vector3.one * 28;
                _iceEffect.SetActive(false);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _iceRoot = FindObjectInGame<Transform>("新汉字-徐霞客关卡-冰块");
            _iceSkate = FindObjectInGame<Transform>("新汉字-徐霞客关卡-冰块滑板");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBingEffect();
            // Children are added in sibling order and round N uses child N, so _iceRoot needs at
            // least RoundCount children.
            foreach (Transform item in _iceRoot)
            {
                _partsPos.Add(item);
            }
        }

        private List<Transform> _partsPos = new();

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var t = OnSetPos(_partsPos[_currentRoundCount].transform.position, _targetCamera);
            var item = (HsXuXiaKe0503ItemWidget)itemBase;
            // Timeline from this call in a middle round: the tool arrives at 0.5 s, the sound
            // plays at 0.6 s, the target is hidden at 1.8 s, and the round advances and base runs
            // at 2.8 s. On the last round the camera waits 0.3 s and moves for 1 s, and base runs
            // 0.5 s after that, at 4.6 s.
            item.ToolAnimator.transform.DOMove(t, 0.5f).SetLink(item.ToolAnimator.gameObject).OnComplete(() =>
            {
                AddTimeOut(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterxuxiake.seg/audio/sound/xxk0503001.ogg", Token, false);
                }, 0.1f);
                item.ToolAnimator.SetTrigger("Play");
                if (_iceEffect != null)
                {
                    _iceEffect.transform.position = t;
                    // Turning the effect off first means it is enabled anew even if it is still
                    // active from the previous hit.
                    _iceEffect.SetActive(false);
                    _iceEffect.SetActive(true);
                }
                AddTimeOut(() =>
                {
                    _partsPos[_currentRoundCount].gameObject.SetActive(false);
                }, 1.3f);
                AddTimeOut(() =>
                {
                    item.ToolAnimator.gameObject.SetActive(false);
                    // _currentRoundCount still holds this round's value here because it is only
                    // increased on the next line.
                    _partsPos[_currentRoundCount].gameObject.SetActive(false);
                    _currentRoundCount++;
                    if (_currentRoundCount >= RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject)
                            .SetDelay(0.3f).OnComplete(() =>
                            {
                                AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                            });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }, 2.3f);
            });
        }
    }
}
