/*
 * Owns a row of slot children, each holding one draggable park tool under its first child, and
 * keeps a map from slot name to the tool still resting in that slot. Starting a drag pulls the
 * tool out of its slot and out of the map. A successful drop destroys an empty slot, while a
 * failed one puts the tool back in the first empty slot and animates it home. Both outcomes are
 * forwarded to the owner with the tool type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkSceneToolManagerWidget : BaseWidget
    {
        private SceneToolType _toolType;

        /// <summary>
        /// Stored even before InitTool, so tools built later start with the most recent value.
        /// </summary>
        private bool _isCanInteractive; //可以交互的状态
        
        private Dictionary<string, HlParkSceneToolWidget> _sceneToolWidgetDic;

        private Action<SceneToolType> _beginDragCallback;
        
        private Action<SceneToolType, bool> _endDragCallback;

        private NavMeshObstacle _navMeshObstacle;
        
        
        public void InitTool(Action<SceneToolType> beginDragCallback,
            Action<SceneToolType, bool> endDragCallback,
            SceneToolType toolType,
            string parentName,
            int oriCount = -1)
        {
            _beginDragCallback =  beginDragCallback;
            _endDragCallback = endDragCallback;
            _toolType = toolType;

            // With oriCount given, removes surplus slots from the front until oriCount remain; for
            // example, 5 slots with oriCount 3 destroy the first two. DestroyImmediate updates
            // childCount at once, so GetChild(0) always reaches the next slot, and an oriCount
            // above childCount removes nothing.
            if (oriCount != -1)
            {
                int count = transform.childCount - oriCount;
                for (int i = 0; i < count; i++)
                {
                    GameObject.DestroyImmediate(transform.GetChild(0).gameObject);
                }
            }

            transform.localPosition = Vector3.zero;
            
            _sceneToolWidgetDic = new Dictionary<string, HlParkSceneToolWidget>();
            HlParkSceneToolWidget sceneToolWidget;
            
            LimitAreaType limitAreaType = GetLimitAreaType(parentName);

            for (int i = 0; i < transform.childCount; i++)
            {
                sceneToolWidget = AddWidget<HlParkSceneToolWidget>(transform.GetChild(i).GetChild(0)); // 去掉碰撞器的根节点，拿到它后续的道具节点
                // Keys are slot names, so two slots with the same name make Add throw.
                _sceneToolWidgetDic.Add(transform.GetChild(i).name, sceneToolWidget);
                sceneToolWidget.SetIsCanInteractive(_isCanInteractive);
                sceneToolWidget.InitTool(BeginDragCallback, EndDragCallback, _toolType, limitAreaType);
                sceneToolWidget.SetIsCanDrag(true);
            }
        }

        /// <summary>
        /// Returns 默认 for every parent name.
        /// </summary>
        private LimitAreaType GetLimitAreaType(string parentName)
        {
            return LimitAreaType.默认;
        }

        public void ShowTool()
        {
            gameObject.SetActive(true);
            UpdateToolIsCanDrag();
        }
        
        public string GetParentPointName()
        {
            return transform.parent.name;
        }
        
        public int GetChildCount()
        {
            return transform.childCount;
        }
        
        public void UpdateToolIsCanDrag()
        {
        }

        private void BeginDragCallback(HlParkSceneToolWidget toolWidget)
        {
            var pointName = toolWidget.transform.parent.name;
            _sceneToolWidgetDic.Remove(pointName);

            // Moving the tool to the manager's parent leaves its slot empty, and EndDragCallback
            // finds slots later by exactly that emptiness.
            toolWidget.transform.SetParent(transform.parent);
            
            _beginDragCallback?.Invoke(_toolType);
        }

        private void EndDragCallback(HlParkSceneToolWidget toolWidget, bool isSuccess)
        {
            if (isSuccess)
            {
                // Removes only the first empty slot found, normally the one the dropped tool left
                // behind.
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).childCount == 0)
                    {
                        // 去掉空节点
                        GameObject.DestroyImmediate(transform.GetChild(i).gameObject);
                        break;
                    }
                }
            }
            else
            {
                // If no slot is empty, the tool stays under the manager's parent and outside the
                // map, yet it still plays the return tween.
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).childCount == 0)
                    {
                        toolWidget.transform.SetParent(transform.GetChild(i));
                        _sceneToolWidgetDic.Add(transform.GetChild(i).name, toolWidget);
                        break;
                    }
                }

                // The tween brings the tool to local zero inside the slot it was just placed in.
                toolWidget.PlayFailProgress(UpdateToolIsCanDrag);
            }
            
            _endDragCallback?.Invoke(_toolType, isSuccess);
        }

        public void SetIsCanInteractive(bool isCan)
        {
            _isCanInteractive = isCan;
            // Before InitTool there are no tools yet; the stored flag is applied when they are
            // built.
            if (_sceneToolWidgetDic == null)
            {
                return;
            }
            foreach (var widget in _sceneToolWidgetDic)
            {
                widget.Value.SetIsCanInteractive(_isCanInteractive);
            }
        }
        
        protected HlParkSceneToolManagerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _navMeshObstacle = transform.GetComponent<NavMeshObstacle>();
        }
    }
}
