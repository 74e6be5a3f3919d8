using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;


namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Auto generate by XPI Tools, please do not edit.
    /// 绑定类代码
    /// 子物体层级关系: 1-Self_Button/Index; 1-Self_Button/Title;
    /// </summary>
    public class CSContentItemWidget : BaseWidget
    {
        public const string AB = "storymapuiaddition.seg/prefab/customerservice/cscontentitem.prefab";

        private Action<CSContentItemWidget> _onClickCallback;
        public QuestionData Data { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            Self_Button.onClick.AddListener(OnClick);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }

        public void Init(int index, QuestionData data, Action<CSContentItemWidget> action)
        {
            Data = data;
            Index_TextMeshProUGUI.text = index.ToString();
            if (data.isLocal && data.localQuestion.Code.Equals("AppRecordNumber"))
            {
                Title_TextMeshProUGUI.text = $"APP备案号：{AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").GetRecordNumber()}";
            }
            else
            {
                Title_TextMeshProUGUI.text = data.isLocal ? data.localQuestion.Question : data.serviceQuestion.title;
            }
            _onClickCallback = action;
            SetIndexColor(index);
        }

        public bool RefreshMenu(string menuType)
        {
            var isActive = Data.typeStr.Equals(menuType);
            gameObject.SetActive(isActive);
            return isActive;
        }

        private void SetIndexColor(int index)
        {
            if (index <= 3)
                return;
            Index_TextMeshProUGUI.color = new Color32(133, 138, 159, 255);
        }

        private void OnClick()
        {
            _onClickCallback?.Invoke(this);
        }

        #region XPI

        public Button Self_Button { get; private set; }
        public GameObject Index { get; private set; }
        public TextMeshProUGUI Index_TextMeshProUGUI { get; private set; }
        public GameObject Title { get; private set; }
        public TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }

        protected CSContentItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Index = FindObject("Index", transform);
            Index_TextMeshProUGUI = Index.GetComponent<TextMeshProUGUI>();
            Title = FindObject("Title", transform);
            Title_TextMeshProUGUI = Title.GetComponent<TextMeshProUGUI>();
        }

        #endregion
    }
}
