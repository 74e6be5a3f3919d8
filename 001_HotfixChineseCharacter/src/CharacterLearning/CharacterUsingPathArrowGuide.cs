/*
 * Shows a trail of arrow effects along the NavMesh path from the player's agent to a target point,
 * and animates the arrows in sequence. Init must run first: it stores the player, finds the
 * "GuideEffect" template and fills a pool of inactive copies. ShowArrowGuide clears the previous
 * trail, asks the agent for a path and places pooled arrows at a fixed spacing along its corners.
 * It then collects the arrows' Animators and starts a coroutine that replays them one after
 * another. HideArrowGuide stops that coroutine and deactivates the arrows back into the pool.
 * _isGuiding blocks a new trail until the current one is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.Rendering;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 字词道具使用场景中的角色寻路箭头引导
    /// </summary>
    public class CharacterUsingPathArrowGuide : BaseWidget
    {
        /// <summary>
        /// 箭头特效
        /// </summary>
        GameObject _effectObj;

        /// <summary>
        /// 路径起点与终点
        /// </summary>
        private Vector3 _startPoint, _endPoint;

        /// <summary>
        /// 箭头间距
        /// </summary>
        private float _distanceBetweenArrows = 0.85f;
        
        /// <summary>
        /// 箭头生成列表
        /// </summary>
        private List<GameObject> _arrows = new List<GameObject>();
        
        /// <summary>
        /// 箭头依次出现的间隔时间
        /// </summary>
        private float _arrowDisplayTime = 0.25f;

        /// <summary>
        /// 箭头协程循环
        /// </summary>
        private CoroutineID _loopShowsCor;

        /// <summary>
        /// 箭头火焰
        /// </summary>
        private List<Animator> _arrowsEffect = new List<Animator>();

        /// <summary>
        /// 初始池大小
        /// </summary>
        public int initialPoolSize = 6;
    
        /// <summary>
        /// 对象池
        /// </summary>
        private List<GameObject> _arrowPool = new List<GameObject>();
        /// <summary>
        /// Passed as the owner when the arrow coroutine is added to the scene's coroutine list.
        /// </summary>
        protected ISObject _refSObject;

        /// <summary>
        /// 引导的玩家控制
        /// </summary>
        private CharacterUsingPlayerControl _player;
        
        /// <summary>
        /// 引导状态
        /// </summary>
        private bool _isGuiding;

        protected CharacterUsingPathArrowGuide(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The template must be found before InitializePool, which clones it.
        /// </summary>
        public void Init(CharacterUsingPlayerControl player)
        {
            _player = player;
            _effectObj = transform.Find("GuideEffect").gameObject;
            _refSObject = new SObjectInternal();
            InitializePool();
        }
        
        /// <summary>
        /// 显示箭头引导
        /// </summary>
        /// <param name="end">终点</param>
        public void ShowArrowGuide(Vector3 end)
        {
            // The start point and the path both come from the agent, so a disabled agent shows no
            // guide.
            if (_isGuiding || !_player.agent.enabled) return;

            _startPoint = _player.agent.transform.position;
            _endPoint = end;
            // The target is flattened to the player's height; both CalculatePath and the end-gap
            // check later use this flattened point.
            _endPoint.y = _startPoint.y;
            
            HideArrowGuide();
            // Must be active before GenerateArrows. Pooled arrows are children of this object, and
            // GetObject treats any arrow that is not activeInHierarchy as free, so while this
            // object is inactive even arrows in use would look free.
            gameObject.SetActive(true);
            _isGuiding = true;
            
            GenerateArrows();
                
            // Added only when a current scene exists; HideArrowGuide removes the coroutine by this
            // id.
            _loopShowsCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, PlayArrowAnimations());
        }
        
        /// <summary>
        /// 隐藏箭头指引
        /// </summary>
        public void HideArrowGuide()
        {
            // Stopping the loop first keeps it from replaying animators that are about to be
            // hidden and cleared.
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_loopShowsCor);
            
            gameObject.SetActive(false);
            _isGuiding = false;
            
            if (_arrows.Count > 0)
            {
                foreach (var obj in _arrows)
                {
                    // Deactivation is the whole return step: the object never leaves _arrowPool,
                    // so GetObject can hand it out again.
                    ReturnObject(obj);
                }
            }
            
            _arrows.Clear();
            _arrowsEffect.Clear();
        }
        
        #region 箭头对象池
        
        /// <summary>
        /// 初始化对象池
        /// </summary>
        private void InitializePool()
        {
            for (int i = 0; i < initialPoolSize; i++)
            {
                GameObject obj = GameObject.Instantiate(_effectObj,transform);
                obj.SetActive(false);
                _arrowPool.Add(obj);
            }
        }
    
        /// <summary>
        /// 从池中获取对象
        /// </summary>
        public GameObject GetObject()
        {
            foreach (var obj in _arrowPool)
            {
                // Returns the first inactive pooled arrow in list order and activates it before
                // handing it out.
                if (!obj.activeInHierarchy)
                {
                    obj.SetActive(true);
                    return obj;
                }
            }
        
            // 池空时自动扩容
            GameObject newObj = GameObject.Instantiate(_effectObj,transform);
            _arrowPool.Add(newObj);
            return newObj;
        }
    
        /// <summary>
        /// 返回对象到池中
        /// </summary>
        public void ReturnObject(GameObject obj)
        {
            obj.SetActive(false);
        }
        
        #endregion

        #region 箭头生成
        
        /// <summary>
        /// 生成箭头
        /// </summary>
        private void GenerateArrows()
        {
            UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
            
            // If no path is found or the path has a single corner, no arrows are placed; the
            // coroutine then ends at once because _arrowsEffect is empty.
            if (_player.agent.CalculatePath(_endPoint, path) && path.corners.Length > 1)
            {
                Vector3[] pathPoints = path.corners;
                float totalDistance = CalculateTotalDistance(pathPoints);
                // Rounded down. For example, a 3.0-unit path gives 3.0 / 0.85 = 3.53, so 3 arrows
                // at distances 0, 0.85 and 1.7. The first arrow sits at the player's position.
                int arrowCount = Mathf.FloorToInt(totalDistance / _distanceBetweenArrows);
                
                // 生成多个箭头
                for (int i = 0; i < arrowCount; i++)
                {
                    float targetDistance = i * _distanceBetweenArrows;
                    // Raised 0.05 above the path.
                    Vector3 arrowPosition = GetPositionAtDistance(pathPoints, targetDistance) + new Vector3(0,0.05f,0);
                    Vector3 arrowDirection = GetDirectionAtDistance(pathPoints, targetDistance);
                    
                    GameObject arrowObj = GetObject();
                    arrowObj.transform.position = arrowPosition;
                    arrowObj.transform.rotation = Quaternion.LookRotation(arrowDirection);
                    
                    _arrows.Add(arrowObj);

                    // Each direct child of an arrow must have at least one child of its own,
                    // because GetChild(0) throws otherwise. Animators are gathered in arrow order,
                    // so the coroutine plays them from start to end.
                    foreach (Transform effectObj in arrowObj.transform)
                    {
                        Animator animator = effectObj.GetChild(0).GetComponent<Animator>();
                        if (animator != null)
                        {
                            _arrowsEffect.Add(animator);
                        }
                    }
                }
                
                // 确保终点有箭头
                if (_arrows.Count > 0)
                {
                    Vector3 lastArrowPos = _arrows[_arrows.Count - 1].transform.position;
                    // Continuing the example: the last arrow is at 1.7, so 1.3 of path remains. If
                    // the straight gap to the end exceeds 1.275 (1.5 × 0.85), one extra arrow is
                    // placed 0.85 along a straight line toward the end rather than along the path.
                    // At most one arrow is added.
                    if (Vector3.Distance(lastArrowPos, _endPoint) > _distanceBetweenArrows * 1.5f)
                    {
                        Vector3 direction = (_endPoint - lastArrowPos).normalized;
                        Vector3 newArrowPos = lastArrowPos + direction * _distanceBetweenArrows;
                    
                        GameObject arrowObj = GetObject();
                        arrowObj.transform.position = newArrowPos;
                        arrowObj.transform.rotation = Quaternion.LookRotation(direction);
                        _arrows.Add(arrowObj);
                        
                        foreach (Transform effectObj in arrowObj.transform)
                        {
                            Animator animator = effectObj.GetChild(0).GetComponent<Animator>();
                            if (animator != null)
                            {
                                _arrowsEffect.Add(animator);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 计算路径总距离
        /// </summary>
        /// <param name="pathPoints">路径点数组</param>
        /// <returns>总距离</returns>
        private float CalculateTotalDistance(Vector3[] pathPoints)
        {
            float totalDistance = 0f;
            // Sum of segment lengths; a single corner gives 0.
            for (int i = 0; i < pathPoints.Length - 1; i++)
            {
                totalDistance += Vector3.Distance(pathPoints[i], pathPoints[i + 1]);
            }

            return totalDistance;
        }

        /// <summary>
        /// 在指定距离处获取路径上的位置
        /// </summary>
        /// <param name="pathPoints">路径点数组</param>
        /// <param name="targetDistance">目标距离</param>
        /// <returns>指定距离处的3D坐标</returns>
        private Vector3 GetPositionAtDistance(Vector3[] pathPoints, float targetDistance)
        {
            float accumulatedDistance = 0f;
            
            for (int i = 0; i < pathPoints.Length - 1; i++)
            {
                Vector3 start = pathPoints[i];
                Vector3 end = pathPoints[i + 1];
                float segmentDistance = Vector3.Distance(start, end);
                
                // Walks the segments, adding up their lengths until the target falls inside one,
                // then interpolates. For example, corners (0,0,0), (2,0,0), (2,0,2) and target
                // 2.55: the first segment ends at 2, the second reaches 4, the point lies 0.55
                // into it, ratio 0.275, giving (2,0,0.55).
                if (accumulatedDistance + segmentDistance >= targetDistance)
                {
                    float distanceInSegment = targetDistance - accumulatedDistance;
                    float segmentRatio = distanceInSegment / segmentDistance;
                    return Vector3.Lerp(start, end, segmentRatio);
                }
                
                accumulatedDistance += segmentDistance;
            }
            
            // A target beyond the path's length clamps to the last corner.
            return pathPoints[pathPoints.Length - 1];
        }
        
        /// <summary>
        /// 在指定距离处获取路径方向
        /// </summary>
        /// <param name="pathPoints">路径点数组</param>
        /// <param name="targetDistance">目标距离</param>
        /// <returns>指定位置的方向向量</returns>
        private Vector3 GetDirectionAtDistance(Vector3[] pathPoints, float targetDistance)
        {
            float accumulatedDistance = 0f;
            
            for (int i = 0; i < pathPoints.Length - 1; i++)
            {
                Vector3 start = pathPoints[i];
                Vector3 end = pathPoints[i + 1];
                float segmentDistance = Vector3.Distance(start, end);
                
                // Uses the direction of the segment containing the target; exactly at a corner,
                // the earlier segment wins because of >=.
                if (accumulatedDistance + segmentDistance >= targetDistance)
                {
                    return (end - start).normalized;
                }
                
                accumulatedDistance += segmentDistance;
            }
            
            // Needs at least two corners, which GenerateArrows ensures by requiring more than one.
            return (pathPoints[pathPoints.Length - 1] - pathPoints[pathPoints.Length - 2]).normalized;
        }
        #endregion

        #region 协程

        /// <summary>
        /// 箭头火焰特效循环播放
        /// </summary>
        /// <returns></returns>
        IEnumerator PlayArrowAnimations()
        {
            // Each pass restarts every animator, waiting 0.25 s after each one, then pauses 1 s.
            // For example, four animators make a pass of 4 × 0.25 + 1 = 2 s. The loop repeats
            // until the list is emptied.
            while (_arrowsEffect.Count > 0)
            {
                foreach (var anim in _arrowsEffect)
                {
                    if (anim != null)
                    {
                        // Restarts the state on layer 0 at normalized time 0, so an arrow replays
                        // even if it is mid-animation.
                        anim.Play("引路效果", 0, 0);
                    }
                    yield return Coro.Wait(_arrowDisplayTime);
                }
                yield return Coro.Wait(1f);
            }
        }
        
        #endregion
    }
}
