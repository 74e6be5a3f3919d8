/*
 * Spawns pooled little fish and steers them around a big fish. Textures load asynchronously at
 * initialization. Init then gathers spawn points and roaming points from named children and
 * creates the pool. Each spawned fish gets a texture by a cycling index, a spawn point and a first
 * roaming point. A fish calls back when it reaches a target, and the next point is picked then. It
 * also calls back when eaten, and then it is reported, recycled and dropped from fishList, which
 * the point search and CheckLittleFish read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class LittleFishManager : BaseWidgetWithSObject
    {
        public ItemPoolWidget littleFishPool;

        private BigFishControl _bigFish;
        private Action<LittleFishControl> _eatOneFish;

        protected LittleFishManager(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            LoadFishTex();
        }

        private async void LoadFishTex()
        {
            // SuppressCancellationThrow returns a tuple whose Item2 holds the three load results
            // in the order they are listed.
            var resList = (await UniTask.WhenAll
            (
                AppCore.Res.LoadAsync<Texture>("z_0x9c7c.seg/texture/littlefish1.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x9c7c.seg/texture/littlefish2.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x9c7c.seg/texture/littlefish3.jpg", Token).AsUniTask()
            ).SuppressCancellationThrow()).Item2;

            if (IsDisposed)
                return;

            for (int i = 0; i < resList.Length; i++)
            {
                // Textures are added in file order, so colorID i refers to the i-th file.
                fishTexList.Add(resList[i].Result);
            }
        }

        private int _fishTexIndex;
        private int _generatePointIndex;

        public List<Transform> generatePointList = new List<Transform>();

        public List<Transform> littleFishPointList = new List<Transform>();

        public List<Texture> fishTexList = new List<Texture>();

        public bool isNeedGuide = true;

        public void Init(BigFishControl bigFish, Action<LittleFishControl> eatOneFish)
        {
            _bigFish = bigFish;
            _eatOneFish = eatOneFish;
            // The start index is random among the textures loaded when Init runs. Spawning wraps
            // the index to 0 at the end of the list: with 3 textures and a start of 2, the fish
            // get 2, 0, 1, 2.
            _fishTexIndex = UnityEngine.Random.Range(0, fishTexList.Count);
            Transform trans = BaseView.FindObject("小鱼生成点", transform).transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                generatePointList.Add(trans.GetChild(i));
            }
            trans = BaseView.FindObject("鱼活动点", transform).transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                littleFishPointList.Add(trans.GetChild(i));
            }

            littleFishPool = AddWidget<ItemPoolWidget>(transform.GetChild(0));
        }

        public List<LittleFishControl> fishList = new List<LittleFishControl>();

        public void GenerateFish(int count)
        {
            ChineseCharacterUtility.StartCor(RefSObject, GenerateFishOneByOne(count));
        }

        public IEnumerator GenerateFishOneByOne(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (_fishTexIndex >= fishTexList.Count)
                {
                    _fishTexIndex = 0;
                }

                var generator = GetGeneratePoint();

                // The index moves on after each pick, so the next scan starts past the point just
                // used.
                _generatePointIndex++;
                var fish = littleFishPool.GetItemByType<LittleFishControl>();
                fish.colorID = _fishTexIndex;               
                fish.InitFish(fishTexList[_fishTexIndex], _bigFish.BigFish, generator.position, OnReachToTargePos, OnGetEat);
                fish.isGuideFish = isNeedGuide;
                // The first target avoids the fish's own spawn position, so the fish swims out.
                fish.GetOut(GetPoint(fish.FishTrans.position).position);
                fishList.Add(fish);
                _fishTexIndex++;

                yield return Coro.Wait(0.25f);
            }
        }

        public Transform GetGeneratePoint()
        {
            if (isNeedGuide)
            {
                //生成位置第1个伸手范围外
                return generatePointList[0];
            }

            //生成位置不伸手
            if (_generatePointIndex >= generatePointList.Count)
            {
                // Past the end, the list is reordered but the index is not reset, so the scan
                // finds nothing and the null branch below resets the index to 0.
                generatePointList.OutOfOrder();
            }
            var point = GetNextGeneragePoint();
            // If no point between the index and the end is more than 1.5 from the big fish, the
            // list is reordered and scanned from 0. That scan can still return null if every point
            // is that close.
            if (point == null)
            {
                generatePointList.OutOfOrder();
                _generatePointIndex = 0;
                return GetNextGeneragePoint();
            }

            return point;
        }

        private Transform GetNextGeneragePoint()
        {
            // The scan takes the first point more than 1.5 from the big fish. Example: with index
            // 2, point 2 at distance 1.0 and point 3 at 2.0, the index becomes 3 and point 3 is
            // returned.
            for (int i = _generatePointIndex; i < generatePointList.Count; i++)
            {
                if (Vector3.Distance(generatePointList[i].position, _bigFish.BigFish.position) > 1.5f)
                {
                    _generatePointIndex = i;
                    return generatePointList[_generatePointIndex];
                }
            }

            return null;
        }

        /// <summary>
        /// Skips points within 0.05 of any live fish and returns the first remaining point that is
        /// not on the big fish. If none qualifies, it falls back to the first point after
        /// reordering.
        /// </summary>
        public Transform GetPoint()
        {
            littleFishPointList.OutOfOrder();
            for (int i = 0; i < littleFishPointList.Count; i++)
            {
                bool equal = false;
                for (int j = 0; j < fishList.Count; j++)
                {
                    if (Vector3.Distance(littleFishPointList[i].position, fishList[j].FishTrans.position) < 0.05f)
                    {
                        equal = true;
                        break;
                    }
                }

                if (equal)
                {
                    continue;
                }

                if (Vector3.Distance(littleFishPointList[i].position, _bigFish.BigFish.position) > 0.05f)
                {
                    return littleFishPointList[i];
                }
            }

            return littleFishPointList[0];
        }

        public Transform GetPoint(Vector3 avoidPos)
        {
            littleFishPointList.OutOfOrder();
            for (int i = 0; i < littleFishPointList.Count; i++)
            {
                if (Vector3.Distance(littleFishPointList[i].position, avoidPos) > 0.05f)
                {
                    return littleFishPointList[i];
                }
            }

            return littleFishPointList[0];
        }

        public Transform GetPoint(Vector3 avoidPos, Vector3 dir)
        {
            littleFishPointList.OutOfOrder();
            // The plane passes through avoidPos with dir as its normal, and GetSide is true on the
            // side dir points to. With dir running from the big fish to the fish, only points
            // beyond the fish, away from the big fish, qualify.
            var plane = new Plane(dir, avoidPos);
            for (int i = 0; i < littleFishPointList.Count; i++)
            {
                if (Vector3.Distance(littleFishPointList[i].position, avoidPos) > 0.05f)
                {
                    if (plane.GetSide(littleFishPointList[i].position))
                    {
                        return littleFishPointList[i];
                    }
                }
            }

            return littleFishPointList[0];
        }

        private void OnFishGetOut(LittleFishControl fish)
        {
            //给小鱼派发新目标，不然会在第三个点傻转
            fish.SetTarget(GetPoint(fish.FishTrans.position).position);
        }

        private void OnGetEat(LittleFishControl fish)
        {
            // The callback runs before Recycle and before removal, so it can still find the fish
            // in fishList.
            _eatOneFish?.Invoke(fish);
            fish.Recycle();
            fishList.Remove(fish);
        }

        private void OnReachToTargePos(LittleFishControl fish, bool avoidBigFish)
        {
            if (avoidBigFish)
            {
                fish.SetTarget(GetPoint(fish.FishTrans.position, (fish.FishTrans.position - _bigFish.BigFish.position)).position);
            }
            else
            {
                fish.SetTarget(GetPoint(fish.FishTrans.position).position);
            }
        }

        /// <summary>
        /// 检查某个鱼对象是否是小鱼
        /// </summary>
        public LittleFishControl CheckLittleFish(Transform t)
        {
            // Matching is by reference on each fish's own transform, so a child transform of a
            // fish returns null.
            for (int i = 0; i < fishList.Count; i++)
            {
                if (t == fishList[i].transform)
                {
                    return fishList[i];
                }
            }

            return null;
        }
    }
}
