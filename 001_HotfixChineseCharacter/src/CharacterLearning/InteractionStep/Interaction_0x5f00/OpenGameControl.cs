/*
 * Coordinates the stages of the flower game. It owns the pit widgets, keyed by GameObject for
 * raycast lookups, and routes each step change to the seed widget or the bee widget. InitPit must
 * run before the seed step, because KaiPutFlowerSeed reads pitList and kaiFlowerPitItemDic.
 * GameInit starts asset loading and EnterGame begins the first step.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.Playables;
using static Hotfix.Audio;
using static XPI.Aud;
using Cinemachine;
using Animancer;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    /// <summary>
    /// Stages in order; KaiPutFlowerSeed moves the game on to 浇水 itself.
    /// </summary>
    public enum Kai_OpenGameStepType
    {
        None = 0,
        选择花种子,
        浇水,
        施生长剂,
    }
    public class OpenGameControl:BaseWidgetWithSObject
    {
        public KaiPutFlowerSeed kaiPutFlowerSeed;
        public KaiBeeDragAI kaiBeeDragAI;
        public Action finishAction;
        /// <summary>
        /// Keyed by each pit's GameObject, so a raycast hit can be looked up directly.
        /// </summary>
        public Dictionary<GameObject, KaiFlowerPitItem> kaiFlowerPitItemDic;
        public KaiFlowerPitItem[] pitList;
        public Kai_OpenGameStepType curStepType = Kai_OpenGameStepType.None;
        public GameObject KaiBeeDragAIObj { get; private set; }
        protected override void Initialize()
        {
            base.Initialize();
            // Builds the bee widget on the object InitFinder located by name and gives it a link
            // back here.
            kaiBeeDragAI = AddWidget<KaiBeeDragAI>(KaiBeeDragAIObj.transform);
            kaiBeeDragAI.openGameControl = this;
        }
        
        /// <summary>
        /// Pits are the parents of the flower transforms; pitList has four slots, filled in flower
        /// order, and is shared with the bee widget.
        /// </summary>
        public void InitPit(List<Transform> flowers,KaiPutFlowerSeed flowerSeed)
        {
            kaiPutFlowerSeed = flowerSeed;
            kaiFlowerPitItemDic = new Dictionary<GameObject, KaiFlowerPitItem>();
            pitList = new KaiFlowerPitItem[4];
            for (int i = 0; i < flowers.Count; i++)
            {
                pitList[i] =AddWidget<KaiFlowerPitItem>(flowers[i].parent);
                kaiFlowerPitItemDic.Add(flowers[i].parent.gameObject, pitList[i]);
            }

            kaiBeeDragAI.flowerPitItems = pitList;
            kaiBeeDragAI.FindOutside(pitList[0].transform);
        }
        public void GameInit()
        {
            kaiPutFlowerSeed.InitThisStep();
        }
        public void EnterGame()
        {
            ChangeCurStep(Kai_OpenGameStepType.选择花种子);
        }

        /// <summary>
        /// The two later steps both call FlyToScreen(1, ...) and differ only in the bool.
        /// </summary>
        public void ChangeCurStep(Kai_OpenGameStepType curStepType)
        {
            this.curStepType = curStepType;
            switch (this.curStepType)
            {
                case Kai_OpenGameStepType.选择花种子:
                    kaiPutFlowerSeed.EnterThisStep();
                    break;
                case Kai_OpenGameStepType.浇水:
                    
                    kaiBeeDragAI.FlyToScreen(1, true);
                    break;
                case Kai_OpenGameStepType.施生长剂:

                    kaiBeeDragAI.FlyToScreen(1,false);
                    break;
                default:
                    break;
            }
        }

        

        /// <summary>
        /// Does nothing if no finish callback was set.
        /// </summary>
        public void GameOverEvent()
        {
            finishAction?.Invoke();
        }

        /// <summary>
        /// Reads the seed widget's flowerItems, so InitFlower must have run first.
        /// </summary>
        public void StopAllFlowerAnim()
        {
            for (int i = 0; i < kaiPutFlowerSeed.flowerItems.Length; i++)
            {
                kaiPutFlowerSeed.flowerItems[i].StopAnim();
            }
        }
        #region 自动生成代码


        protected OpenGameControl(Transform transform) : base(transform) { }
 
        protected override void InitFinder()
        {
            base.InitFinder();
            KaiBeeDragAIObj = BaseView.FindObject("汉字新字教学@蜜蜂_NOani_0", transform);

        }
        public void FindOutside(Transform outParent) {}
        #endregion
    }
}
