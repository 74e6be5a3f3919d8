/*
 * Drives one fruit slot: a word label plus a fruit model cloned from a template, with clicks
 * forwarded to a callback. `Initialize` captures the base position and scales and leaves clicks
 * off. `Init` supplies the id and callback. `UpdateData` swaps in a new fruit clone, moves the
 * click handler to it, shows the word and grows the fruit in. `SetFruitCanClick` decides whether
 * clicks reach the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone.UGUIProxies;
using ILRuntime.Redstone;
using XPI;
using TMPro;
using System;
using DG.Tweening;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 水果Widget
    /// </summary>
    public class TPickFruitFruitWidget : BaseWidget
    {
        /// <summary>
        /// The current fruit clone; only this object carries the click handler.
        /// </summary>
        public Transform fruitTran;
        Vector3 _wordOldScale;
        Vector3 _oldPos;
        Vector3 _oldscale;

        public Transform wordTran;
        public GameObject wrongObj;
        public GameObject rightObj;

        /// <summary>
        /// Read once in `Initialize` from `TrainingProxy`; it chooses the position rules in both
        /// `Initialize` and `UpdateData`.
        /// </summary>
        TrainingReviewType _reviewType;

        protected TPickFruitFruitWidget(Transform transform) : base(transform)
        { 
        }
        
        protected override void InitFinder()
        {
            wordTran = BaseView.FindObject("Text", transform).transform;
            _text = wordTran.GetComponent<TMP_Text>();
            wrongObj = BaseView.FindObject("叉叉", transform);
            rightObj = BaseView.FindObject("打钩", transform);
        }
        //文本
        TMP_Text _text;

        int _id;
        string _wordString;
        Action<int> _clickCallBack;

        protected override void Initialize()
        {
            _reviewType = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").reviewType;
            // For review types other than the two 识字表 types, a slot above y 2 is lowered to 2.02.
            // This happens before `_oldPos` is captured, so later repositioning keeps the clamp.
            if (_reviewType != TrainingReviewType.识字表 && _reviewType != TrainingReviewType.识字表错字复习 && transform.localPosition.y > 2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 2.02f, transform.localPosition.z);
            }
            
            _canClick = false;
            _wordOldScale = wordTran.localScale;
            _oldPos = transform.localPosition;
            _oldscale = transform.localScale;
        }
        

        /// <summary>
        /// Removes the click handler from the current fruit; it returns early if the widget's
        /// object is already gone.
        /// </summary>
        protected override void OnDispose()
        {
            if (gameObject == null)
            {
                return;
            }
            if(fruitTran != null)
            {
                fruitTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
            }
        }

        /// <summary> 初始化 </summary>
        public void Init(int id, Action<int> callBack)
        {
            this._id = id;
            _clickCallBack = callBack;
        }
        /// <summary> 初始化 </summary>
        public void UpdateData(string word, GameObject fruit)
        {
            // The handler comes off the old fruit first, and the old object is destroyed only at
            // the end, after the new clone is in place.
            GameObject tempFruitObj = null;
            _wordString = word;
            if (fruitTran != null)
            {
                tempFruitObj = fruitTran.gameObject;
                fruitTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));
            }
            GameObject _fruit = CreateFruit(fruit);
            // With no template an empty `GameObject` is created, so `fruitTran` is never null and
            // the handler can still be attached.
            if (_fruit == null)
            {
                _fruit = new GameObject();
            }
            fruitTran = _fruit.transform;
            fruitTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, OnPointerClick));

            if (_reviewType == TrainingReviewType.识字表 || _reviewType == TrainingReviewType.识字表错字复习)
            {
                // The jitter of ±0.1 on x and y is added to the stored base position, so repeated
                // calls don't drift.
                transform.localPosition = _oldPos + new Vector3(UnityEngine.Random.Range(-0.1f,0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0);
            }
            else
            {
                transform.localPosition = _oldPos;
            }
            ShowWord();
            ShowFruit();

            if (tempFruitObj != null)
            {
                Object.Destroy(tempFruitObj);
            }
        }

        public string GetCurrentWord()
        {
            return _wordString;
        }

        public void ShowWord()
        {
            _text.text = _wordString;
            if (!wordTran.gameObject.activeSelf)
                wordTran.gameObject.SetActive(true);
            // Restores the scale because `HideWord` only shrinks the label to zero and never
            // deactivates it.
            wordTran.localScale = _wordOldScale;
        }

        public void HideWord()
        {
            wordTran.localScale = Vector3.zero;
        }

        bool _canClick;
        public void SetFruitCanClick(bool or)
        {
            _canClick = or;
        }

        public void ShowFruit(float tweenTime = 0.5f)
        {
            // Starts from zero so each call visibly grows the fruit back to its captured scale.
            transform.localScale = Vector3.zero;
            transform.DOScale(_oldscale, tweenTime).SetLink(gameObject);
        }


        public void HideFruit(float tweenTime = 0.5f)
        {
            transform.DOScale(Vector3.zero, tweenTime).SetLink(gameObject);
        }

        /// <summary> 创建水果 </summary>
        private GameObject CreateFruit(GameObject fruit)
        {
            if(fruit == null)
            {
                return null;
            }
            // The clone is parented under this slot with its local transform reset, so it sits at
            // the slot's origin.
            GameObject apple = Object.Instantiate(fruit);
            apple.transform.SetParent(transform);
            apple.transform.localPosition = Vector3.zero;
            apple.transform.localScale = Vector3.one;
            apple.transform.localEulerAngles = Vector3.zero;
            return apple;
        }


        /// <summary>
        /// Clicks are ignored while `_canClick` is false; otherwise the slot's id goes to the
        /// callback.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_canClick)
            {
                _clickCallBack?.Invoke(_id);
            }
        }
    }
}
