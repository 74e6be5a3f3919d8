/*
 * Builds and animates two 3×3 block-placing boards for the current level. Init wraps the first two
 * children of the given parent as nine slot widgets per board, records the slot transforms in grid
 * order, and wraps four child pools of this widget, one per colour. It then runs SetPuzzleLevel,
 * which fills two five-entry puzzle tables, numbers the slots, sizes the nine-entry block list and
 * starts a coroutine that cycles items through every pool. GetPuzzle rolls one puzzle for
 * currentLevel, SetPuzzle fills blockItemWidgetList with pooled blocks, and CanShowBlocks runs a
 * timed coroutine that parents each block into its slot and then invokes a callback. OnDispose
 * stops both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PuzzlePresetWidget : BaseWidgetWithSObject
    {
        #region 变量

        /// <summary>
        /// One nine-entry slot array per board. Entry 0 is built from the first child of the parent
        /// passed to Init and entry 1 from the second. ShowBlocks uses [0] for Level.One and [1]
        /// for every other level.
        /// </summary>
        public List<PlaceAreaControllerWidget[]> areaController = new List<PlaceAreaControllerWidget[]>();

        /// <summary>
        /// Colour pools wrapped from children 0 to 3 of this widget. In every preset, red blocks
        /// get SetIndex(0), green 1, blue 2 and yellow 3.
        /// </summary>
        public ItemPoolWidget redBlockItemWidgetPool;
        public ItemPoolWidget greenBlockItemWidgetPool;
        public ItemPoolWidget blueBlockItemWidgetPool;
        public ItemPoolWidget yellowBlockItemWidgetPool;

        /// <summary>
        /// Holds nine entries in the same slot order as _puzzleTrans0 and _puzzleTrans1. A null
        /// entry marks the slot that the chosen preset leaves empty.
        /// </summary>
        public List<BlockItemWidget> blockItemWidgetList = new List<BlockItemWidget>();
        /// <summary>
        /// The five puzzles GetPuzzle can return for Level.One. GetPuzzle indexes it with its
        /// random roll.
        /// </summary>
        private List<Puzzle> _puzzlesOne = new List<Puzzle>();
        /// <summary>
        /// The five puzzles GetPuzzle can return for Level.Two.
        /// </summary>
        private List<Puzzle> _puzzlesTwo = new List<Puzzle>();

        /// <summary>
        /// Slot transforms of board 0, stored in the order Init walks the grid. The index matches
        /// blockItemWidgetList and the areaController slot index.
        /// </summary>
        private List<Transform> _puzzleTrans0 = new List<Transform>();
        /// <summary>
        /// Slot transforms of board 1, stored in the same order as board 0.
        /// </summary>
        private List<Transform> _puzzleTrans1 = new List<Transform>();

        /// <summary>
        /// Temporaries used only by InitPools to hold four items taken from a pool until they are
        /// handed back.
        /// </summary>
        private BlockItemWidget _block;
        private BlockItemWidget _block1;
        private BlockItemWidget _block2;
        private BlockItemWidget _block3;

        /// <summary>
        /// Last value rolled by GetPuzzle, in the range 0 to 4.
        /// </summary>
        private int _randomNum;

        /// <summary>
        /// Grid dimensions used by Init to collect slot transforms. _totalBlockNum is their
        /// product, 9, and sets how many entries SetPreItem creates.
        /// </summary>
        private int _rowNum = 3;
        private int _columnNum = 3;
        private int _totalBlockNum = 9;

        /// <summary>
        /// Handle of the InitPools coroutine, released in OnDispose.
        /// </summary>
        private CoroutineID _corId;

        /// <summary>
        /// Chooses the puzzle table in GetPuzzle and the board that ShowBlocks fills. It is never
        /// assigned in this class.
        /// </summary>
        public Level currentLevel;

        #endregion

        /// <summary>
        /// Slot widgets must exist before SetPuzzleLevel numbers them, and the pools must be
        /// wrapped before any preset draws from them. For both reasons this body runs in the order
        /// shown.
        /// </summary>
        public void Init(Transform blocksParents)
        {
            _blockParents = blocksParents;

            // Each of the first two children of blocksParents must have exactly nine children.
            // More would overrun the nine-entry array. Fewer would leave null entries that
            // SetPuzzleLevel then dereferences.
            for (int j = 0; j < 2; j++)
            {
                // Nine entries per board, matching _totalBlockNum.
                var w = new PlaceAreaControllerWidget[9];
                areaController.Add(w);
                // 获取场景中拼图的引用
                for (int i = 0; i < blocksParents.GetChild(j).childCount; i++)
                {
                    w[i] = AddWidget<PlaceAreaControllerWidget>(blocksParents.GetChild(j).GetChild(i));
                }
            }
            // The loop walks the same children again to keep bare transforms for parenting blocks.
            // Each board gets nine entries.
            for (int i = 0; i < _rowNum; i++)
            {
                for (int j = 0; j < _columnNum; j++)
                {
                    // With both dimensions at 3, _rowNum * i + j runs 0 to 8 in order. For
                    // example, i = 1 and j = 2 gives child 5.
                    _puzzleTrans0.Add(blocksParents.GetChild(0).GetChild(_rowNum * i + j));
                    _puzzleTrans1.Add(blocksParents.GetChild(1).GetChild(_rowNum * i + j));
                }
            }
            //初始化对象池 并且获取对象池中的对象
            redBlockItemWidgetPool = AddWidget<ItemPoolWidget>(transform.GetChild(0));
            // Each colour pool wraps one fixed child of this widget: red 0, green 1, blue 2,
            // yellow 3.
            greenBlockItemWidgetPool = AddWidget<ItemPoolWidget>(transform.GetChild(1));
            blueBlockItemWidgetPool = AddWidget<ItemPoolWidget>(transform.GetChild(2));
            yellowBlockItemWidgetPool = AddWidget<ItemPoolWidget>(transform.GetChild(3));

            // Each pool is initialised with the first child under its own root object. Each root
            // must therefore have at least one child.
            redBlockItemWidgetPool.InitPool(transform.GetChild(0).GetChild(0).gameObject);
            greenBlockItemWidgetPool.InitPool(transform.GetChild(1).GetChild(0).gameObject);
            blueBlockItemWidgetPool.InitPool(transform.GetChild(2).GetChild(0).gameObject);
            yellowBlockItemWidgetPool.InitPool(transform.GetChild(3).GetChild(0).gameObject);

            // The slots are numbered, the block list is sized and InitPools is started here, after
            // the pools are wrapped.
            SetPuzzleLevel();
        }

        /// <summary>
        /// 初始化预设积木块列表
        /// </summary>
        public void SetPreItem()
        {
            // Resets the list to exactly nine null entries. The presets assign by index 0 to 8 and
            // would throw on a shorter list, so this must run before SetPuzzle.
            blockItemWidgetList.Clear();

            // The count comes from _totalBlockNum, so it follows the 3×3 grid.
            for (int i = 0; i < _totalBlockNum; i++)
            {
                blockItemWidgetList.Add(null);
            }

        }
        /// <summary>
        /// 设置不同关卡
        /// </summary>
        public void SetPuzzleLevel()
        {
            // The tables are appended to on each call. GetPuzzle reads only indexes 0 to 4, so a
            // second call would leave the extra entries unreachable.
            _puzzlesOne.Add(Puzzle.One);
            _puzzlesOne.Add(Puzzle.Two);
            _puzzlesOne.Add(Puzzle.Three);
            _puzzlesOne.Add(Puzzle.Four);
            _puzzlesOne.Add(Puzzle.Five);
            _puzzlesTwo.Add(Puzzle.Six);
            _puzzlesTwo.Add(Puzzle.Seven);
            _puzzlesTwo.Add(Puzzle.Eight);
            _puzzlesTwo.Add(Puzzle.Nine);
            _puzzlesTwo.Add(Puzzle.Ten);
            // 给对应位置序号赋值
            for (int i = 0; i < areaController.Count; i++)
            {
                for (int j = 0; j < areaController[i].Length; j++)
                {
                    // posIndex is set before SetNearPosIndex runs for the same slot.
                    areaController[i][j].posIndex = j;
                    areaController[i][j].SetNearPosIndex();
                }
            }
            // Sizing the block list here means a preset can be applied as soon as Init returns.
            SetPreItem();
            // The coroutine runs on RefSObject. Its handle is kept so OnDispose can remove it.
            _corId = ChineseCharacterUtility.StartCor(RefSObject, InitPools());
        }
        /// <summary>
        /// 初始化对象池
        /// </summary>
        private IEnumerator InitPools()
        {
            // For each colour in turn, four blocks are taken, one frame passes, and the same four
            // are handed back through AddItem. In total the coroutine yields seven times.
            _block = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block1 = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block2 = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block3 = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            yield return null;
            redBlockItemWidgetPool.AddItem(_block);
            redBlockItemWidgetPool.AddItem(_block1);
            redBlockItemWidgetPool.AddItem(_block2);
            redBlockItemWidgetPool.AddItem(_block3);
            yield return null;
            _block = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block1 = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block2 = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block3 = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            yield return null;
            // For green, blue and yellow the items go back in the order _block, _block2, _block1,
            // _block3. Red returns them in the order they were taken.
            greenBlockItemWidgetPool.AddItem(_block);
            greenBlockItemWidgetPool.AddItem(_block2);
            greenBlockItemWidgetPool.AddItem(_block1);
            greenBlockItemWidgetPool.AddItem(_block3);
            yield return null;
            _block = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block1 = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block2 = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block3 = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            yield return null;
            blueBlockItemWidgetPool.AddItem(_block);
            blueBlockItemWidgetPool.AddItem(_block2);
            blueBlockItemWidgetPool.AddItem(_block1);
            blueBlockItemWidgetPool.AddItem(_block3);
            yield return null;
            _block = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block1 = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block2 = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            _block3 = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            yield return null;
            yellowBlockItemWidgetPool.AddItem(_block);
            yellowBlockItemWidgetPool.AddItem(_block2);
            yellowBlockItemWidgetPool.AddItem(_block1);
            yellowBlockItemWidgetPool.AddItem(_block3);
        }
        /// <summary>
        /// For any level other than Level.One, this first hides child 0 of the Init parent and
        /// shows child 2. Level.One touches neither.
        /// </summary>
        public Puzzle GetPuzzle()
        {
            // 如果到了第二关 隐藏上次的块组 将显示块组激活
            if (currentLevel != Level.One)
            {
                _blockParents.GetChild(0).gameObject.SetActive(false);
                _blockParents.GetChild(2).gameObject.SetActive(true);
            }

            // The int overload of UnityEngine.Random.Range excludes its upper bound, so the roll
            // is 0 to 4. For example, a roll of 3 on Level.Two returns Puzzle.Nine. Levels with no
            // case get Puzzle.None, and SetPuzzle ignores that value.
            _randomNum = Random.Range(0, 5);
            switch (currentLevel)
            {
                case Level.One:
                    return _puzzlesOne[_randomNum];
                case Level.Two:
                    return _puzzlesTwo[_randomNum];
                default:
                    return Puzzle.None;
            }
        }
        /// <summary>
        /// Dispatches to the matching preset. Puzzle.None, or any value without a case, leaves
        /// blockItemWidgetList unchanged.
        /// </summary>
        public void SetPuzzle(Puzzle puzzle)
        {
            switch (puzzle)
            {
                case Puzzle.One:
                    PuzzleOnePreset();
                    break;
                case Puzzle.Two:
                    PuzzleTwoPreset();
                    break;
                case Puzzle.Three:
                    PuzzleThreePreset();
                    break;
                case Puzzle.Four:
                    PuzzleFourPreset();
                    break;
                case Puzzle.Five:
                    PuzzleFivePreset();
                    break;
                case Puzzle.Six:
                    PuzzleSixPreset();
                    break;
                case Puzzle.Seven:
                    PuzzleSevenPreset();
                    break;
                case Puzzle.Eight:
                    PuzzleEightPreset();
                    break;
                case Puzzle.Nine:
                    PuzzleNinePreset();
                    break;
                case Puzzle.Ten:
                    PuzzleTenPreset();
                    break;
            }
        }
        /// <summary>
        /// 显示块组
        /// </summary>
        public void CanShowBlocks(System.Action callback)
        {
            // The handle is kept so OnDispose can stop an unfinished reveal.
            _showId = ChineseCharacterUtility.StartCor(RefSObject, ShowBlocks(callback));
        }
        /// <summary>
        /// Reveals blocks in three waves: the centre slot, then slots 1, 3, 5 and 7, then the
        /// corners 0, 2, 6 and 8. Each wave is separated by a wait. The callback runs only after
        /// the last wave.
        /// </summary>
        private IEnumerator ShowBlocks(System.Action callback)
        {
            BlockItemWidget blockItem = null;
            Transform puzzleTrans;
            // Level.One places blocks on board 0 (areaController[0], _puzzleTrans0). Every other
            // level uses board 1.
            if (currentLevel == Level.One)
            {
                // The centre goes first and alone. The 0.1 wait happens only when the centre
                // actually holds a block.
                if (blockItemWidgetList[4] != null)
                {
                    blockItem = blockItemWidgetList[4];
                    var it = blockItem.transform;
                    puzzleTrans = _puzzleTrans0[4];
                    // Tells the slot which block now sits in it and which transform it occupies.
                    areaController[0][4].bItem = blockItem;
                    areaController[0][4].placeAreaTrans = puzzleTrans;
                    // The block is reparented to the slot, then given the slot's world position
                    // and rotation and its local scale.
                    it.parent = _puzzleTrans0[4];
                    it.position = puzzleTrans.position;
                    it.rotation = puzzleTrans.rotation;
                    it.localScale = puzzleTrans.localScale;
                    areaController[(int)currentLevel][4].ShowApearEF();
                    // The block records its slot index, matching the index in blockItemWidgetList.
                    blockItemWidgetList[4].posIndex = 4;
                    // The slot's first child is hidden once a block occupies it.
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);
                    yield return ILRuntime.Redstone.Coro.Wait(0.1f);
                }
                // Starting at 1 with a step of 2 visits 1, 3, 5 and 7, the middle of each edge of
                // the grid.
                for (int i = 1; i < _puzzleTrans0.Count; i += 2)
                {
                    blockItem = blockItemWidgetList[i];
                    puzzleTrans = _puzzleTrans0[i];
                    if (blockItem != null)
                    {
                        var itt = blockItem.transform;
                        areaController[0][i].bItem = blockItem;
                        areaController[0][i].placeAreaTrans = puzzleTrans;
                        itt.parent = puzzleTrans;
                        itt.position = puzzleTrans.position;
                        itt.rotation = puzzleTrans.rotation;
                        itt.localScale = puzzleTrans.localScale;
                        blockItem.posIndex = i;
                        areaController[(int)currentLevel][i].ShowApearEF();
                    }
                    // Hidden whether or not the slot received a block, so the empty slot of a
                    // preset is hidden too.
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);

                }
                // Pauses once between the edge wave and the corner wave.
                yield return ILRuntime.Redstone.Coro.Wait(0.2f);

                // Visits 0, 2, 4, 6 and 8. Slot 4 gets no block because it was handled first, but
                // its first child is still hidden here. So all nine slots end hidden even when the
                // centre is empty.
                for (int i = 0; i < _puzzleTrans0.Count; i += 2)
                {
                    blockItem = blockItemWidgetList[i];
                    puzzleTrans = _puzzleTrans0[i];
                    if (blockItem != null && i != 4)
                    {
                        var itt = blockItem.transform;
                        areaController[0][i].bItem = blockItem;
                        areaController[0][i].placeAreaTrans = puzzleTrans;
                        itt.parent = puzzleTrans;
                        itt.position = puzzleTrans.position;
                        itt.rotation = puzzleTrans.rotation;
                        itt.localScale = puzzleTrans.localScale;
                        blockItem.posIndex = i;
                        areaController[(int)currentLevel][i].ShowApearEF();
                    }
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);
                }

            }
            else
            {
                // Same three-wave reveal as above, on board 1 with _puzzleTrans1 and
                // areaController[1].
                if (blockItemWidgetList[4] != null)
                {
                    blockItem = blockItemWidgetList[4];
                    var it = blockItem.transform;
                    puzzleTrans = _puzzleTrans1[4];
                    areaController[1][4].bItem = blockItem;
                    areaController[1][4].placeAreaTrans = puzzleTrans;
                    it.parent = puzzleTrans;
                    it.position = puzzleTrans.position;
                    it.rotation = puzzleTrans.rotation;
                    it.localScale = puzzleTrans.localScale;
                    areaController[(int)currentLevel][4].ShowApearEF();
                    blockItemWidgetList[4].posIndex = 4;
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);
                    yield return ILRuntime.Redstone.Coro.Wait(0.1f);
                }
                for (int i = 1; i < _puzzleTrans1.Count; i += 2)
                {
                    blockItem = blockItemWidgetList[i];
                    puzzleTrans = _puzzleTrans1[i];
                    if (blockItem != null)
                    {
                        var itt = blockItem.transform;
                        areaController[1][i].bItem = blockItem;
                        areaController[1][i].placeAreaTrans = puzzleTrans;
                        itt.parent = puzzleTrans;
                        itt.position = puzzleTrans.position;
                        itt.rotation = puzzleTrans.rotation;
                        itt.localScale = puzzleTrans.localScale;
                        blockItem.posIndex = i;
                        areaController[(int)currentLevel][i].ShowApearEF();
                    }
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);
                }
                yield return ILRuntime.Redstone.Coro.Wait(0.2f);
                // Same corner wave for board 1. Slot 4 is skipped for placement but still has its
                // first child hidden.
                for (int i = 0; i < _puzzleTrans1.Count; i += 2)
                {
                    blockItem = blockItemWidgetList[i];
                    puzzleTrans = _puzzleTrans1[i];
                    if (blockItem != null && i != 4)
                    {
                        var itt = blockItem.transform;
                        areaController[1][i].bItem = blockItem;
                        areaController[1][i].placeAreaTrans = puzzleTrans;
                        itt.parent = puzzleTrans;
                        itt.position = puzzleTrans.position;
                        itt.rotation = puzzleTrans.rotation;
                        itt.localScale = puzzleTrans.localScale;
                        blockItem.posIndex = i;
                        areaController[(int)currentLevel][i].ShowApearEF();
                    }
                    puzzleTrans.GetChild(0).gameObject.SetActive(false);
                }
                // Only this branch makes the placed blocks clickable. The Level.One path leaves
                // SetClickable untouched.
                for (int i = 0; i < blockItemWidgetList.Count; i++)
                {
                    if (blockItemWidgetList[i] != null)
                    {
                        blockItemWidgetList[i].SetClickable(true);
                    }
                }
            }

            // Invoked after every wave and wait has finished. A null callback is skipped.
            callback?.Invoke();
        }
        /// <summary>
        /// Each preset overwrites all nine entries: two blocks from each colour pool and one null.
        /// In this preset slot 4 stays empty. SetPreItem must have sized the list first.
        /// </summary>
        public void PuzzleOnePreset()
        {
            blockItemWidgetList[0] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(0);
            blockItemWidgetList[1] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(3);
            blockItemWidgetList[2] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(0);
            blockItemWidgetList[3] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(1);
            blockItemWidgetList[4] = null;
            blockItemWidgetList[5] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(1);
            blockItemWidgetList[6] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(2);
            blockItemWidgetList[7] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(3);
            blockItemWidgetList[8] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(2);
        }
        /// <summary>
        /// Slot 8 stays empty. Red sits at 0 and 2, green at 1 and 3, blue at 4 and 6, yellow at 5
        /// and 7.
        /// </summary>
        public void PuzzleTwoPreset()
        {
            blockItemWidgetList[0] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(0);
            blockItemWidgetList[1] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(1);
            blockItemWidgetList[2] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(0);
            blockItemWidgetList[3] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(1);
            blockItemWidgetList[4] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(2);
            blockItemWidgetList[5] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(3);
            blockItemWidgetList[6] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(2);
            blockItemWidgetList[7] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(3);
            blockItemWidgetList[8] = null;
        }
        /// <summary>
        /// Slot 4 stays empty, so ShowBlocks skips its 0.1 wait for this puzzle.
        /// </summary>
        public void PuzzleThreePreset()
        {
            blockItemWidgetList[0] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(2);
            blockItemWidgetList[1] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(0);
            blockItemWidgetList[2] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(2);
            blockItemWidgetList[3] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(0);
            blockItemWidgetList[4] = null;
            blockItemWidgetList[5] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(1);
            blockItemWidgetList[6] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(3);
            blockItemWidgetList[7] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(1);
            blockItemWidgetList[8] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(3);
        }
        /// <summary>
        /// Slot 3 stays empty. The centre holds a red block.
        /// </summary>
        public void PuzzleFourPreset()
        {
            blockItemWidgetList[0] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(0);
            blockItemWidgetList[1] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(3);
            blockItemWidgetList[2] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(1);
            blockItemWidgetList[3] = null;
            blockItemWidgetList[4] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(0);
            blockItemWidgetList[5] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(2);
            blockItemWidgetList[6] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(1);
            blockItemWidgetList[7] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(2);
            blockItemWidgetList[8] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(3);
        }
        /// <summary>
        /// Slot 0 stays empty. Red sits at 2 and 8.
        /// </summary>
        public void PuzzleFivePreset()
        {
            blockItemWidgetList[0] = null;
            blockItemWidgetList[1] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(1);
            blockItemWidgetList[2] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(0);
            blockItemWidgetList[3] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(1);
            blockItemWidgetList[4] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(2);
            blockItemWidgetList[5] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(3);
            blockItemWidgetList[6] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(2);
            blockItemWidgetList[7] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(3);
            blockItemWidgetList[8] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(0);
        }
        /// <summary>
        /// Used for Level.Two. Slot 3 stays empty.
        /// </summary>
        public void PuzzleSixPreset()
        {
            blockItemWidgetList[0] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(3);
            blockItemWidgetList[1] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(0);
            blockItemWidgetList[2] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(2);
            blockItemWidgetList[3] = null;
            blockItemWidgetList[4] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(1);
            blockItemWidgetList[5] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(3);
            blockItemWidgetList[6] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(1);
            blockItemWidgetList[7] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(2);
            blockItemWidgetList[8] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(0);
        }
        /// <summary>
        /// Slot 5 stays empty. Green sits at 0 and 4.
        /// </summary>
        public void PuzzleSevenPreset()
        {
            blockItemWidgetList[0] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(1);
            blockItemWidgetList[1] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(0);
            blockItemWidgetList[2] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(2);
            blockItemWidgetList[3] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(0);
            blockItemWidgetList[4] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(1);
            blockItemWidgetList[5] = null;
            blockItemWidgetList[6] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(3);
            blockItemWidgetList[7] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(2);
            blockItemWidgetList[8] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(3);
        }
        /// <summary>
        /// Slot 3 stays empty. Green sits at 2 and 4.
        /// </summary>
        public void PuzzleEightPreset()
        {
            blockItemWidgetList[0] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(0);
            blockItemWidgetList[1] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(3);
            blockItemWidgetList[2] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(1);
            blockItemWidgetList[3] = null;
            blockItemWidgetList[4] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(1);
            blockItemWidgetList[5] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(0);
            blockItemWidgetList[6] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(2);
            blockItemWidgetList[7] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(3);
            blockItemWidgetList[8] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(2);
        }
        /// <summary>
        /// Slot 8 stays empty. Each colour appears at positions four apart.
        /// </summary>
        public void PuzzleNinePreset()
        {
            blockItemWidgetList[0] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[0].SetIndex(2);
            blockItemWidgetList[1] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(3);
            blockItemWidgetList[2] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(0);
            blockItemWidgetList[3] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(1);
            blockItemWidgetList[4] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(2);
            blockItemWidgetList[5] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(3);
            blockItemWidgetList[6] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(0);
            blockItemWidgetList[7] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(1);
            blockItemWidgetList[8] = null;
        }
        /// <summary>
        /// Slot 0 stays empty. Red sits at 4 and 8.
        /// </summary>
        public void PuzzleTenPreset()
        {
            blockItemWidgetList[0] = null;
            blockItemWidgetList[1] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[1].SetIndex(1);
            blockItemWidgetList[2] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[2].SetIndex(3);
            blockItemWidgetList[3] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[3].SetIndex(2);
            blockItemWidgetList[4] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[4].SetIndex(0);
            blockItemWidgetList[5] = blueBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[5].SetIndex(2);
            blockItemWidgetList[6] = yellowBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[6].SetIndex(3);
            blockItemWidgetList[7] = greenBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[7].SetIndex(1);
            blockItemWidgetList[8] = redBlockItemWidgetPool.GetItemByType<BlockItemWidget>();
            blockItemWidgetList[8].SetIndex(0);
        }
        /// <summary>
        /// The base dispose runs first. Then both coroutine handles are removed, including _showId
        /// when CanShowBlocks was never called.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveCor(_corId);
            ChineseCharacterUtility.RemoveCor(_showId);
        }

        /// <summary>
        /// Handle of the ShowBlocks coroutine started by CanShowBlocks.
        /// </summary>
        private CoroutineID _showId;
        /// <summary>
        /// The parent passed to Init. Children 0 and 1 are the boards, and GetPuzzle also toggles
        /// child 2.
        /// </summary>
        Transform _blockParents;

        /// <summary>
        /// The protected constructor only passes the transform on to the base class.
        /// </summary>
        protected PuzzlePresetWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Adds nothing to the base lookup setup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
