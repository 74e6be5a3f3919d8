/*
 * Hangs clothes on a rope's points. The five children named "2" to "6" are the points, and Creat
 * draws two or three of them at random without repeats and places a random cloth prefab from
 * Hou_CreatCloth on each. Each created object is also added to the cloth owner's creatClothes
 * list, and the used points are kept so that GetHidePoint can return one of them. OnInit must
 * supply the Hou_CreatCloth before Creat is called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_RopeTwo : BaseWidgetWithSObject
    {
        #region 组件
        public List<Transform> RopeTwo { get; private set; }
        #endregion

        private List<Transform> _ropeTwo = new List<Transform>();
        private Hou_CreatCloth _houCloth;
        private List<Transform> _creatPoint = new List<Transform>();
        public void OnInit(Hou_CreatCloth cloth)
        {
            _houCloth = cloth;
        }

        public void Creat(int count)
        {
            _creatPoint.Clear();
            _ropeTwo.Clear();
            // The working pool is refilled with all five points on each call, so points used by an
            // earlier Creat can be drawn again.
            for (int i = 0; i < RopeTwo.Count; i++)
            {
                _ropeTwo.Add(RopeTwo[i]);
            }
            // A count of 0 or 1 creates two clothes; any other value, including a negative one,
            // creates three.
            if (count == 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    CreatFunction();
                }
            }
            else if (count == 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    CreatFunction();
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    CreatFunction();
                }
            }
        }

        public Transform GetHidePoint()
        {
            // Picks only among the points that got a cloth in the latest Creat.
            return _creatPoint.GetRandom();
        }
        void CreatFunction()
        {
            Transform creatPoint = GetRandomRemove();
            GameObject prefab = _houCloth.Clothes.GetRandom();
            // Draws again until the prefab is named neither 衣服05 nor 衣服06, so those two never hang
            // here.
            while (prefab.name == "衣服05" || prefab.name == "衣服06")
            {
                prefab = _houCloth.Clothes.GetRandom();
            }
            GameObject clones = GameObject.Instantiate(prefab, creatPoint);
            _creatPoint.Add(creatPoint);
            _houCloth.creatClothes.Add(clones);
        }

        Transform GetRandomRemove()
        {
            Transform point = _ropeTwo.GetRandom();
            // Removing the drawn point stops one Creat from putting two clothes on the same point;
            // five points are enough for three draws.
            _ropeTwo.Remove(point);
            return point;
        }
        protected Hou_RopeTwo(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RopeTwo = new List<Transform>();
            RopeTwo.Add(BaseView.FindObject("2", transform).transform);
            RopeTwo.Add(BaseView.FindObject("3", transform).transform);
            RopeTwo.Add(BaseView.FindObject("4", transform).transform);
            RopeTwo.Add(BaseView.FindObject("5", transform).transform);
            RopeTwo.Add(BaseView.FindObject("6", transform).transform);

        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
