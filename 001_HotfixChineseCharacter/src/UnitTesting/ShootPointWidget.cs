/*
 * Runs a crosshair that tracks monster and boss colliders inside its trigger and shows whether
 * something is targeted. Show scales it in and starts a coroutine that polls the tracked count
 * every 0.02 s; Hide deactivates it, zeroes its scale, stops that coroutine and clears the tracked
 * list. SetCrossHair switches between the small aiming crosshair and the large continuous-fire
 * one, and in that continuous mode every monster entry also invokes the callback given to Init.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class ShootPointWidget : BaseWidget
    {
        private Transform _bigCrossHair;                                       //持续射击状态的十字条
        private CrossHairWidget _littleCrossHairWidget;                         //瞄准十字条
        private CrossHairWidget _bigCrossHairWidget;                            //持续射击状态十字条
        private CrossHairWidget _curCrossHairWidget;                            //当前十字条

        /// <summary>
        /// Set by Init and invoked only in continuous-fire mode, on each qualifying trigger entry.
        /// </summary>
        private Action<Transform> _hitMonsterCallBack;

        /// <summary>
        /// _monsters and _monsterCount are kept in step by the add, remove and clear helpers; the
        /// polling coroutine reads only the count.
        /// </summary>
        private List<GameObject> _monsters;

        private ILRSCoroutine.CoroutineID _checkShootPointStateCor;
        private int _monsterCount = 0;
        private bool _isInCarnival = false;

        private Tween _tween;
        
        /// <summary>
        /// Owner object passed when the coroutine is added; it is disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        
        protected override void Initialize()
        {
            _refSObject = new SObjectInternal();
            _monsters = new List<GameObject>();

            // Child 0 is the small crosshair and child 1 the large one, so the prefab's child
            // order must match.
            _littleCrossHairWidget = AddWidget<CrossHairWidget>(transform.GetChild(0));
            _littleCrossHairWidget.Init(false);

            _bigCrossHair = transform.GetChild(1);
            _bigCrossHairWidget = AddWidget<CrossHairWidget>(_bigCrossHair);
            _bigCrossHairWidget.Init(true);

            _curCrossHairWidget = _littleCrossHairWidget;
            // Starts hidden with zero scale, and with no polling until Show.
            Hide();

            // Trigger handlers are registered here and removed in OnDispose with the same
            // delegates.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }
        protected override void OnDispose() {
            ((IDisposable)_refSObject)?.Dispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }
        public void Init(Action<Transform> hitMonsterCallBack)
        {
            _hitMonsterCallBack = hitMonsterCallBack;
        }

        private void OnTriggerEnter(object obj)
        {
            Collider collider = (Collider)obj;

            // Case-sensitive substring match on the collider name, so a name such as "Boss" is not
            // tracked.
            if (collider.name.Contains("boss") || collider.name.Contains("monster"))
            {
                // Marks a target at once instead of waiting up to 0.02 s for the next poll.
                _curCrossHairWidget.GetTarget(true);
                //添加怪物到碰撞检测队列
                AddMonsterInShootPoint(collider.gameObject);
                if (_isInCarnival)
                {
                    _hitMonsterCallBack?.Invoke(collider.transform);
                }
            }
        }

        private void OnTriggerExit(object obj)
        {
            // Exit is not filtered by name; removing an untracked object does nothing.
            Collider collider = (Collider)obj;
            //移除碰撞检测队列中的怪物
            RemoveMonsterInShootPoint(collider.gameObject);
        }

        /// <summary>
        /// 进入怪物碰撞检测队列
        /// </summary>
        private void AddMonsterInShootPoint(GameObject monster)
        {
            // The Contains check stops a repeated entry from raising the count twice.
            if (!_monsters.Contains(monster))
            {
                _monsters.Add(monster);
                _monsterCount++;
            }
        }

        /// <summary>
        /// 移除碰撞检测队列
        /// </summary>
        public void RemoveMonsterInShootPoint(GameObject monster)
        {
            if (_monsters.Contains(monster))
            {
                _monsters.Remove(monster);
                _monsterCount--;
            }
        }

        /// <summary>
        /// 清空碰撞检测队列
        /// </summary>
        private void ClearMonsterInShootPoint()
        {
            _monsters.Clear();
            _monsterCount = 0;
        }

        /// <summary>
        /// 检测瞄准状态
        /// </summary>
        private IEnumerator CheckShootPointState()
        {
            Coro.CoroWaiter waitTime = Coro.Wait(0.02f);
            while (true)
            {
                yield return waitTime;
                // A monster leaving is reflected here on the next tick, not in OnTriggerExit.
                _curCrossHairWidget.GetTarget(_monsterCount > 0);
            }
        }

        /// <summary>
        /// 设置持续射击状态
        /// </summary>
        public void SetCrossHair(bool isInCarnival) {
            _isInCarnival = isInCarnival;
            if (isInCarnival){
                _curCrossHairWidget = _bigCrossHairWidget;
                // Killing the running tween keeps a quick toggle from stacking scale tweens; the
                // visible crosshair switches only when the 0.25 s scale finishes, while turning
                // the mode off switches immediately.
                _bigCrossHair.DOKill();
                _bigCrossHair.DOScale(Vector3.one * 0.5f, 0.25f)
                    .OnComplete(() =>
                    {
                        _bigCrossHairWidget.ActiveSwitch(true);
                        _littleCrossHairWidget.ActiveSwitch(false);
                    })
                    .SetLink(gameObject);
            }else{
                _curCrossHairWidget = _littleCrossHairWidget;
                _bigCrossHairWidget.ActiveSwitch(false);
                _littleCrossHairWidget.ActiveSwitch(true);
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            // Scales x and y to 0.5 and leaves z at 1.
            Vector3 endScale = Vector3.one;
            endScale.x = 0.5f;
            endScale.y = 0.5f;
            transform.DOKill();
            transform.DOScale(endScale, 0.5f).SetEase(Ease.OutBounce).SetLink(gameObject);
            // With no current scene the null-conditional skips the coroutine and the stored id
            // becomes its default.
            _checkShootPointStateCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, CheckShootPointState());
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            transform.DOKill();
            transform.localScale = Vector3.zero;

            // Stopping the poll before clearing the list keeps a tick from running on a
            // half-cleared state.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_checkShootPointStateCor);
            ClearMonsterInShootPoint();
        }
        protected ShootPointWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder() {
            base.InitFinder();
        }
    }

}
