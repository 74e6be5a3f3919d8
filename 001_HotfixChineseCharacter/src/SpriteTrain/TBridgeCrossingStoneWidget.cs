/*
 * A draggable word stone. A press, accepted at most once every 0.8 s, lifts it under _dragParent,
 * asks its old slot by notice to drop it, and moves it to layer 10. A drag then follows the
 * pointer through _dragCamera. A release or app pause restores layer 0 and reports to _dragResult
 * and _clickCallBack. The owner then calls DragSuccesss, DragFailure or BackToOrigion; the last
 * two reparent the stone and send sit_add_stone so a slot adopts it again. Init, SetCallback and
 * SetStoneCanClick(true) must come first, or presses do nothing.
 */
using ILRuntime.Redstone.UGUIProxies;
using static XPI.Res;
using PureMVC.Interfaces;
using System;
using UnityEngine.EventSystems;
using Hotfix;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;
using Transform = UnityEngine.Transform;
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TBridgeCrossingStoneWidget : BaseWidget
    {
        public GameObject stoneObject;
        
        private Transform _wordTran;

        private TMPro.TMP_Text _text;
        
        //编号,用于多个独立个体管理 
        private int _id;

        //答案ID,表示当前对象是第几个选项
        private int _answerID;

        //是否可以点击
        private bool _canClick;

        //是否可以拖拽
        private bool _canDrag;

        //是否点击
        private bool _isPointDown;

        //字符串
        private string _wordString;

        //点击回调
        private Action _clickCallBack;
        
        /// <summary>
        /// Receives this widget on release, so the owner can judge the drop.
        /// </summary>
        private Action<TBridgeCrossingStoneWidget> _dragResult;
        
        /// <summary>
        /// Receives (_id, _answerID, _wordString) when a press starts a drag.
        /// </summary>
        private Action<int, int, string> _dragBegin;

        /// <summary>
        /// Realtime of the last accepted press. Example: a press at 10.0 is taken, one at 10.5 is
        /// ignored, and one at 10.9 is taken again.
        /// </summary>
        private float _timer = 0f;

        /// <summary>
        /// Captured in Initialize, so ShowWord can undo HideWord's zero scale.
        /// </summary>
        private Vector3 _wordOldScale;

        /// <summary>
        /// Parent recorded at the last DragSuccesss; DragFailure returns the stone here.
        /// </summary>
        private Transform _oldParent;
        
        //用于重置位置
        private Transform _originParent;
        
        //拖拽后挂到的根节点
        private Transform _dragParent;

        /// <summary>
        /// Converts screen positions to world positions in OnDrag.
        /// </summary>
        private Camera _dragCamera;
        protected TBridgeCrossingStoneWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            stoneObject  = BaseView.FindObject("石桥",transform);
            _wordTran = BaseView.FindObject("Text", transform).transform;
            _text = _wordTran.GetComponent<TMPro.TMP_Text>();
        }

        public Transform OrigionParent => _originParent;

        public string GetWordValue => _wordString;

        /// <summary>
        /// Stones start unclickable. The parent here is captured as the home slot used by
        /// BackToOrigion and as DragFailure's fallback.
        /// </summary>
        protected override void Initialize()
        {
            _canClick = false;

            _wordOldScale = _wordTran.localScale;

            //拿到自己的父节点
            _originParent = transform.parent;

            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            
            stoneObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
            stoneObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
            stoneObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
        }

        /// <summary>
        /// Unsubscribes with fresh delegates, which compare equal to the ones registered because
        /// they share the same target and method.
        /// </summary>
        protected override void OnDispose()
        {
            if (gameObject == null)
                return;
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);

            stoneObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
            stoneObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
            stoneObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
        }

        public void Init(int id, Transform dragParent, Camera camera)
        {
            _id = id;
            _dragParent = dragParent;
            _dragCamera = camera;
        }

        /// <summary>
        /// 开始点击时的回调
        /// </summary>
        /// <param name="callBack"></param>
        public void SetCallback(Action callBack,Action<TBridgeCrossingStoneWidget> dragResult,Action<int, int, string> dragBegin)
        {
            _clickCallBack = callBack;
            _dragResult = dragResult;
            _dragBegin = dragBegin;
        }

        /// <summary>
        /// Sets the word, answer index and drag permission, then shows the text and pops the stone
        /// in from zero scale.
        /// </summary>
        public void UpdateData(string word, int id, bool canDrag)
        {
            _wordString = word;
            _answerID = id;
            _canDrag = canDrag;
            ShowWord();
            ShowStone();
        }
        
        //拖拽成功后执行的方法
        public void DragSuccesss()
        {
            //拿到自己现在的父节点
            _oldParent = transform.parent;
            
            Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01050.ogg",Token);
            
        }
        
        public void DragFailure(float tweenTimes = 0f)
        {
            // 如果 _oldParent 为空，则使用 _originParent 作为默认值
            if (_oldParent == null)
            {
                _oldParent = _originParent;
            }
            
            transform.SetParent(_oldParent);
            AppCore.Facade.SendNotification("spritetrainbridgecrossingcmds_sit_add_stone",_oldParent,transform);
            Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01050.ogg",Token);
        }

        /// <summary>
        /// 拖拽松开时执行的方法
        /// </summary>
        private void DragStoneEnd()
        {
            // The layer goes back to 0 before the permission checks, so even a blocked release
            // leaves the lifted layer.
            ChineseCharacterUtility.ChangeLayer(transform, 0);

            if (!_canDrag)
                return;

            if (_canClick)
            {
                _dragResult?.Invoke(this);
                _clickCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Resets the fallback to the home slot, so a later failure also returns home.
        /// </summary>
        public void BackToOrigion()
        {
            _oldParent = _originParent;
            transform.SetParent(_oldParent);
            AppCore.Facade.SendNotification("spritetrainbridgecrossingcmds_sit_add_stone", _oldParent, transform);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01005.ogg", Token);
        }

        /// <summary>
        /// 当开始按时
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // The timestamp is taken before the _isPointDown check, so every accepted press
            // restarts the 0.8 s window.
            if (Time.realtimeSinceStartup - _timer < 0.8f) return;
            _timer = Time.realtimeSinceStartup;
            //如果已经点击了则返回
            if (_isPointDown)
                return;

            _isPointDown = true;

            // _isPointDown is already set when drag is off, so the matching release still clears
            // it.
            if (!_canDrag) return;

            if (_canClick)
            {
                _dragBegin?.Invoke(_id,_answerID,_wordString);
                // The slot is only notified and the stone only reparented when it is not already
                // under the drag root; scale and rotation reset to identity there.
                if (transform.parent != _dragParent)
                {
                    AppCore.Facade.SendNotification("spritetrainbridgecrossingcmds_sit_delete_stone",transform.parent);
                    
                    transform.SetParent(_dragParent);
                    transform.localScale = Vector3.one;
                    transform.localEulerAngles = Vector3.zero;
                }
                
                // Layer 10 is applied to the whole hierarchy while held and reverted in
                // DragStoneEnd.
                ChineseCharacterUtility.ChangeLayer(transform, 10);
            }
        }

        /// <summary>
        /// 拖拽时
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (!_isPointDown)
                return;

            if (!_canDrag)
                return;

            if (_canClick)
            {
                // Uses the drag parent's world z as the depth given to ScreenToWorldPoint.
                var z = transform.parent.position.z;
                Vector3 dragPos = new Vector3(eventData.position.x, eventData.position.y, z);
                transform.position = _dragCamera.ScreenToWorldPoint(dragPos);
            }
        }

        /// <summary>
        /// 当鼠标松开时
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            // Ignores releases without a matching accepted press, such as ones that fell inside
            // the 0.8 s window.
            if (!_isPointDown)
                return;

            _isPointDown = false;

            DragStoneEnd();
        }


        public int GetAnswerID()
        {
            return _answerID;
        }
        public void SetNotCanDrag()
        {
            _canDrag = false;
        }

        public void SetStoneCanClick(bool or)
        {
            _canClick = or;
        }
        
        public void ReSetWords(string word)
        {
            _text.text = word;
        }

        /// <summary>
        /// Empties the text, unlike HideWord, which keeps it and zeroes the scale.
        /// </summary>
        public void ClearText()
        {
            _text.text = "";
        
        }
        //显示文字
        public void ShowWord()
        {
            _text.text = _wordString;
            if (!_wordTran.gameObject.activeSelf)
            {
                _wordTran.gameObject.SetActive(true);
            }
            _wordTran.localScale = _wordOldScale;
        }
        //隐藏文字
        public void HideWord()
        {
            _wordTran.localScale = Vector3.zero;
        }
        //显示石头
        public void ShowStone(float tweenTime = 0.5f)
        {
            // Snaps to zero and tweens back to the scale held at call time, e.g. 1 over 0.5 s;
            // SetLink stops the tween if the object is destroyed.
            Vector3 oldScale = transform.localScale;
            transform.localScale = Vector3.zero;
            transform.DOScale(oldScale, tweenTime).SetLink(gameObject);
        }

        public void HideStone(float tweenTime = 0.5f)
        {
            transform.DOScale(Vector3.zero, tweenTime).SetLink(gameObject);
        }

        public void OnApplicationPause(object obj)
        {
            // A true argument means the app is pausing. A press still held then is treated as a
            // release, so the stone is not left lifted.
            if ((bool)obj)
            {
                if(!gameObject.activeSelf || !_isPointDown)
                    return;
                
                _isPointDown = false;
                DragStoneEnd();
            }
        }
    }
}
