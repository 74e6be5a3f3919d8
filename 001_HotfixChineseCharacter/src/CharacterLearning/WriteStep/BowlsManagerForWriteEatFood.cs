/*
 * Creates and runs the bowls for one write-and-eat-food round, with one bowl for every
 * bowlContainCount strokes. A hidden template bowl is cloned into positions taken from one of
 * three layout parents, chosen by how many bowls are needed. Foods then fill the bowls in order
 * through a shared running count, so each bowl takes bowlContainCount foods before the next one
 * starts. The eat items that delivered food are remembered so one can be picked at random.
 * InitBowls must run before AddFood or GetRandomFoodItem.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class BowlsManagerForWriteEatFood : BaseWidgetWithSObject
    {
        public GameObject OriBowl { get; private set; }
        public Transform CenterPoint { get; private set; }

        public BowlForWriteEatFood[] bowls;
        /// <summary>
        /// Layout parents for one, two and three bowls. The parent at index n-1 has a child for
        /// each of the n bowl positions.
        /// </summary>
        public Transform[] pointParents;

        /// <summary>
        /// Foods added since InitBowls; divided by bowlContainCount, it gives the index of the bowl
        /// being filled.
        /// </summary>
        private int _totalCount;

        public int bowlContainCount = 7;

        private List<EatItemForWriteBase> _eatItemList;

        protected BowlsManagerForWriteEatFood(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            pointParents = new Transform[3];
            for (int i = 0; i < pointParents.Length; i++)
            {
                // Child 0 is skipped, and children 1, 2 and 3 become the layout parents.
                pointParents[i] = transform.GetChild(1 + i);
            }
            // The template stays hidden; only its clones are shown.
            OriBowl.SetActive(false);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriBowl = FindObject("碗", transform);
            CenterPoint = FindObject("碗", transform).transform;
        }

        public void InitBowls(int strokeCount)
        {
            _totalCount = 0;
            ClearBowls();
            // Ceiling division: with 7 per bowl, 14 strokes give 2 bowls and 15 give 3.
            // strokeCount must be between 1 and three times bowlContainCount, because there are
            // three layout parents.
            bowls = new BowlForWriteEatFood[strokeCount / bowlContainCount + (strokeCount % bowlContainCount == 0 ? 0 : 1)];
            Vector3 borwlPos = Vector3.zero;
            var tf = pointParents[bowls.Length - 1];
            for (int i = 0; i < bowls.Length; i++)
            {
                // Each clone is parented to this transform, registered as a child widget, and
                // moved to the matching child of the chosen layout.
                var b = AddWidget<BowlForWriteEatFood>(UnityEngine.Object.Instantiate(OriBowl, transform).transform);
                b.gameObject.SetActive(true);
                borwlPos = tf.GetChild(i).position;
                b.SetPos(borwlPos);
                b.InitBowl();
                bowls[i] = b;
            }
            _eatItemList = new List<EatItemForWriteBase>();
        }

        public void ClearBowls()
        {
            if (bowls != null)
            {
                for (int i = 0; i < bowls.Length; i++)
                {
                    // Each widget is disposed before its clone is destroyed immediately, so the
                    // old bowls are gone before InitBowls makes new ones.
                    bowls[i].Dispose(false);
                    UnityEngine.Object.DestroyImmediate(bowls[i].gameObject);
                }
            }
            bowls = null;
        }

        public void ShowBowls()
        {
            if (bowls == null) return;
            for (int i = 0; i < bowls.Length; i++)
            {
                // Staggered by 0.15 s per bowl, so the third bowl starts popping in at 0.3 s.
                bowls[i].Show(i * 0.15f);
            }
        }

        /// <summary>
        /// 获取当前要拿的碗
        /// </summary>
        public BowlForWriteEatFood GetBowl()
        {
            if (bowls != null)
            {
                // With 7 per bowl and 9 foods added, this returns bowl index 1, the second bowl.
                return bowls[_totalCount / bowlContainCount];
            }
            return null;
        }

        /// <summary>
        /// 添加食物
        /// </summary>
        public void AddFood(GameObject f, EatItemForWriteBase e)
        {
            // The food goes into the current bowl before the count moves on, so the eighth food
            // (count 7) lands in bowl 1.
            bowls[_totalCount / bowlContainCount].AddFood(f);
            _totalCount++;
            // Null and repeated items are skipped, so each eat item counts once in the random
            // pick.
            if (e != null && !_eatItemList.Contains(e))
            {
                _eatItemList.Add(e);
            }
        }

        public EatItemForWriteBase GetRandomFoodItem()
        {
            // Each distinct item is equally likely, since the upper bound of the integer Range is
            // exclusive; the list must not be empty.
            return _eatItemList[UnityEngine.Random.Range(0, _eatItemList.Count)];
        }

        public void SetLayer(int layer)
        {
            // Does nothing before InitBowls has created bowls.
            if (bowls == null) return;
            for (int i = 0; i < bowls.Length; i++)
            {
                bowls[i].transform.ChangeLayer(layer);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
