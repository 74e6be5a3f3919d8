/*
 * Drives one character card: it shows a character as TextMeshPro text over a background image,
 * changes its look by learning state, toggles the flower, blank-flower and skip markers, fades the
 * card in and passes clicks on. InitFinder looks up the child objects (bg, blankFlower, flower,
 * Text and the flower effect) that the other methods use. Init(bool) caches all child Images and,
 * when asked, the effect shown for the 正在学 state. Set the character before the state, because
 * SetState sizes the text from the font size that SetCharacter records. CharacterStyle groups
 * per-state colors and sprites, a flower and an empty-flower sprite, and a flag for each sprite
 * saying whether it was loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using App.Main;
using DG.Tweening;
#pragma warning disable CS1591
#pragma warning disable UIO6700 
namespace Hotfix.ChineseCharacter {
    /// <summary>
    /// 模拟器中字卡学习样式
    /// </summary>
    public class CharacterStyle {
        /// <summary>
        /// 锁定颜色
        /// </summary>
        public Color lockWordColor;
        /// <summary>
        /// 正在学颜色
        /// </summary>
        public Color beingWordColor;
        /// <summary>
        /// 已完成颜色
        /// </summary>
        public Color finishWordColor;
        /// <summary>
        /// 跳过颜色
        /// </summary>
        public Color skipWordColor;
        /// <summary>
        /// 锁定精灵
        /// </summary>
        public Sprite lockSprite;
        /// <summary>
        /// 正在学精灵
        /// </summary>
        public Sprite beingSprite;
        /// <summary>
        /// 已完成精灵
        /// </summary>
        public Sprite finishSprite;
        /// <summary>
        /// 跳过精灵
        /// </summary>
        public Sprite skipSprite;
        /// <summary>
        /// 花精灵
        /// </summary>
        public Sprite flowerSprite;
        /// <summary>
        /// 空花精灵
        /// </summary>
        public Sprite emptySprite;
        /// <summary>
        /// 是否加载了锁定精灵
        /// </summary>
        public bool isLoadLockSprite;
        /// <summary>
        /// 是否加载了正在学精灵
        /// </summary>
        public bool isLoadBeingSprite;
        /// <summary>
        /// 是否加载了已完成精灵
        /// </summary>
        public bool isLoadFinishSprite;
        /// <summary>
        /// 是否加载了跳过精灵
        /// </summary>
        public bool isLoadSkipSprite;
        /// <summary>
        /// 是否加载了花精灵
        /// </summary>
        public bool isLoadFlowerSprite;
        /// <summary>
        /// 是否加载了空花精灵
        /// </summary>
        public bool isLoadEmptySprite;
    }

    /// <summary>
    /// 中文字小部件
    /// </summary>
    public class CharacterWidget : BaseWidget {
        /// <summary>
        /// 标记是否正获取花
        /// </summary>
        public bool isMarkFlower; 
        /// <summary>
        /// 标记是否选中
        /// </summary>
        public bool isMarkCheck;
        /// <summary>
        /// 字卡
        /// </summary>
        public string character;
        /// <summary>
        /// 当前特效
        /// </summary>
        private EffectHolder _currentEffect;
        /// <summary>
        /// 节点下所有图片
        /// </summary>
        private Image[] _allImages;

        /// <summary>
        /// 当前FONT字体大小
        /// </summary>
        private float _curFontSize;

        // 字卡状态
        public WordLearnState State { get; private set; }

        /// <summary>
        /// 添加按钮事件
        /// </summary>
        private Button _button;
        /// <summary>
        /// Replaced on each SetClickCallBack call and invoked with this widget when the button is
        /// clicked; a null value makes clicks do nothing.
        /// </summary>
        private System.Action<CharacterWidget> _clickCallback;

        /// <summary>
        /// Stays null until the first ShowSkip call finds the skip child; SetState can hide it only
        /// after that.
        /// </summary>
        private GameObject _skipObj;
        // 加载生字卡预制体
        public const string AB = "_com#storymap/prefab/ui/character.prefab";

        #region 初始化

        /// <summary>
        /// 获取控件中的所有Image
        /// </summary>
        /// <param name="isGetEffect"></param>
        public void Init(bool isGetEffect) {
            // Passing true includes inactive children, so images under hidden objects also fade in
            // Show; Show reads this array, so Init must run before it.
            _allImages = transform.GetComponentsInChildren<Image>(true);

            if (isGetEffect) {
                // Looked up only when asked for; without it, SetState shows and hides no effect
                // for the 正在学 state.
                _currentEffect = FindObject("正在学字卡特效", transform).GetComponent<EffectHolder>();
                
                _currentEffect.enabled = true;
            }
        }

        /// <summary>
        /// Sets up a card without the learning effect: it caches the images, sets the text, then
        /// applies the state, in that order, so the base font size is captured before any scaling.
        /// </summary>
        public void Init(string character,WordLearnState state,Sprite bgSprite,Color characterColor) {
            Init(false);

            SetCharacter(character);
            SetState(state,bgSprite,characterColor);
        }

        /// <summary>
        /// Changes only the anchored X and keeps the current Y.
        /// </summary>
        public void SetPosX(float x) {
            var rt = transform.GetComponent<RectTransform>();
            var pos = rt.anchoredPosition;
            pos.x = x;
            rt.anchoredPosition = pos;
        }
        #endregion
        
        #region 字符串赋值

        /// <summary>
        /// 设置字卡字符串
        /// </summary>
        public void SetCharacter(string character) {
            this.character = character;
            Text_TextMeshProUGUI.text = character;
            // Recorded as the base size that SetState scales from, so it must be read while the
            // text is at its normal size.
            _curFontSize = Text_TextMeshProUGUI.fontSize;
        }

        #endregion

        #region 设置状态

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="state"></param>
        /// <param name="bgSprite"></param>
        /// <param name="characterColor"></param>
        public void SetState(WordLearnState state,Sprite bgSprite,Color characterColor) {
            // Any running effect is hidden first, so only the 正在学 state ends with it shown.
            State = state;

            if (null != _currentEffect) {
                _currentEffect.Hide();
            }
            
            // Every state except 已完成 hides both flower markers; 已完成 leaves them as they are.
            if(state != WordLearnState.已完成) {
                Flower.SetActive(false);
                BlankFlower.SetActive(false);
                if (state == WordLearnState.正在学) {
                    if (null != _currentEffect) {
                        _currentEffect.Show();
                    }
                    // Enlarges the text by 5 percent, e.g. a base size of 40 becomes 42; the other
                    // states reset it to the base.
                    Text_TextMeshProUGUI.fontSize = _curFontSize*1.05f;
                }
                else {
                    Text_TextMeshProUGUI.fontSize = _curFontSize;
                }
            }
            else {
                Text_TextMeshProUGUI.fontSize = _curFontSize;
            }

            // SetNativeSize resizes the background to the sprite's own pixel size, so sprites of
            // different sizes change the card's footprint.
            Bg_Image.sprite = bgSprite;
            Bg_Image.SetNativeSize();
            Text_TextMeshProUGUI.color = characterColor;
            // Any skip mark from an earlier ShowSkip is cleared on every state change.
            if(_skipObj != null) {
                _skipObj.SetActive(false);
            }
        }

        /// <summary>
        /// 显示跳过态
        /// </summary>
        /// <param name="sprite"></param>
        public void ShowSkip(Sprite sprite) {
            // The sprite is applied only on the first call, the one that finds the skip object;
            // later calls, and a first call with null, keep whatever sprite the object already
            // has.
            if(_skipObj == null) {
                _skipObj = FindObject("skip",transform);
                if(null != sprite) {
                    var img = _skipObj.GetComponent<Image>();
                    img.sprite = sprite;
                    img.SetNativeSize();
                }
            }
            _skipObj.SetActive(true);
        }

        /// <summary>
        /// Shows the skip mark without changing its sprite, then recolors the character.
        /// </summary>
        public void ShowSkip(Color characterColor) {
            ShowSkip(null);
            Text_TextMeshProUGUI.color = characterColor;
        }
        #endregion

        #region 花

        // 显示花
        public void ShowFlower() {
            Flower.SetActive(true);
            BlankFlower.SetActive(false);
            // The two flags exclude each other: showing the flower clears the check mark, and
            // ShowCheck does the reverse.
            this.isMarkFlower = true;
            this.isMarkCheck = false;
        }

        // 隐藏花
        public void HideFlower() {
            Flower.SetActive(false);
        }

        // 显示空花
        public void ShowFlowerBlank() {
            BlankFlower.SetActive(true);
        }

        // 隐藏空花
        public void HideFlowerBlank() {
            BlankFlower.SetActive(false);
        }

        // 获取花的特效
        public void PlayFlowerEffect() {
            FlowerEffect.Show();
        }

        // 停止花的特效
        public void HideFlowerEffect() {
            FlowerEffect.Hide();
        }

        /// <summary>
        /// 显示上课
        /// </summary>
        public void ShowCheck() {
            BlankFlower.SetActive(true);
            this.isMarkFlower = false;
            this.isMarkCheck = true;

        }

        /// <summary>
        /// 重置花的位置
        /// </summary>
        public void ResetFlower() {
            // Puts the flower back under the card root at unit scale and at the blank flower's
            // world position, undoing any reparenting or scaling it received.
            Transform tf = Flower.transform;
            tf.SetParent(transform);
            tf.localScale = Vector3.one;
            tf.position = BlankFlower.transform.position;
        }

        #endregion

        #region 显示隐藏

        /// <summary>
        /// 隐藏字卡
        /// </summary>
        public void Hide() {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示字卡
        /// </summary>
        /// <param name="delay">延迟显示时间</param>
        public void Show(float delay) {
            // Every image and the text start as fully transparent white; after the delay the
            // images fade to alpha 1 over 0.3 s and end as opaque white, while the text tweens
            // back to the color it had before this call.
            Color emptyColor = new Color(1,1,1,0);
            Color targetColor = Text_TextMeshProUGUI.color;

            Text_TextMeshProUGUI.color = emptyColor;
            for (int i = 0; i < _allImages.Length; i++) {
                _allImages[i].color = emptyColor;
                _allImages[i].DOFade(1f,0.3f).SetDelay(delay).SetLink(gameObject);
            }

            // SetLink ties each tween to the card's GameObject, so DOTween kills the tween when
            // that object is destroyed.
            Text_TextMeshProUGUI.DOColor(targetColor, 0.3f).SetDelay(delay).SetLink(gameObject);

            // Activated only after the tweens are set up, so the card first appears transparent.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 设置点击回调
        /// </summary>
        /// <param name="callBack"></param>
        public void SetClickCallBack(System.Action<CharacterWidget> callBack) {
            _clickCallback = callBack;

            // The button is cached and the listener added only on the first call, so later calls
            // swap the callback without adding listeners; the background is made a raycast target
            // so taps on it reach the button.
            if (null == _button) {
                _button = transform.GetComponent<Button>();
                _button.onClick.AddListener(OnClickItemButton);
                Bg.GetComponent<Image>().raycastTarget = true;
                _button.enabled = true;
            }
        }

        #endregion

        #region 点击
        /// <summary>
        /// 点击
        /// </summary>
        private void OnClickItemButton() => _clickCallback?.Invoke(this);

        protected override void OnDispose() {
            base.OnDispose();
            // Removes the listeners added in SetClickCallBack; a card that never got a callback
            // has no cached button to clean up.
            if(null != _button)
                _button.onClick.RemoveAllListeners();
        }

        #endregion
        
        /// <summary>
        /// 生字卡预制体查找
        /// </summary>
        #region Finder
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject BlankFlower { get; private set; }
        public GameObject Flower { get; private set; }
        public GameObject Text { get; private set; }
        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        public EffectHolder FlowerEffect { get; private set; }

        /// <summary>
        /// Runs the lookups that the other methods depend on; the flower effect sits under the
        /// flower object.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            Bg = FindObject("bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            BlankFlower = FindObject("blankFlower", transform);
            Flower = FindObject("flower", transform);
            Text = FindObject("Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
            FlowerEffect = FindObject("flower/通用盖花特效", transform).GetComponent<EffectHolder>();
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="transform"></param>
        protected CharacterWidget(Transform transform)
            : base(transform) {
        }
    }
}
