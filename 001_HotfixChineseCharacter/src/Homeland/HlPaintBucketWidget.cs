#if !LOGIC_SERVER

using System;
using App.Main.Effects;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 油漆桶
    /// </summary>
    public class HlPaintBucketWidget : HlToolBaseWidget
    {
        private PaintBucketColorType _colorType;

        private Animator _animator;

        private TMP_Text _text;

        private GameObject _shadow;

        private Vector3 _oriLocalAngle;

        private Action<PaintBucketColorType> _enterDragStateCallback;

        private Action<PaintBucketColorType> _exitDragStateCallback;

        private Action<PaintBucketColorType> _successCallback;

        private bool _isHint;
        
        public PaintBucketColorType ColorType
        {
            get
            {
                return _colorType;
            }
        }

        public void InitBucket(Action<PaintBucketColorType> enterDragStateCallback,Action<PaintBucketColorType> exitDragStateCallback,Action<PaintBucketColorType> successCallback)
        {
            _enterDragStateCallback = enterDragStateCallback;
            _exitDragStateCallback = exitDragStateCallback;
            _successCallback = successCallback;

            _animator = BaseView.FindObject("汉字@油漆桶_NOani_0", transform).GetComponent<Animator>();
            _shadow = BaseView.FindObject("油漆桶投影", transform);


            _dragTrans = _animator.transform;
            _oriLocalAngle = _dragTrans.localEulerAngles;

            InitNormalData();

            _colorType = ChineseCharacterUtility.GetEnumByString<PaintBucketColorType>(transform.name);
            
            _text = BaseView.FindObject("汉字@油漆桶_NOani_0/Text (TMP)", transform).GetComponent<TMP_Text>();
            _text.text = _colorType.ToString();

            _mainCamera = AppCore.Facade.GetProxy<HlDragonBoatProxy>("HlDragonBoatProxy")._cameraWidget.GetCurrentCamera(1);
            _dragPlane = new Plane(_mainCamera.transform.forward, _dragTrans.position);
        }

        public void ShowBucket()
        {
            transform.DOScale(1f, 0.25f).SetLink(gameObject).OnComplete(() =>
            {
                SetIsCanDrag(true);
                SetIsCanInteractive(true);
            });
            
        }

        public void HideDragBucket(Action hideEndCallback = null)
        {
            SetIsCanDrag(false);
            _dragTrans.DOScale(0, 0.25f).SetLink(gameObject).OnComplete(() =>
            {
                PlayIdle();
                _dragTrans.localPosition = Vector3.zero;

                hideEndCallback?.Invoke();
            });
        }

        public void HideBucket(Action hideEndCallback)
        {
            SetIsCanDrag(false);
            transform.DOScale(0, 0.25f).SetLink(gameObject).OnComplete(() =>
            {
                PlayIdle();
                _dragTrans.localPosition = Vector3.zero;
                
                hideEndCallback?.Invoke();
            });
        }

        public void MoveOutScreen()
        {

        }

        protected override void ClickDown(PointerEventData data)
        {
            // 如果当前处于不可交互或者正在执行其他交互，则打断
            if (!CheckIsCanInteractive())
            {
                return;
            }
            _isClicking = true;
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (_isClicking)
            {
                _isClicking = false;
                RemoveDragState(true);
            }
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!_isCanDrag || !_isCanInteractive || _dragTrans == null)
            {
                return;
            }

            base.BeginDrag(data);

            if (!_isClicking)
            {
                SetDragState();
            }
            else
            {
                _isClicking = false;
            }

            _isClicking = false;
            _isDraging = true;
            _shadow.SetActive(false);
        }
        
        protected override void SetDragState()
        {
            _text.transform.SetParent(_dragTrans);
            _shadow.SetActive(false);
            
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f).SetLink(_dragTrans.gameObject);
            
            SetDragLayer();
            
            // 拉伸边缘
            SetDragEdgCallback();
            
            _enterDragStateCallback?.Invoke(_colorType);
        }
        
        protected override void RemoveDragState(bool isSuccess)
        {
            _dragTrans.DOKill(true);
            ResetDragLayer();
            
            // 还原边缘
            RemoveDragEdgCallback();

            _dragTrans.localScale = _oriScale;

            if (isSuccess)
            {
                // 如果是成功 直接退出拖动状态
                _successCallback?.Invoke(_colorType);
            }
            else
            {
                // 如果是不成功，提示还原
                CloseBoxCollider();
                // 先回到位置 但是不关闭拖拽状态视为拖拽结束
                _dragTrans.DOLocalMove(Vector3.zero, _removeTime,false).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    _shadow.SetActive(true);
                    OpenBoxCollider();
                    ResetDragLayer();
                });
            }
        }

        protected override void OnDragAction(Vector3 pos)
        {
            base.OnDragAction(pos);
            _dragTrans.position = GetPosition(pos);
        }
        
        protected override void EndDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                _isDraging = false;
                RemoveDragState(true);
            }
        }

        public float PlayFallAnima()
        {
            _animator.SetTrigger("倒油漆");
            return 2f;
        }

        public void PlayIdle()
        {
            _animator.SetTrigger("待机");
        }
        
        public void StartHint()
        {
            _dragTrans.DOLocalRotate(_oriLocalAngle + Vector3.up * 15,0.125f).OnComplete(() =>
            {
                _dragTrans.DOLocalRotate(_oriLocalAngle + Vector3.up * -30, 0.125f).OnComplete(() =>
                {
                    _dragTrans.DOLocalRotate(_oriLocalAngle + Vector3.up * 15, 0.1f).OnComplete(() =>
                    {
                        _isHint = false;
                        _dragTrans.localEulerAngles = _oriLocalAngle;
                    });
                });
            });

            _isHint = true;
        }

        public void StopHint()
        {
            if(!_isHint)
            {
                return;
            }

            _isHint = false;
            _dragTrans.DOKill(false);
            _dragTrans.localEulerAngles = _oriLocalAngle;
        }
        
        protected HlPaintBucketWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
#endif
