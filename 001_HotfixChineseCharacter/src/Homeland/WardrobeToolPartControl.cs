/*
 * Tracks which wardrobe tool occupies each body part of one sprite, keyed by part name, using the
 * part list that WardrobeTable gives for each tool. Show places a tool on all of its parts after
 * removing any tool that held one of them, and records it in SpriteWardrobeData when data is
 * given. Removing a tool clears it from every part it covers and hides its object. For the sprite
 * with id S00, covering the 头发 part sends SET_S00_HAIR_ACTIVE with false, and uncovering it sends
 * true.
 */
using App.Main;
using XPI;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class WardrobeToolPartControl
    {
        public class WardrobeToolInfo
        {
            public string   toolName;
            public GameObject toolGo;
        }
        /// <summary>
        /// The last object passed to Show; removals do not clear it.
        /// </summary>
        public GameObject LastShowTool => _lastShowTool;

        /// <summary>
        /// One entry per occupied part. A tool covering two parts appears under both keys with the
        /// same toolGo.
        /// </summary>
        private Dictionary<string, WardrobeToolInfo> _currentToolsPartInfo;

        private GameObject    _lastShowTool;

        private string _spriteID;
        public WardrobeToolPartControl(string spriteID)
        {
            _currentToolsPartInfo = new Dictionary<string, WardrobeToolInfo>();
            _spriteID = spriteID;
        }

        /// <summary>
        /// Returns null when no tool occupies the part.
        /// </summary>
        public WardrobeToolInfo GetPartToolInfo(string partName)
        {
            if (_currentToolsPartInfo.ContainsKey(partName))
            {
                return _currentToolsPartInfo[partName];
            }
            return null;
        }

        /// <summary>
        /// Only hides the objects and empties the map. It sends no hair notice and leaves
        /// SpriteWardrobeData unchanged.
        /// </summary>
        public void RemoveAll()
        {
            
            foreach (var item in _currentToolsPartInfo.Values)
            {
                item.toolGo.SetActive(false);
            }

            _currentToolsPartInfo.Clear();
        }

        public void Show(string toolName, GameObject toolGo, SpriteWardrobeData spriteWardrobeData,DecoratePartType decoratePartType)
        {
            string[] parts = AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME).WardrobeTable.GetToolParts(toolName);
            // A tool with no part list is ignored entirely: it is neither shown nor recorded.
            if (parts == null)
            {
                return;
            }
            
            for (int i = 0; i < parts.Length; i++)
            {
                // Eviction goes through RemovePart, which removes the old tool from all of its
                // parts, not only this one. Example: the old tool covers A and B and the new tool
                // covers only B; after Show, A is empty as well. Showing a tool that is already on
                // is also handled: it is removed here and reactivated below.
                if (_currentToolsPartInfo.ContainsKey(parts[i]))
                {
                    RemovePart(parts[i],spriteWardrobeData,decoratePartType);
                }
                _currentToolsPartInfo.Add(parts[i], new WardrobeToolInfo(){toolName = toolName,toolGo = toolGo});
            }
            
            toolGo.SetActive(true);
            _lastShowTool = toolGo;
            if (spriteWardrobeData!=null)
            {
                spriteWardrobeData.AddWardrobeTool(decoratePartType,toolName);
            }
            


            if (_spriteID == "S00")
            {
                string[] toolparts = AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME).WardrobeTable.GetToolParts(toolName);
                if (toolparts != null)
                {
                    if (toolparts.HasItem(t=> t== "头发" ))
                    {
                        AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_S00_HAIR_ACTIVE,false);
                    }
                }
            }
            
        }

        public void RemovePart(string partName, SpriteWardrobeData spriteWardrobeData,DecoratePartType decoratePartType)
        {
            if (!_currentToolsPartInfo.ContainsKey(partName))
            {
                return;
            }
            RemoveTool(_currentToolsPartInfo[partName].toolGo,spriteWardrobeData,decoratePartType);
        }

        /// <summary>
        /// Matching parts are collected first and removed afterwards, because removing keys while
        /// enumerating Keys would throw. RemoveWardrobeTool is called once per matched part, so a
        /// tool covering two parts is removed from the data twice under the same name.
        /// </summary>
        public void RemoveTool(GameObject toolGo, SpriteWardrobeData spriteWardrobeData,DecoratePartType decoratePartType)
        {
            List<string> removeParts = new List<string>();
            
            foreach (var part in _currentToolsPartInfo.Keys)
            {
                if (_currentToolsPartInfo[part].toolGo == toolGo)
                {
                    removeParts.Add(part);
                    toolGo.SetActive(false);

                    if (part == "头发")
                    {
                        if (_spriteID == "S00")
                        {
                            AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_S00_HAIR_ACTIVE,true);
                        }
                    }
                }
            }

            for (int i = 0; i < removeParts.Count; i++)
            {
                if (spriteWardrobeData != null)
                { 
                    var wardrobeToolInfo = _currentToolsPartInfo[removeParts[i]]; 
                    spriteWardrobeData.RemoveWardrobeTool(decoratePartType, wardrobeToolInfo.toolName);
                }

                _currentToolsPartInfo.Remove(removeParts[i]);
            }
        }
        
        /// <summary>
        /// For a tool on the 头发 part of S00, this sends only the hair-restore notice. It neither
        /// hides the object nor changes the map.
        /// </summary>
        public void PreRemoveTool(GameObject toolGo)
        {
            foreach (var part in _currentToolsPartInfo.Keys)
            {
                if (_currentToolsPartInfo[part].toolGo == toolGo)
                {
                    if (part == "头发")
                    {
                        if (_spriteID == "S00")
                        {
                            AppCore.Facade.SendNotification(HomelandWardrobeCmds.SET_S00_HAIR_ACTIVE,true);
                        }
                    }
                }
            }
        }
    }
}
