/*
 * An archery target shows one word, plays Idle, Up and Down animator triggers, and reports clicks
 * back with its id. InitFinder looks up the child objects by name. Initialize records the word's
 * starting scale and subscribes the target to pointer clicks, and Init supplies the id and the
 * callback. Clicks are ignored until UpdateData shows a word and a 0.5 second timeout turns
 * clicking on. Apart from Initialize, only SetTargetCanClick(false) turns clicking off again, so
 * the caller decides when a target stops answering.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Hotfix.ChineseCharacter.R.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.SpriteTrain {
    public class TAncheryTargetWidget : BaseWidget {
        int _id;
        string _wordString;

        bool _canClick;
        Action<int> _clickCallBack;

        /// <summary>
        /// ShowWord restores this scale after HideWord has shrunk the word to zero.
        /// </summary>
        Vector3 _wordOldScale;
        public Transform targetTran;
        public Transform wordTran;
        public GameObject shandowObject;
        public GameObject wrongObj;                          // 错误
        public GameObject rightObj;                         // 正确
        Animator _targetAnimator;

        TMP_Text _wordText;

        public int Id
        {
            get { return _id; }
        }

        protected override void Initialize()
        {
            _canClick = false;
            // Reads wordTran, so InitFinder must already have assigned it.
            _wordOldScale = wordTran.localScale;
            targetTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnPointerClick));
        }

        protected override void OnDispose()
        {
            // Unity's overloaded null check is true for a destroyed GameObject, so unsubscribing
            // is skipped then.
            if (gameObject == null)
                return;
            // The handler must match the one registered in Initialize for the subscription to be
            // removed.
            targetTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnPointerClick));
        }
        public void Init(int id, Action<int> callBack)
        {
            _id = id;
            _clickCallBack = callBack;
        }

        /// <summary>
        /// 是否可点击
        /// </summary>
        public void SetTargetCanClick(bool or)
        {
            _canClick = or;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_canClick)
            {
                // Passes the id given in Init, so one callback can tell several targets apart.
                _clickCallBack?.Invoke(Id);
            }
        }

        public void UpdateData(string word)
        {
            _wordString = word;
            ShowWord();
            // 动画结束后先不开启点击能力，禁止连续点击,等一会儿
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene.Time, () =>
            {
                SetTargetCanClick(true);
            }, 0.5f, true);
        }

        public void ShowWord()
        {
            _wordText.text = _wordString;
            if (!wordTran.gameObject.activeSelf)
                wordTran.gameObject.SetActive(true);
            // HideWord hides the word by scaling it to zero rather than deactivating it, so
            // restoring the scale is what makes it visible again.
            wordTran.localScale = _wordOldScale;
        }

        public void HideWord()
        {
            wordTran.localScale = Vector3.zero;
        }

        public void SetCrowDefaultState() {
            _targetAnimator.SetTrigger("Idle");
        }

        public void MisAttack() {
            _targetAnimator.SetTrigger("Up");
        }

        public void BeingAttack() {
            _targetAnimator.SetTrigger("Down");
            Audio.Sound.PlayAsync("spritetrainarchery.seg/audio/sound/sfxcgszb01024.ogg", Token);
        }

        public void Hide() {
            HideWord();
            // The target is hidden by zero scale, and no method in this class restores
            // targetTran's scale.
            targetTran.localScale = Vector3.zero;
            shandowObject.SetActive(false);
        }

        protected TAncheryTargetWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder()
        {
            // These names must match the prefab's child objects exactly, or the lookup fails.
            targetTran = BaseView.FindObject("弓箭靶", transform).transform;
            wordTran = BaseView.FindObject("Text", transform).transform;
            shandowObject = BaseView.FindObject("Shadow", transform);
            wrongObj = BaseView.FindObject("叉叉", transform);
            rightObj = BaseView.FindObject("正确", transform);
            _wordText = wordTran.GetComponent<TMP_Text>();
            _targetAnimator = targetTran.GetComponent<Animator>();
        }
    }
}
