/*
 * Holds the chosen car id and a change counter as public fields on a proxy registered under NAME;
 * its register and remove hooks are empty.
 */
using PureMVC.Core;
using PureMVC.Interfaces;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;
namespace Hotfix
{
    public class ChoseCarProxy : BaseProxy
    {
        public const string NAME = "ChoseCarProxy";
        public string currentChoseCarId;
        public int changeCount;
        public ChoseCarProxy() : base(NAME) { }


        protected override void OnRegistered()
        {
        }


        protected override void OnRemoved()
        {
        }
    }
}
