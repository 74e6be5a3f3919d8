/*
 * A draggable fruit holding one word in the fruit-string game. UpdateData replaces the spawned
 * fruit model and shows the word. A pointer down, debounced through the proxy's shared timer and
 * refused while the proxy reports a drag, moves the fruit under the drag parent and raises it to
 * layer 9. Drag events then move it under the pointer. A pointer up or an application pause ends
 * the drag, resets the layer and fires the result callbacks. DragSuccesss, DragFailure and
 * BackToOrigion then settle the parent, and the last two send the seat notification.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using App.Main;
using DG.Tweening;
using XPI;
using UnityEngine.EventSystems;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TFruitStringFruitWidget : BaseWidget
    {
        public Transform OriginParnet { get { return _originParent; } }

        public GameObject fruitObj;
        public string GetWordValue { get { return _wordString; } }

        private int _id;
        private int _answerId;
        private string _wordString;

        /// <summary>
        /// Drag-end callback, invoked after _dragResult.
        /// </summary>
        Action _clickCallBack;
        Action<int, string> _clickDownCallBack;
        Action<TFruitStringFruitWidget> _dragResult;
        private bool _canClick;
        private bool _canDrag;
        private bool _isDragging;
        private Vector3 _wordOldScale;
        /// <summary>
        /// Parent at Initialize: the fallback for DragFailure and the target of BackToOrigion.
        /// </summary>
        Transform _originParent;
        Transform _dragParent;
        /// <summary>
        /// Last accepted parent. UpdateData resets it to the original parent, and DragSuccesss
        /// moves it to the current one.
        /// </summary>
        Transform _oldParent;
        Camera _mainCamera;
        SpriteTrainFruitStringProxy _proxy;

        public Transform wordTran;
        private TMP_Text _text;

        protected TFruitStringFruitWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _canClick = false;
            // The word scale and the parent are recorded before any drag or HideWord changes them.
            _wordOldScale = wordTran.localScale;
            _originParent = transform.parent;
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
        }

        protected override void OnDispose()
        {
            // Returns early when the game object is already gone, so nothing is unregistered.
            if (gameObject == null)
                return;

            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
        }
        public void Init(int id,Transform dragParent, Camera camera)
        {
            _id = id;
            _dragParent = dragParent;
            _mainCamera = camera;
            // Keeps the shared proxy whose timer and drag flag gate every fruit's pointer down.
            _proxy = AppCore.Facade.GetProxy<SpriteTrainFruitStringProxy>("SpriteTrainFruitStringProxy");
        }

        public void UpdateData(string word, GameObject fruit,Material m, int answerId,bool canDrag)
        {
            _canDrag = canDrag;
            this._wordString = word;
            this._answerId = answerId;
            // A new round falls back to the starting parent, and any old fruit model is destroyed
            // before the new one is made.
            _oldParent = _originParent;
            
            if (fruitObj != null)
            {
                GameObject.Destroy(fruitObj);
            }

            this.fruitObj = CreateFruit(fruit, m);
            ShowWord();
            ShowFruit();
        }

        public void SetCallback(Action clickUp, Action<TFruitStringFruitWidget> dragResult, Action<int, string> clickDown)
        {
            _clickCallBack = clickUp;
            _dragResult = dragResult;
            _clickDownCallBack = clickDown;
        }

        public void OnApplicationPause(object obj)
        {
            bool isPaused = (bool)obj;
            // Pausing mid-drag ends the drag as if the pointer had been released.
            if (isPaused && gameObject.activeSelf && _isDragging)
            {
                _isDragging = false;
                DragFruitEnd();
            }
        }

        public void ShowWord()
        {
            _text.text = _wordString;
            if (!wordTran.gameObject.activeSelf)
            {
                wordTran.gameObject.SetActive(true);
            }
            // Restores the saved scale, undoing HideWord's zero scale.
            wordTran.localScale = _wordOldScale;
        }

        public void HideWord()
        {
            wordTran.localScale = Vector3.zero;
        }
        public void SetFruitCanClick(bool or)
        {
            _canClick = or;
        }
        
        public void ShowFruit(float tweenTime = 0.5f)
        {
             // Tweens from zero back to the scale the transform had when this was called.
             Vector3 scale = transform.localScale;
             transform.localScale = Vector3.zero;
             transform.DOScale(scale, tweenTime).SetLink(gameObject);
        }

        public void HideFruit(float tweenTime = 0.5f)
        {
            transform.DOScale(Vector3.zero, tweenTime).SetLink(gameObject);
        }

        public void ClearText()
        {
            _text.text = "";
        }

        public void SetNotCanDrag()
        {
            _canDrag = false;
        }

        GameObject CreateFruit(GameObject fruit,Material m)
        {
            GameObject tem = GameObject.Instantiate(fruit);
            tem.transform.SetParent(this.transform);
            tem.transform.localPosition = Vector3.zero;
            tem.transform.localScale = Vector3.one;
            tem.transform.localEulerAngles = Vector3.zero;
            // Needs a MeshRenderer on the first child of the fruit prefab.
            tem.transform.GetChild(0).GetComponent<MeshRenderer>().material = m;
            return tem;
        }

        void DeleteFruit()
        {
            if (fruitObj != null)
            {
                GameObject.Destroy(fruitObj);
            }
        }
        public void DragSuccesss()
        {
            // The current parent becomes the fallback for later failed drags.
            _oldParent = transform.parent;
            Audio.Sound.PlayAsync("spritetrainfruitstring.seg/audio/sound/sfxcgszb01055.ogg",Token);
        }

        public void DragFailure()
        {
            // Falls back to the original parent when no previous parent is set. The fruit is
            // reparented and the seat-add notice carries the parent and this transform.
            if (_oldParent == null)
            {
                _oldParent = _originParent;
            }
            
            transform.SetParent(_oldParent);
            AppCore.Facade.SendNotification("spritetrainfruitstringcmds_sit_add_fruit", new object[] { _oldParent, transform });
            Audio.Sound.PlayAsync("spritetrainfruitstring.seg/audio/sound/sfxcgszb01055.ogg",Token);
        }

        public void BackToOrigion()
        {
            _oldParent = _originParent;
            transform.SetParent(_oldParent);
            AppCore.Facade.SendNotification("spritetrainfruitstringcmds_sit_add_fruit", new object[] { _oldParent, transform });
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01005.ogg",Token);
        }

        public int GetAnswerID()
        {
            return _answerId;
        }

        public void ReSetWords(string word)
        {
            _text.text = word;
        }
        #region -----------拖动代理-------------- 
        private void DragFruitEnd()
        {
            // The layer returns to 0 on every drag end. Callbacks fire only when both dragging and
            // clicking are allowed, with the result callback first.
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            if (!_canDrag)
                return;
            if (_canClick)
            {
                _dragResult?.Invoke(this);
                _clickCallBack?.Invoke();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The debounce is shared through the proxy, and the timer updates before the other
            // checks. For example, a press on one fruit at 5.0 s blocks a press on any fruit at
            // 5.3 s.
            if (Time.realtimeSinceStartup - _proxy.timer < 0.5f)
                return;
            _proxy.timer = Time.realtimeSinceStartup;
            if (!_canDrag || _proxy.isDragFruit)
                return;
            if (!_canClick)
                return;
            _isDragging = true;
            // Only a press while the fruit sits outside the drag parent detaches it. Each such
            // press notifies the old seat and multiplies the scale by 1.2.
            if (transform.parent != _dragParent)
            {
                AppCore.Facade.SendNotification("spritetrainfruitstringcmds_sit_delete_fruit", new object[] { transform.parent });
                transform.SetParent(_dragParent);
                transform.localScale *= 1.2f;
            }
            _clickDownCallBack?.Invoke(_id,_wordString);

            ChineseCharacterUtility.ChangeLayer(transform, 9);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_canDrag)
                return;
            if (!_canClick)
                return;
            if (!_isDragging)
                return;
            // Converts the pointer through the main camera and keeps x and y, with z set to 0.
            Vector2 local = _mainCamera.ScreenToWorldPoint(eventData.position);
            transform.localPosition = new Vector3(local.x, local.y, 0);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_canDrag)
                return;
            if (!_canClick)
                return;
            if (!_isDragging)
                return;
            _isDragging = false;
            DragFruitEnd();
        }

        #endregion
        protected override void InitFinder()
        {
            // Expects a child named "Text" carrying a TMP_Text.
            wordTran = BaseView.FindObject("Text", this.transform).transform;
            this._text = wordTran.GetComponent<TMP_Text>();
        }


    }
}
