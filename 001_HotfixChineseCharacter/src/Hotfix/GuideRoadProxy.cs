/*
 * Keeps road-guide flags and a cache of off-mesh link endpoints by key, which CheckIsGoThroughLink
 * uses to test whether a start and end position match a link in either direction. Missing entries
 * are filled from the link of the matching widget in MapContraptionProxy. UpdateDic separately
 * maps guide-point names to child positions. The collections are created in OnRegistered, so the
 * proxy must be registered before they are used.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

namespace Hotfix.VehicleWorld
{
    public class GuideRoadProxy : BaseProxy
    {
        public new const string NAME = "GuideRoadProxy";
        public bool isGuidingRoad;//是否正在引导地图操作
        public bool isInHideGuideArea;//是否在隐藏引导区域
        public bool isInTunnel;//是否在隧道中
        public bool isLearndToGuideRoad;//是否已经学习过了
        public bool isNeedGuide;//是否需要引导读秒
        public int coolingTime;//引导冷却时间

        //附近可供引导的节点
        public List<string> closeContraptionNames;
        //引导目标点字典
        public Dictionary<string, Vector3> guidePointDic;


        //特殊用途的数据结构
        private Dictionary<string, OffMeshLineInfo> _offMeshLineInfos;
        /// <summary>
        /// Scratch value overwritten on every IsTheSameFloat call; it carries no state between
        /// calls.
        /// </summary>
        private float _offset;

        public GuideRoadProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            isGuidingRoad = false;
            isNeedGuide = true;
            // Loaded from save data; SetLearnedToGuideRoad changes only this copy, while
            // SaveLearnedToGuideRoad changes both.
            isLearndToGuideRoad = SaveDataProxy.IsLearnedToGuideRoad;

            _offMeshLineInfos = new Dictionary<string, OffMeshLineInfo>();
            closeContraptionNames = new List<string>();

            coolingTime = 120;
        }

        public void UpdateOffMeshLineInfo(string key, Vector3 sp, Vector3 ep)
        {
            if (_offMeshLineInfos.ContainsKey(key))
            {
                // Existing entries are updated in place, so each key holds one pair of points.
                _offMeshLineInfos[key].UpdatePoints(sp, ep);
            }
            else
            {
                var newInfo = new OffMeshLineInfo();
                newInfo.UpdatePoints(sp, ep);
                _offMeshLineInfos.Add(key, newInfo);
            }
        }

        public bool CheckIsGoThroughLink(string key, Vector3 sp, Vector3 ep)
        {
            if (_offMeshLineInfos.ContainsKey(key))
            {
                var info = _offMeshLineInfos[key];

                // Either direction matches: sp against the first stored point and ep against the
                // second, or the reverse.
                if (IsTheSampPos(info.points[0], sp) && IsTheSampPos(info.points[1], ep) || IsTheSampPos(info.points[1], sp) && IsTheSampPos(info.points[0], ep))
                    return true;
                else
                    return false;
            }
            else
            {
                var mapContraptionProxy = AppCore.Facade.GetProxy<MapContraptionProxy>("MapContraptionProxy");
                // Keys unknown here return false and are not cached.
                if (mapContraptionProxy.ctpNameToWidget.ContainsKey(key))
                {
                    var link = mapContraptionProxy.ctpNameToWidget[key].GetOffMeshLink();
                    var newInfo = new OffMeshLineInfo();
                    newInfo.UpdatePoints(link.startTransform.position, link.endTransform.position);

                    // Later checks for this key use the cached points and skip the widget lookup.
                    _offMeshLineInfos.Add(key, newInfo);

                    if (IsTheSampPos(newInfo.points[0], sp) && IsTheSampPos(newInfo.points[1], ep) || IsTheSampPos(newInfo.points[1], sp) && IsTheSampPos(newInfo.points[0], ep))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        private bool IsTheSampPos(Vector3 p1, Vector3 p2)
        {
            // Tolerance is 0.2 on x and z and 0.4 on y, with exclusive bounds: (1.0, 5.3, 2.0)
            // against (1.1, 5.0, 2.0) differs by 0.1 and 0.3, so the points match.
            return IsTheSameFloat(p1.x, p2.x) && IsTheSameFloat(p1.y, p2.y, 0.4f) && IsTheSameFloat(p1.z, p2.z);
        }

        private bool IsTheSameFloat(float f1, float f2, float error=0.2f)
        {
            _offset = f1 - f2;
            return -error < _offset && _offset < error;
        }

        protected override void OnRemoved()
        {

        }

        #region 一些简单的接口
        public void UpdateDic(Transform p)
        {
            // Rebuilt on each call. A child name split on '|' adds each part as a key at that
            // child's position, so one child can serve several names; a repeated name makes Add
            // throw.
            guidePointDic = new Dictionary<string, Vector3>();
            for (int i = 0; i < p.childCount; i++)
            {
                string[] names = p.GetChild(i).gameObject.name.Split('|');
                for (int x = 0; x < names.Length; x++)
                {
                    guidePointDic.Add(names[x], p.GetChild(i).position);
                }
            }
        }

        /// <summary>
        /// 玩家是否学会到点击"会操作"的提示
        /// </summary>
        public void SetLearnedToGuideRoad()
        {
            isLearndToGuideRoad = true;
        }
        /// <summary>
        /// 永久
        /// </summary>
        public void SaveLearnedToGuideRoad()
        {
            isLearndToGuideRoad = true;
            // Persists the flag so that it is loaded again on the next registration.
            SaveDataProxy.IsLearnedToGuideRoad = true;
        }
        #endregion

        #region OffMeshLine
        private class OffMeshLineInfo
        {
            public Vector3[] points;
            public void UpdatePoints(Vector3 sp, Vector3 ep)
            {
                if (points == null)
                {
                    points = new Vector3[2];
                }
                points[0] = sp;
                points[1] = ep;
            }
        }
        #endregion
    }
}
