/*
 * Manages a group of placeable props under one holder. Each child of this object is a slot whose
 * first child carries a HlHouseSceneToolWidget, kept in _sceneToolWidgetDic under the slot's name.
 * Only the first slot in hierarchy order is draggable at a time. When a drag starts, the prop
 * leaves its slot and the dictionary. A successful drop destroys the emptied slot, while a failed
 * one returns the prop to the empty slot and registers it again; in both cases the outer end
 * callback runs. InitTool must run before ShowTool or UpdateToolIsCanDrag, which read the
 * dictionary.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 摆放道具管理器
    /// </summary>
    public class HlHouseSceneToolManagerWidget : BaseWidget
    {
        /// <summary>
        /// 可摆放道具类型
        /// </summary>
        private SceneToolType _toolType;
        
        /// <summary>
        /// 是否可以交互
        /// </summary>
        private bool _isCanInteractive;
        
        /// <summary>
        /// 当前地块上的摆放道具管理器预制体
        /// </summary>
        private Dictionary<string,HlHouseSceneToolWidget> _sceneToolWidgetDic;

        /// <summary>
        /// 开始拖动回调
        /// </summary>
        private System.Action<SceneToolType> _beginDragCallback;
        
        /// <summary>
        /// 结束拖动回调
        /// </summary>
        private System.Action<SceneToolType,bool> _endDragCallback;

        /// <summary>
        /// 底部导航
        /// </summary>
        private NavMeshObstacle _navMeshObstacle;
        
        
        /// <summary>
        /// 初始化 绑定到当前场景道具管理器预制体上
        /// </summary>
        /// <param name="beginDragCallback">开始拖动回调</param>
        /// <param name="endDragCallback">结束拖动回调</param>
        /// <param name="toolType">可摆放道具</param>
        /// <param name="parentName">当前地块名</param>
        /// <param name="oriCount">初始子物体个数,-1表示除了第一个子物体其他都删除,prefab不能直接删除,要build之后才有父物体</param>
        public void InitTool(System.Action<SceneToolType> beginDragCallback,System.Action<SceneToolType,bool> endDragCallback,
            SceneToolType toolType, string parentName, int oriCount = -1)
        {
            _beginDragCallback = beginDragCallback;
            _endDragCallback = endDragCallback;

            _toolType = toolType;

            // 移除多余的初始化Item
            if (oriCount != -1)
            {
                // Removes childCount − oriCount slots, always at index 0 because DestroyImmediate
                // detaches at once and the next slot moves up; for example, 5 slots with oriCount
                // 2 leaves the last 2. With the default -1, or an oriCount not below childCount,
                // nothing is removed.
                for (int i = 0, length = transform.childCount - oriCount; i < length; i++)
                {
                    Object.DestroyImmediate(transform.GetChild(0).gameObject);
                }
            }
            
            transform.localPosition = Vector3.zero;
            
            _sceneToolWidgetDic = new Dictionary<string, HlHouseSceneToolWidget>();

            HouseLimitAreaType limitAreaType = GetLimitAreaType(parentName);

            // 遍历其下道具单体预制体

            for (int i = 0; i < transform.childCount; i++)
            {
                // The widget is bound to the slot's first child, but the key is the slot's own
                // name; Dictionary.Add throws if two slots share a name.
                var sceneToolWidget = AddWidget<HlHouseSceneToolWidget>(transform.GetChild(i).GetChild(0));
                _sceneToolWidgetDic.Add(transform.GetChild(i).name,sceneToolWidget);
                // Applies whatever SetIsCanInteractive stored earlier, or false if it was never
                // called.
                sceneToolWidget.SetIsCanInteractive(_isCanInteractive);
                sceneToolWidget.InitTool(BeginDragCallback, EndDragCallback, _toolType,limitAreaType);
            }
        }

        private HouseLimitAreaType GetLimitAreaType(string parentName)
        {
            // Substring checks run in this order, so the first match wins; a name matching none
            // gives 默认.
            if (parentName.Contains("厨房点位"))
            {
                return HouseLimitAreaType.厨房限制区;
            }


            if (parentName.Contains("客厅点位"))
            {
                return HouseLimitAreaType.客厅限制区;
            }

            if (parentName.Contains("卫生间点位"))
            {
                return HouseLimitAreaType.卫生间限制区;
            }

            if (parentName.Contains("卧室点位"))
            {
                return HouseLimitAreaType.卧室限制区;
            }

            if (parentName.Contains("花园点位"))
            {
                return HouseLimitAreaType.花园限制区;
            }

            return HouseLimitAreaType.默认;
        }

        /// <summary>
        /// 显示摆放道具
        /// </summary>
        public void ShowTool()
        {
            gameObject.SetActive(true);
            UpdateToolIsCanDrag();
        }

        /// <summary>
        /// 获取父物体点名
        /// </summary>
        /// <returns></returns>
        public string GetParentPointName()
        {
            return transform.parent.name;
        }

        /// <summary>
        /// 获得子物体个数
        /// </summary>
        public int GetChildCount()
        {
            return transform.childCount;
        }
        
        /// <summary>
        /// 更新摆放道具可拖动
        /// </summary>
        public void UpdateToolIsCanDrag()
        {
            // 是否已处理第一个子物体
            bool oriResult = false;
            // 遍历其下对象子集
            for (int i = 0; i < transform.childCount; i++)
            {
                // 从第一个存在的子物体开始进行运算，其他的为不可拖动
                if (!oriResult)
                {
                    // The flag is taken by the first slot whether or not it still has an entry, so
                    // while the first slot's prop is out being dragged, no prop is draggable.
                    oriResult = true;
                    if (_sceneToolWidgetDic.ContainsKey(transform.GetChild(i).name))
                    {
                        _sceneToolWidgetDic[transform.GetChild(i).name].SetIsCanDrag(true);
                    }
                }
                else
                {
                    if (_sceneToolWidgetDic.ContainsKey(transform.GetChild(i).name))
                    {
                        _sceneToolWidgetDic[transform.GetChild(i).name].SetIsCanDrag(false);
                    }
                }
            }
        }

        /// <summary>
        /// 开始拖动回调
        /// </summary>
        /// <param name="toolWidget"></param>
        private void BeginDragCallback(HlHouseSceneToolWidget toolWidget)
        {
            // 从字典中移除
            var parent = toolWidget.transform.parent.name;
            // The key is the slot name, so this runs before the prop is reparented below;
            // afterwards the slot has no children, which is how EndDragCallback finds it.
            _sceneToolWidgetDic.Remove(parent);
            
            // 转移至根物体下
            toolWidget.transform.SetParent(transform.parent);
            
            // 调用开始拖动回调
            _beginDragCallback?.Invoke(_toolType);
        }
        
        /// <summary>
        /// 结束拖动回调
        /// </summary>
        /// <param name="toolWidget"></param>
        private void EndDragCallback(HlHouseSceneToolWidget toolWidget, bool isSuccess)
        {
            // 摆放成功
            if (isSuccess)
            {
                // 移除本次摆放的位置
                foreach (Transform child in transform)
                {
                    // The slot emptied by BeginDragCallback is the first child with no children;
                    // the loop stops after one destroy so it does not keep enumerating a changed
                    // hierarchy.
                    if (child.childCount == 0)
                    {
                        Object.DestroyImmediate(child.gameObject);
                        break;
                    }
                }
                
                // 更新可拖动状态
                UpdateToolIsCanDrag();      
            }
            else
            {
                // 摆回原处
                foreach (Transform child in transform)
                {
                    // 原物体已在最外层
                    if (child.childCount == 0)
                    {
                        // Assigning parent keeps the prop's world position; the slot name becomes
                        // its key again so a later drag can remove it.
                        toolWidget.transform.parent = child;
                        _sceneToolWidgetDic.Add(child.name, toolWidget);
                        break;
                    }
                }
                // UpdateToolIsCanDrag is handed to PlayFailProgress rather than called here.
                toolWidget.PlayFailProgress(UpdateToolIsCanDrag);
            }
          
            // 调用结束拖动回调
            _endDragCallback?.Invoke(_toolType, isSuccess);
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _isCanInteractive = isCan;
            // Before InitTool the flag is only stored, and InitTool applies it to each prop; props
            // being dragged are not in the dictionary and are not updated.
            if (_sceneToolWidgetDic == null)
            {
                return;
            }
            foreach (var item in _sceneToolWidgetDic)
            {
                item.Value.SetIsCanInteractive(_isCanInteractive);
            }
        }

        protected HlHouseSceneToolManagerWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _navMeshObstacle = transform.GetComponent<NavMeshObstacle>();
        }
    }
}
