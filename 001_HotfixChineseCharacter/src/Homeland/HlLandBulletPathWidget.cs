/*
 * Builds a quadratic Bezier path from a start point, bent by a middle control point, to an end
 * point, and keeps the sampled positions for GetPathPos. Each GeneratePath call resamples pathCuts
 * + 1 points and moves a reused marker GameObject to each point, facing along the curve.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandBulletPathWidget : BaseWidget
    {
        private int _pathCuts = 20;  // 路径点数量
        private List<GameObject> _pathPrefabs = new List<GameObject>();
        /// <summary>
        /// GetPathPos returns this list itself, which the next GeneratePath clears and refills.
        /// </summary>
        List<Vector3> _path = new List<Vector3>();
        private Vector3 _bornPos;
        private Vector3 _endPos;
        private Vector3 _middlePos;
        

        public void GeneratePath(Vector3 bornPos, Vector3 endPos, Vector3 middlePos, int pathCuts = 20)
        {
            _bornPos = bornPos;
            _endPos = endPos;
            _middlePos = middlePos;
            _pathCuts = pathCuts;
            SpawnAlongCurve(); // 生成路径
        }

        public List<Vector3> GetPathPos()
        {
            return _path;
        }

        // 沿抛物线生成路径
        void SpawnAlongCurve()
        {
            _path.Clear();
            // Example: pathCuts 20 gives 21 points at t = 0, 0.05, …, 1, from bornPos to endPos.
            for (int i = 0; i <= _pathCuts; i++)
            {
                float t = (float)i / _pathCuts;
                Vector3 position = CalculateBezierPoint(t, _bornPos, _endPos, _middlePos);
                Quaternion rotation = Quaternion.LookRotation(GetDirection(t)); // 计算朝向方向
                // Markers are created only when the list is shorter than needed and are kept
                // between calls, so markers from a longer earlier path stay where they were.
                if (_pathPrefabs.Count > i)
                {
                    _pathPrefabs[i].transform.position = position;
                    _pathPrefabs[i].transform.rotation = rotation;
                }
                else
                {
                    GameObject transform = new GameObject();
                    transform.name = $"Path_{i}";
                    transform.transform.position = position;
                    transform.transform.rotation = rotation;
                    _pathPrefabs.Add(transform);
                }
                _path.Add(position);
            }
        }

        // 计算二次贝塞尔曲线上的点
        Vector3 CalculateBezierPoint(float t, Vector3 a, Vector3 b, Vector3 c)
        {
            float u = 1 - t;
            // At t = 0 this is a and at t = 1 it is b; c pulls the curve toward itself, and at t =
            // 0.5 the point is 0.25a + 0.5c + 0.25b.
            return u * u * a + 2 * u * t * c + t * t * b;
        }

        // 获取曲线切线方向（单位向量）
        Vector3 GetDirection(float t)
        {
            // The direction is a forward difference over 0.01 of t, clamped so that the second
            // sample stays on the curve.
            float delta = Mathf.Clamp01(t + 0.01f); // 避免越界
            Vector3 currentPoint = CalculateBezierPoint(t, _bornPos, _endPos, _middlePos);
            Vector3 nextPoint = CalculateBezierPoint(delta, _bornPos, _endPos, _middlePos);
            return (nextPoint - currentPoint).normalized; // 归一化方向
        }
        
        protected HlLandBulletPathWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
