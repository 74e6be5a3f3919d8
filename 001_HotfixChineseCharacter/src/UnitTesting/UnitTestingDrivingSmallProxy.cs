/*
 * Named proxy for the small driving scene with empty registration hooks.
 */
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingSmallProxy : BaseProxy
    {
        public new const string NAME = "UnitTestingDrivingSmallProxy";


        public UnitTestingDrivingSmallProxy() : base(NAME)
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
