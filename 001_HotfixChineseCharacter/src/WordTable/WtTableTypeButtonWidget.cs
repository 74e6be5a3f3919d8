/*
 * Drives one category tab of a word table: it takes its word category from its GameObject name,
 * sends clicks to the PureMVC facade as a notification carrying that category, and switches
 * between a selected and an unselected look. InitFinder looks up the button, the title, the shadow
 * title and the selection marker under the transform. Init uses that button, so it must run after
 * InitFinder. SetNum writes the matching count from a GradeWord into both title texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using PureMVC.Patterns;
using System;
using Hotfix.ChineseCharacter;
using TMPro;
using XPI.Impl;
namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtTableTypeButtonWidget:BaseWidget
    {
        public WordType wordType;
        private readonly Color32 _selectColor = new Color32(88,134,75,255);
        private readonly Color32 _unselectColor = new Color32(195,252,219,255);
        /// <summary>
        /// Starts false, so Unselect before the first Select does nothing and the first look comes
        /// from the prefab.
        /// </summary>
        private bool _isSelected;
        private GameObject _selectedObj;
        private Button _typeButton;
        private TMP_Text _titleText;
        private TMP_Text _shadowTitleText;
        protected override void OnDispose()
        {
            // Skips removing listeners when the GameObject has already been destroyed.
            if(gameObject==null)return;
            _typeButton.onClick.RemoveAllListeners();
        }
        public void Init()
        {
            // Walks the enum in declaration order and keeps the first value whose name appears in
            // the object name; if none matches, wordType keeps its default.
            for (var type = WordType.全部; type <= WordType.已跳过; type++)
            {
                if (transform.name.Contains(type.ToString()))
                {
                    wordType = type;
                    break;
                }
            }
            _typeButton.onClick.AddListener(ButtonOnClick);
        }
        private void ButtonOnClick()
        {
            // Select sets interactable to false, so clicking the tab that is already selected
            // sends nothing.
            if(_typeButton.interactable) 
                AppCore.Facade.SendNotification("wordtablecmds_click_table_menu_button",wordType);
        }
        public void Select()
        {
            // The guard makes repeated Select calls do nothing.
            if(_isSelected)return;
            _isSelected = true;
            _typeButton.interactable = false;
            _selectedObj.SetActive(true);
            _shadowTitleText.gameObject.SetActive(false);
            _titleText.color = _selectColor;
        }
        public void Unselect()
        {
            if(!_isSelected)return;
            _isSelected = false;
            _typeButton.interactable = true;
            _selectedObj.SetActive(false);
            _shadowTitleText.gameObject.SetActive(true);
            _titleText.color = _unselectColor;
        }
        public void SetNum(GradeWord wordSum)
        {
            // Stays empty when wordType matches no branch, which clears both texts. For example,
            // 已学习 with 12 learned words gives 已学习(12).
            var titleText = "";
            if (wordType == WordType.全部)
            {
                titleText = $"全 部  ({wordSum.allSum})";
            }
            else if (wordType == WordType.已学习)
            {
                titleText = $"已学习({wordSum.learnedWords.Count})";
            }
            else if (wordType == WordType.未学习)
            {
                titleText = $"未学习({wordSum.unLearnedWords.Count})";
            }
            else if (wordType == WordType.学错字)
            {
                titleText = $"学错字({wordSum.wrongWords.Count})";
            }
            else if (wordType == WordType.已跳过)
            {
                titleText = $"已跳过({wordSum.skipWords.Count})";
            }
            _titleText.text = titleText;
            _shadowTitleText.text = titleText;
        }
        protected WtTableTypeButtonWidget(Transform transform) : base(transform)
        {
            
        }
        protected override void InitFinder()
        {
            //[Generate] Start
            _selectedObj = BaseView.FindObject("选中",transform);
            _typeButton = this.transform.GetComponent<Button>();
            _titleText = BaseView.FindObject("Title",transform).GetComponent<TMP_Text>();
            _shadowTitleText = BaseView.FindObject("阴影Title",transform).GetComponent<TMP_Text>();
            //[Generate] End
        }
    }
}
