/*
 * Proxy registered by the eat-food block; it holds no data and does nothing when registered or
 * removed.
 */
using UnityEngine;
using PureMVC.Interfaces;
using Hotfix;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_EatFoodProxy : BaseProxy
    {
        public new const string NAME = "W_FishingProxy";

        public W_EatFoodProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
