/*
 * Loads a hammer prefab and gives each item widget its own copy. It then runs rounds in which a
 * correct answer flies that hammer onto a cloned workpiece, strikes it twice and hands control
 * back to the base game. _currentUnit holds the clone for the current round, and
 * _currentRoundCount decides whether another clone slides in or the level ends. The first clone is
 * created once, from the first InitItems call. Each later clone is created inside OnAnswerRight,
 * before base.OnAnswerRight runs.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0502Block : HsGameBaseBlock
    {
        private Transform _endHammerPoint;
        /// <summary>
        /// Makes GoNextRound run only on the first InitItems call; later units are spawned from
        /// OnAnswerRight.
        /// </summary>
        private bool _isFirstInit = true;
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// The live copy of the template for this round; it is destroyed and replaced each round,
        /// and the template itself is never shown.
        /// </summary>
        private GameObject _currentUnit;
        public const string NAME = "HsSunSiMiao0502Block";
        private Animator _hammerAnim;
        private Transform _makingLightningRodUnitOriginal;
        private GameObject _hitEffect;
        private Transform _inPoint;
        private Transform _outPoint;

        protected override async UniTask Load()
        {
            // The prefab is awaited before base.Load, so _itemPre is set before any AddItemWidget
            // call made during that load.
            IRes<GameObject> itemPreRes = await AppCore.Res.LoadAsync<GameObject>("hscharactersunsimiao.seg/prefab/item/锤子.prefab", Token);
            // The block can be destroyed during the await; returning here also skips base.Load.
            if (Destroyed)
                return;
            // The Result test uses Unity's object truth check, so a null or destroyed asset leaves
            // _itemPre null and widgets get no hammer.
            if (itemPreRes != null && itemPreRes.Result)
                _itemPre = itemPreRes.Result;
            // SuppressCancellationThrow turns a cancelled base load into a returned flag instead
            // of an exception.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunSiMiao0502ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsSunSiMiao0502ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _hammerAnim = FindObjectInGame<Animator>("道具/汉字@锤子_互动_敲击");
            _makingLightningRodUnitOriginal = FindObjectInGame<Transform>("道具/做避雷针");
            _hitEffect = FindObjectInGame("道具/汉字@锤子_互动_敲击/敲击特效");
            _inPoint = FindObjectInGame<Transform>("道具/入画起始点");
            _outPoint = FindObjectInGame<Transform>("道具/出画点");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // An empty transform serves only as a pose holder: HammerMoveTo copies its local
            // scale, rotation and position. Those values are applied while the hammer is parented
            // to the game prefab.
            var itemGo = new GameObject();
            _endHammerPoint = itemGo.transform;
            _endHammerPoint.SetParent(_uiProfile.uiObj.transform);
            _endHammerPoint.localPosition = new Vector3(-94, 144, 95);
            _endHammerPoint.localEulerAngles = new Vector3(-30.929f, 364.041f, 56.571f);
            // The scale follows the UI root, so a root scale of 0.01 gives 413 × 0.01 = 4.13.
            _endHammerPoint.localScale = Vector3.one * 413f * AppCore.UI.UIRoot.transform.localScale.x;
            LoadRainEffect();
            Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0503002.ogg", Token, true);
        }

        /// <summary>
        /// async void runs fire-and-forget, so callers never wait for the rain to appear. The
        /// Destroyed check stops instantiation into a dead block.
        /// </summary>
        private async void LoadRainEffect()
        {
            IRes<GameObject> rainEffectPrefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if (Destroyed)
                return;
            if (rainEffectPrefab != null && rainEffectPrefab.Result)
            {
                var rainEffect = UnityEngine.Object.Instantiate(rainEffectPrefab.Result, _uiProfile.uiObj.transform);
                rainEffect.transform.localPosition = Vector3.zero;
                rainEffect.transform.localEulerAngles = new Vector3(90, 0, 180);
                rainEffect.transform.localScale = Vector3.one;
            }
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            if (_isFirstInit)
            {
                _isFirstInit = false;
                GoNextRound();
            }
        }

        private void GoNextRound()
        {
            // Removes the previous round's unit so only one exists at a time.
            if (_currentUnit != null)
                UnityEngine.Object.Destroy(_currentUnit);
            // Passing false keeps the template's local pose under the same parent, so each clone
            // starts exactly where the template sits.
            _currentUnit =
                UnityEngine.Object.Instantiate(_makingLightningRodUnitOriginal.gameObject,
                    _makingLightningRodUnitOriginal.parent, false);
            // The clone is activated explicitly, so the template can stay hidden.
            _currentUnit.SetActive(true);
            // From() starts the clone at _inPoint and tweens it back to its own position over one
            // second. SetLink kills the tween if the clone is destroyed.
            _currentUnit.transform.DOMove(_inPoint.position, 1).From().SetLink(_currentUnit.gameObject);
        }

        /// <summary>
        /// base.OnAnswerRight runs only after the whole chain: hammer flight, two strikes and
        /// either the exit slide or a one-second wait. With RoundCount 3, answers one and two slide
        /// the unit out and spawn a new one; the third leaves the unit in place.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsSunSiMiao0502ItemWidget)itemBase;
            item.HammerMoveTo(_endHammerPoint, _view.GamePrefab.transform, (() =>
            {
                _hammerAnim.gameObject.SetActive(true);
                AddCoroutine(MakingLightningRod(() =>
                {
                    _currentRoundCount++;
                    if (_currentRoundCount < RoundCount)
                    {
                        _currentUnit.transform.DOMove(_outPoint.position, 1).SetLink(_currentUnit.gameObject)
                            .OnComplete(() =>
                            {
                                _hammerAnim.gameObject.SetActive(false);
                                GoNextRound();
                                // GoNextRound runs before the base call, so the next unit already
                                // exists when the base game moves on.
                                base.OnAnswerRight(item);
                            });
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            _hammerAnim.gameObject.SetActive(false);
                            base.OnAnswerRight(item);
                        }, 1);
                    }
                }));
            }));
        }

        /// <summary>
        /// The loop runs twice (i = 1, then 0), so the second strike sets the pestle's Y scale to
        /// 0. The total wait is 2 × (0.6 + 0.08) + 0.3 = 1.66 s before callback.
        /// </summary>
        private System.Collections.IEnumerator MakingLightningRod(Action callback)
        {
            var ironPestle = _currentUnit.transform.Find("铁杵");
            // Turning the effect off and then on restarts it even if it was still active from the
            // previous round.
            _hitEffect.SetActive(false);
            _hitEffect.SetActive(true);
            Audio.Sound.PlayAsync("hscharactersunsimiao.seg/audio/sound/ssm0502001.ogg", Token);
            for (int i = 1; i >= 0; i--)
            {
                _hammerAnim.SetTrigger("Play");
                yield return Coro.Wait(0.6f);
                ironPestle.localScale = new Vector3(ironPestle.localScale.x, i, ironPestle.localScale.z);
                yield return Coro.Wait(0.08f);
            }

            yield return Coro.Wait(0.3f);
            callback?.Invoke();
        }
    }
}
