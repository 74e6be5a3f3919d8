/*
 * Scales an object according to its world x position while something else moves it along x, and
 * supplies the page item table for this step. On each FixedUpdate, with IsUpdate set, the object
 * grows from 0 to full size over the entry band near the start x. It then stays full size and
 * shrinks back to 0 over the exit band near the end x. On reaching the end x, it snaps back to the
 * start x. Other than that snap, the class never changes x itself. PageItemInfo_0x9e1f builds a
 * fixed table of 33 entries, keyed 0 to 32, at construction.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class PassThroughItemControl : BaseWidgetWithSObject
    {
        protected PassThroughItemControl(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// x = start x, y = end x of the path. The object is wrapped from y back to x.
        /// </summary>
        private Vector2 _startEndX;
        /// <summary>
        /// x = where the grow-in band ends, y = where the shrink-out band begins.
        /// </summary>
        private Vector2 _startShowAndHideX;
        /// <summary>
        /// False while growing in, and true from the moment the grow-in finishes until the wrap.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// Band widths. With the values set in Initialize: x = 3.91 − 3.13 = 0.78 and y = −3.30 −
        /// (−3.95) = 0.65.
        /// </summary>
        private Vector2 _showAndHideDis;
        private bool _isInveked;
        private float _rate;
        /// <summary>
        /// FixedUpdate does nothing until this is set, so the object keeps whatever scale it last
        /// had.
        /// </summary>
        public bool IsUpdate { get; set; }
        /// <summary>
        /// True when start x ≥ end x, meaning travel runs toward decreasing x. With 3.91 and −3.95
        /// it is true.
        /// </summary>
        private bool _isRight;
        protected override void Initialize()
        {
            base.Initialize();
            _startEndX = new Vector2(3.91f, -3.95f);
            _startShowAndHideX = new Vector2(3.13f, -3.30f);
            _isRight = _startEndX.x >= _startEndX.y;
            _showAndHideDis = new Vector2(_startEndX.x-_startShowAndHideX.x,_startShowAndHideX.y - _startEndX.y);
            // Registers FixedUpdate. OnDispose must remove the same handler, or it would keep
            // firing after disposal.
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
            
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
        }
        /// <summary>
        /// Each tick picks a rate from 0 (full size) to 1 (hidden) from the current x and the
        /// phase, then applies it through DoScale.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (!IsUpdate) return;

            if (_isShowing)
            {
                if (_isRight)
                {
                    // Before x drops below −3.30, _rate keeps the 0 set when showing began, so the
                    // object stays full size.
                    if (transform.position.x < _startShowAndHideX.y)
                    {
                        if (!_isInveked)
                        {
                            _isInveked = true;
                        }
                        // Fraction of the exit band covered. For example, x = −3.625 gives (−3.30
                        // + 3.625) / 0.65 = 0.5, so the scale is 0.5.
                        _rate = (_startShowAndHideX.y - transform.position.x) / _showAndHideDis.y;
                        
                        // At or past −3.95, the object is hidden, sent back to x = 3.91, and
                        // returned to the grow-in phase.
                        if (transform.position.x <= _startEndX.y)
                        {
                            _rate = 1;
                            _isShowing = false;
                            transform.position = new Vector3(_startEndX.x, transform.position.y, transform.position.z);
                            _isInveked = false;
                        }
                    }
                }
                else if (transform.position.x > _startShowAndHideX.y)
                {
                    if (!_isInveked)
                    {
                        _isInveked = true;
                    }
                    _rate = (_startShowAndHideX.y - transform.position.x) / _showAndHideDis.y;
                        
                    if (transform.position.x >= _startEndX.y)
                    {
                        _rate = 1;
                        _isShowing = false;
                        transform.position = new Vector3(_startEndX.x, transform.position.y, transform.position.z);
                        _isInveked = false;
                    }
                }

                DoScale(_rate);
            }
            else
            {
                

                if (_isRight)
                {
                    // Inside the entry band. For example, x = 3.52 gives (3.52 − 3.13) / 0.78 =
                    // 0.5, so the scale is 0.5, and x = 3.91 gives 1, so the scale is 0.
                    if (transform.position.x > _startShowAndHideX.x)
                    {
                        _rate = (transform.position.x-_startShowAndHideX.x) / _showAndHideDis.x;
                    }
                    else if(!_isShowing && transform.position.x <= _startShowAndHideX.x)
                    {
                        // Once x reaches 3.13 or less, the object is full size and the phase
                        // switches to showing.
                        _rate = 0;
                        _isShowing = true;
                    }
                }
                else if(transform.position.x < _startShowAndHideX.x)
                {
                    _rate = (transform.position.x - _startShowAndHideX.x) / _showAndHideDis.x;
                }else if(!_isShowing && transform.position.x >= _startShowAndHideX.x)
                {
                    _rate = 0;
                    _isShowing = true;
                }
                
                DoScale(_rate);
            }
        }

        /// <summary>
        /// The scale is 1 − rate, clamped at 0 from below, and applied uniformly. A rate of 0 gives
        /// full size and a rate of 1 or more gives 0.
        /// </summary>
        protected void DoScale(float rate)
        {
            var scale = 1 - rate;
            if (scale < 0)
            {
                scale = 0;
            }
            transform.localScale = Vector3.one * scale;
        }
        protected override void InitFinder()
        {
            base.InitFinder();

            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        { }
    }
    


    /// <summary>
    /// Per-item show settings, keyed by integers 0 to 32.
    /// </summary>
    public class PageItemInfo_0x9e1f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// The constructor fills the table once. Calling SetPageItemInfo again on the same instance
        /// makes Dictionary.Add throw on the first duplicate key.
        /// </summary>
        public PageItemInfo_0x9e1f()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo() {
            PageItemInfo info = null;

            // Every key uses PageItemShowType.缩放. All keys except 28 and 29 use side 中间 with a
            // 0.19 s showDelay.
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(7, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(8, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(9, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(10, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(11, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(12, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(13, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(14, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(15, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(16, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(17, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(18, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(19, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(20, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(21, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(22, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(23, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(24, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(25, info );


            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(26, info );

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(27, info );

            // Key 28 differs: side 无, showDuration set to 0, and showDelay left at its default.
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0};
            pageItemInfoDic.Add(28, info);

            // Key 29 uses side 无 but keeps the 0.19 s showDelay.
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(29, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(30, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(31, info);

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f};
            pageItemInfoDic.Add(32, info);
        }
    }
}
