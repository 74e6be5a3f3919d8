/*
 * Loads the player character model for the swimming game and reports through isLoadingEnd when it
 * is ready to animate.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 玩家角色
    /// </summary>
    public class HlSwimmingGameCharacterWidget : NewProtagonistWidget
    {
        public bool isLoadingEnd;

        protected HlSwimmingGameCharacterWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        public async void InitCharacter()
        {
            // Because the method is async void, callers cannot await it; they poll isLoadingEnd,
            // which becomes true only after every step below.
            isLoadingEnd = false;
            await Init(false, true);

            FaceCharacter.SetActive(true);
            Character.SetActive(true);

            // Any model other than 汉字@新多宝_日常服_NOani_0 gets the swimming game's animator
            // controller, read synchronously through .Result.
            if (Character.name != "汉字@新多宝_日常服_NOani_0")
            {
                Character.GetComponent<Animator>().runtimeAnimatorController = AppCore.Res.Load<RuntimeAnimatorController>("homelandswimminggame.seg/animator/多宝动作.controller").Result;
            }

            gameObject.SetActive(true);
            isLoadingEnd = true;
            Log.Info("多宝加载结束");
        }
    }
}
