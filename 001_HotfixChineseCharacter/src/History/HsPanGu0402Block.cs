/*
 * Runs a round-based answer game in which each correct answer fires an animator trigger, an effect
 * and a delayed camera shake, and thins a fog overlay step by step. The fog prefab loads
 * asynchronously after InitGameData, so until it arrives _fogMats is empty and answers change no
 * fog. Each answer advances _currentRoundCount at once, while the base handler runs only from the
 * callback passed to the scene widget's OnTakeChange.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    public class HsPanGu0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0402Block";
        Animator _axeAnimator;
        Camera _sceneCamera;
        GameObject _axeEffect;
        ManGu_OpenHeavenWidget _openHeavenWidget;
        /// <summary>
        /// Rounds per fog step when _fogFactors are computed.
        /// </summary>
        readonly int _interval = 3;
        List<Material> _fogMats = new List<Material>();
        MeshRenderer[] _fogRenderers;
        List<float> _fogFactors = new List<float>();
        Tweener _shakeCameraTweener;

        protected override void InitGameData()
        {
            base.InitGameData();
            _openHeavenWidget = AddWidget<ManGu_OpenHeavenWidget>(_sceneObj.transform);
            _openHeavenWidget.Init(0);
            LoadFogEffect();
        }

        async void LoadFogEffect()
        {
            var fogresource = await AppCore.Res.LoadAsync<GameObject>("hscharacterpangu.seg/effect/红色浓雾特效/红色浓雾特效.prefab", Token);
            // Stops if Destroyed became set while awaiting, so nothing is instantiated under a
            // torn-down UI.
            if (Destroyed) return;
            if (fogresource != null && fogresource.Result != null)
            {
                var effect = Object.Instantiate(fogresource.Result, _uiProfile.uiObj.transform);
                _fogRenderers = new MeshRenderer[effect.transform.childCount];
                for (int i = 0; i < effect.transform.childCount; i++)
                {
                    _fogRenderers[i] = effect.transform.GetChild(i).GetComponent<MeshRenderer>();
                    _fogMats.Add(_fogRenderers[i].material);
                    // Alpha removed per step: with RoundCount 6, 6 / 3 = 2 in integer math, so an
                    // alpha of 0.8 drops by 0.4 each time.
                    _fogFactors.Add(_fogMats[i].GetColor("_TintColor").a / (RoundCount / _interval));
                }
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _axeAnimator = FindObjectInGame<Animator>("汉字@斧头_互动_劈天");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _axeEffect = FindObjectInGame("汉字@斧头_互动_劈天/斧光特效");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0402001.ogg", Token);
            _axeAnimator.SetTrigger("开天");
            EffectManager.PlayHolders(_axeEffect.name, _axeEffect);
            AddTimeOut(() =>
            {
                // A shake still playing from the previous answer is killed first so two shakes
                // never stack on the camera.
                if (_shakeCameraTweener != null && _shakeCameraTweener.IsActive() && _shakeCameraTweener.IsPlaying())
                {
                    _shakeCameraTweener.Kill();
                }
                _shakeCameraTweener = _sceneCamera.transform.DOShakePosition(0.5f, 0.1f, 50, 30).SetLink(_sceneCamera.gameObject);
            }, 0.65f);
            _currentRoundCount++;
            // On the last round every fog layer fades to zero alpha over 1.5 s after a 0.5 s
            // delay.
            if (_currentRoundCount >= RoundCount)
            {
                for (int i = 0; i < _fogMats.Count; i++)
                {
                    var fogmat = _fogMats[i];
                    var tintcolor = fogmat.GetColor("_TintColor");
                    tintcolor.a = 0;
                    DOTween.To(() => fogmat.GetColor("_TintColor"), x => fogmat.SetColor("_TintColor", x), tintcolor, 1.5f).SetLink(_view.GamePrefab).SetDelay(0.5f);
                }
            }
            else if ((_currentRoundCount - 1) / 2 < _fogMats.Count)
            {
                // Two answers share each layer: answers 1 and 2 thin layer 0, answers 3 and 4
                // layer 1; the bound check above skips answers past the loaded layers.
                var fogmat = _fogMats[(_currentRoundCount - 1) / 2];
                var tintcolor = fogmat.GetColor("_TintColor");
                tintcolor.a -= _fogFactors[(_currentRoundCount - 1) / 2];
                DOTween.To(() => fogmat.GetColor("_TintColor"), x => fogmat.SetColor("_TintColor", x), tintcolor, 0.8f).SetLink(_view.GamePrefab);
            }
            if (_openHeavenWidget != null)
            {
                _openHeavenWidget.OnTakeChange(() =>
                {
                    EffectManager.HideHolders(_axeEffect.name, _axeEffect);
                    base.OnAnswerRight(item);
                }, 0.8f);
            }
        }
    }
}
