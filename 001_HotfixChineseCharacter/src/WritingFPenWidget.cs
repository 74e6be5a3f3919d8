/*
 * Drives the pen shown over the writing paper. It owns the brush material and, when the paper
 * widget asks, swaps its texture between the pen texture and an eraser texture. It follows the
 * pointer while the drag is on the stroke, animates a hint sprite along the stroke path, and
 * repeats a hint action on a coroutine. InitPen must run before Init, because Init builds a white
 * eraser texture from the pen texture's size when none was given. OnBeginDragPen, OnDragPen and
 * OnEndDragPen match the callback signatures the paper widget's SetDragCallBack takes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 写字自由书写-笔部分
    /// </summary>
    public class WritingFPenWidget : BaseWidget
    {
        public GameObject PenSpriteGo { get; private set; }                // 笔的图片容器
        public Image PenSpriteImage{ get; private set; }                   // 笔的图片
        
        public Material penMaterial;                              // 笔的材质
        /// <summary>
        /// The paper widget's DrawBrush multiplies this into the quad half-size.
        /// </summary>
        public float brushScale = .3f;                            // 笔刷的大小
        /// <summary>
        /// When false, ShowPen schedules no repeating hint.
        /// </summary>
        public bool isNeedTipPen = true;  
        
        private Vector3 _currentPosition = Vector3.zero;
        private RectTransform _penTransform;                      // 笔的Transform组件
        private Texture2D _eraserTex;                             // 橡皮的纹理
        private Texture _drawTex;                                 // 笔的纹理
        private Vector3[] _dragPathPoints;                        // 笔的世界路径
        private float _pathLength;                                // 笔路径长度
        /// <summary>
        /// False when no pen sprite was given; every sprite animation call then returns without
        /// doing anything.
        /// </summary>
        private bool _isShowFPenSprite;
        private Action<Vector3, Vector3> _hidePenCallback;
        /// <summary>
        /// Added to 5 seconds to give the interval at which the hint repeats.
        /// </summary>
        private float _audioTime;
        /// <summary>
        /// Polled by the hint coroutine; setting it to true ends the loop at its next wake-up.
        /// </summary>
        private bool _isStopHint; 
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _audioHintHandler;  //提示播放音效协程

        protected override void Initialize()
        {
            base.Initialize();

            _penTransform = transform.GetComponent<RectTransform>();
        }

        protected WritingFPenWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PenSpriteGo = BaseView.FindObject("笔", transform);
            PenSpriteImage = PenSpriteGo.transform.GetChild(0).GetComponent<Image>();
        }

        /// <summary>
        /// 新初始化笔
        /// </summary>
        public void InitPen(Material mat, Texture2D tex)
        {
            penMaterial = mat;
            _drawTex = penMaterial.mainTexture;
            _eraserTex = tex;
        }

        public void Init(Vector3[] pathPoints, float pathLength)
        {
            _dragPathPoints = pathPoints;
            _pathLength = pathLength;
            // The pen starts on the first path point, so pathPoints must not be empty.
            _penTransform.position = pathPoints[0];

            if (_eraserTex == null)
            {
                // Fallback eraser: an all-white texture the size of the pen texture, filled pixel
                // by pixel and then uploaded with Apply.
                _eraserTex = new Texture2D(_drawTex.width, _drawTex.height);
                for (int i = 0; i < _drawTex.width; i++)
                {
                    for (int j = 0; j < _drawTex.height; j++)
                    {
                        _eraserTex.SetPixel(i, j, Color.white);
                    }
                }
                _eraserTex.Apply();
            }
        }

        public void InitPenImage(Sprite sprite)
        {
            // 活动书写笔的图标可能为空
            _isShowFPenSprite = false;
            if (sprite != null)
            { 
                PenSpriteImage.sprite = sprite;              // 图标样式
                PenSpriteImage.SetNativeSize();              // 图标大小
                _isShowFPenSprite = true;
            }
            else
            { 
                // Without a sprite, the pen image is hidden and _isShowFPenSprite stays false.
                PenSpriteGo.SetActive(false);
            }
        }

        /// <summary>
        /// 外部调用显示笔
        /// </summary>
        public void ShowPen(bool isFrist = false)
        {
            gameObject.SetActive(true);
            // Stops any running path animation and shows the sprite before scheduling the hint;
            // the first hint comes after 3 seconds on the first show and after 5 seconds
            // otherwise.
            PenSpriteTfKill();
            if(isNeedTipPen)
            {
                TipDrag(isFrist ? 3 : 5);
            }
        }

        /// <summary>
        /// 笔图标的运动
        /// </summary> 
        public void PenSpriteTip(float d, float delay = 0)
        {
            if (!_isShowFPenSprite)
            {
                return;
            }
            var penSpriteTF = PenSpriteGo.transform;
            // Restarts from the first path point and kills the previous tween so calls do not
            // stack; the path runs linearly over d seconds, and SetLink ties the tween to the
            // sprite object's lifetime.
            penSpriteTF.position = _dragPathPoints[0];
            penSpriteTF.DOKill();
            penSpriteTF.DOPath(_dragPathPoints, d, PathType.Linear, PathMode.Full3D)
                .SetEase(Ease.Linear)
                .SetLink(PenSpriteGo)
                .SetDelay(delay);// 移动路径动画;
        }

        public void PenSpriteTfKill(bool enable = true)
        {
            if (!_isShowFPenSprite)
            {
                return;
            }
            PenSpriteGo.transform.DOKill();
            // The active state is changed only when it differs from the requested one.
            if (enable != PenSpriteGo.activeSelf)
            {
                PenSpriteGo.SetActive(enable);
            }
        }
 
        /// <summary>
        /// 开始拖动笔
        /// </summary> 
        public void OnBeginDragPen()
        {
            // Dragging cancels the repeating hint and stops the animation.
            CancelTipDrag();
            PenSpriteTfKill();
        }

        /// <summary>
        /// 拖动笔
        /// </summary> 
        /// <param name="eventData"></param>
        /// <param name="isInPaper">是否在纸规定的范围内</param>
        public void OnDragPen(PointerEventData eventData, bool isInPaper)
        {
            if (null == _penTransform)
            {
                return;
            }
            if (eventData == null)
            {
                return;
            }
            // Off the stroke area, the pen stays where it was.
            if (isInPaper)
            { 
                // Maps the screen point onto the plane of the pen's rectangle, then forces z to 0.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(_penTransform, eventData.position, eventData.pressEventCamera, out _currentPosition);
                _currentPosition.z = 0;
                _penTransform.position = _currentPosition;
                // The sprite snaps back onto the pen, undoing any offset the hint animation left.
                PenSpriteGo.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// 结束拖动笔
        /// </summary>
        public void OnEndDragPen(bool isRight, Vector3 pos)
        {
            // pos is the paper's last hit point; the callback fires only for a correct stroke.
            Vector3 endEulerAngle = _penTransform.transform.eulerAngles;
            if (isRight)
            {
                _hidePenCallback?.Invoke(pos, endEulerAngle);
            }
        }

        /// <summary>
        /// 隐藏笔的回调
        /// </summary>
        public void SetHidePenCallBack(Action<Vector3, Vector3> callBack)
        {
            _hidePenCallback = callBack;
        }

        /// <summary>
        /// 切换笔的纹理
        /// </summary> 
        public void SetPenTexture(bool isRectify)
        {
            if (isRectify)
            {
                // Rectify mode uses the eraser texture tinted black, while normal drawing restores
                // the pen texture with a white tint; the material is shared, so the choice holds
                // until the next call.
                penMaterial.mainTexture = _eraserTex;
                penMaterial.color = Color.black;// 使橡皮更突出
            }
            else
            {
                penMaterial.mainTexture = _drawTex;
                penMaterial.color = Color.white;
            }
        }

        #region 音效提示
        /// <summary>
        /// 拖动提示
        /// </summary>
        private void TipDrag(float startTime)
        {
            CancelTipDrag();
            // Repeats every _audioTime + 5 seconds after the initial delay.
            InvokeRepeating(PlayAudio, startTime, _audioTime + 5);
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        private void PlayAudio()
        {
        }

        /// <summary>
        /// 取消拖动提示
        /// </summary>
        public void CancelTipDrag(bool isStopAudio = false)
        {
            CancelInvokeRepeating();
        }

        private void InvokeRepeating(Action action, float startTime, float interalTime)
        {
            // Any earlier coroutine is removed first, and the stop flag is reset afterwards so the
            // new coroutine keeps looping.
            if (this._audioHintHandler != null)
            {
                CancelInvokeRepeating();
            }
            _isStopHint = false;
            _audioHintHandler = ChineseCharacterUtility.StartCor(IntevalTrigger(action, startTime, interalTime));
        }

        private void CancelInvokeRepeating()
        {
            // Removes the coroutine and also raises the stop flag, so a loop that is still running
            // exits at its next check.
            ChineseCharacterUtility.RemoveCor(_audioHintHandler);
            _isStopHint = true;
        }

        private System.Collections.IEnumerator IntevalTrigger(Action action, float startTime, float inteval)
        {
            // Waits startTime, invokes the action once, then invokes it every inteval seconds
            // until _isStopHint is set.
            yield return Coro.Wait(startTime);
            action?.Invoke();
            while (!_isStopHint)
            {
                yield return Coro.Wait(inteval);
                action?.Invoke();
            }
        }
        #endregion


    }
}
