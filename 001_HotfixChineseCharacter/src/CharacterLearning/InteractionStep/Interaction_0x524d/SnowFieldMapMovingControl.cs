/*
 * Scrolls a snow-field course by moving one parent toward negative z on each physics step, and
 * chains map segments from per-type pools onto its end. mapTypeList gives the pool for each new
 * segment in order. When a segment's end point passes outLimit, OnMapOut generates the next one
 * while the list lasts and recycles the old one. Speed changes run as a coroutine that tweens
 * moveSpeed and counts time only while isMoving is true; PlayBack cancels it and pushes the parent
 * back. FindOutside and FindPageItem must run before Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Object = System.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class SnowFieldMapMovingControl : BaseWidgetWithSObject
    {
        public Transform MoveParent { get; private set; }

        public ItemPoolWidget[] MapPools { get; private set; }

        public Transform[] DefaultItems { get; private set; }

        public float finalLimit = -60.2f;
        public List<MapOfSnowFieldItem> currentMapItemList = new List<MapOfSnowFieldItem>();

        /// <summary>
        /// Pool index for each generated segment in order; its length caps the number of segments
        /// generated.
        /// </summary>
        public List<int> mapTypeList = new List<int>()
        {
            0, 2, 1, 2, 1, 2, 1, 1, 1
        };

        /// <summary>
        /// Each entry pairs a segment index (x) with a moon group index (y); InitMoonList replaces
        /// the list during Init.
        /// </summary>
        public List<Vector2> moonList = new List<Vector2>();

        public ItemPoolWidget ObstaclePool { get; private set; }

        /// <summary>
        /// Applied per FixedUpdate step rather than per second, since FixedUpdate subtracts it
        /// directly.
        /// </summary>
        public float moveSpeed = 0.04f;
        public float fastMoveSpeed = 0.09f;
        public float fastModeDuration = 1f;
        public float slowMoveSpeed = 0.03f;
        public float slowModeDuration = 0.8f;
        public bool isMoving;
        public float backDis = 1f;
        public float backDuration = 2f;
        public float outLimit = -2.532256f;
        public int currentMapIndex;

        private float _oriSpeed;
        private System.Action _touchLimit;
        /// <summary>
        /// The first this-many segments to go out are handed to the pool at their mapID before they
        /// are recycled.
        /// </summary>
        private int _defaultMapLeftCount;
        private Tween _speedTween;
        private ILRSCoroutine.CoroutineID _speedCor;

        protected SnowFieldMapMovingControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            int num = transform.childCount;
            MapPools = new ItemPoolWidget[num];
            for (int i = 0; i < num; i++)
            {
                MapPools[i] = AddWidget<ItemPoolWidget>(transform.GetChild(i));
                // The first child of each pool's transform is passed to InitPool as its template.
                MapPools[i].InitPool(MapPools[i].transform.GetChild(0).gameObject);
            }
        }

        public void FindOutside(Transform outParent)
        {
            var bushPool = BaseView.FindObject("障碍池", outParent);
            ObstaclePool = AddWidget<ItemPoolWidget>(bushPool.transform);
            ObstaclePool.InitPool(bushPool.transform.GetChild(0).gameObject);
            MoveParent = BaseView.FindObject("移动父物体", outParent).transform;
            // The segment already under the moving parent becomes the first current segment,
            // giving GenerateOneMap an end point to attach to.
            currentMapItemList.Add(AddWidget<MapOfSnowFieldItem>(MoveParent.GetChild(0)));
            currentMapItemList[0].OnInit(ObstaclePool);
        }

        public void FindPageItem(Transform outParent)
        {
            var nums = outParent.childCount;
            DefaultItems = new Transform[nums];
            for (int i = 0; i < nums; i++)
            {
                DefaultItems[i] = outParent.GetChild(i);
            }
        }

        public void Init(Action onTouchLimit)
        {
            InitMoonList();
            for (int i = 0; i < currentMapItemList.Count; i++)
            {
                // The distance so far is the negated parent z; the first segment (i == 0) gets no
                // obstacles.
                currentMapItemList[i].InitMap(outLimit, -MoveParent.position.z, OnMapOut, i != 0);
                currentMapItemList[i].isCheck = true;
            }

            _touchLimit = onTouchLimit;
            _defaultMapLeftCount = currentMapItemList.Count;
            _oriSpeed = moveSpeed;
            for (int i = 0; i < DefaultItems.Length; i++)
            {
                DefaultItems[i].SetParent(MoveParent);
            }
            // Generates the segment for mapTypeList[0] and places it at the end point of the last
            // existing segment.
            GenerateOneMap();
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        private void FixedUpdate()
        {
            if (isMoving)
            {
                // Example: at 0.04 per step, the parent starting at z 0 reaches -60.2 after about
                // 1505 steps.
                MoveParent.position += new Vector3(0f, 0f, -moveSpeed);
                if (MoveParent.position.z <= finalLimit)
                {
                    _touchLimit?.Invoke();
                    // Cleared after the call, so the limit callback fires only once.
                    _touchLimit = null;
                }
            }
        }

        public void SpeedUpAndBack(System.Action cb,bool up = true)
        {
            // Stops any running coroutine and tween first, so only one speed change drives
            // moveSpeed at a time.
            if (_speedCor != null)
            {
                _speedCor.RemoveCor();
            }

            if (_speedTween != null)
            {
                _speedTween.Kill();
            }
            _speedCor = RefSObject.StartCor(PlaySpeedUpAndBack(cb,up));
        }

        public void PlayBack(System.Action cb)
        {
            if (_speedCor != null)
            {
                _speedCor.RemoveCor();
            }

            if (_speedTween != null)
            {
                _speedTween.Kill();
            }
            moveSpeed = _oriSpeed;

            // Backing off stops movement and ends any running speed change, so the original speed
            // is restored.
            isMoving = false;
            // Moves the parent backDis along +z over backDuration; SetLink ties the tween to the
            // parent object's lifetime.
            MoveParent.DOBlendableMoveBy(Vector3.forward * backDis, backDuration).SetEase(Ease.OutCirc)
                .SetLink(MoveParent.gameObject).OnComplete(() =>
                {
                    cb?.Invoke();
                });
        }

        private IEnumerator PlaySpeedUpAndBack(Action cb,bool up = true)
        {
            float moveTo = 0f,duration = 0f;
            if (up)
            {
                moveTo = fastMoveSpeed;
                duration = fastModeDuration;
            }
            else
            {
                moveTo = slowMoveSpeed;
                duration = slowModeDuration;
            }
            float time = 0f;
            // moveSpeed reaches the target over 0.5 s, while the hold timer below advances only
            // while moving, so stopping lengthens the effect.
            _speedTween = DOTween.To(() => moveSpeed, x => moveSpeed = x, moveTo, .5f)
                .SetEase(Ease.OutExpo).SetLink(gameObject);
            while (time < duration)
            {
                if (isMoving)
                {
                    time += Time.deltaTime;
                }

                yield return null;
            }
            // Tweens back to the original speed over 0.6 s, but the callback fires after 0.4 s of
            // moving time, before that tween ends.
            _speedTween = DOTween.To(() => moveSpeed, x => moveSpeed = x, _oriSpeed, .6f)
                .SetEase(Ease.Linear).SetLink(gameObject);
            time = 0f;
            while (time < .4f)
            {
                if (isMoving)
                {
                    time += Time.deltaTime;
                }

                yield return null;
            }
            cb?.Invoke();
        }

        public void PauseSpeedChange()
        {
            // Pauses only the tween; the coroutine's timers depend on isMoving instead.
            if (_speedTween != null)
            {
                _speedTween.Pause();
            }
        }

        public void UnpauseSpeedChange()
        {
            if (_speedTween != null)
            {
                _speedTween.Play();
            }
        }
        
        
        private void OnMapOut(MapOfSnowFieldItem map)
        {
            // Generates a replacement only while mapTypeList has unused entries; after that,
            // segments that go out are removed without replacement.
            if (currentMapIndex < mapTypeList.Count)
            {
                GenerateOneMap();
            }
            if (_defaultMapLeftCount > 0)
            {
                MapPools[map.mapID].AddItem(map);
                _defaultMapLeftCount--;
            }

            map.Recycle();
            currentMapItemList.Remove(map);
        }

        public void GenerateOneMap()
        {
            // Requires currentMapIndex below mapTypeList.Count and at least one current segment to
            // chain from.
            var map = MapPools[mapTypeList[currentMapIndex]].GetItemByType<MapOfSnowFieldItem>();
            map.OnInit(ObstaclePool);
            map.InitMap(outLimit, -MoveParent.position.z, OnMapOut);
            map.SetReady(currentMapItemList[currentMapItemList.Count-1].EndPoint.position, MoveParent);
            for (int i = 0; i < moonList.Count; i++)
            {
                // Example: entry 3 is (2,2), so the segment at index 2 gets moons from group 2,
                // tagged with lane id 4 (entry position plus one).
                if (moonList[i].x == currentMapIndex)
                {
                    map.AddMoon((int)moonList[i].y, i + 1);
                }
            }
            currentMapItemList.Add(map);
            currentMapIndex++;
        }

        public void HideMapOutItem()
        {
            for (int i = 0; i < currentMapItemList.Count; i++)
            {
                currentMapItemList[i].HideOutItem();
            }
        }

        private void InitMoonList()
        {
            moonList = new List<Vector2>()
            {
                Vector2.zero,
                Vector2.one,
                Vector2.right * 2,
                Vector2.one * 2,
                new Vector2(3,1),
                Vector2.right * 4
            };
        }

        public ObstacleForSkiItem GetItemByTransform(Transform trans)
        {
            int num = currentMapItemList.Count;
            // Asks each current segment in order and returns the first match, or null when none
            // has one.
            for (int i = 0; i < num; i++)
            {
                var obstacle = currentMapItemList[i].GetItemByTransform(trans);
                if (obstacle != null)
                {
                    return obstacle;
                }
            }
            return null;
        }
    }
}
