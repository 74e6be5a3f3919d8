/*
 * Builds and tracks the row of bowls that receive fished items, with one bowl for each
 * bowlContainCount strokes. InitBowls clones the hidden template bowl for each needed bowl and
 * places the clones at the children of a layout chosen by the bowl count. ShowBowls then pops them
 * in one after another. A shared running count, _totalCount, selects the current bowl in GetBowl,
 * GetBowlPoint and AddFood, so items fill bowl 0 first, then bowl 1, and so on. AddFood is the
 * only method that advances that count.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class BowlsManagerForWrite : BaseWidgetWithSObject
    {
        #region properties

        public GameObject OriBowl { get; private set; }

        public Transform CenterPoint { get; private set; }

        public BowlForWrite[] bowls;

        /// <summary>
        /// Items per bowl before the next bowl is used.
        /// </summary>
        public int bowlContainCount = 7;

        #region all

        /// <summary>
        /// Items added since the last InitBowls; divided by bowlContainCount it gives the index of
        /// the current bowl.
        /// </summary>
        private int _totalCount;

        #endregion

        public Transform[] pointParents;
        
        public float BowlScale
        {
            // Reads only the template's x scale.
            get { return OriBowl.transform.localScale.x; }
        }

        #endregion

        #region ILocal

        protected BowlsManagerForWrite( Transform transform ) : base( transform ) { }

        #endregion

        #region Init

        protected override void InitFinder()
        {
            base.InitFinder();
            OriBowl     = BaseView.FindObject( "桶", transform );
            CenterPoint = BaseView.FindObject( "桶", transform ).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Children 1, 2 and 3 of this transform become the layouts; pointParents[n-1] is used
            // when n bowls are built.
            pointParents = new Transform[3];

            for ( var i = 0; i < pointParents.Length; i++ )
            {
                pointParents[i] = transform.GetChild(1+i);
            }

            OriBowl.SetActive( false );
        }

        #endregion

        #region 初始化碗

        public void InitBowls(int strokeCount)
        {
            _totalCount = 0;
            ClearBowls();
            // Ceiling division: 15 strokes at 7 per bowl gives 2 + 1 = 3 bowls, while 14 gives
            // exactly 2. The result must be 1 to 3, that is 1 to 21 strokes, because it indexes
            // pointParents below.
            bowls = new BowlForWrite[strokeCount / bowlContainCount + (strokeCount % bowlContainCount == 0 ? 0 : 1)];
            Vector3 bowlPos  = Vector3.zero;
            var lastPointParent = pointParents[bowls.Length-1];
            for ( var i = 0; i < bowls.Length; i++ )
            {
                var bowlTrans = Object.Instantiate( OriBowl, transform ).transform;
                var bowl      = this.AddWidget<BowlForWrite>( bowlTrans );
                bowl.gameObject.SetActive( true );

                // Bowl i sits at child i of the chosen layout, so that layout needs at least as
                // many children as there are bowls.
                bowlPos = lastPointParent.GetChild( i ).position;
                
                bowl.SetPos( bowlPos );
                bowl.InitBowl();
                bowls[i] = bowl;
            }
        }

        public void ClearBowls()
        {
            if ( bowls != null )
            {
                for ( var i = bowls.Length - 1; i >= 0; i-- )
                {
                    bowls[i].Dispose( true );
                }
            }

            bowls = null;
        }

        #endregion

        #region 其他方法

        public void ShowBowls()
        {
            for ( int i = 0; i < bowls.Length; i++ )
            {
                // Staggers each pop-in by 0.15 s, so the third bowl starts at 0.3 s.
                bowls[i].Show( i * 0.15f );
            }
        }


        public BowlForWrite GetBowl()
        {
            if ( bowls != null )
            {
                // With _totalCount 9 and 7 per bowl this returns bowls[1].
                return bowls[_totalCount / bowlContainCount];
            }

            return null;
        }

        public Transform GetBowlPoint()
        {
            return bowls[_totalCount / bowlContainCount].GetFoodPoint();
        }

        /// <summary>
        /// 往碗后面的托盘上添加食物
        /// </summary>
        /// <param name="f"></param>
        public void AddFood( GameObject f )
        {
            // Adds to the bowl selected before the increment, so the seventh item (count 6) still
            // goes to bowl 0 and the eighth goes to bowl 1.
            bowls[_totalCount / bowlContainCount].AddFood( f );
            _totalCount++;
        }

        #endregion

        #region 把碗的层级全部调整为*层

        /// <summary>
        /// 把碗的层级全部调整为*层，注意这句话不只会调整Bowl的层级，还包括其子集下的碗内的所有GameObject的层级，
        /// 所以，已经生成的碗下的子集GameObject层级是不会变化的，需要自己手动调整。之后生成的子集GameObject会跟着Bowl的层级变化。
        /// </summary>
        /// <param name="layer"></param>
        public void SetLayer(int layer)
        {
            for ( int i = 0; i < bowls.Length; ++i )
            {
                ChineseCharacterUtility.ChangeLayer(bowls[i].transform, layer);
            }
        }

        #endregion

        public void FindOutside(Transform outParent)
        {
            
        }
        
    }
}
