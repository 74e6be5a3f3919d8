/*
 * One scarecrow target in the scarecrow-hit exercise: it shows a word, reports clicks and plays
 * hit or miss animations. InitFinder resolves the child objects, the text and the Animator under
 * the widget's transform. Initialize subscribes the click handler, which passes the id given to
 * Init to the callback, but only while SetCanClick(true) is in effect. OnDispose removes the
 * subscription unless the object is already destroyed.
 */
using System;
using App.Main;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TScarecrowHitCrowWidget : BaseWidget
    {
        private int _id;
        private string _wordString;
        /// <summary>
        /// Set false in Initialize, so clicks are ignored until SetCanClick(true) is called.
        /// </summary>
        private bool _canClick;

        private TMP_Text _wordText;

        private Action<int> _clickCallBack;
        private Animator _crowAnimator;

        public int Id => _id;

        public Transform crowTran;
        public Transform wordTran;
        public GameObject shadowObject;
        public GameObject wrongObj;
        public GameObject rightObj;
        public GameObject hitEffect;

        protected override void Initialize()
        {
            _canClick = false;
            crowTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
        }

        protected override void OnDispose()
        {
            if (gameObject == null)
            {
                return;
            }

            crowTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
        }

        public void Init(int id, Action<int> callBack)
        {
            _id = id;
            _clickCallBack = callBack;
        }

        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!_canClick)
            {
                return;
            }
        
            _clickCallBack?.Invoke(Id);
        }

        ///显示字文
        public void UpdateData(string word)
        {
            _wordString = word;
            ShowWord();
        }

        /// <summary>
        /// Sets the text and refreshes the mesh at once, but leaves the word object inactive, so
        /// the word is not visible until that object is activated.
        /// </summary>
        public void ShowWord()
        {
            _wordText.text = _wordString;
            _wordText.UpdateVertexData();
            wordTran.gameObject.SetActive(false);
        }

        public void HideWord()
        {
            _wordText.text = "";
        }

        public void SetCrowDefaultState()
        {
            _crowAnimator.SetTrigger("Idle");
        }
        
        public void BeingAttack()
        {
            // Id 2 plays the right fall, id 3 the left fall and any other id the backward fall,
            // followed by the hit sound.
            if (Id == 2)
            {
                _crowAnimator.SetTrigger("RightDown");
            }
            else if (Id == 3)
            {
                _crowAnimator.SetTrigger("LeftDown");
            }
            else
            {
                _crowAnimator.SetTrigger("BackDown");
            }
            Audio.Sound.PlayAsync("spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01001.ogg", Token, false);
        }

        public void MisAttack()
        {
            Audio.Sound.PlayAsync("spritetrainscarecrowhit.seg/audio/sound/sfxcgszb01002.ogg", Token, false);
            // Random.Range(0, 2) on ints returns 0 or 1, so the miss dodges left or right with
            // equal chance.
            _crowAnimator.SetTrigger(UnityEngine.Random.Range(0, 2) == 0 ? "Left" : "Right");
        }

        /// <summary>
        /// Hides by clearing the text, collapsing the scarecrow to zero scale and turning off the
        /// shadow; the root object stays active.
        /// </summary>
        public void Hide()
        {
            HideWord();
            crowTran.localScale = Vector3.zero;
            shadowObject.SetActive(false);
        }
        
        protected TScarecrowHitCrowWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            crowTran = BaseView.FindObject("稻草人", transform).transform;
            wordTran = BaseView
                .FindObject("稻草人/daocaoren_00/daocaoren_01/daocaoren_06/help_point001/Text", transform).transform;
            shadowObject = BaseView.FindObject("Shadow", transform);
            wrongObj = BaseView.FindObject("稻草人/daocaoren_00/daocaoren_01/daocaoren_06/help_point001/叉叉", transform);
            rightObj = BaseView.FindObject("稻草人/daocaoren_00/daocaoren_01/daocaoren_06/help_point001/正确", transform);
            hitEffect = BaseView.FindObject("通用受击02", transform);
            _wordText = wordTran.GetComponent<TMP_Text>();
            _crowAnimator = crowTran.GetComponent<Animator>();
        }
    }
}
