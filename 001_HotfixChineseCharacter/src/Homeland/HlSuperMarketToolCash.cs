/*
 * Represents one stack of notes or coins that the player clicks or drags into the counter's cash
 * drawer. A press, or a drag that begins without a press, enters the drag state and calls the
 * click-down callback. A release, or the end of a drag, passes the index set by
 * SetDragOnceCallback to the click-up callback. It then turns off the collider and dragging and
 * flies every child into the drawer, with one coroutine per child, each starting 0.1 s after the
 * one before. The once-callback runs after the whole batch has had time to land. StopMoveCor
 * cancels these coroutines and destroys the money objects.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 超市打印机中新生成的现金类
    /// </summary>
    public class HlSuperMarketToolCash : HlSuperMarketToolBaseWidget
    {
        private Action _dragOnceCallBack;
        private Action<int> _clickUpCallBack;
        private Action _clickDownCallBack;
        bool _isMoveInCashier = false;
        private int _cashierNum;//点击钱的时候，记录下当前点击到的现金是第几个（重20开始）

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _moveCor;//钱从柜子里出现的
        private List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID> _moneyMoveList;//起协程用的列表
        private List<Transform> _tempMoveTransList;

        protected HlSuperMarketToolCash(Transform transform) : base(transform)
        {
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
                return;

            // _isClicking records that the press already set up the drag state, so the BeginDrag
            // that follows does not repeat the setup or the callback.
            _isClicking = true;
            SetDragState();
            _clickDownCallBack?.Invoke();
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
                return;
            _isDraging = true;
            // The first BeginDrag after a press only clears _isClicking; this makes the later
            // ClickUp return early and leaves the drop to EndDrag.
            if (_isClicking)
            {
                _isClicking = false;
                return;
            }

            SetDragState();
            _clickDownCallBack?.Invoke();
        }

        protected override void EndDrag(PointerEventData data)
        {
            // EndDrag acts only if BeginDrag passed the interaction check and set _isDraging.
            if (!_isDraging)
            {
                return;
            }
            _isClicking = false;
            _clickUpCallBack?.Invoke(_cashierNum);
            // The collider is switched off so the stack cannot be pressed again while it flies.
            _boxCollider.enabled = false;
            SetIsCanDrag(false);
            RemoveDragState(true);
            MoveInCashier();
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            _isClicking = false;
            _clickUpCallBack?.Invoke(_cashierNum);
            _boxCollider.enabled = false;
            SetIsCanDrag(false);
            RemoveDragState(true);
            MoveInCashier();
        }

        private void MoveInCashier()//手指抬到收银位上方
        {
            _isMoveInCashier = true;
            // A name containing "Coin" selects the coin target position and skips the rotation
            // given to notes.
            var isCoin = transform.name.Contains("Coin");
            var trans = transform;
            int count = trans.childCount;
            // Children are copied out first because FlyInCashPartCor reparents each one, which
            // would shrink childCount and shift the indices of a live loop.
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < count; i++)
            {
                list.Add(trans.GetChild(i));
            }

            FlyInCashPart(list, isCoin);
        }

        void FlyInCashPart(List<Transform> money, bool isCoin)
        {
            _moveCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FlyInCashPartCor(money, isCoin));
        }

        IEnumerator FlyInCashPartCor(List<Transform> money, bool isCoin)
        {
            #region 新表现
            _tempMoveTransList = money;
            _moneyMoveList = new List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID>();
            for (int i = 0; i < money.Count; i++)
            {
                money[i].DOKill();
                money[i].SetParent(_superMarketProxy._cashierWidget._cashDrawer);
                ChineseCharacterUtility.ChangeLayer(money[i], 4);
                // All children share one target in the drawer's local space, so they land on top
                // of each other: coins at (0.25, 0, 0), and notes at (-0.147, 0, 0.035) turned to
                // 90° on X.
                Vector3 targetPos = isCoin ? new Vector3(0.25f, 0f, 0f) : new Vector3(-0.147f, 0f, 0.035f);
                if (!isCoin)
                {
                    money[i].DORotate(new Vector3(90, 0, 0), 0.2f).SetLink(gameObject);
                }
                _moneyMoveList.Add(SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, Move(money[i].transform, targetPos, i, isCoin)));
            }

            // With 3 children this waits 0.5 + 3 × 0.2 = 1.1 s, while the last child's Move ends
            // at 0.5 + 2 × 0.1 = 0.7 s. The wait therefore covers every move before the
            // once-callback fires.
            yield return Coro.Wait(0.5f + money.Count * 0.2f);

            #endregion
            _dragOnceCallBack?.Invoke();
            _isMoveInCashier = false;
        }

        IEnumerator Move(Transform trans, Vector3 targetPos, int num, bool isCoin)
        {
            // Child num starts after num × 0.1 s and lands 0.5 s later. For example, child 2 lands
            // at 0.7 s, and only then does it play its sound and return to layer 0.
            trans.DOLocalMove(targetPos, 0.5f).SetDelay(num * 0.1f).SetLink(gameObject);
            trans.DOScale(Vector3.one, 0.5f).SetDelay(num * 0.1f).SetLink(gameObject);
            yield return Coro.Wait(0.5f + num * 0.1f);
            if (isCoin)
            {
                Audio.Sound.Play(
                    "homelandsupermarket.seg/audio/sound/sfxcgjld07011.ogg");
            }
            else
            {
                Audio.Sound.Play(
                    "homelandsupermarket.seg/audio/sound/sfxcgjld07012.ogg");
            }
            ChineseCharacterUtility.ChangeLayer(trans, 0);
        }

        /// <summary>
        /// 退币跳出时间过长时可调用，去掉协程，强制改变层级
        /// </summary>
        public void StopMoveCor()
        {
            // Coroutines are cancelled only if a flight has started. The destruction below still
            // runs either way, removing children that have not left yet and any money that has
            // already flown.
            if (_moveCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_moveCor);
                _moveCor = null;
                if (_moneyMoveList != null && _moneyMoveList.Count > 0)
                {
                    foreach (var t in _moneyMoveList)
                    {
                        SGlobal.CurrentScene.Coroutine.Remove(t);
                    }
                }

                _moneyMoveList?.Clear();
            }

            if (transform.childCount > 0)
            {
                var childList = new List<GameObject>();
                for (var i = 0; i < transform.childCount; i++)
                {
                    childList.Add(transform.GetChild(i).gameObject);
                }

                for (var i = 0; i < childList.Count; i++)
                {
                    GameObject.Destroy(childList[i].gameObject);
                }
            }
            if (_tempMoveTransList != null && _tempMoveTransList.Count > 0)
            {
                for (var i = 0; i < _tempMoveTransList.Count; i++)
                {
                    // These are the transforms that were reparented into the drawer. Their tweens
                    // are killed and they are hidden at once, because Destroy takes effect only at
                    // the end of the frame.
                    _tempMoveTransList[i].DOKill(false);
                    _tempMoveTransList[i].gameObject.SetActive(false);
                    GameObject.Destroy(_tempMoveTransList[i].gameObject);
                }
            }

            _tempMoveTransList?.Clear();

        }

        public void SetDragOnceCallback(int cashierNum, Action callback, Action<int> clickUpCallBack, Action clickDownCallBack)
        {
            // This must be called before any interaction, since the handlers call the callbacks
            // through ?. and silently skip any that are unset.
            this._cashierNum = cashierNum;
            _dragOnceCallBack = callback;
            _clickUpCallBack = clickUpCallBack;
            _clickDownCallBack = clickDownCallBack;
        }
    }
}
