/*
 * Holds shared state for the fruit-string scene, registered under NAME: a float timer and a flag
 * telling whether a fruit is being dragged; both lifecycle hooks are empty.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class SpriteTrainFruitStringProxy : BaseProxy
    {
        public new const string NAME = "SpriteTrainFruitStringProxy";

        /// <summary>
        /// Both fields are public and set nowhere here, so timer starts at 0 and isDragFruit at
        /// false.
        /// </summary>
        public float timer;
        public bool isDragFruit;//是否在拖拽水果
        
        public SpriteTrainFruitStringProxy() : base(NAME)
        {
        }


        // 当代理者第一次注册时执行，在构造函数之后执行
        protected override void OnRegistered()
        {
        }

        // 当代理者被注销移除时执行，在OnDispose之前执行
        protected override void OnRemoved()
        {
        }
    }
}
