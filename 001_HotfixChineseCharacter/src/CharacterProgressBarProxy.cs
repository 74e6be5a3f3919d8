/*
 * Keeps an array of flower point positions. InitFlowerPoints sizes the array, and the other two
 * methods then write and read positions by index.
 */
using PureMVC.Patterns.Proxy;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class CharacterProgressBarProxy : BaseProxy
    {
        public new const string NAME = "CharacterProgressBarProxy";

        //记录花瓣的位置信息
        private Vector3[] _flowerPoints;
        
        public CharacterProgressBarProxy() : base(NAME)
        {

        }

        protected override void OnRegistered()
        {

        }
        
        protected override void OnRemoved()
        {
            
        }

        /// <summary>
        /// This must run before either accessor, or they throw on the null array. Calling it again
        /// replaces the array and drops every stored position.
        /// </summary>
        public void InitFlowerPoints(int length)
        {
            _flowerPoints = new Vector3[length];
        }

        public void SetFlowerPointPositon(int index, Vector3 pos)
        {
            // Indexes outside 0..length-1 throw IndexOutOfRangeException, here and in the getter.
            _flowerPoints[index] = pos;
        }

        public Vector3 GetFlowerPointPotion(int index)
        {
            return _flowerPoints[index];
        }
    }
}
