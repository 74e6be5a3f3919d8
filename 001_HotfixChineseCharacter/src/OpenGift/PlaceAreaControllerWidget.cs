/*
 * Represents one cell of a 3x3 placement grid. It stores the cell's position number, a
 * BlockItemWidget reference, its neighbour list and an appear effect. SetNearPosIndex fills
 * nearPosIndex with the orthogonally adjacent cells of posIndex, so posIndex must be set before it
 * is called. InitFinder binds the wood blocks and the effect by child order.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PlaceAreaControllerWidget : BaseWidget
    {
        /// <summary>
        /// A block reference assigned from outside; nothing in this widget sets it.
        /// </summary>
        public BlockItemWidget bItem;
        public int posIndex;
        //三x三的位置编号
        //6 7 8
        //3 4 5
        //0 1 2
        //每个位置的临近位置（如1的附近是0，2，4）
        public Transform placeAreaTrans, woodBlocks;

        public ParticleSystem AppearEF { get; protected set; }
        public GameObject AppearEFObj { get; protected set; }

        public void ShowApearEF()
        {
            // Only the effect object is null-checked. Stopping before playing restarts the burst
            // from the start.
            if (AppearEFObj != null)
            {
                AppearEFObj.SetActive(true);
                AppearEF.Stop();
                AppearEF.Play();
            }
        }

        public void SetNearPosIndex()
        {
            // Neighbours are appended without clearing the list, so a second call duplicates every
            // entry. A posIndex outside 0 to 8 adds nothing. Corners get two neighbours, edges
            // three and the centre four; for example, posIndex 4 yields 1, 3, 5, 7.
            switch (posIndex)
            {
                case 0:
                    nearPosIndex.Add(1);
                    nearPosIndex.Add(3);
                    break;
                case 1:
                    nearPosIndex.Add(0);
                    nearPosIndex.Add(2);
                    nearPosIndex.Add(4);
                    break;
                case 2:
                    nearPosIndex.Add(1);
                    nearPosIndex.Add(5);
                    break;
                case 3:
                    nearPosIndex.Add(0);
                    nearPosIndex.Add(4);
                    nearPosIndex.Add(6);
                    break;
                case 4:
                    nearPosIndex.Add(1);
                    nearPosIndex.Add(3);
                    nearPosIndex.Add(5);
                    nearPosIndex.Add(7);
                    break;
                case 5:
                    nearPosIndex.Add(2);
                    nearPosIndex.Add(4);
                    nearPosIndex.Add(8);
                    break;
                case 6:
                    nearPosIndex.Add(3);
                    nearPosIndex.Add(7);
                    break;
                case 7:
                    nearPosIndex.Add(4);
                    nearPosIndex.Add(6);
                    nearPosIndex.Add(8);
                    break;
                case 8:
                    nearPosIndex.Add(5);
                    nearPosIndex.Add(7);
                    break;
            }
        }

        /// <summary>
        /// Starts empty and is filled only by SetNearPosIndex.
        /// </summary>
        public System.Collections.Generic.List<int> nearPosIndex = new System.Collections.Generic.List<int>();

        protected PlaceAreaControllerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child 0 holds the wood blocks and child 1 the appear particles; the prefab must keep
            // this order.
            placeAreaTrans = transform;
            woodBlocks = transform.GetChild(0);
            AppearEFObj = transform.GetChild(1).gameObject;
            AppearEF = AppearEFObj.GetComponent<ParticleSystem>();
        }
    }
}
