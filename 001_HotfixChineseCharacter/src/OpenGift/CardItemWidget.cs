/*
 * Holds one word card: it finds the card model, its TextMeshPro label and a select effect, and
 * forwards a click to a callback with the card's index and its current text. Clicks pass only
 * while the card is enabled, and setting a word enables it.
 */
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI; 

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// 饰品字卡单个预设体
    /// </summary>
    public class CardItemWidget : BaseWidget
    {
        private TextMeshPro _tmpText; //卡片上的文字
        public GameObject _selectEffect; // 被选中时的特效
        private GameObject _cardModel; // 预设体

        private int _index; //预设体的下标
        /// <summary>
        /// False until SetWord or SetCanClick(true) runs; OnPointerClick drops clicks while it is
        /// false.
        /// </summary>
        private bool _isCanClick;
        private System.Action<int, string> _clickCallback;  //点击回调

        protected CardItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize ()
        {
            // The model must be the first child; the label is searched under the model and the
            // effect under the card root.
            _cardModel = transform.GetChild(0).gameObject;
            _tmpText = BaseView.FindObject( "Text (TMP)",_cardModel.transform ).GetComponent<TextMeshPro>();
            _selectEffect = BaseView.FindObject("字卡选中特效", transform);
            // The click handler is registered once here; Init later supplies the index and
            // callback it uses.
            gameObject.OnClick(OnPointerClick);
        }

        public void Init(int index, System.Action<int, string> clickCallback)
        {
            _index = index;
            _clickCallback = clickCallback;
        }

        //检查字卡是否存在
        public bool CheckWord (string word)
        {
            // True only when word matches the label text exactly.
            return word == _tmpText.text.ToString();
        }

        //设置字符串卡片
        public void SetWord (string word)
        {
            _tmpText.text = word;
            SetCanClick(true);
        }

        public void SetCanClick(bool enable)
        {
            _isCanClick = enable;
        }

        public void SetColor(Color color)
        {
            _tmpText.color = color;
        }

        public void OnPointerClick()
        {
            //点击后通知字卡控制器隐藏其他字卡
            if(!_isCanClick)
                return;
            
            // If no callback was given, the null-conditional call does nothing.
            _clickCallback?.Invoke(_index, _tmpText.text);
        }

        public void ShowSelectEffect()
        {
            Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01027.ogg", false);
            App.Main.EffectManager.HideHolders(_selectEffect.name, _selectEffect);
            App.Main.EffectManager.ShowHolders(_selectEffect.name, _selectEffect);
        }

        // 改变网格层级
        public void ChangeMeshLayer(int layer)
        {
            _tmpText.transform.ChangeLayer(layer);
        }

        //隐藏卡牌时要改变层级，避免隐藏卡牌时遮挡其它卡牌
        public void ChangeCardLayer()
        {
            _cardModel.transform.ChangeLayer(13);
            _tmpText.transform.ChangeLayer(12);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _cardModel.transform.ChangeLayer(12);
        }

        public void ReSet()
        {
            // 隐藏字卡被选中时的特效
            App.Main.EffectManager.HideHolders(_selectEffect.name, _selectEffect);
            // A zero-duration scale tween returns the card to full size after CardCtrlWidget has
            // shrunk it to 0.
            transform.DOScale(1, 0).SetLink ( gameObject );
            gameObject.SetActive(true);
        }
    }
}
