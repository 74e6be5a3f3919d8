/*
 * One selectable row in a list of babies. Init fills the avatar, nickname, age and learned-word
 * count from a BabyInfo and shows the row unselected. Each click flips the selection, and
 * SetChoose repaints the background, divider, text colors, learned-count text and check mark to
 * match. IsChoose and BabyID let the owner read which rows are picked, and Hide clears the
 * selection and deactivates the row. SetChoose does nothing until Init has run, since _isInit is
 * only set there.
 */
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Caching;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class ClearBabyInfoWidget : BaseWidget
    {
        public const string AB = "_com#accountcenter/prefab/clearbabyinfo.prefab";
        #region 成员变量
        /// <summary>
        /// Each element has a default and a selected color, switched as pairs in SetChoose.
        /// </summary>
        private readonly Color _defaultNameColor = new Color32(151, 147, 136, 255);         
        private readonly Color _selectNameColor = new Color32(139, 80, 29, 255);          
        private readonly Color _defaultBirthColor= new Color32(195, 191, 179, 255);         
        private readonly Color _selectBirthColor = new Color32(223, 145, 58, 255);         
        private readonly Color _defaultLearnColor = new Color32(151, 147, 136, 255);        
        private readonly Color _selectLearnColor = new Color32(152, 58,36, 255);          
        private readonly Color _defaultDibanColor = new Color32(249,246,239, 255);
        private readonly Color _selectDibanColor = new Color32(255, 206, 91, 255);      
        private readonly Color _defaultXuxColor = new Color32(224, 220, 208, 255);      
        private readonly Color _selectXuxColor =   new Color32(242, 181, 37, 255);
        private bool _isChoose;
        private BabyInfo _info;
        /// <summary>
        /// Learned-word count shown in the row, fixed at Init time.
        /// </summary>
        private int _learnedtext;
        private ComUtilityPorxy _utilityPorxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// Set by Init; lets SetChoose ignore calls, such as Hide, made before any data was loaded.
        /// </summary>
        private bool _isInit;

        #endregion
        
        #region 生命周期

        protected override void Initialize()
        {
            base.Initialize();
            this._utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            this._gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            Self_Button.onClick.AddListener(OnClickItem);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }
        #endregion
        
       
        /// <summary>
        /// 是否选中
        /// </summary>
        /// <returns></returns>
        public bool IsChoose => _isChoose;

        /// <summary>
        /// Reads _info, so it is only valid after Init.
        /// </summary>
        public int BabyID => _info.BabyID;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="info"></param>
        public void Init(BabyInfo info)
        {
            this._isInit = true;
            this._info = info;
            AvatarInfo_Widget.Init(info.Avatar, info.Gender);
            // Name formatting and age text come from ComUtilityPorxy; the extra arguments are
            // passed through unchanged.
            this.NickName_TextMeshProUGUI.text = this._utilityPorxy.ConvertNickName(info.NickName, info.NickNameStatus, true, 2, 24);
            this.Yearsold_TextMeshProUGUI.text = this._utilityPorxy.CalAge(info.BirthYear);
           
            
            // 已学习字数以接口返回为准，当前选中的宝宝取本地记录与接口返回中的较大值
            _learnedtext = info.LearnedWordCount;
            // Only the currently chosen baby is compared with the local record. For example, an
            // API count of 30 and a local count of 45 give 45 for the chosen baby, while every
            // other baby shows its API value.
            if (info.BabyID == _gameProxy.ChooseBabyId)
            {
                StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
                if (_learnedtext < storageCommonDataProxy.GetLearnedWordsCount())
                {
                    _learnedtext = storageCommonDataProxy.GetLearnedWordsCount();
                }
            }
            // Runs after _isInit is set, so Init always repaints the row as unselected.
            SetChoose(false);
            gameObject.SetActive(true);
        }

        public void SetChoose(bool isChoose)
        {
            // Before Init, no colors or text are touched and _isChoose keeps its previous value.
            if (!_isInit)
            {
                return;
            }
            _isChoose = isChoose;
            Di_ban_Image.color = isChoose ? _selectDibanColor : _defaultDibanColor;
            Fen_ge_xian_Image.color = isChoose ? _selectXuxColor : _defaultXuxColor;
            NickName_TextMeshProUGUI.color = isChoose ? _selectNameColor : _defaultNameColor;
            Yearsold_TextMeshProUGUI.color = isChoose ? _selectBirthColor : _defaultBirthColor;
            
            // Only the inline number color changes with state; e.g. 12 words while selected gives
            // "已学习<color=#F53E0C>12</color>字", rendered as TextMeshPro rich text.
            Learned_TextMeshProUGUI.text = isChoose ? string.Format("已学习<color=#F53E0C>{0}</color>字", _learnedtext) : string.Format("已学习<color=#CA8533>{0}</color>字", _learnedtext);
            Learned_TextMeshProUGUI.color = isChoose ? _selectLearnColor : _defaultLearnColor;

            // The check mark is visible only while selected.
            Da_gou.SetActive(isChoose);
        }
        
        #region 按钮事件
        /// <summary>
        /// 点击item
        /// </summary>
        private void OnClickItem()
        {
            // Each click toggles, so a second click deselects.
            SetChoose(!IsChoose);
        }

        /// <summary>
        /// 隐藏节点
        /// </summary>
        public void Hide()
        {
            // Clearing the selection before deactivating keeps IsChoose false for hidden rows.
            SetChoose(false);
            gameObject.SetActive(false);
        }
        #endregion
        
        public UnityEngine.UI.Button Self_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Di_ban
        {
            get;
            private set;
        }
        public UnityEngine.UI.Image Di_ban_Image
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Fen_ge_xian
        {
            get;
            private set;
        }
        public UnityEngine.UI.Image Fen_ge_xian_Image
        {
            get;
            private set;
        }
        public UnityEngine.GameObject AvatarInfo
        {
            get;
            private set;
        }
        public AvatarInfoWidget AvatarInfo_Widget
        {
            get;
            private set;
        }
        public UnityEngine.GameObject NickName
        {
            get;
            private set;
        }
        public TMPro.TextMeshProUGUI NickName_TextMeshProUGUI
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Yearsold
        {
            get;
            private set;
        }
        public TMPro.TextMeshProUGUI Yearsold_TextMeshProUGUI
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Learned
        {
            get;
            private set;
        }
        public TMPro.TextMeshProUGUI Learned_TextMeshProUGUI
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Da_gou
        {
            get;
            private set;
        }
        public UnityEngine.UI.Image Da_gou_Image
        {
            get;
            private set;
        }
        protected ClearBabyInfoWidget(UnityEngine.Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            
            // Self_Button is on the row's own object; the other parts are children found by name.
            this.Self_Button = this.transform.GetComponent<UnityEngine.UI.Button>();
            this.Di_ban = BaseView.FindObject("底板", this.transform);
            this.Di_ban_Image = this.Di_ban.GetComponent<UnityEngine.UI.Image>();
            this.Fen_ge_xian = BaseView.FindObject("分割线", this.transform);
            this.Fen_ge_xian_Image = this.Fen_ge_xian.GetComponent<UnityEngine.UI.Image>();
            this.AvatarInfo = BaseView.FindObject("AvatarInfo", this.transform);
            // The avatar child widget is created here, so Init can call AvatarInfo_Widget.Init.
            this.AvatarInfo_Widget = this.AddWidget<AvatarInfoWidget>(this.AvatarInfo.transform);
            this.NickName = BaseView.FindObject("NickName", this.transform);
            this.NickName_TextMeshProUGUI = this.NickName.GetComponent<TMPro.TextMeshProUGUI>();
            this.Yearsold = BaseView.FindObject("Yearsold", this.transform);
            this.Yearsold_TextMeshProUGUI = this.Yearsold.GetComponent<TMPro.TextMeshProUGUI>();
            this.Learned = BaseView.FindObject("Learned", this.transform);
            this.Learned_TextMeshProUGUI = this.Learned.GetComponent<TMPro.TextMeshProUGUI>();
            this.Da_gou = BaseView.FindObject("打钩", this.transform);
            this.Da_gou_Image = this.Da_gou.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
