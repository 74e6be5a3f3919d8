/*
 * A house area that owns a list of furniture widgets and forwards area-level calls to them.
 * InitArea initializes each furniture in turn and then fires the callback. The by-tool methods
 * (put sprite, revert, force remove, unlock check, lookup) scan the list and act on the first
 * widget whose toolName matches; when none matches they do nothing or return null.
 * _furnitureBaseWidgets is never assigned in this class, so a derived class must fill it before
 * any of these methods run.
 */
using System;
using XPI;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{
    
     /// <summary>
    /// 区域基础类，管理区域内容页面的基础操作
    /// </summary>
    public class HlHouseAreaBaseWidget : BaseWidget
    {
        /// <summary>
        /// Set by InitArea; read here only for log text.
        /// </summary>
        protected HouseAreaType _areaType;
        

        /// <summary>
        /// Every method below loops over this list, so each one throws if the list is still null.
        /// </summary>
        protected List<HlHouseFurnitureBaseWidget> _furnitureBaseWidgets;

        protected List<string> _newChangeUnlockTool; //主题切换 解锁新工具集合
        protected List<string> _changeUnlockTool; //主题切换 已解锁的工具集合
        /// <summary>
        /// Keeps the two list references as given, without copying, so later changes made by the
        /// caller are visible here.
        /// </summary>
        public void SetChangeTool(List<string> newChangeUnlockTool, List<string> changeUnlockTool)
        {
            _newChangeUnlockTool = newChangeUnlockTool;
            _changeUnlockTool = changeUnlockTool;
        }

        public virtual async UniTask InitArea(HouseAreaType areaType,List<string> newShowUnlockTool,List<string> unlockTool, System.Action initEndCallback,HolidayType holidayType)
        {
            // Awaiting an already completed task resumes at once; the disposal check still guards
            // the rest of the method.
            await UniTask.CompletedTask.SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _areaType = areaType;


            XPI.Log.Info($"-----  初始化：{_areaType}  -----");

            // Each furniture is awaited before the next one starts. Cancellation is suppressed, so
            // a cancelled init does not break the loop, and the callback runs only after the last
            // furniture.
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                await _furnitureBaseWidgets[i].InitFurniture(newShowUnlockTool,unlockTool).SuppressCancellationThrow();
            }
            
            initEndCallback?.Invoke();
        }

        public void CheckFlowerIsEnough()
        {
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                _furnitureBaseWidgets[i].CheckFlowerIsEnough();
            }
        }


        public void RevertSpriteByDrag(string toolName,string spriteParentName)
        {
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                // Only the first widget with a matching toolName is handled; later duplicates are
                // never reached.
                if (_furnitureBaseWidgets[i].toolName==toolName)
                {
                    _furnitureBaseWidgets[i].RevertSpriteByDrag(spriteParentName);
                    return;
                }
            }
        }

        public void ForceRemoveSprite(string toolName, string spriteParentName)
        {
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                if (_furnitureBaseWidgets[i].toolName == toolName)
                {
                    _furnitureBaseWidgets[i].ForceRemoveSprite(spriteParentName);
                    return;
                }
            }
        }
        
        
        /// <summary>
        /// 设置区域是否可交互
        /// </summary>
        /// <param name="isCan"></param>
        public virtual void SetIsCanInteractive(bool isCan)
        {
            Log.Info(_areaType+ $" 设置是否可交互:{isCan}");
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                _furnitureBaseWidgets[i].SetIsCanInteractive(isCan);
            }
        }
        
        //根据工具名获得目标工具
        public HlHouseFurnitureBaseWidget GetTargetFurniture(string toolName)
        {
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                if (_furnitureBaseWidgets[i].toolName == toolName)
                {
                    return _furnitureBaseWidgets[i];
                }
            }
            // No widget carries this tool name.
            return null;
        }
        

        /// <summary>
        /// Hands the sprite to the furniture registered under toolName, with posState (default 0)
        /// passed through unchanged.
        /// </summary>
        public void PutSprite(HouseFurnitureAreaType areaType,HlHouseSpriteWidget sprite,string toolName, int posState = 0)
        {
            Log.Info("检测区 检测" + toolName);
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                if (_furnitureBaseWidgets[i].toolName == toolName)
                {
                    _furnitureBaseWidgets[i].PutSprite(sprite,posState);
                    return;
                }
            }
        }
        
        public void CheckFurnitureIsCanUnlock(HouseFurnitureAreaType areaType,string toolName)
        {
            Log.Info("判断是否小红花足够解锁 检测" + toolName);
            for (int i = 0; i < _furnitureBaseWidgets.Count; i++)
            {
                if (_furnitureBaseWidgets[i].toolName == toolName)
                {
                    _furnitureBaseWidgets[i].CheckFurnitureIsCanUnlock();
                    return;
                }
            }
        }
        

        

        /// <summary>
        /// Protected, so only derived area widgets construct it; the transform goes to BaseWidget.
        /// </summary>
        protected HlHouseAreaBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
