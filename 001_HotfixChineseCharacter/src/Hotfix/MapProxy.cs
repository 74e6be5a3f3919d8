/*
 * Keeps shared map state as public fields: unlocked area names, guide timing values, UI and garage
 * positions, and a list of bound models. Registration creates the model list and calls Reset,
 * which clears only isGuideCounting, so other fields keep their values.
 */
using PureMVC.Core;
using Hotfix.Table;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
namespace Hotfix
{
	public class MapProxy : BaseProxy
	{
		public const string NAME = "MapProxy";
		public const string MAPAREANAME = "MapArea";
		public const string GUIDERNAME = "GuideCharacter";

        public List<string> unLockAreaNameList = new List<string>();
        public bool isGuideCounting;
        public float leaveTime;
        public float remainTime;
        public Vector3 guiderUIPos;
        public Vector3 choseCarUIPos;
        public Vector3 garagePos;
        public List<GameObject> bindModleList;

        public MapProxy() : base(NAME) { }


		protected override void OnRegistered()
		{
            bindModleList = new List<GameObject>();

            Reset();
        }


		protected override void OnRemoved()
		{
        }

        public void Reset()
        {
            isGuideCounting = false;
        }
    }
}
