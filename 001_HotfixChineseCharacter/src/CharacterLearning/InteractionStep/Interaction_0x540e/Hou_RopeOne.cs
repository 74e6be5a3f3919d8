/*
 * Hangs random clothes on rope one's five hang points each round and records where they went.
 * InitFinder collects the points named "2" to "6"; Creat refills a working pool from them and
 * places one, two or three clothes for counts 0, 1 and higher. Points are drawn without repeats,
 * so no point gets two clothes in a round. GetHidePoint then picks one of this round's used
 * points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_RopeOne : BaseWidgetWithSObject
    {
        private Hou_CreatCloth _houCloth;

        /// <summary>
        /// Working pool for the current round; points are removed as they are used.
        /// </summary>
        private List<Transform> _ropeOne = new List<Transform>();

        /// <summary>
        /// Points that received clothes this round; cleared at the start of each Creat.
        /// </summary>
        private List<Transform> _creatPoint = new List<Transform>();

        private Hou_GameController _gameController;

        public List<Transform> RopeOne {get; private set;}

        public void OnInit(Hou_GameController gameController,Hou_CreatCloth cloth)
        {
            _gameController = gameController;
            _houCloth = cloth;
        }
        
        public void Creat(int count)
        {
            _creatPoint.Clear();
            _ropeOne.Clear();

            for (int i = 0; i < RopeOne.Count; i++)
            {
                _ropeOne.Add(RopeOne[i]);
            }
            
            if (count == 0)
            {
                // Of the two ropes here, only this one advances the controller's gameCount, and
                // only for count 0.
                _gameController.gameCount++;
                CreatFunction();
            }
            else if (count == 1)
            {
                for (int i = 0; i <2; i++) //第一輪創建衣服兩件
                {
                    CreatFunction();
                }
            }
            else
            {
                for (int i = 0; i < 3; i++) //第二輪三件
                {
                    CreatFunction();
                }
            }
        }
        
        /// <summary>
        /// Needs a prior Creat; returns one of the points holding clothes this round.
        /// </summary>
        public Transform GetHidePoint()
        {
            return Utils_0x540e.GetRandom(_creatPoint);
        }
        
        private void CreatFunction()
        {
            var point = GetRandomRemove();
            var cloth = Utils_0x540e.GetRandom(_houCloth.Clothes);
            // Redraws until the cloth name is neither of the two excluded ones; Clothes must hold
            // another entry or the loop does not end.
            while (cloth.name == "衣服05" || cloth.name == "衣服06")
            {
                cloth = Utils_0x540e.GetRandom(_houCloth.Clothes);
            }
            var clo = UnityEngine.Object.Instantiate(cloth, point) as GameObject;
            _creatPoint.Add(point);
            // Instances go into the shared creatClothes list together with those made by the other
            // ropes.
            _houCloth.creatClothes.Add(clo);
        }

        /// <summary>
        /// Removing the drawn point keeps later draws in the same round off it; at most three draws
        /// from five points never empty the pool.
        /// </summary>
        private Transform GetRandomRemove()
        {
            var point = Utils_0x540e.GetRandom(_ropeOne);
            _ropeOne.Remove(point);
            return point;
        }
        
        protected Hou_RopeOne(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
            RopeOne = new List<Transform>();
            RopeOne.Add(BaseView.FindObject("2",transform).transform);
            RopeOne.Add(BaseView.FindObject("3",transform).transform);
            RopeOne.Add(BaseView.FindObject("4",transform).transform);
            RopeOne.Add(BaseView.FindObject("5",transform).transform);
            RopeOne.Add(BaseView.FindObject("6",transform).transform);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
