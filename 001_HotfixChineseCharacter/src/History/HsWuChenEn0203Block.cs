/*
 * Runs a round-based answer game built around a water magic circle. Each correct answer flies a
 * particle from the tapped item to the next point of the circle and lights that point. After the
 * last round it plays the circle's finish effect, the water and rain effects and two sounds, and
 * only then runs the base answer handling. Load builds the circle, then starts a separate,
 * unawaited load of the two hidden UI effects, so those fields can still be null when the final
 * round arrives.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using XPI;
using JetBrains.Annotations;
using UnityEngine;
// ReSharper disable StringLiteralTypo
namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0203Block : HsGameBaseBlock
    {
        // ReSharper disable once InconsistentNaming
        public const string NAME = "HsWuChenEn0203Block";
        
        private MagicCircleType _magicType = MagicCircleType.水魔法阵;
        
        private Camera _sceneCamera;

        // 魔法阵
        private MagicCircleWidget _magicCircle;

        // 点击被粒子特效
        private Transform _itemEffectTran;

        // 水魔法阵特效
        private GameObject _waterMagicEffect;

        // 最后下雨特效
        private GameObject _rainEffect;

        protected override void InitData()
        {
            base.InitData();
            // One effect instance is requested, and InitGameData later takes it as index 0 of
            // _itemEffectTrans.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow turns a cancelled base load into a true flag, so the block
            // returns here instead of throwing.
            var b = await base.Load().SuppressCancellationThrow();
            if (b) { return;}
            var c = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Checked after each await because the block can be destroyed while the asset is
            // loading.
            if (Destroyed) { return; }
            if (c != null && c.Result != null)
            {
                var t = Object.Instantiate(c.Result, _view.GamePrefab.transform);
                t.transform.localScale = 1.35f * Vector3.one;
                t.transform.localPosition = new Vector3(0.87f, 0, 4.08f);
                t.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(t.transform);
            }
            // Not awaited: Load returns while the water and rain effects are still loading, which
            // is why LightMagicCircle null-checks them before use.
            LoadRainEffect();
        }

        private async void LoadRainEffect()
        {
            var c = await AppCore.Res.LoadAsync<GameObject>("hscharacterwuchenen.seg/effect/水魔法特效.prefab",
                Token);
            if (Destroyed) { return; }
            if (c != null && c.Result != null)
            {
                _waterMagicEffect = Object.Instantiate(c.Result, _uiProfile.uiObj.transform);
                _waterMagicEffect.SetActive(false);
            }
            // 下雨特效
            c = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if (Destroyed) { return; }
            if (c != null && c.Result != null)
            {
                _rainEffect = Object.Instantiate(c.Result, _uiProfile.uiObj.transform);
                _rainEffect.SetActive(false);
                _rainEffect.transform.position = Vector3.zero;
                _rainEffect.transform.eulerAngles = new Vector3(90, 0, 180);
                _rainEffect.transform.localScale = Vector3.one;
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void InitItems(List<string> words)
        {
            // The single shared effect is hidden before the base sets up the items, so it does not
            // show at the start of a round.
            _itemEffectTran.gameObject.SetActive(false);
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base handler is not called here; LightMagicCircle calls it once its animation
            // finishes, so the next round waits for the effect.
            item.SpecialHide();
            AddCoroutine(LightMagicCircle(item));
        }

        private IEnumerator LightMagicCircle(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // _currentRoundCount is still this round's zero-based index here, so round 0 targets
            // Points[0]. The circle needs at least RoundCount points.
            var pos = OnSetPos(_magicCircle.Points[_currentRoundCount].transform.position, _sceneCamera);
            _itemEffectTran.DOMove(pos, 1.0f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1.0f);
            _magicCircle.PlayPoint(_currentRoundCount);
            // Incremented after the point lights. With RoundCount 3, the last round takes the
            // count from 2 to 3 and enters the finish branch.
            _currentRoundCount++;
            // The final round waits 1 + 1.5 + 2.5 = 5 seconds in total before handing off, against
            // 1 second for the other rounds.
            if (_currentRoundCount == RoundCount)
            {
                _magicCircle.PlayFinishEffect();
                if (_waterMagicEffect != null) { _waterMagicEffect.SetActive(true); }
                yield return Coro.Wait(1.0f);
                Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0203001.ogg", Token);
                yield return Coro.Wait(1.5f);
                if (_rainEffect != null) { _rainEffect.SetActive(true); }
                Sound.PlayAsync("hscharacterwuchenen.seg/audio/sound/wce0203002.ogg", Token);
                yield return Coro.Wait(2.5f);
                base.OnAnswerRight(item);
            }
            else
            {
                yield return Coro.Wait(1.0f);
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // LightMagicCircle passes this camera to OnSetPos to get the flying effect's target.
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
        }
    }
}
