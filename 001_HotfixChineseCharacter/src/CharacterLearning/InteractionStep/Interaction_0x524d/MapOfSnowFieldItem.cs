/*
 * A pooled map segment of a scrolling snow field that places obstacles and moon pickups on itself
 * and reports when it has scrolled past a limit. InitFinder reads child transforms and a data
 * component whose fields hold per-type obstacle rules and optional hide-out items. OnInit runs
 * once per instance: it wraps the spawn points and hide-out items in widgets and hooks Update.
 * InitMap stores the limit and callback and draws obstacles from a shared pool onto shuffled
 * points. SetReady places the segment and starts the out check, and ResetItem returns every
 * spawned obstacle to the pool.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class MapOfSnowFieldItem : ItemInPoolBaseWidget
    {
        public Transform MapItem { get; private set; }
        public Transform EndPoint { get; private set; }
        public Transform OriParent { get; private set; }
        public Transform MoonPointParent { get; private set; }
        public Transform ObstaclePointParent { get; private set; }
        public Transform ItemParent { get; private set; }
        /// <summary>
        /// One rule per obstacle type; InitMap treats each rule's list index as the
        /// ObstacleForSkiType value, so the data order must follow the enum order.
        /// </summary>
        public List<MapObatacleRuleItem> ObastacleRules { get; private set; }
        public GameObject[] HideOutArr { get; private set; }
        public float HideOutHidePointZ { get; private set; }

        /// <summary>
        /// Starts empty, so HideOutItem loops zero times when the segment has no item parent.
        /// </summary>
        private ItemShowFromFrontAndHideOut[] _itemsOnMap = new ItemShowFromFrontAndHideOut[0];
        
        /// <summary>
        /// Used by the controller's OnMapOut as the index of the MapPools entry that receives this
        /// segment.
        /// </summary>
        public int mapID;
        /// <summary>
        /// Gates the out check in Update; SetReady and the controller set it, and ResetItem clears
        /// it.
        /// </summary>
        public bool isCheck;
        public ItemPoolWidget obataclePool;
        private List<ObstacleGeneratePoint> _obstaclePointList = new List<ObstacleGeneratePoint>();
        private List<ObstacleForSkiItem> _obstacleList = new List<ObstacleForSkiItem>();
        /// <summary>
        /// Keyed by each obstacle's root transform, so GetItemByTransform can map a hit transform
        /// back to its obstacle.
        /// </summary>
        private Dictionary<Transform, ObstacleForSkiItem> _obstacleDict = new Dictionary<Transform, ObstacleForSkiItem>();
        private System.Action<MapOfSnowFieldItem> _onOut;
        private float _outLimit;
        private bool _isInit;
        
        protected MapOfSnowFieldItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MapItem = transform;
            EndPoint = BaseView.FindObject("ep", transform).transform;
            MoonPointParent = BaseView.FindObject("月亮点", transform).transform;
            ObstaclePointParent = BaseView.FindObject("障碍点", transform).transform;
            var info = gameObject.GetComponent<SSimpleData>();
            // Field 0 is the optional item parent; when it is not a GameObject, ItemParent stays
            // null and fields 4 and 5 are never read.
            var itemParent = info.fields[0].objRef as GameObject;
            if (itemParent != null)
            {
                ItemParent = itemParent.transform;
            }
            OriParent = transform.parent;
            ObastacleRules = new List<MapObatacleRuleItem>();
            // Fields 1 to 3 are parallel string arrays holding the type, base count and divisor
            // for the same index, so fields 2 and 3 need at least as many entries as field 1.
            var typeArr = info.fields[1].valueArr;
            for (int i = 0; i < typeArr.Length; i++)
            {
                ObastacleRules.Add(new MapObatacleRuleItem()
                {
                    type = (ObstacleForSkiType)int.Parse(typeArr[i]),
                    baseNumber = float.Parse(info.fields[2].valueArr[i]),
                    divideNumber = int.Parse(info.fields[3].valueArr[i])
                });
            }
            if (ItemParent != null)
            {
                var hideOutArr = info.fields[4].objRefArr;
                HideOutArr = new GameObject[hideOutArr.Length];
                for (int i = 0; i < hideOutArr.Length; i++)
                {
                    HideOutArr[i] = hideOutArr[i] as GameObject;
                }
                HideOutHidePointZ = float.Parse(info.fields[5].value);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void OnInit(ItemPoolWidget pool)
        {
            // Segments are reused from pools, so the widgets are created only on the first call;
            // later calls also keep the first pool they were given.
            if (_isInit)
            {
                return;
            }

            _isInit = true;
            _obstaclePointList.Clear();
            for (int i = 0; i < ObstaclePointParent.childCount; i++)
            {
                var widget =
                    AddWidget<ObstacleGeneratePoint>(ObstaclePointParent.GetChild(i));
                _obstaclePointList.Add(widget);
            }

            if (ItemParent != null)
            {
                _itemsOnMap = new ItemShowFromFrontAndHideOut[HideOutArr.Length];
                for (int i = 0; i < _itemsOnMap.Length; i++)
                {
                    _itemsOnMap[i] = AddWidget<ItemShowFromFrontAndHideOut>(HideOutArr[i].transform);
                    _itemsOnMap[i].startHidePoint = HideOutHidePointZ;
                }
            }

            obataclePool = pool;
            gameObject.HandleUpdateEvent(Update);
        }

        public void InitMap(float limit, float currentMoveDis, System.Action<MapOfSnowFieldItem> onOut,
            bool generateObstacle = true)
        {
            _outLimit = limit;
            _onOut = onOut;
            if (generateObstacle)
            {
                // Shuffling the points and then filling them from index 0 gives each obstacle a
                // random point, and the shared index keeps two obstacles off the same point.
                ChineseCharacterUtility.OutOfOrder(_obstaclePointList);
                int index = 0;
                float[] generateCountArr = new float[ObastacleRules.Count];
                for (int i = 0; i < generateCountArr.Length; i++)
                {
                    // Expected count is base plus distance over divisor. Example: base 1.5,
                    // distance 40 and divisor 20 give 3.5, so three obstacles are placed, and a
                    // fourth is placed when the random roll is at most 0.5.
                    generateCountArr[i] = ObastacleRules[i].baseNumber + currentMoveDis / ObastacleRules[i].divideNumber;
                    for (int j = 0; j < (int)generateCountArr[i]; j++)
                    {
                        AddObstacle((ObstacleForSkiType)i, index);
                        index++;
                    }

                    if (Random.Range(0f, 1f) <= generateCountArr[i] - (int)generateCountArr[i])
                    {
                        AddObstacle((ObstacleForSkiType)i, index);
                        index++;
                    }
                }
            }

        }

        private void AddObstacle(ObstacleForSkiType type, int index)
        {
            // Obstacles past the number of spawn points are skipped, which caps a segment's
            // obstacle count at its point count.
            if (index < _obstaclePointList.Count)
            {
                var obstacle = obataclePool.GetItemByType<ObstacleForSkiItem>();
                // The pool's parent is passed as the search root for the obstacle's effect
                // objects; that lookup happens only the first time.
                obstacle.OnInit(obataclePool.transform.parent);
                obstacle.InitObstacle(type, 0f);
                obstacle.SetObstacle(_obstaclePointList[index].Point);
                _obstacleList.Add(obstacle);
                _obstacleDict.Add(obstacle.transform, obstacle);
            }
        }

        public void AddMoon(int index,int id)
        {
            // The index selects one group under the moon point parent, and one moon obstacle is
            // placed on each child of that group, tagged with the lane id.
            for (int i = 0; i < MoonPointParent.GetChild(index).childCount; i++)
            {
                var obstacle = obataclePool.GetItemByType<ObstacleForSkiItem>();
                obstacle.OnInit(obataclePool.transform.parent);
                obstacle.InitObstacle(ObstacleForSkiType.Moon, 0f);
                obstacle.moonLaneId = id;
                obstacle.SetObstacle(MoonPointParent.GetChild(index).GetChild(i));
                _obstacleList.Add(obstacle);
                _obstacleDict.Add(obstacle.transform, obstacle);
            }
        }

        public void SetReady(Vector3 pos, Transform parent)
        {
            // Parented under the moving root, so the segment scrolls with it.
            MapItem.SetParent(parent);
            MapItem.position = pos;
            isCheck = true;
        }

        private void Update()
        {
            // isCheck stays true until ResetItem clears it, so the callback fires on every frame
            // the end point stays past the limit until then.
            if (isCheck && EndPoint.position.z <= _outLimit)
            {
                _onOut?.Invoke(this);
            }
        }

        public override void ResetItem()
        {
            base.ResetItem();
            isCheck = false;
            MapItem.SetParent(OriParent);
            MapItem.localPosition = Vector3.zero;
            // Recycles every spawned obstacle, then clears both collections so the next InitMap
            // starts empty.
            for (int i = 0; i < _obstacleList.Count; i++)
            {
                _obstacleList[i].Recycle();
            }
            _obstacleList.Clear();
            _obstacleDict.Clear();
        }

        public void HideOutItem()
        {
            for (int i = 0; i < _itemsOnMap.Length; i++)
            {
                _itemsOnMap[i].HideIfOut();
            }

            for (int i = 0; i < _obstacleList.Count; i++)
            {
                _obstacleList[i].HideIfOut();
            }
        }

        public ObstacleForSkiItem GetItemByTransform(Transform trans)
        {
            // Checks the transform, then its parent, then its grandparent. This matches
            // ObstacleForSkiItem, whose colliders sit one level below the root, or two levels
            // below for the last child. When the earlier checks miss, the transform and its parent
            // must each have a parent.
            if (_obstacleDict.ContainsKey(trans))
            {
                return _obstacleDict[trans];
            }else if (_obstacleDict.ContainsKey(trans.parent))
            {
                return _obstacleDict[trans.parent];
            }else if (_obstacleDict.ContainsKey(trans.parent.parent))
            {
                return _obstacleDict[trans.parent.parent];
            }

            return null;
        }
    }
}
