/*
 * Runs a level-based mini-game in which a big elf eats macarons spawned at the child points of a
 * ScreenPos object. Initialize builds a three-entry level table and three colour pools, and
 * InitFinder locates the spawn and parent transforms. InitGame must run before any spawning,
 * because it loads the positions and resets the elf. SpawnGuideMacaron places one tutorial macaron
 * and sizes the elf's bar. Each eaten macaron is reported through RemoveEatMacarons, and once none
 * are left ChangeLevel advances curLevel and SpawnMacarons fills the next level. _curMacaronsList
 * holds the macarons still on screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    [System.Serializable]
    public class LevleParamer
    {
        [Header("小")] public int smallNum;
        [Header("中")] public int centerNum;
        [Header("大")] public int bigNum;
    }
    public class BigElfEatMacarons : BaseWidgetWithSObject
    {
        [Header("等级")] public int curLevel = 0;
        [Header("等级相关配置")] public List<LevleParamer> levleParamerList;
        [Header("小中大对于分数")] public int[] macaronScore = new int[] { 1, 2, 3 };
        [Header("小中大对于尺寸")] public float[] macaronScale = new float[] { 0.6f, 0.8f, 1.0f };
        [Header("大精灵")]
        public BigElfNavMove bigElfNavMove;
        [Header("3种马卡龙")]
        public ItemPoolWidget[] macaronItemPools;
        
        public Transform PosParent { get; private set; }
        public Transform MacaronsParent { get; private set; }
        [Header("马卡龙父物体")] public List<Transform> movePosList = new List<Transform>();
        public List<Transform> curSelectPosList=new List<Transform>();
        public List<Transform> curUnSelectPosList=new List<Transform>();
        
        private List<MacaronsItem> _curMacaronsList = new List<MacaronsItem>();

        protected BigElfEatMacarons(Transform transform) : base(transform){}

        protected override void Initialize()
        {
            base.Initialize();
            // Replaces any list set in the inspector. Entry 0 asks for 2 small, entry 1 for 3
            // medium and entry 2 for 2 big, with the other counts in each entry left at 0.
            levleParamerList = new List<LevleParamer>();
            levleParamerList.Add(new LevleParamer(){smallNum = 2});
            levleParamerList.Add(new LevleParamer(){centerNum = 3});
            levleParamerList.Add(new LevleParamer(){bigNum = 2});
            // The elf widget sits on the first child of its parent object and is given a
            // back-reference to this game.
            bigElfNavMove = AddWidget<BigElfNavMove>(BaseView.FindObject("大精灵parent", transform).transform.GetChild(0));
            bigElfNavMove.macarons = this;
            macaronItemPools = new ItemPoolWidget[3];
            macaronItemPools[0] = AddWidget<ItemPoolWidget>(BaseView.FindObject("绿色马卡龙池", transform).transform);
            macaronItemPools[1] = AddWidget<ItemPoolWidget>(BaseView.FindObject("蓝色马卡龙池", transform).transform);
            macaronItemPools[2] = AddWidget<ItemPoolWidget>(BaseView.FindObject("红色马卡龙池", transform).transform);   
            // Each pool uses its own first child as the template, so a pool's index doubles as the
            // colour index passed to GenerateOneMacaron.
            for (int i = 0; i < 3; i++)
            {
                macaronItemPools[i].InitPool(macaronItemPools[i].transform.GetChild(0).gameObject);
            }
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            PosParent = BaseView.FindObject("ScreenPos",transform).transform;
            MacaronsParent = BaseView.FindObject("马卡龙父物体",transform).transform;
        }
        
        public void InitGame()
        {
            // The old lists are cleared and then replaced by fresh lists of PosParent's children
            // in order. GetChildrenTransforms returns null when PosParent has no children.
            movePosList.Clear();
            movePosList = PosParent.GetChildrenTransforms();
            curUnSelectPosList.Clear();
            curUnSelectPosList = PosParent.GetChildrenTransforms();
            _curMacaronsList.Clear();
            bigElfNavMove.InitElf(this);
        }

        public void SpawnGuideMacaron()
        {
            // Starts at 1 for the guide macaron and adds every level's counts. With the default
            // table that gives 1 + 2 + 3 + 2 = 8 for the elf's bar.
            int macaronsNum = 1;
            macaronsNum += levleParamerList[0].smallNum;
            macaronsNum += levleParamerList[1].centerNum;
            macaronsNum += levleParamerList[2].bigNum;
            bigElfNavMove.LoadBar(macaronsNum);
            // The guide macaron uses pool 0, the first spawn point and the small size, and is
            // flagged as the guide one.
            GenerateOneMacaron(0,PosParent.GetChild(0),MacoronsSizeType.Small,true);
        }
        public void SpawnMacarons()
        {
            // Past the last table entry there is nothing left to spawn.
            if (curLevel >= levleParamerList.Count)
            {
                return;
            }
            int macaronsNum = levleParamerList[curLevel].smallNum + levleParamerList[curLevel].bigNum + levleParamerList[curLevel].centerNum;
            var positions = new List<Transform>();
            // Picks macaronsNum indices among PosParent's children. These index movePosList, which
            // InitGame filled from the same children in the same order.
            var randomPositionIndex = ChineseCharacterUtility.NoRepeatSelectEvent(PosParent.childCount, macaronsNum);
            for (int i = 0; i < randomPositionIndex.Count; i++)
            {
                positions.Add(movePosList[randomPositionIndex[i]]);
            }
            
            // Colour indices are drawn over the pool count, one per macaron.
            var randomColorIndex = ChineseCharacterUtility.NoRepeatSelectEvent(macaronItemPools.Length, macaronsNum);
            // Both lists are consumed from the front. The first smallNum entries become small
            // macarons, the next centerNum become medium and the rest become big. With entry 1 (3
            // medium), three positions and three colours are used and both lists end empty.
            for (int i = 0; i < levleParamerList[curLevel].smallNum; i++)
            {
                GenerateOneMacaron(randomColorIndex[0],positions[0], MacoronsSizeType.Small);
                positions.RemoveAt(0);
                randomColorIndex.RemoveAt(0);
            }
            for (int i = 0; i < levleParamerList[curLevel].centerNum; i++)
            {
                GenerateOneMacaron(randomColorIndex[0],positions[0],MacoronsSizeType.Center);
                positions.RemoveAt(0);
                randomColorIndex.RemoveAt(0);
            }
            for (int i = 0; i < levleParamerList[curLevel].bigNum; i++)
            {
                GenerateOneMacaron(randomColorIndex[0],positions[0],MacoronsSizeType.Big);
                positions.RemoveAt(0);
                randomColorIndex.RemoveAt(0);
            }
        }

        /// <summary>
        /// Takes an item from the chosen colour pool and reparents it under MacaronsParent. It then
        /// places it at the spawn point's world position, initialises it with a back-reference to
        /// this game and records it as live.
        /// </summary>
        private void GenerateOneMacaron(int colorIndex,Transform generatePosTF,MacoronsSizeType sizeType,bool isGuideOne=false)
        {
            var macaronItem = macaronItemPools[colorIndex].GetItemByType<MacaronsItem>();
            macaronItem.transform.SetParent(MacaronsParent);
            macaronItem.transform.position = generatePosTF.position;
            macaronItem.InitMacaron(sizeType,this,isGuideOne);
            _curMacaronsList.Add(macaronItem);
        }
        
        public MacaronsItem FindMcr(Transform mac)
        {
            // Maps a Transform back to the live MacaronsItem whose own transform it is.
            return _curMacaronsList.FindItem( x => x.transform == mac);
        }

        public void RemoveEatMacarons(MacaronsItem macaronsItem)
        {
            if (_curMacaronsList.Contains(macaronsItem))
            {
                _curMacaronsList.Remove(macaronsItem);
            }
            else
            {
                Log.Info("该马卡龙不包含在链表中");
            }
            // The level check runs even when the item was not tracked, so any call made while the
            // list is empty can advance the level.
            ChangeLevel();
        }

        public void ChangeLevel()
        {
            // Advances only when no live macarons remain, and is bounded by macaronScore.Length
            // (3). From curLevel 2 it moves to 3, and SpawnMacarons then returns at its table
            // check. Starting from 0, eating the guide macaron alone empties the list, so entry 1
            // is spawned next.
            if (_curMacaronsList.Count == 0 && curLevel< macaronScore.Length)
            {
                curLevel++;
                SpawnMacarons();
            }
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
