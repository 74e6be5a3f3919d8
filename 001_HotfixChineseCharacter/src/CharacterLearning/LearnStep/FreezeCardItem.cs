/*
 * Wraps a single card with an ice overlay. SetFreezeCard finds the card's FreezeCard child, places
 * it over the card, fades it fully in and enables clicks; HideFreezeCard and Reset leave a card
 * plain instead. A click is accepted only once: it melts the ice, plays a sound and effect, and
 * reports the card's GameObject to the callback. DoHintAnimation and StopHintAnimation control a
 * reusable looping scale pulse that draws attention to unclicked cards.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// 冻结卡片
    /// </summary>
    public class FreezeCardItem : CardItemBase
    {
        /// <summary>
        /// Built on the first DoHintAnimation call and reused by later calls.
        /// </summary>
        private Tween _freezeHintTween;
        /// <summary>
        /// Null until SetFreezeCard runs, which makes FreezeSwitch do nothing for cards that were
        /// never iced.
        /// </summary>
        private MeshRenderer _freezeMeshRenderer;
        private GameObject _freezeEffect;
        private bool _isCanClick;
        private Action<GameObject> _clickCallback;

        protected FreezeCardItem(Transform trans) : base(trans)
        {
        }

        protected override string GetTermCardPath() => "learnstepfreezecard.seg/prefab/termcard.prefab";

        protected override string GetImageCardPath() => "learnstepfreezecard.seg/prefab/imagecard.prefab";

        protected override string GetSentenceCardPath() => "learnstepfreezecard.seg/prefab/sentencecard.prefab";

        protected override string GetWordCardPath() => "learnstepfreezecard.seg/prefab/wordcard.prefab";

        /// <summary>
        /// FreezeCard初始化，拿到需要的信息
        /// </summary>
        /// <param name="callBack">点击回调</param>
        public void SetFreezeCard(Action<GameObject> callBack)
        {
            //获取组件
            var freezeTrans = _cardObj.transform.Find("FreezeCard");
            _freezeMeshRenderer = freezeTrans.GetComponent<MeshRenderer>();
            _freezeEffect = freezeTrans.GetChild(0).gameObject;

            //兼容26冻结卡片旋转
            Vector3 eulers = Vector3.zero;
            // The overlay sits 0.1 units below the card's origin on local y and is rotated 90°
            // about x.
            eulers.y = -0.1f;
            freezeTrans.localPosition = eulers;
            eulers.x = 90;
            eulers.y = 0;
            freezeTrans.localEulerAngles = eulers;

            //设置回调
            _clickCallback = callBack;
            // The fade with duration 0 shows the ice at once; clicks stay rejected until
            // _isCanClick is set on the next line.
            transform.OnClick(OnClickFreezeCard);
            FreezeSwitch(1, 0);
            _isCanClick = true;

            //显示模型
            freezeTrans.gameObject.SetActive(true);
        }

        public void HideFreezeCard()
        {
            _cardObj.transform.Find("FreezeCard").gameObject.SetActive(false);
        }

        public void Reset()
        {
            _isCanClick = false;
            FreezeSwitch(0, 0);
        }

        /// <summary>
        /// 控制冰冻开关
        /// </summary>
        /// <param name="value">开关值，1打开，0关闭</param>
        /// <param name="duration">动画时间</param>
        /// <param name="delay">延迟时间</param>
        public void FreezeSwitch(float value, float duration, float delay = 0)
        {
            if (_freezeMeshRenderer != null)
            {
                // Fades the material's alpha. SetLink ties the tween to the renderer's GameObject
                // so the tween dies with it.
                _freezeMeshRenderer.material.DOFade(value, duration).SetDelay(delay).SetEase(Ease.Linear).SetLink(_freezeMeshRenderer.gameObject);
            }
        }

        /// <summary>
        /// 检测是否可以继续点击
        /// </summary>
        /// <returns></returns>
        public bool CheckClick()
        {
            return _isCanClick;
        }

        /// <summary>
        /// 点击冻结卡片
        /// </summary>
        private void OnClickFreezeCard()
        {
            // Rejects repeat taps so the block's counter sees each card once.
            if (!_isCanClick)
            {
                return;
            }

            _isCanClick = false;
            // The ice fades out over 0.5 s after a 0.4 s delay, and the effect object is switched
            // off 4 s after the click.
            FreezeSwitch(0, 0.5f, 0.4f);
            StopHintAnimation();
            Audio.Sound.Play("learnstepfreezecard.seg/audio/sound/sfxcgxzty033.ogg", false);
            App.Main.EffectManager.ShowHolders(_freezeEffect.name, _freezeEffect);
            DOTween.Sequence().AppendInterval(4.0f).AppendCallback(() => _freezeEffect.SetActive(false)).SetLink(_freezeEffect);
            _clickCallback?.Invoke(gameObject);
        }

        /// <summary>
        /// 执行提示动画
        /// </summary>
        public void DoHintAnimation()
        {
            // Later calls rewind the existing sequence to its start and play it again.
            if (_freezeHintTween != null)
            {
                _freezeHintTween.Goto(0, true);
            }
            else
            {
                // The scale captured on the first call is reused by every replay. One loop is two
                // pulses to 110%: 4 × 0.28 s of scaling + 3 × 0.1 s pauses + 1 s rest = 2.42 s,
                // repeated until paused.
                Vector3 defaultScale = transform.localScale;
                Vector3 hintScale = defaultScale * 1.1f;
                _freezeHintTween = DOTween.Sequence()
                    .Append(transform.DOScale(hintScale, 0.28f).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendInterval(0.1f)
                    .Append(transform.DOScale(defaultScale, 0.28f).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendInterval(0.1f)
                    .Append(transform.DOScale(hintScale, 0.28f).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendInterval(0.1f)
                    .Append(transform.DOScale(defaultScale, 0.28f).SetEase(Ease.Linear).SetLink(gameObject))
                    .AppendInterval(1f)
                    .SetLoops(-1)
                    .SetLink(gameObject);
            }
        }

        /// <summary>
        /// 停止提示动画
        /// </summary>
        public void StopHintAnimation()
        {
            // Pausing and then jumping to time 0 without playing returns the card to the starting
            // scale.
            _freezeHintTween?.Pause();
            _freezeHintTween?.Goto(0, false);
        }
    }
}
