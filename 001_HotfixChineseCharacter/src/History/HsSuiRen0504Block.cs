/*
 * Runs a stage where each right answer sends two item effects flying to successive points of a
 * water magic circle. Load places the circle under the game prefab and starts LoadRainEffect
 * without awaiting it, so the water and rain effects may still be null later. OnAnswerRight passes
 * each effect to SetMove with a running point index. Only the second effect's arrival counts the
 * round and, after a delay, calls the base OnAnswerRight. On the last round the water and rain
 * effects are shown before the stage advances.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsSuiRen0504Block";
        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        /// <summary>
        /// Next magic circle point to fill. It grows by two per right answer, so round 0 uses
        /// points 0 and 1 and round 1 uses points 2 and 3. Nothing in this class resets it.
        /// </summary>
        private int _currentIndex;
        private GameObject _waterMagicEffect;
        private GameObject _rainEffect;
        private MagicCircleType _magicType = MagicCircleType.水魔法阵;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Two effects per answer, matching the two circle points used each round.
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow yields true when the base load was cancelled, so the
            // circle and effects load only when it completed.
            if (!await base.Load().SuppressCancellationThrow())
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
                if (!Destroyed && res != null && res.Result != null)
                {
                    var obj = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                    // Fixed placement and scale of the circle relative to the game prefab.
                    obj.transform.localScale = Vector3.one * 1.35f;
                    obj.transform.localPosition = new Vector3(-0.83f, 0, 4.43f);
                    obj.transform.localEulerAngles = Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
                }

                // Not awaited, so Load returns before the effects exist; this is why SetMove
                // null-checks them.
                LoadRainEffect();
            }
        }

        private async void LoadRainEffect()
        {
            var resItem = await AppCore.Res.LoadAsync<GameObject>("hscharactersuiren.seg/effect/水魔法特效/水魔法特效.prefab", Token);
            if (!Destroyed && resItem != null && resItem.Result != null)
            {
                _waterMagicEffect = GameObject.Instantiate(resItem.Result, _uiProfile.uiObj.transform);
                // The effect stays hidden until the final round of SetMove turns it on.
                _waterMagicEffect.SetActive(false);
            }

            resItem = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if (!Destroyed && resItem != null && resItem.Result != null)
            {
                _rainEffect = GameObject.Instantiate(resItem.Result, _uiProfile.uiObj.transform);
                _rainEffect.SetActive(false);
                _rainEffect.transform.position = new Vector3(0, -90, -190);
                _rainEffect.transform.eulerAngles = new Vector3(90, 0, 180);
                _rainEffect.transform.localScale = Vector3.one * 2f;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Only the last effect gets isLast, so the round is counted and the base handler
                // runs once per answer.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
                {
                    base.OnAnswerRight(item);
                });
                // Incremented after the call, so each SetMove receives its own index by value.
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            // Switching off and then on restarts the effect even if it is still active from the
            // previous answer.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // The circle point goes through OnSetPos with the scene camera to give the 1 s move
            // target. SetLink ties the tween to the effect object's lifetime.
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    // Exact equality means the finale runs only on the answer that brings the
                    // count to RoundCount.
                    if (_currentRoundCount == RoundCount)
                    {
                        // On the final round the water magic shows first, rain follows 2.5s later,
                        // and the stage advances at 5s. An effect that has not loaded is skipped.
                        if (_waterMagicEffect != null) { _waterMagicEffect.SetActive(true); }
                        AddTimeOut(() =>
                        {
                            if (_rainEffect != null) { _rainEffect.SetActive(true); }
                        }, 2.5f);
                        AddTimeOut(() =>
                        {
                            action?.Invoke();
                        }, 5);
                    }
                    else
                    {
                        // Non-final rounds wait 0.5 s after the point lights before advancing.
                        AddTimeOut(() =>
                        {
                            action?.Invoke();
                        }, 0.5f);
                    }
                }
            });
        }
    }
}
