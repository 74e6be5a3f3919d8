/*
 * A chosen-word chip that shows a word and reports its deletion. Initialize finds the
 * RectTransform, a Button and a TMP_Text and hooks the delete button. SetWord stores and displays
 * the word. A delete click passes the stored word and this GameObject to the callback from
 * SetClickCallback.
 */
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using System;
using Ease = DG.Tweening.Ease;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    ///   已选词语组件
    /// </summary>
    public class SelectedWordWidget:BaseWidget
    {
        public RectTransform tran;
        
        /// <summary>
        ///   文本组件
        /// </summary>
        protected TMP_Text _wordText;
        
        /// <summary>
        ///   删除按钮
        /// </summary>
        protected Button _delButton;
        
        protected string _word;
        
        /// <summary>
        ///   单机回调
        /// </summary>
        Action<string, GameObject> _clickCallback;
        
        protected SelectedWordWidget(Transform transform) : base(transform){}

        protected override void Initialize()
        {
            tran = transform.GetComponent<RectTransform>();
            // GetComponentInChildren also checks the root and returns the first match, so the chip
            // should contain a single Button and a single text.
            _delButton = transform.GetComponentInChildren<Button>();
            _wordText = transform.GetComponentInChildren<TMP_Text>();
            _delButton.onClick.AddListener(OnClickDelButton);
        }

        protected override void OnDispose()
        {
            // 当回收直接摧毁预制体时不需要取消点击回调
            if (gameObject == null)
                return;

            _delButton?.onClick.RemoveAllListeners();
        }

        /// <summary>
        ///   设置单机回调
        /// </summary>
        public void SetClickCallback(Action<string, GameObject> clickcallback)
        {
            _clickCallback = clickcallback;
        }

        public void SetActive(bool isActive)
        {
            // Calls SetActive only when the state actually differs.
            if (gameObject.activeSelf != isActive)
            {
                gameObject.SetActive(isActive);
            }
        }
        
        public void SetWord(string word)
        {
            _word        = word;
            _wordText.text = word;
        }

        protected virtual void OnClickDelButton()
        {
            // Sends the word from the last SetWord, or null before any SetWord. Nothing happens if
            // no callback is set.
            _clickCallback?.Invoke(_word, gameObject);
        }
    }
}
