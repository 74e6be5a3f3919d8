/*
 * A vertical scrolling panel moved between two local Y bounds by an up button and a down button.
 * InitDragPanelData must run first: it stores the bounds, collapses both buttons and hooks their
 * pointer down and up events. A press starts a coroutine that moves the panel every frame after a
 * 0.1 second hold. A release stops it, and a quick tap instead steps the panel one unit with a
 * short tween. CheckShowButton hides whichever button points past a bound, while ShowButton and
 * HideButton only animate the buttons' scale. _isCanDrag gates all button input, and _clickType
 * lets a focus or pause callback release a held button.
 */
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using UGUIProxies = ILRuntime.Redstone.UGUIProxies;
using Ease = DG.Tweening.Ease;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 房间装饰拖拽面板Widget
    /// </summary>
    public class HlHouseFurnitureDragPanelWidget : BaseWidget
    {
        /// <summary>
        /// 上按钮transfrom
        /// </summary>
        private Transform _topBtn;
        /// <summary>
        /// 下按钮transform
        /// </summary>
        private Transform _bottomBtn;
        /// <summary>
        /// 上按钮的原始scale
        /// </summary>
        private Vector3 _topOriScale;
        /// <summary>
        /// 下按钮的原始scale
        /// </summary>
        private Vector3 _bottomOriScale;
        /// <summary>
        /// 最小位置的localPosY
        /// </summary>
        private float _minLocalPosY;
        /// <summary>
        /// 最大位置的localPosY
        /// </summary>
        private float _maxLocalPosY;
        /// <summary>
        /// 临时位置变量
        /// </summary>
        private Vector3 _localPos;
        /// <summary>
        /// 是否可以拖拽
        /// </summary>
        private bool _isCanDrag;
        /// <summary>
        /// 是否正在长按移动中
        /// </summary>
        private bool _isInDowningMove;
        /// <summary>
        /// 长按类型 0是没有点击 1上按钮 2下按钮
        /// </summary>
        private int _clickType;
        /// <summary>
        /// 上按钮按下数据
        /// </summary>
        private UGUIProxies.UGUIEventHandleData _topBtnDownData;
        /// <summary>
        /// 上按钮抬起数据
        /// </summary>
        private UGUIProxies.UGUIEventHandleData _topBtnUpData;
        /// <summary>
        /// 下按钮按下数据
        /// </summary>
        private UGUIProxies.UGUIEventHandleData _bottomBtnDownData;
        /// <summary>
        /// 下按钮抬起数据
        /// </summary>
        private UGUIProxies.UGUIEventHandleData _bottomBtnUpData;
        /// <summary>
        /// 计时器
        /// </summary>
        private CoroutineID _autoMoveCor;

        /// <summary>
        /// 是否是自动展示
        /// </summary>
        private bool _isAutoShow;

        /// <summary>
        /// 初始]化拖拽面板
        /// </summary>
        /// <param name="minLocalPosY"></param>
        /// <param name="maxLocalPosY"></param>
        /// <param name="upBtn"></param>
        /// <param name="downBtn"></param>
        public void InitDragPanelData(float minLocalPosY, float maxLocalPosY, Transform upBtn, Transform downBtn)
        {
            // Later methods clamp every move to this range, so min is expected to be no greater
            // than max.
            _minLocalPosY = minLocalPosY;
            _maxLocalPosY = maxLocalPosY;
            _topBtn = upBtn;
            _bottomBtn = downBtn;
            // The original scales are cached before the buttons collapse to zero, because
            // ShowButton and the press pulse scale back to these values.
            _topOriScale = _topBtn.localScale;
            _topBtn.localScale = Vector3.zero;
            _bottomOriScale = _bottomBtn.localScale;
            _bottomBtn.localScale = Vector3.zero;
            // The top button starts inactive; CheckShowButton later turns it on once the panel is
            // above the minimum.
            _topBtn.gameObject.SetActive(false);
            //上按钮
            _topBtnDownData = new UGUIProxies.UGUIEventHandleData(UGUIProxies.UGUIEventName.PointDown, TopBtnDown);
            // The handle data objects are kept in fields so that OnDispose can unregister exactly
            // the instances registered here.
            _topBtnUpData = new UGUIProxies.UGUIEventHandleData(UGUIProxies.UGUIEventName.PointUp, TopBtnUp);
            _topBtn.gameObject.HandleUGUIEvent(_topBtnDownData);
            _topBtn.gameObject.HandleUGUIEvent(_topBtnUpData);
            //下按钮
            _bottomBtnDownData = new UGUIProxies.UGUIEventHandleData(UGUIProxies.UGUIEventName.PointDown, BottomBtnDown);
            _bottomBtnUpData = new UGUIProxies.UGUIEventHandleData(UGUIProxies.UGUIEventName.PointUp, BottomBtnUp);
            _bottomBtn.gameObject.HandleUGUIEvent(_bottomBtnDownData);
            _bottomBtn.gameObject.HandleUGUIEvent(_bottomBtnUpData);
        }

        /// <summary>
        /// 检查上下按钮的显隐
        /// </summary>
        public void CheckShowButton()
        {
            // Each button is hidden when the panel sits on the bound that button moves toward. For
            // example, with min 0 and max 3, at y 0 the top button hides and the bottom button
            // shows; at y 3 it is the other way round.
            if (transform.localPosition.y <= _minLocalPosY)
            {
                _topBtn.gameObject.SetActive(false);
            }
            else
            {
                _topBtn.gameObject.SetActive(true);
            }
            if (transform.localPosition.y >= _maxLocalPosY)
            {
                _bottomBtn.gameObject.SetActive(false);
            }
            else
            {
                _bottomBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 上按钮按下
        /// </summary>
        /// <param name="data"></param>
        private void TopBtnDown(UnityEngine.EventSystems.PointerEventData data)
        {
            // While dragging is disabled the press is ignored entirely, so no sound, pulse or
            // coroutine happens.
            if (!_isCanDrag) return;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");

            _topBtn.DOKill();
            // The press feedback grows the button to 1.1 times its cached scale over 0.125
            // seconds; the matching release tween returns it.
            _topBtn.DOScale(_topOriScale * 1.1f, 0.125f).SetLink(_topBtn.gameObject).SetEase(Ease.OutQuad);

            // Recording which button is held lets ApplicationFocus release it when the app loses
            // focus.
            _clickType = 1;

            // Removing the coroutine here does not null the field; the new coroutine id replaces it.
            if (_autoMoveCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_autoMoveCor);
            }
            // The coroutine is added to the current scene's scheduler, and its id is kept so the
            // release handler can stop it.
            _autoMoveCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AutoMoveCor(true));
        }

        /// <summary>
        /// 上按钮抬起
        /// </summary>
        /// <param name="data"></param>
        private void TopBtnUp(UnityEngine.EventSystems.PointerEventData data)
        {
            // A release while dragging is disabled is also ignored, so _clickType and the
            // coroutine keep their state until SetIsCanDrag stops it.
            if (!_isCanDrag) return;
            _topBtn.DOKill();
            _topBtn.DOScale(_topOriScale, 0.125f).SetLink(_topBtn.gameObject).SetEase(Ease.OutQuad);

            _clickType = 0;
            // Removing the coroutine stops its per-frame loop; _isInDowningMove is reset
            // separately below.
            SGlobal.CurrentScene.Coroutine.Remove(_autoMoveCor);
            _autoMoveCor = null;
            // _isInDowningMove is only set after the coroutine's 0.1 second wait. A release before
            // then counts as a tap and steps one unit instead of leaving the panel where it is.
            if (!_isInDowningMove)
            {
                AutoMoveOnePage(true);

                return;
            }

            // After a hold, the panel stopped wherever the finger lifted, so the button visibility
            // is refreshed for that position.
            CheckShowButton();
            _isInDowningMove = false;
        }

        /// <summary>
        /// 下按钮按下
        /// </summary>
        /// <param name="data"></param>
        private void BottomBtnDown(UnityEngine.EventSystems.PointerEventData data)
        {
            // Mirrors TopBtnDown, but _clickType 2 and the coroutine moves toward the maximum.
            if (!_isCanDrag) return;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");

            _bottomBtn.DOKill();
            _bottomBtn.DOScale(_bottomOriScale * 1.1f, 0.125f).SetLink(_bottomBtn.gameObject).SetEase(Ease.OutQuad);

            _clickType = 2;

            if (_autoMoveCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_autoMoveCor);
            }
            _autoMoveCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, AutoMoveCor(false));
        }

        /// <summary>
        /// 下按钮抬起
        /// </summary>
        /// <param name="data"></param>
        private void BottomBtnUp(UnityEngine.EventSystems.PointerEventData data)
        {
            // Mirrors TopBtnUp, stepping toward the maximum on a tap.
            if (!_isCanDrag) return;
            _bottomBtn.DOKill();
            _bottomBtn.DOScale(_bottomOriScale, 0.125f).SetLink(_bottomBtn.gameObject).SetEase(Ease.OutQuad);

            _clickType = 0;
            SGlobal.CurrentScene.Coroutine.Remove(_autoMoveCor);
            _autoMoveCor = null;
            if (!_isInDowningMove)
            {
                AutoMoveOnePage(false);

                return;
            }
            CheckShowButton();
            _isInDowningMove = false;
        }

        /// <summary>
        /// 自动移动协程
        /// </summary>
        /// <param name="isUp"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator AutoMoveCor(bool isUp)
        {
            // The up direction decreases local Y, so the up button drives the panel toward
            // _minLocalPosY.
            var angle = 1f;
            if (isUp)
            {
                angle = -1f;
            }
            // Any running page-step tween is killed so it does not fight the per-frame position
            // writes below.
            transform.DOKill();

            _localPos = transform.localPosition;

            // This short delay is what separates a tap from a hold in the release handlers.
            yield return Coro.Wait(0.1f);
            _isInDowningMove = true;
            // The loop has no exit of its own; it ends when a release or SetIsCanDrag removes the
            // coroutine.
            while (_isInDowningMove)
            {
                // Speed is _changeDeltaRef units per second. For example, with 1 and a 0.0167
                // second frame the panel moves about 0.0167 units per frame, or 1 unit per second.
                _localPos.y += Time.deltaTime * (_changeDeltaRef * angle);
                // Clamping keeps a long hold from pushing the panel past either bound; it simply
                // stops at the edge.
                _localPos.y = Mathf.Clamp(_localPos.y, _minLocalPosY, _maxLocalPosY);
                transform.localPosition = _localPos;
                CheckShowButton();
                yield return null;
            }
        }

        /// <summary>
        /// 自动移动加减一页
        /// </summary>
        /// <param name="isUp"></param>
        private void AutoMoveOnePage(bool isUp)
        {
            var change = 1f;
            if (isUp)
            {
                change = -1f;
            }

            // One tap moves one local unit. For example, with min 0 and y 0.5, an up tap gives
            // -0.5, which clamps to 0.
            _localPos = transform.localPosition;
            _localPos.y += (1 * change);
            _localPos.y = Mathf.Clamp(_localPos.y, _minLocalPosY, _maxLocalPosY);

            // Passing true completes any running tween to its end value before the new 0.2 second
            // linear move starts.
            transform.DOKill(true);
            transform.DOLocalMove(_localPos, 0.2f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Buttons are refreshed only when the move finishes, so they change at the final
                // position.
                CheckShowButton();
            });
        }

        /// <summary>
        /// 释放
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // This unregisters ApplicationFocus from the application pause event on the widget's
            // own object.
            if (gameObject != null)
            {
                gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
            }

            // The null checks cover disposal when InitDragPanelData never ran, which leaves both
            // button fields null.
            if (_topBtn != null)
            {
                _topBtn.gameObject.UnHandleUGUIEvent(_topBtnDownData);
                _topBtn.gameObject.UnHandleUGUIEvent(_topBtnUpData);
            }

            if (_bottomBtn != null)
            {
                _bottomBtn.gameObject.UnHandleUGUIEvent(_bottomBtnDownData);
                _bottomBtn.gameObject.UnHandleUGUIEvent(_bottomBtnUpData);
            }
        }

        /// <summary>
        /// 外部来设置是否可以拖拽
        /// </summary>
        /// <param name="isCanDrag"></param>
        public void SetIsCanDrag(bool isCanDrag)
        {
            _isCanDrag = isCanDrag;
            // Changing the flag either way stops any hold-move coroutine, so a held button cannot
            // keep moving the panel.
            if (_autoMoveCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_autoMoveCor);
                _autoMoveCor = null;
            }
            if (_isCanDrag)
            {
                // On enabling, visibility is recomputed, because the panel may have been moved
                // while input was off.
                CheckShowButton();
            }
        }

        /// <summary>
        /// 展示按钮
        /// </summary>
        public void ShowButton()
        {
            // Only scale is animated here; whether each button is active is still decided by
            // CheckShowButton.
            _topBtn.DOKill();
            _topBtn.DOScale(_topOriScale, 0.125f).SetLink(_topBtn.gameObject).SetEase(Ease.OutQuad);
            _bottomBtn.DOKill();
            _bottomBtn.DOScale(_bottomOriScale, 0.125f).SetLink(_bottomBtn.gameObject).SetEase(Ease.OutQuad);
        }

        /// <summary>
        /// 隐藏按钮
        /// </summary>
        public void HideButton()
        {
            _topBtn.DOKill();
            // HideButton shrinks the buttons without deactivating them, so ShowButton can bring
            // them back from the cached scales.
            _topBtn.DOScale(0f, 0.125f).SetLink(_topBtn.gameObject);
            _bottomBtn.DOKill();
            _bottomBtn.DOScale(0f, 0.125f).SetLink(_bottomBtn.gameObject);
        }

        /// <summary>
        /// 设置当前面板位置
        /// </summary>
        /// <param name="posY"></param>
        /// <param name="time"></param>
        public float SetCurrentPanelPos(float posY, float time = 0f)
        {
            // Returning 0 when the panel is already at posY tells the caller there is nothing to
            // wait for; otherwise it returns the tween's duration.
            if (posY == transform.localPosition.y) return 0f;
            // With the default time of 0 the move happens immediately through the tween rather
            // than being animated.
            transform.DOLocalMoveY(posY, time).SetLink(gameObject);
            return time;
        }
        
        /// <summary>
        /// 设置在原始位置上
        /// </summary>
        public void SetOriPos(bool isShowBottomButton = false)
        {
            // The bottom button is forced active only when asked, since the panel is placed at the
            // minimum where nothing is above.
            if (isShowBottomButton)
            {
                _bottomBtn.gameObject.SetActive(true);
            }
            _topBtn.gameObject.SetActive(false);
            
            _localPos = transform.localPosition;
            // The panel snaps to the minimum without a tween and without calling CheckShowButton.
            _localPos.y = _minLocalPosY;
            transform.localPosition = _localPos;
        }
        
        /// <summary>
        /// 自动展示清洗工具
        /// </summary>
        public void AutoShowWashTool(System.Action action)
        {
            _isAutoShow = true;
            // The panel waits 0.3 seconds, slides to the maximum over 0.8 seconds, then returns to
            // the minimum over 0.6 seconds, about 1.7 seconds in all.
            transform.DOLocalMoveY(_maxLocalPosY, 0.8f).SetDelay(0.3f).SetLink(gameObject).OnComplete(() =>
            {
                transform.DOLocalMoveY(_minLocalPosY, 0.6f).SetLink(gameObject).OnComplete(() =>
                {
                    _isAutoShow = false;
                    // The callback runs only after both moves finish and the flag is cleared, and
                    // a null action is allowed.
                    action?.Invoke();
                });
            });
        }

        /// <summary>
        /// 程序焦点处理
        /// </summary>
        private void ApplicationFocus(object b)
        {
            // A synthetic pointer event releases the held button, so a hold does not keep moving
            // the panel after focus returns; with _clickType 0 nothing happens.
            if (_clickType == 1)
            {
                TopBtnUp(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            }
            else if (_clickType == 2)
            {
                BottomBtnUp(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            }
        }

        /// <summary>
        /// 设置隐藏高度
        /// </summary>
        public void SetHideLevelCount(int hideCount, float deltaCount)
        {
            // The maximum shrinks by hideCount times deltaCount, and repeated calls add up. For
            // example, max 5 with 2 and 1.5 becomes 2.
            _maxLocalPosY -= hideCount * deltaCount;
        }

        /// <summary>
        /// 改变速率参考
        /// </summary>
        private float _changeDeltaRef = 1f;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="transform"></param>
        protected HlHouseFurnitureDragPanelWidget(Transform transform) : base(transform)
        {
        }
    }
}
