/*
 * Holds the corner camera type names and a per-camera table of blend times. ReadExcelTimes loads
 * every SettingCornerCameraBlendTime row once and maps each row's KEY to its enter and exit times,
 * which CornerCameraBlock looks up when it sets up widgets.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix
{
    public class CornerCameraProxy : BaseProxy
    {
        public new const string NAME = "CornerCameraProxy";

        /// <summary>
        /// The values are None 0, CornerCam 1, SlopeCornerCam 2 and MoveInZAxisCornerCam 3. A
        /// camera object's name prefix is checked against these names.
        /// </summary>
        public enum CornerCameraType
        {
            None = 0,
            CornerCam = 1,
            SlopeCornerCam,
            MoveInZAxisCornerCam,
        }

        public IReadOnlyList<SettingCornerCameraBlendTime> cornerCameraBlendTimeTable;
        public Dictionary<string, CameraBlendTime> ccNameBlendTimeDic = new Dictionary<string, CameraBlendTime>();

        public struct CameraBlendTime
        {
            public float enterTime;
            public float exitTime;
        }


        public CornerCameraProxy() : base(NAME)
        {

        }

        protected override void OnRegistered()
        {
        }

        public void ReadExcelTimes()
        {
            // The null check makes this a one-time load, so later calls leave the dictionary
            // untouched. A repeated KEY in the table would make Add throw during the first load.
            if (cornerCameraBlendTimeTable == null)
            {
                cornerCameraBlendTimeTable = Table.Finder.All<SettingCornerCameraBlendTime>().ToList();
                for (int i = 0; i < cornerCameraBlendTimeTable.Count; i++)
                {
                    SettingCornerCameraBlendTime t = cornerCameraBlendTimeTable[i];
                    ccNameBlendTimeDic.Add(t.KEY, new CameraBlendTime() { enterTime = t.EnterTime, exitTime = t.ExitTime });
                }
            }
        }

        protected override void OnRemoved()
        {
        }
    }
}
