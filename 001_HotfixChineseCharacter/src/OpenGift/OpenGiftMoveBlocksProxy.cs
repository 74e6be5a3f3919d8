/*
 * Holds the shared state of the block-sliding puzzle and moves a block one step per call toward
 * the area at moveToIndex. Each MoveTo method reads the area array for the preset's current level,
 * clears the block's old area, reparents the block to the target area and, if the block is lined
 * up on the other axis, either steps it closer or snaps it onto the target. A snap updates the
 * block's index and currentIndex, resets direction to None and sets every movement flag to true.
 * moveToIndex must be set before any MoveTo call.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftMoveBlocksProxy : BaseProxy
    {
        public new const string NAME = "OpenGiftMoveBlocksProxy";
        /// <summary>
        /// 当前配对数量
        /// </summary>
        public int currentPairedNum;
        /// <summary>
        /// 目标配对数量
        /// </summary>
        public int targetPairedNum = 4;
        /// <summary>
        /// 当前点击的积木下标
        /// </summary>
        public int currentIndex = -1;
        /// <summary>
        /// Target area index for the MoveTo methods; it starts at -1 and is used as an array index,
        /// so it must be set first.
        /// </summary>
        public int moveToIndex = -1;
        public int targetIndex = -1;
        /// <summary>
        /// Set together with the four direction flags by SetDownUpLeftRightMoving.
        /// </summary>
        public bool isMoving = false;
        public bool isRight = false;
        public bool isLeft = false;
        public bool isUp = false;
        public bool isDown = false;

        public Direction direction;

        public Color redColor = new Color ( 0.96078431f, 0.39215686f, 0.39215686f, 1f );
        public Color yellowColor = new Color ( 0.99215686f, 0.83137255f, 0.32156863f, 1f);
        public Color blueColor = new Color ( 0.25098039f, 0.71764706f, 0.88235294f, 1f );
        public Color greenColor = new Color ( 0.33333334f, 0.654902f, 0.21960784f, 1f);


        public OpenGiftMoveBlocksProxy () : base(NAME)
        {

        }

        protected override void OnRegistered ()
        {

        }
        protected override void OnRemoved ()
        {

        }

        /// <summary>
        /// Sets all four direction flags and isMoving to the same value; the MoveTo methods pass
        /// true after a snap.
        /// </summary>
        public void SetDownUpLeftRightMoving(bool isTrue)
        {
            isDown = isTrue;
            isUp = isTrue;
            isLeft = isTrue;
            isRight = isTrue;
            
            isMoving = isTrue;

        }

        public void MoveToUp(BlockItemWidget bi, PuzzlePresetWidget puzzlePre)
        {
            // Only the current level's areas are used; the level enum value is the array index.
            var areaArray = puzzlePre.areaController[(int)puzzlePre.currentLevel];
            // The old area's block reference is cleared on every call, even when the block does
            // not move this time.
            areaArray[bi.posIndex].bItem = null;
            //目标区域改变父节点
            bi.gameObject.transform.parent = areaArray[moveToIndex].placeAreaTrans;
            // Moves on z happen only while the block's x is within 0.02 of the target's x;
            // otherwise this call changes only the parent and the cleared reference.
            if (System.Math.Abs(bi.transform.position.x - areaArray[moveToIndex].woodBlocks.position.x) <= 0.02f)
            {
                //往上移
                if (bi.transform.position.z < areaArray[moveToIndex].woodBlocks.position.z - 0.2f)
                {
                    // Each call adds the signed source-to-target z distance divided by 1.5. With
                    // source z 0 and target z 1 the block goes 0, 0.667, 1.333, and the third call
                    // fails the below-0.8 test and snaps it to 1.
                    float z = bi.transform.position.z + (areaArray[moveToIndex].woodBlocks.position.z - areaArray[bi.posIndex].woodBlocks.position.z) / 1.5f;
                    Vector3 pos = new Vector3(bi.transform.position.x, bi.transform.position.y, z);
                    
                    bi.transform.position = pos;
                }
                else
                {
                    //对齐到目标位置
                    bi.transform.position = areaArray[moveToIndex].woodBlocks.position;
                    bi.posIndex = moveToIndex;
                    currentIndex = bi.posIndex;
                    direction = Direction.None;
                    SetDownUpLeftRightMoving(true);
                    bi.SerLastPos();
                }
            }
        }

        public void MoveToDown(BlockItemWidget bi, PuzzlePresetWidget puzzlePre)
        {
           var areaArray = puzzlePre.areaController[(int)puzzlePre.currentLevel];
            areaArray[bi.posIndex].bItem = null;
            //目标区域改变父节点
            bi.gameObject.transform.parent = areaArray[moveToIndex].placeAreaTrans;
            if (System.Math.Abs(bi.transform.position.x - areaArray[moveToIndex].woodBlocks.position.x) <= 0.02f)
            {
                //往下移
                if (bi.transform.position.z > areaArray[moveToIndex].woodBlocks.position.z + 0.2f)
                {
                  
                    float z = bi.transform.position.z + (areaArray[moveToIndex].woodBlocks.position.z - areaArray[bi.posIndex].woodBlocks.position.z) / 1.5f;
                    Vector3 pos = new Vector3(bi.transform.position.x, bi.transform.position.y, z);
                   
                    bi.transform.position = pos;
                }
                else
                {
                    //对齐到目标位置
                    bi.transform.position = areaArray[moveToIndex].woodBlocks.position;
                    bi.posIndex = moveToIndex;
                    currentIndex = bi.posIndex;
                    direction = Direction.None;
                    SetDownUpLeftRightMoving(true);
                    bi.SerLastPos();
                }
            }
        }

        public void MoveToRight(BlockItemWidget bi, PuzzlePresetWidget puzzlePre)
        {
           var areaArray = puzzlePre.areaController[(int)puzzlePre.currentLevel];
            areaArray[bi.posIndex].bItem = null;
            //目标区域改变父节点
            bi.gameObject.transform.parent = areaArray[moveToIndex].placeAreaTrans;
            // Moves on x happen only while z is within 0.02 of the target's z.
            if (System.Math.Abs(bi.transform.position.z - areaArray[moveToIndex].woodBlocks.position.z) <= 0.02f)
            {
                //往右移
                if (bi.transform.position.x < areaArray[moveToIndex].woodBlocks.position.x - 0.2f)
                {
                    float x = bi.transform.position.x + (areaArray[moveToIndex].woodBlocks.position.x - areaArray[bi.posIndex].woodBlocks.position.x) / 1.5f;
                    Vector3 pos = new Vector3(x, bi.transform.position.y, bi.transform.position.z);
                    bi.transform.position = pos;
                }
                else
                {
                    //对齐到目标位置
                    bi.transform.position = areaArray[moveToIndex].woodBlocks.position;
                    bi.posIndex = moveToIndex;
                    currentIndex = bi.posIndex;
                    direction = Direction.None;
                    SetDownUpLeftRightMoving(true);
                    bi.SerLastPos();
                }
            }
        }

        public void MoveToLeft(BlockItemWidget bi, PuzzlePresetWidget puzzlePre)
        {
            var areaArray = puzzlePre.areaController[(int)puzzlePre.currentLevel];
            areaArray[bi.posIndex].bItem = null;
            //目标区域改变父节点
            bi.gameObject.transform.parent = areaArray[moveToIndex].placeAreaTrans;
            if (System.Math.Abs(bi.transform.position.z - areaArray[moveToIndex].woodBlocks.position.z) <= 0.02f)
            {
                //往左移
                if (bi.transform.position.x > areaArray[moveToIndex].woodBlocks.position.x + 0.2f)
                {
                    float x = bi.transform.position.x + (areaArray[moveToIndex].woodBlocks.position.x - areaArray[bi.posIndex].woodBlocks.position.x) / 1.5f;
                    Vector3 pos = new Vector3(x, bi.transform.position.y, bi.transform.position.z);
                    bi.transform.position = pos;
                }
                else
                {
                    //对齐到目标位置
                    bi.transform.position = areaArray[moveToIndex].woodBlocks.position;
                    bi.posIndex = moveToIndex;
                    currentIndex = bi.posIndex;
                    direction = Direction.None;
                    SetDownUpLeftRightMoving(true);
                    bi.SerLastPos();
                }
            }
        }
    }
}
