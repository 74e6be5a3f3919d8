/*
 * Hangs random clothes on rope three's five hang points, named "2" to "6", with one cloth in round
 * 0 and two in every later round. Points are drawn without repeats and clothes are redrawn while
 * their name is one of two excluded ones. Unlike rope one, it does not touch the game controller's
 * counter. Index picks use UnityEngine's integer Random.Range, whose upper bound is exclusive, so
 * each drawn index is valid while the list is nonempty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_RopeThree : BaseWidgetWithSObject
    {
        private Hou_CreatCloth _houCloth;
        
        /// <summary>
        /// Working pool for the current round, refilled from RopeThree at the start of each Creat.
        /// </summary>
        private List<Transform> _ropethree = new List<Transform>();

        private List<Transform> _creatPoint = new List<Transform>();

        public List<Transform> RopeThree {get; private set;}
        
        public void OnInit(Hou_CreatCloth cloth)
        {
            _houCloth = cloth;
        }
        
        /// <summary>
        /// Count 0 places one cloth and any other count places two, so this rope never uses more
        /// than two of its five points.
        /// </summary>
        public void Creat(int count)
        {
            _creatPoint.Clear();
            _ropethree.Clear();
            
            for (int i = 0; i < RopeThree.Count; i++)
            {
                _ropethree.Add(RopeThree[i]);
            }
            
            if (count == 0)
            {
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
                for (int i = 0; i < 2; i++) //第二輪两件
                {
                    CreatFunction();
                }
            }
        }
        
        /// <summary>
        /// Call after Creat; with no recorded points, Random.Range(0, 0) gives 0 and the index is
        /// out of range.
        /// </summary>
        public Transform GetHidePoint()
        {
            return _creatPoint[Random.Range(0, _creatPoint.Count)];
        }
        
        private void CreatFunction()
        {
            var point = GetRandomRemove();
            var cloth = _houCloth.Clothes[Random.Range(0, _houCloth.Clothes.Count)];
            // Clothes must contain a name other than the two excluded ones for this loop to end.
            while (cloth.name == "衣服05" || cloth.name == "衣服06")
            {
                cloth = _houCloth.Clothes[Random.Range(0, _houCloth.Clothes.Count)];
            }
            var clo = UnityEngine.Object.Instantiate(cloth, point) as GameObject;
            _creatPoint.Add(point);
            // Shared with the other ropes' instances in creatClothes.
            _houCloth.creatClothes.Add(clo);
        }

        private Transform GetRandomRemove()
        {
            var point = _ropethree[Random.Range(0, _ropethree.Count)];
            // Removal keeps a point from receiving two clothes in one round.
            _ropethree.Remove(point);
            return point;
        }
        
        protected Hou_RopeThree(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            RopeThree = new List<Transform>();
            RopeThree.Add(BaseView.FindObject("2",transform).transform);
            RopeThree.Add(BaseView.FindObject("3",transform).transform);
            RopeThree.Add(BaseView.FindObject("4",transform).transform);
            RopeThree.Add(BaseView.FindObject("5",transform).transform);
            RopeThree.Add(BaseView.FindObject("6",transform).transform);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
