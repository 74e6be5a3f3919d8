/*
 * Coordinates one park area and its building widgets. InitFurnitureAreaData gives each building a
 * tool name and then, one at a time, initializes it with lock and "new" flags worked out from two
 * tool-name lists. The other methods either forward a call to every building or act only on the
 * buildings whose toolName equals a given name. This class never assigns _parkBuildingBaseWidgets,
 * so a derived class must fill it before any method runs.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkAreaBaseWidget : BaseWidget
    {
        /// <summary>
        /// Set only by InitFurnitureAreaData, so it holds the area from the latest call.
        /// </summary>
        protected ParkAreaType _parkAreaType;
        protected HlParkBuildingBaseWidget[] _parkBuildingBaseWidgets;

        protected HlParkAreaBaseWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Buildings are initialized one after another, since each InitFurniture is awaited before
        /// the next starts. SuppressCancellationThrow keeps a cancelled building from throwing out
        /// of the loop, and the result is ignored, so the remaining buildings still run.
        /// </summary>
        public virtual async Cysharp.Threading.Tasks.UniTask InitFurnitureAreaData(ParkAreaType parkAreaType, List<string> newShowUnlockTool, List<string> unlockTool)
        {
            _parkAreaType = parkAreaType;
            XPI.Log.Info($"初始化模块区：{_parkAreaType} ");
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {

                // This must run first, because the list lookups below compare against toolName.
                _parkBuildingBaseWidgets[i].SetToolName();
                bool isUnlocked = true;
                bool isNewLooked = false;
                // A building whose tool appears in unlockTool is passed isUnlocked = false. Any
                // other building keeps true and is never checked against newShowUnlockTool.
                if (unlockTool.Exists(x => x == _parkBuildingBaseWidgets[i].toolName))
                {
                    XPI.Log.Info($"找到解锁道具：" + _parkBuildingBaseWidgets[i].toolName);
                    isUnlocked = false;
                    // Only looked up for tools already found in unlockTool, so a name that appears
                    // only in newShowUnlockTool has no effect.
                    if (newShowUnlockTool.Exists(x => x == _parkBuildingBaseWidgets[i].toolName))
                    {
                        XPI.Log.Info($"是新解锁的道具：" + _parkBuildingBaseWidgets[i].toolName);
                        isNewLooked = true;
                    }
                }
                await _parkBuildingBaseWidgets[i].InitFurniture(parkAreaType, isUnlocked, isNewLooked).SuppressCancellationThrow();
            }
        }

        public virtual void CheckFlowerIsEnough()
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                _parkBuildingBaseWidgets[i].CheckFlowerIsEnough();
            }
        }

        /// <summary>
        /// Every building with a matching toolName receives the sprite, not just the first. If
        /// nothing matches, nothing happens.
        /// </summary>
        public virtual void PutSprite(HlParkSpriteWidget sprite, string toolName, int posState)
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                if (_parkBuildingBaseWidgets[i].toolName == toolName)
                {
                    _parkBuildingBaseWidgets[i].PutSprite(sprite, posState);
                }
            }
        }

        public virtual void RevertSpriteByDrag(string toolName, string spriteParentName)
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                if (_parkBuildingBaseWidgets[i].toolName == toolName)
                {
                    _parkBuildingBaseWidgets[i].RevertSpriteByDrag(spriteParentName);
                }
            }
        }

        public virtual void ForceRemvoeSprite(string toolName, string spriteParentName)
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                if (_parkBuildingBaseWidgets[i].toolName == toolName)
                {
                    _parkBuildingBaseWidgets[i].ForceRemvoeSprite(spriteParentName);
                }
            }
        }

        public virtual void SetIsCanInteractive(bool isCan)
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                _parkBuildingBaseWidgets[i].SetIsCanInteractive(isCan);
            }
        }

        /// <summary>
        /// Unlike the forwarding methods, this returns the first match only, or null when no
        /// building has that toolName.
        /// </summary>
        public virtual HlParkBuildingBaseWidget GetTargetFurniture(string toolName)
        {
            for (int i = 0; i < _parkBuildingBaseWidgets.Length; i++)
            {
                if (_parkBuildingBaseWidgets[i].toolName == toolName)
                {
                    return _parkBuildingBaseWidgets[i];
                }
            }
            return null;
        }
    }
}
