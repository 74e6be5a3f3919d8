/*
 * Runs a round-based tapping game in which each correct answer swings the whip animator at one of
 * two plant animators. The target alternates between the poison-weed plant and the herb plant,
 * tracked by _isRiight. Each hit plays a delayed effect and shake. One second later the whip
 * resets and the round counter advances. The final round shrinks both plant panels before handing
 * control back to the base answer flow.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0205Block : HsGameBaseBlock
    {
        /// <summary>
        /// False before a hit on the poison weed and true before a hit on the herb, so successive
        /// correct answers alternate targets, starting with the poison weed.
        /// </summary>
        private bool _isRiight;
        /// <summary>
        /// Resting rotation of the whip, captured once so every hit can restore it.
        /// </summary>
        private Vector3 _angles;
        public new const string NAME = "HsShenNong0205Block";
        private Animator _herbAnim;
        private Animator _duWeedsAnim;
        private Animator _whipAnim;
        private RectTransform _yaoCaoPanel;
        private RectTransform _duCaoPanel;
        private GameObject _herbEffect;
        private GameObject _duWeedEffect;

        protected override void InitGameData()
        {
            base.InitGameData();
            // Moves the tip button up two levels in the hierarchy and places it first, so later
            // siblings draw over it, centred at (10.5, 89).
            var tipTrs = _proxy.currentTipbutton.GetComponent<RectTransform>();
            tipTrs.SetParent(tipTrs.parent.parent);
            tipTrs.SetAsFirstSibling();
            tipTrs.anchorMin = Vector2.one * 0.5f;
            tipTrs.anchorMax = Vector2.one * 0.5f;
            tipTrs.anchoredPosition3D = new Vector3(10.5f, 89, 0);
            // Needs _whipAnim to have been set by FindGameObject already, or this throws.
            _angles = _whipAnim.transform.eulerAngles;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // 判断哪个Anim要播放抖动动画
            var anim = _herbAnim;
            // The first hit targets the poison weed, turning the whip to y=60; the next targets
            // the herb at y=-5, and so on.
            if (!_isRiight)
            {
                AddTimeOut(() => { EffectManager.PlayHolders(_duWeedEffect.name, _duWeedEffect); }, 0.5f);
                _isRiight = true;
                anim = _duWeedsAnim;
                _whipAnim.transform.eulerAngles = new Vector3(_angles.x, 60, 0);
            }
            else
            {
                AddTimeOut(() => { EffectManager.PlayHolders(_herbEffect.name, _herbEffect); }, 0.5f);
                _isRiight = false;
                _whipAnim.transform.eulerAngles = new Vector3(_angles.x, -5, 0);
            }


            _whipAnim.SetTrigger("Hit");
            Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0205001.ogg", Token);
            // The lambda captures anim after the branch, so the shake lands on the plant that was
            // just hit.
            AddTimeOut(() => { anim.SetTrigger("Shake"); }, 0.5f);
            AddTimeOut(() =>
            {
                _whipAnim.SetTrigger("End");
                _whipAnim.transform.eulerAngles = _angles;
                _currentRoundCount++;
                // Only on the last round do both panels shrink to 0.8 over 0.5s; the base call is
                // then held back a further second so the shrink can be seen.
                if (_currentRoundCount == RoundCount)
                {
                    _duCaoPanel.DOScale(0.8f, 0.5f).SetLink(_duCaoPanel.gameObject);
                    _yaoCaoPanel.DOScale(0.8f, 0.5f).SetLink(_yaoCaoPanel.gameObject);
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 1f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            }, 1f);
        }

        /// <summary>
        /// 查找物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _herbAnim = this.FindObjectInGame<Animator>("汉字@药草_互动_抽打抖动_1");
            _duWeedsAnim = this.FindObjectInGame<Animator>("汉字@毒草_互动_抽打抖动_1");
            _whipAnim = this.FindObjectInGame<Animator>("汉字@神农神鞭_互动_抽打_1");
            _yaoCaoPanel = this.FindObjectInGame<RectTransform>("药草毒草/药草");
            _duCaoPanel = this.FindObjectInGame<RectTransform>("药草毒草/毒草");
            _herbEffect = FindObjectInGame("汉字@药草_互动_抽打抖动_1/无毒气体特效");
            _duWeedEffect = FindObjectInGame("汉字@毒草_互动_抽打抖动_1/有毒气体特效");
        }
    }
}
