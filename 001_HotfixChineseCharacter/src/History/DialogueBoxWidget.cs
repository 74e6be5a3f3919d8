/*
 * Drives a dialogue box that shows a speaker's line one character at a time, with pinyin above
 * each character, while 3D speaker models animate and are tinted. Init builds one word slot per
 * child of the content node and one character widget per child of the role node.
 * SetTalkingCharacters picks which models are shown and where. TypeContent mirrors the name tag
 * and stripe toward the speaker, highlights the speaker's model, and starts the Talking coroutine.
 * Talking fills the slots page by page and clears them whenever a page fills up.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class DialogueBoxWidget : BaseWidget
    {
        private TalkingWordItemWidget[] _wordItems;
        private TalkingCharacterWidget[] _characterWidgets;
        /// <summary>
        /// Handle of the running typing coroutine, kept so a new TypeContent call can remove the
        /// old one before starting another.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _talkingCoroutine;
        /// <summary>
        /// Owner object passed to Coroutine.Add for the typing coroutine; it is disposed with the
        /// widget.
        /// </summary>
        protected ISObject _refSObject;

        #region Initialization & Dispose

        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            Init();
        }


        protected override void OnDispose()
        {
            ((IDisposable)_refSObject)?.Dispose();
        }

        #endregion
        
        private void Init()
        {
            // The box starts hidden; showing it is left to callers.
            gameObject.SetActive(false);
            
            var txtParent = Nei_rong.transform;
            var count = txtParent.childCount;
            _wordItems=new TalkingWordItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                var wordItem = txtParent.GetChild(i);
                // Slot order follows child order, and Talking fills slots left to right by index.
                _wordItems[i]= AddWidget<TalkingWordItemWidget>(wordItem);
            }
            
            var characterParent = RoleParent.transform;
            count = characterParent.childCount;
            _characterWidgets=new TalkingCharacterWidget[count];
            for (int i = 0; i < count; i++)
            {
                _characterWidgets[i]= AddWidget<TalkingCharacterWidget>(characterParent.GetChild(i));
            }
        }
        /// <summary>
        /// 设置说话对象
        /// </summary>
        public void SetTalkingCharacters(TalkingCharacterCount characterCount)
        {
            // Models are matched by GameObject name against the enum member name, so the scene
            // object names must equal those member names. With both speakers, every model returns
            // to its stored pose. With one speaker, that model is centred and every other model is
            // hidden.
            switch (characterCount)
            {
                case TalkingCharacterCount.多宝小滴答:
                    for (int i = 0; i < _characterWidgets.Length; i++)
                    {
                        var character = _characterWidgets[i];
                        character.gameObject.SetActive(true);
                        character.PutBack();
                    }
                    break;
                case TalkingCharacterCount.多宝:
                    for (int i = 0; i < _characterWidgets.Length; i++)
                    {
                        var character = _characterWidgets[i];
                        if (character.gameObject.name == TalkingCharacterCount.多宝.ToString())
                        {
                            character.gameObject.SetActive(true);
                            character.PutToCenter();
                        }
                        else
                        {
                            character.gameObject.SetActive(false);
                        }
                    }
                    break;
                case TalkingCharacterCount.小滴答:
                    for (int i = 0; i < _characterWidgets.Length; i++)
                    {
                        var character = _characterWidgets[i];
                        if (character.gameObject.name == TalkingCharacterCount.小滴答.ToString())
                        {
                            character.gameObject.SetActive(true);
                            character.PutToCenter();
                        }
                        else
                        {
                            character.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 说话
        /// </summary>
        public void Talk(string characterName)
        {
            // Exactly the model whose name equals characterName animates; all others are told to
            // stop. A name with no match stops every model.
            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                var character = _characterWidgets[i];
                if (character.gameObject.name == characterName)
                {
                    character.Talk();
                }
                else
                {
                    character.StopTalk();
                }
            }
        }
        /// <summary>
        /// 停止说话
        /// </summary>
        public void StopTalk()
        {
            for (int i = 0; i < _characterWidgets.Length; i++)
            {
                var character = _characterWidgets[i];
                    character.StopTalk();
            }
        }

        #region Type Content

        public void TypeContent(Table.HistoryTalkingData data,float time)
        {
            RoleName_TextMeshProUGUI.text = data.CharacterName;
            Vector3 pos = Name_RectTransform.anchoredPosition3D;
            // Mathf.Abs with an explicit sign makes these writes idempotent: calling twice for the
            // same speaker leaves the layout unchanged. For 多宝 the name tag goes to negative x,
            // and the stripe goes to positive x with its x scale mirrored. Any other speaker gets
            // the opposite layout.
            if (data.CharacterName==TalkingCharacter.多宝.ToString())
            {
                pos.x = -1 * Mathf.Abs(pos.x);
                Name_RectTransform.anchoredPosition3D = pos;
                
                pos = Stripe_RectTransform.anchoredPosition3D;
                pos.x = 1 * Mathf.Abs(pos.x);
                Stripe_RectTransform.anchoredPosition3D = pos;
                
                pos = Stripe_RectTransform.localScale;
                pos.x = -1 * Mathf.Abs(pos.x);
                Stripe_RectTransform.localScale = pos;

                // Every model receives the same speaker value; each one compares it with its own
                // identity to choose full colour or the dark tint.
                for (int i = 0; i < _characterWidgets.Length; i++)
                {
                    _characterWidgets[i].SetColor(TalkingCharacter.多宝);
                }
            }
            else
            {
                pos.x = 1 * Mathf.Abs(pos.x);
                Name_RectTransform.anchoredPosition3D = pos;
                
                pos = Stripe_RectTransform.anchoredPosition3D;
                pos.x = -1 * Mathf.Abs(pos.x);
                Stripe_RectTransform.anchoredPosition3D = pos;
                
                pos = Stripe_RectTransform.localScale;
                pos.x = 1 * Mathf.Abs(pos.x);
                Stripe_RectTransform.localScale = pos;
                
                for (int i = 0; i < _characterWidgets.Length; i++)
                {
                    _characterWidgets[i].SetColor(TalkingCharacter.小滴答);
                }
            }
            
            // Removing the previous coroutine first keeps two lines from typing into the same
            // slots at once.
            if (_talkingCoroutine!=null)
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_talkingCoroutine);
            _talkingCoroutine=ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, Talking(data.Words,data.Pinyins,time));
        }

        private System.Collections.IEnumerator Talking(string[] words, string[] pinyins, float time)
        {
            // Works on a copy so the table data's Words array is left unchanged.
            List<string> showWord = new List<string>(words);
            
            int count = _wordItems.Length;
            for (int i = 0; i < showWord.Count; i++)
            {
                // A slot index of 0 marks the first cell of a page. A punctuation token other than
                // a curly quote is dropped there, so a page does not open with a comma or full
                // stop.
                if (i % count == 0)
                {
                    if (IsPunctuation(showWord[i][0])&&!IsSpecialPunctuation(showWord[i][0]))
                    {
                        showWord.Remove(showWord[i]);
                    }
                }
            }
            // The total time is spread evenly over the remaining tokens; for example, 3 s over 6
            // tokens reveals one token every 0.5 s.
            float timeSpan = time / showWord.Count;
            int pinyinIndex = 0;
            for (int i = 0; i < showWord.Count; i++)
            {
                int index = i % _wordItems.Length;
                // Reaching slot 0 again means the previous page is full, so all slots are wiped
                // before the next token is written.
                if (index == 0)
                {
                    CleanAll();
                }
                
                // Punctuation and ASCII digits get no pinyin and do not advance pinyinIndex, so
                // pinyins lists readings only for the other tokens. For example, words 你,好,，,1
                // pair with pinyins nǐ,hǎo.
                if (IsPunctuation(showWord[i][0])||IsNumber(showWord[i][0]))
                {
                    _wordItems[index].SetWord(showWord[i],"");
                }
                else
                {
                    _wordItems[index].SetWord(showWord[i],pinyins[pinyinIndex]);
                    pinyinIndex++;
                }

                yield return Coro.Wait(timeSpan);
            }
        }
        /// <summary>
        /// 清空框内的文字
        /// </summary>
        public void CleanAll()
        {
            for (int i = 0; i < _wordItems.Length; i++)
            {
                _wordItems[i].Clean();
            }
        }

        /// <summary>
        /// 不是汉字且规定的特殊的特殊符号，所有符号都需要判断则使用：char.IsPunctuation(symble)
        /// </summary>
        public bool IsPunctuation(char symble)
        {
            // The character class includes literal space characters, so a space also counts as
            // punctuation here. The Regex is rebuilt on every call.
            Regex reg = new Regex("[，。；？~ ！：‘“ ”’【 】（ ）…]");
            return char.IsPunctuation(symble) || reg.IsMatch(symble.ToString());
        }

        public bool IsSpecialPunctuation(char symble)
        {
            // Matches only the four curly quote marks; Talking still lets these open a page.
            Regex reg = new Regex("[‘“”’]");
            return reg.IsMatch(symble.ToString());
        }

        /// <summary>
        /// 不是汉字且规定的所有数字，半角的数字
        /// </summary>
        public bool IsNumber(char number)
        {
            // Tested on a single character, so the pattern is true only for ASCII 0 to 9;
            // full-width digits do not match.
            Regex reg = new Regex("^[0-9]*$");
            return reg.IsMatch(number.ToString());
        }

        #endregion
        #region 默认开始代码

        protected DialogueBoxWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            //在这里初始化控件
            base.InitFinder();
            // Paths are looked up relative to this widget's transform; RoleName is nested under
            // the name tag node.
            Name = BaseView.FindObject("对象", transform);
            Name_Image = Name.GetComponent<Image>();
            Name_RectTransform = Name.GetComponent<RectTransform>();
            RoleName = BaseView.FindObject("对象/角色名", transform);
            RoleName_TextMeshProUGUI = RoleName.GetComponent<TextMeshProUGUI>();
            Stripe = BaseView.FindObject("花纹", transform);
            Stripe_Image = Stripe.GetComponent<Image>();
            Stripe_RectTransform = Stripe.GetComponent<RectTransform>();
            Nei_rong = BaseView.FindObject("内容", transform);
            RoleParent = BaseView.FindObject("角色", transform);
        }

        //这样是获取一个控件
        public GameObject Name { get; private set; }
        //这样是获取控件上的某些组件
        public Image Name_Image { get; private set; }

        public RectTransform Name_RectTransform { get; private set; }
        //这样是获取一个控件
        public GameObject RoleName { get; private set; }
        //这样是获取控件上的某些组件
        public TextMeshProUGUI RoleName_TextMeshProUGUI { get; private set; }
        //这样是获取一个控件
        public GameObject Stripe { get; private set; }
        //这样是获取控件上的某些组件
        public Image Stripe_Image { get; private set; }

        public RectTransform Stripe_RectTransform { get; private set; }
        //这样是获取一个控件
        public GameObject Nei_rong { get; private set; }
        //这样是获取一个控件
        public GameObject RoleParent { get; private set; }
        #endregion
    }
}
