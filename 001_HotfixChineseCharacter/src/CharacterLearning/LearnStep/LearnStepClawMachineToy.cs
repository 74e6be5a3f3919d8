/*
 * Wraps one claw-machine toy. InitFinder locates its card text, and InitToy stores the term and
 * sentence and writes one character of the two-character term onto that card. The getters hand
 * those values back to callers. Other methods scale the card's parent to show or hide it, play or
 * measure animations on the first child's Animator, disable the collider and hide the hand node.
 */
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    ///     抓娃娃机游戏中娃娃的基础控制
    /// </summary>
    public class LearnStepClawMachineToy : BaseWidget
    {
        public Transform   Card { get; private set; }
        private string     _term;
        private string     _sentence;
        private TextMeshPro _textMeshPro;
        private int        _wordIndex;
        private string     _showStr;
        private Animator   _toyAnim;
        /// <summary>
        /// A public flag that other code can set; this class only initialises it to false.
        /// </summary>
        public  bool       isCatch = false;

        public void InitToy(string word, string term, string sentence)
        {
            _term = term;
            _sentence = sentence;
            _textMeshPro = Card.GetComponent<TextMeshPro>();
            _toyAnim = transform.GetChild(0).GetComponent<Animator>();
            _toyAnim.enabled = true;
            // Only two-character terms are handled. Any other length logs an error and returns
            // before the text, index or card scale is set.
            if (term.Length != 2)
            {
                XPI.Log.Error("当前词组不适用娃娃机互动" + term);
                return;
            }
            // For a doubled term such as AA, index 0 and the first character are shown.
            var bothIsSame = term[0].ToString().Equals(term[1].ToString());
            for (var i = 0; i < term.Length; i++)
            {
                if (bothIsSame)
                {
                    _wordIndex = 0;
                    _textMeshPro.text = term[0].ToString();
                    _showStr = term[0].ToString();
                    break;
                }
                var flash = term[i].ToString();
                // Otherwise the character not equal to word is shown. For example, word A with
                // term AB gives B and index 1. If neither character matches, the later one, index
                // 1, is kept.
                if (!flash.Equals(word))
                {
                    _textMeshPro.text = flash;
                    _wordIndex = i;
                    _showStr = flash;
                }
            }
            Card.parent.localScale = Vector3.one;
        }

        public void ShowCard()
        {
            // Tweens the card's parent to full scale in 0.25 s. SetLink ends the tween if the card
            // is destroyed.
            Card.parent.DOScale(Vector3.one, 0.25f).SetLink(Card.gameObject);
        }

        public void HideCard()
        {
            // Collapses the card instantly; ShowCard grows it back.
            Card.parent.localScale = Vector3.zero;
        }

        public string GetTerm()
        {
            return _term;
        }
        public string GetSentence()
        {
            return _sentence;
        }
        public int GetWordIndex()
        {
            return _wordIndex;
        }
        public string GetWord()
        {
            return _showStr;
        }

        /// <summary>
        ///     播放预先设定的小毛绒娃娃进入放置点之后放下的动画
        /// </summary>
        /// <param name="animName">动画名</param>
        public void PlayPlaceAnim(string animName)
        {
            _toyAnim.CrossFadeInFixedTime(animName, 0.1f);
        }

        /// <summary>
        ///     获取动画名对应的动画长度
        /// </summary>
        /// <param name="animName">动画名称在animator controller中的名称</param>
        /// <returns>动画长度</returns>
        public float GetAnimatorLength(string animName)
        {
            return ChineseCharacterUtility.GetAnimatorLength(_toyAnim, animName);
        }

        /// <summary>
        /// 设置碰撞停止
        /// </summary>
        public void SetColliderUnEnable()
        {
            // Looks up the CapsuleCollider on this toy's own transform.
            transform.GetComponent<CapsuleCollider>().enabled = false;
        }

        /// <summary>
        /// 隐藏点击手势节点
        /// </summary>
        public void HideHandNode()
        {
            // Child 2 of the first child is the hand node.
            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }

        public LearnStepClawMachineToy(Transform transform) : base(transform)
        {
        }

        protected LearnStepClawMachineToy(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // InitToy, ShowCard and HideCard all rely on this lookup through 字卡/字卡.
            Card = BaseView.FindObject("字卡/字卡", transform).transform;
        }
    }
}
