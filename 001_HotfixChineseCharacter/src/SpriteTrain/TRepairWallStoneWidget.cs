/*
 * Drives one draggable stone that carries a word for the wall-repair round. Initialize records the
 * word's scale and the stone's starting parent and subscribes to pointer and pause events; Init
 * then supplies the id, the drag-layer parent and the camera. A press moves the stone into the
 * drag parent and tells the command layer to clear the slot it left. Drags keep it under the
 * pointer at a fixed camera distance, and a release or app pause calls DragStoneEnd, which hands
 * the stone to the dragResult callback. DragSuccesss, DragFailure and BackToOrigion settle it and
 * keep _oldParent as the place a failed drop returns to.
 */
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TRepairWallStoneWidget : BaseWidget
    {
        private Vector3 _wordOldScale;
        /// <summary>
        /// Added to each projected pointer position, so the stone sits 0.15 units below the ray
        /// point.
        /// </summary>
        private readonly Vector3 _offset = new Vector3(0, -0.15f, 0);
        private Transform _originParent;
        private Transform _dragParent;
        private Transform _oldParent; //拖拽结束后进入到的父对象
        private Camera _dragCamera;
        private int _id;
        private int _answerID;
        private string _wordString;
        private bool _canClick;
        private bool _canDrag;
        private bool _isPointDown;
        /// <summary>
        /// Ray length from the camera, computed once in Init.
        /// </summary>
        private float _distance;
        /// <summary>
        /// Time of the last accepted press, used by the 0.8 second debounce.
        /// </summary>
        private float _timer;
        private System.Action _pointerUpCallBack;
        private System.Action<TRepairWallStoneWidget> _dragResult;
        private System.Action<int, int, string> _pointerDownCallBack;
        public Transform stoneTran;
        public Transform wordTran;
        private TMPro.TMP_Text _text;
        public Transform OrigionParent => _originParent;
        public string GetWordValue => _wordString;

        protected override void Initialize()
        {
            _canClick = false;
            _wordOldScale = wordTran.localScale;

            _originParent = transform.parent;
            // Pause events let a drag in progress finish when the app is paused.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);

            stoneTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            stoneTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
            stoneTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, OnDrag));
        }

        protected override void OnDispose()
        {
            // A destroyed GameObject compares equal to null in Unity, so unsubscribing is skipped
            // once it is gone.
            if (gameObject == null)
            {
                return;
            }
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            stoneTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown));
            stoneTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp));
            stoneTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, OnDrag));
        }

        public void OnApplicationPause(object obj)
        {
            // Only a pause (true) during an active press ends the drag, handled the same as a
            // pointer release.
            if ((bool)obj && gameObject.activeSelf && _isPointDown)
            {
                _isPointDown = false;
                DragStoneEnd();
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="id">这是第几个拼音</param>
        /// <param name="dragParent">拖拽中拼音的预制体所在父对象</param>
        /// <param name="dragCamera">拖拽使用的相机</param>
        public void Init(int id, Transform dragParent, Camera dragCamera)
        {
            _id = id;
            _dragParent = dragParent;
            _dragCamera = dragCamera;
            // Camera-to-stone distance minus the near clip plane: with the stone 10 units away and
            // a near plane of 0.3, drag points lie 9.7 units along the pointer ray. It is fixed
            // here and not recomputed.
            _distance = Vector3.Distance(_dragCamera.transform.position, transform.position) - _dragCamera.nearClipPlane;
        }

        /// <summary>
        /// 设置每个拼音拖放之后释放的回调函数
        /// </summary>
        /// <param name="pointerUpCallBack"></param>
        /// <param name="dragResult"></param>
        /// <param name="pointerDownCallBack"></param>
        public void SetCallback(System.Action pointerUpCallBack, System.Action<TRepairWallStoneWidget> dragResult, System.Action<int, int, string> pointerDownCallBack)
        {
            _pointerUpCallBack = pointerUpCallBack;
            _dragResult = dragResult;
            _pointerDownCallBack = pointerDownCallBack;
        }

        public void SetNotCanDrag()
        {
            _canDrag = false;
        }

        public void SetStoneCanClick(bool or)
        {
            _canClick = or;
        }

        public void UpdateData(int id, string word, bool canDrag)
        {
            _wordString = word;
            _answerID = id;
            // Every data update resets the word's scale and replays the stone's grow-in.
            _canDrag = canDrag;
            ShowWord();
            ShowStone();
        }

        /// <summary>
        /// 获取答案的id
        /// </summary>
        /// <returns></returns>
        public int GetAnswerID()
        {
            return _answerID;
        }

        public void ShowWord()
        {
            _text.text = _wordString;
            if (!wordTran.gameObject.activeSelf)
            {
                wordTran.gameObject.SetActive(true);
            }
            // Restores the scale captured in Initialize, undoing HideWord.
            wordTran.localScale = _wordOldScale;
        }

        public void ReSetWords(string word)
        {
            // Changes only the label; the stored word returned by GetWordValue stays the same.
            _text.text = word;
        }

        public void HideWord()
        {
            wordTran.localScale = Vector3.zero;
        }

        /// <summary>
        /// 清除label里的文字
        /// </summary>
        public void ClearText()
        {
            _text.text = "";
        }

        /// <summary>
        /// 拖拽释放后 说明释放在石墩中
        /// </summary>
        public void DragSuccesss()
        {
            //记录原始父对象
            _oldParent = transform.parent;

            Audio.Sound.PlayAsync("spritetrainrepairwall.seg/audio/sound/sfxcgszb01058.ogg", Token);

        }

        /// <summary>
        /// 拖拽释放后 说明释放在原始地点 没有释放在石墩中
        /// </summary>
        public void DragFailure()
        {
            // Falls back to the starting parent when no drop has succeeded yet.
            if (_oldParent == null)
            {
                _oldParent = _originParent;
            }
            //父对象设置为原始父对象
            transform.SetParent(_oldParent);
            //在ui数据上设置石墩中没有拼音
            AppCore.Facade.SendNotification("spritetrainrepairwallcmds_sit_add_stone"
                , new object[] { _oldParent, transform });
            
            Audio.Sound.PlayAsync("spritetrainrepairwall.seg/audio/sound/sfxcgszb01058.ogg", Token);
        }

        /// <summary>
        /// 拖动结束
        /// </summary>
        private void DragStoneEnd()
        {
            // The layer returns to 0 on every release, even when dragging is disabled, undoing the
            // layer 9 set on press.
            ChineseCharacterUtility.ChangeLayer(transform, 0);

            if (!_canDrag)
            {
                return;
            }

            // dragResult receives this widget first, then the pointer-up callback fires; both are
            // skipped when clicks are off.
            if (_canClick)
            {
                //通知拼音释放，并把自身作为对象通知出去
                _dragResult?.Invoke(this);
                //拼音释放的事件回调
                _pointerUpCallBack?.Invoke();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            //这个时间判断在台式下是避免多次rpc调用，手机下是按下后立即触发onDrag导致可以拖出物体
            if (Time.realtimeSinceStartup - _timer < 0.8f)
            {
                return;
            }
            // With a press accepted at 5.0 seconds, one at 5.5 is ignored and one at 5.9 is
            // accepted; the timestamp updates even if the later checks reject the press.
            _timer = Time.realtimeSinceStartup;
            if (_isPointDown)
            {
                return;
            }
            // The flag is set before the drag and click checks, so the matching pointer-up always
            // clears it and still calls DragStoneEnd.
            _isPointDown = true;
            if (!_canDrag)
            {
                return;
            }

            if (_canClick)
            {
                // Reports the press before any reparenting; a stone already under the drag parent
                // keeps its position and only changes layer.
                _pointerDownCallBack?.Invoke(_id, _answerID, _wordString);
                if (transform.parent != _dragParent)
                {
                    //父对象不为空 说明要改变层级及父对象
                    //去掉上一次所在石墩中的拼音
                    AppCore.Facade.SendNotification("spritetrainrepairwallcmds_sit_delete_stone",
                        new object[] { transform.parent });
                    transform.SetParent(_dragParent);
                    transform.localEulerAngles = Vector3.zero;
                    transform.localScale = Vector3.one;
                    //进入拖拽层再改变位置
                    //拖拽结束的时候才会判断是否是释放在石墩里的
                    transform.position = _dragCamera.ScreenPointToRay(Input.mousePosition).GetPoint(_distance) +
                                         _offset;
                }
                ChineseCharacterUtility.ChangeLayer(transform, 9);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Movement only follows a press accepted by OnPointerDown, and projects the event's
            // position rather than Input.mousePosition.
            if (!_isPointDown)
            {
                return;
            }
            if (!_canDrag)
            {
                return;
            }

            if (_canClick)
            {
                transform.position =
                    _dragCamera.ScreenPointToRay(eventData.position).GetPoint(_distance) + _offset;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isPointDown)
            {
                return;
            }
            _isPointDown = false;
            DragStoneEnd();
        }

        public void ShowStone(float tweenTime = 0.5f)
        {
            // Grows from zero to whatever scale the stone has at call time over tweenTime seconds.
            var scale = transform.localScale;
            transform.localScale = Vector3.zero;
            transform.DOScale(scale, tweenTime).SetLink(gameObject);
        }

        public void HideStone(float tweenTime = 0.5f)
        {
            transform.DOScale(Vector3.zero, tweenTime).SetLink(gameObject);
        }

        public void BackToOrigion()
        {
            // Resetting _oldParent means a later DragFailure also returns here, not to the last
            // successful slot.
            _oldParent = _originParent;
            transform.SetParent(_oldParent);
            //在ui数据上设置石墩中没有拼音
            AppCore.Facade.SendNotification("spritetrainrepairwallcmds_sit_add_stone"
                , new object[] { _oldParent, transform });
            
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01005.ogg", Token);
        }

        protected override void InitFinder()
        {
            stoneTran = BaseView.FindObject("城墙", transform).transform;
            wordTran = BaseView.FindObject("Text", transform).transform;
            _text = wordTran.GetComponent<TMPro.TMP_Text>();
        }

        protected TRepairWallStoneWidget(Transform transform) : base(transform)
        {
        }
    }
}
