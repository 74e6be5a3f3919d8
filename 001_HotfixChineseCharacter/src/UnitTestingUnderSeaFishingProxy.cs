/*
 * Holds two public fields, currentWord and couldClickQuestion, for other code to read and write;
 * it is registered under NAME and its lifecycle hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UnitTestingUnderSeaFishingProxy : BaseProxy
    {
        public const string NAME = "UnitTestingUnderSeaFishingProxy";
        
        public string currentWord;
        public bool couldClickQuestion;


        public UnitTestingUnderSeaFishingProxy() : base(NAME)
        {
        }

        //生命周期: 注册
        protected override void OnRegistered()
        {
        }

        //删除Proxy回调
        protected override void OnRemoved()
        {
        }
    }
}
