/*
 * Spawns falling sun items from a pool and runs a looping coroutine that paces the spawns by a
 * list of rules. Each new sun is aimed to the opposite side of a band around the previous one.
 * Rule 0 keeps spawning until enough suns have been touched; the later rules spawn a fixed count.
 * Each pooled sun gets OnHitSun as its touch callback and RemoveSunItem as its recycle callback,
 * so _items holds only live suns and _hitCount counts touches. InitGenerator should run before
 * spawning so the callback and the band are set.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class LittleSunGenerator : BaseWidgetWithSObject
    {
        public Transform GeneratePoint { get; private set; }
        /// <summary>
        /// Genrate reads interval from every entry and targetCount from entries 0 and 1 only;
        /// GenerateOne always uses entry 0's speed.
        /// </summary>
        public List<GenerateSunRule> rulse = new List<GenerateSunRule>();
        public ItemPoolWidget sunPool;
        public Vector2 generateRange = new Vector2(0f, 0f);
        public float forbidDis = 1.0f;
        private Vector2 _forbidRange;
        /// <summary>
        /// Picks the side of _forbidRange for the next spawn: true draws from generateRange.x up to
        /// the band's left edge, false from its right edge up to generateRange.y.
        /// </summary>
        public bool dirFlag;
        private Action<LittleSunItem> _touchCallback;
        private List<LittleSunItem> _items = new List<LittleSunItem>();

        private ILRSCoroutine.CoroutineID _generateCor;
        private bool _canChangeToNewRule;
        private int _hitCount;

        protected LittleSunGenerator(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GeneratePoint = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            sunPool = AddWidget<ItemPoolWidget>(transform);
        }

        public void InitGenerator(Action<LittleSunItem> touchCallback)
        {
            _touchCallback = touchCallback;
            _forbidRange = Vector2.zero;
        }

        public LittleSunItem GenerateOne()                          // 每一次生成一颗小太阳
        {
            LittleSunItem item = sunPool.GetItemByType<LittleSunItem>();
            item.Init(OnHitSun);
            item.isInteractable = true;
            item.AddRecycleCallback(RemoveSunItem);

            // Example with generateRange (-3, 3), forbidDis 1, _forbidRange (0, 0) and dirFlag
            // true: rangex comes from [-3, 0), say -2.5, and the direction is (-2.5, -1, 0)
            // normalized.
            var rangex = dirFlag ? UnityEngine.Random.Range(generateRange.x, _forbidRange.x) : UnityEngine.Random.Range(_forbidRange.y, generateRange.y);
            var v = new Vector3(rangex, -1.0f, 0).normalized;
            item.transform.localScale = Vector3.one;
            item.Shoot(GeneratePoint.position, v * rulse[0].speed);
            _items.Add(item);
            // Continuing: l = -3.5 clamps to -3 and sets dirFlag true, and r = -1.5, so the band
            // is (-3, -1.5). The flip below makes dirFlag false, so the next sun comes from [-1.5,
            // 3). Touching an edge forces the next spawn to the other side. If both edges clamp,
            // the r branch's value is the one that gets flipped.
            float l = rangex - forbidDis;
            if (l < generateRange.x)
            {
                l = generateRange.x;
                dirFlag = true;
            }
            float r = rangex + forbidDis;
            if (r > generateRange.y)
            {
                r = generateRange.y;
                dirFlag = false;
            }

            _forbidRange = new Vector2(l, r);
            dirFlag = !dirFlag;
            return item;
        }

        public void StopSunMove()               // 停止所有小太阳运动
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].isShot = false;
            }
        }

        public LittleSunItem StopOneSunMove()               // 停止一个小太阳运动
        {
            if (_items.Count > 0)
            {
                // Takes the middle sun, e.g. index 2 of 5. If that sun can't be touched, index 1
                // is stopped and returned without a check. A single untouchable sun gives null.
                int index = _items.Count / 2;
                if (_items[index].isInteractable && _items[index].isTouchable)
                {
                    _items[index].isShot = false;
                    return _items[index];
                }

                index--;
                if (index >= 0)
                {                
                    _items[index].isShot = false;
                    return _items[index];
                }
            }
            return null;
        }

        public void StartGenerate()
        {
            StopGenerate();
            if (rulse.Count == 0)
            {
                return;
            }
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, Genrate());
        }

        IEnumerator Genrate()
        {
            bool isShowingBird = false;
            while (true)
            {
                for (int i = 0; i < rulse.Count; i++)
                {
                    #region 显示燕子/隐藏燕子

                    if (i == 1)
                    {
                        if (!isShowingBird)
                        {
                            #region 显示燕子

                            isShowingBird = true;

                            #endregion
                        }
                    }
                    else
                    {
                        isShowingBird = false;
                    }

                    #endregion

                    // The condition is checked only after the wait, so every rule spawns at least
                    // one sun.
                    _canChangeToNewRule = true;
                    var j = 0;
                    while (_canChangeToNewRule)
                    {
                        GenerateOne();

                        yield return Coro.Wait(rulse[i].interval);
                        if (i == 0)
                        {
                            // Only the other branch resets _hitCount. With a single rule, once the
                            // target is met, each pass of the outer loop spawns exactly one sun.
                            _canChangeToNewRule = _hitCount < rulse[0].targetCount;
                        }
                        else
                        {
                            // Every rule after the first uses rulse[1].targetCount and spawns
                            // targetCount + 1 suns, because j is compared before it is
                            // incremented; e.g. targetCount 3 spawns at j = 0..3.
                            _hitCount = 0;
                            _canChangeToNewRule = j < rulse[1].targetCount;
                        }
                        yield return null;
                        j++;
                    }

                    yield return null;
                }

                yield return null;
            }
        }

        public void StopGenerate()
        {
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }
        }

        /// <summary>
        /// This sun is not interactable and has no touch callback, so touching it never raises
        /// _hitCount, though _items still tracks it until it is recycled.
        /// </summary>
        public void GenerateOneSun(Vector3 speed, bool showDragEffect = false)
        {
            LittleSunItem item = sunPool.GetItemByType<LittleSunItem>();
            item.Init(null);
            item.isInteractable = false;
            item.AddRecycleCallback(RemoveSunItem);

            item.transform.localScale = Vector3.one;
            item.Shoot(GeneratePoint.position, speed, showDragEffect);
            _items.Add(item);
        }

        private void OnHitSun(LittleSunItem sun)        // 点击小太阳的回调
        {
            _hitCount++;
            _touchCallback?.Invoke(sun);
        }

        public void RemoveSunItem(ItemInPoolBaseWidget item)
        {
            _items.Remove(item as LittleSunItem);
        }

        public void HideAllSuns()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                // FadeOff recycles only when its fade ends, so _items does not shrink during this
                // loop.
                _items[i].FadeOff();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }


    }
}
