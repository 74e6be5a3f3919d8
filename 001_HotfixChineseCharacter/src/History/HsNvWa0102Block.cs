/*
 * Runs a two-phase answer game: for the first half of the rounds each correct answer sends a
 * ChanZi tool from the item to a target point to dig, growing a pile, and for the second half a
 * ShaoZi tool scoops and pours, raising a water plane. Load fetches the ChanZi prefab and its
 * effect, AddItemWidget gives each item its own copies and ShaoZi node, and OnFirstInitItem
 * derives per-round growth steps from RoundCount. Opera is the coroutine for one correct answer;
 * _currentCount picks its branch and, at the halfway point, switches every item to the ShaoZi
 * tool.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsNvWa0102Block";

        /// <summary>
        /// X is the water plane's starting local Y and Y its final local Y after all pouring
        /// rounds.
        /// </summary>
        readonly Vector2 _waterPlaneStartAndEnd = new Vector2(0.236f, 0.285f);

        Transform _holeBoom;
        Transform _waterBoom;
        Transform _shaDui;
        GameObject _shaDuiEffect;

        Transform _shuiTong;
        Transform _holeTarget;
        Transform _waterTarget;
        float _currentCount;
        float _currentShaDui;

        Transform _shaoZiPoint1;
        Transform _shaoZiPoint2;

        Transform _waterPlane;
        float _delta;
        float _waterPlaneUpDelta;

        GameObject _itemPre;
        GameObject _itemEffect;

        protected override void InitData()
        {
            base.InitData();
            // Turns off the proxy's stay item effect loading; each item gets its tool effect from
            // Load instead.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var resItem = await AppCore.Res.LoadAsync<GameObject>(
                "historystory.seg/prefab/item/铲子.prefab", Token);

            // Each await checks Destroyed so nothing is stored after the block is torn down; a
            // failed load leaves the field null.
            if (Destroyed) return;
            if (resItem != null && resItem.Result != null)
            {
                _itemPre = resItem.Result;
            }

            var resItemEffect = await AppCore.Res.LoadAsync<GameObject>(
                "historystory.seg/effect/铲土特效/铲土特效.prefab", Token);

            if (Destroyed) return;
            if (resItemEffect != null && resItemEffect.Result != null)
            {
                _itemEffect = resItemEffect.Result;
            }

            // The base load runs only after both prefabs are requested, so AddItemWidget, called
            // from the base, can see them.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsNvWa0102ItemWidget>(tran);

            // Without the ChanZi prefab the widget is created but SetItem never runs, leaving its
            // tool properties unset.
            if (_itemPre != null)
            {
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                GameObject itemEffect = GameObject.Instantiate(_itemEffect, item.transform);
                ((HsNvWa0102ItemWidget)Items[index]).SetItem(item.transform, itemEffect,
                    FindObjectInGame<Transform>($"Camera/勺子{index}"));
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _shuiTong = new GameObject("水桶").transform;
            _shuiTong.SetParent(_uiProfile.uiObj.transform);
            _shuiTong.transform.localPosition = new Vector3(110, 208, 0);
            _holeTarget = new GameObject("沙坑").transform;
            _holeTarget.SetParent(_uiProfile.uiObj.transform);
            _holeTarget.transform.localPosition = new Vector3(-228, -101, 0);
            _waterTarget = new GameObject("水坑").transform;
            _waterTarget.SetParent(_uiProfile.uiObj.transform);
            _waterTarget.transform.localPosition = new Vector3(279, 38, 0);
            // Resets the water plane to its starting height so the relative rises in Opera end at
            // the final height.
            _waterPlane.localPosition = new Vector3(_waterPlane.localPosition.x,
                _waterPlaneStartAndEnd.x, _waterPlane.localPosition.z);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // With RoundCount 6, _delta is 1/3, so three digs grow the pile scale from 0 to 1, and
            // _waterPlaneUpDelta is (0.285 - 0.236) / 3, about 0.0163, so three pours lift the
            // plane from 0.236 to 0.285.
            _delta = 1f / (RoundCount * 0.5f);
            _waterPlaneUpDelta = (_waterPlaneStartAndEnd.y - _waterPlaneStartAndEnd.x) / (RoundCount / 2);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsNvWa0102ItemWidget item = (HsNvWa0102ItemWidget)itemBase;
            item.SpecialHide();
            AddCoroutine(Opera(item));
        }

        IEnumerator Opera(HsNvWa0102ItemWidget item)
        {
            Vector3 target = _holeTarget.position;
            // Once half the rounds are done, the answer runs the scoop-and-pour sequence instead
            // of the dig.
            if (_currentCount >= RoundCount / 2)
            {
                target = _waterTarget.position;
                item.currentTran.DOScale(_shaoZiPoint1.localScale, 0.5f).SetLink(item.currentTran.gameObject);
                item.currentTran.DORotate(_shaoZiPoint1.eulerAngles, 0.5f)
                    .SetLink(item.currentTran.gameObject);
                item.currentTran.DOMove(_shaoZiPoint1.position, 0.5f)
                    .SetLink(item.currentTran.gameObject);
                yield return Coro.Wait(0.5f);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty05001.ogg", Token);
                item.ShaoZiAnima.SetTrigger("舀水");
                // The scale tween starts now but the move waits 1.52 s, letting the scoop
                // animation play in place; the 2.02 s wait covers the delay plus the 0.5 s move.
                item.currentTran.DOScale(_shaoZiPoint2.localScale, 0.5f).SetLink(item.currentTran.gameObject);
                item.currentTran.DOMove(_shaoZiPoint2.position, 0.5f)
                    .SetDelay(1.52f).SetLink(item.currentTran.gameObject);
                yield return Coro.Wait(2.02f);
                EffectManager.PlayHolders(item.TongEffect.name, item.TongEffect.gameObject);
                item.ShaoZiAnima.SetTrigger("倒水");
                // SetRelative adds one step to the current height instead of moving to an absolute
                // Y.
                _waterPlane.DOLocalMoveY(_waterPlaneUpDelta, 0.8f).SetRelative().SetLink(_waterPlane.gameObject);
                yield return Coro.Wait(2);
                EffectManager.HideHolders(item.TongEffect.name, item.TongEffect.gameObject);
                yield return Coro.Wait(1);
                // Zero scale hides the tool before the round count advances and the base takes
                // over.
                item.currentTran.localScale = Vector3.zero;
                _currentCount++;
                base.OnAnswerRight(item);
            }
            else
            {
                item.currentTran.DOMove(target, 0.5f).SetLink(item.currentTran.gameObject);
                yield return Coro.Wait(0.5f);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token);
                item.ChanZiAnima.SetTrigger("挖土");
                yield return Coro.Wait(0.32f);
                item.ChanEffect.SetActive(true);
                // Hiding before playing restarts the pile effect even if it is still running from
                // the previous answer.
                EffectManager.HideHolders(_shaDuiEffect.name, _shaDuiEffect.gameObject);
                EffectManager.PlayHolders(_shaDuiEffect.name, _shaDuiEffect.gameObject);
                _currentShaDui += _delta;
                _shaDui.DOScale(_currentShaDui, 0.5f).SetLink(_shaDui.gameObject);
                yield return Coro.Wait(0.5f);
                item.ChanEffect.SetActive(false);
                yield return Coro.Wait(0.48f);
                item.currentTran.localScale = Vector3.zero;
                _currentCount++;
                // Exactly at the halfway count, every item switches to the ShaoZi tool for the
                // rest of the game.
                if (_currentCount == RoundCount / 2)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        ((HsNvWa0102ItemWidget)Items[i]).ShowShaoZi();
                    }
                }

                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _holeBoom = FindObjectInGame<Transform>("场景/土堆");
            _waterBoom = FindObjectInGame<Transform>("场景/水坑");
            _shaDui = FindObjectInGame<Transform>("场景/土堆");
            _shaDuiEffect = FindObjectInGame("场景/土堆特效");
            _shaoZiPoint1 = FindObjectInGame<Transform>("Camera/勺子节点/舀水");
            _shaoZiPoint2 = FindObjectInGame<Transform>("Camera/勺子节点/倒水");
            _waterPlane = FindObjectInGame<Transform>("场景/新汉字-水桶 (1)/新汉字-水桶水001");
        }
    }
}
