/*
 * Answers lookups by tool ID over the HlWardrobeTool and HlFestivalTool rows, which are read once
 * in the constructor. Each query searches the wardrobe rows first. It checks the festival rows
 * only when no wardrobe row has the ID, so a wardrobe row wins when both tables share an ID. IDs
 * found in neither table yield null or are skipped.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class WardrobeTable
    {
        private IReadOnlyList<HlWardrobeTool> _hlWardrobeTools;
        private IReadOnlyList<HlFestivalTool> _hlFestivalTools;

        public WardrobeTable()
        {
            _hlWardrobeTools = Finder.All<HlWardrobeTool>();
            _hlFestivalTools = Finder.All<HlFestivalTool>();
        }

        /// <summary>
        /// Returns the IDs from findRange whose row has FurnitureArea equal to areaName, in
        /// findRange order. Duplicate IDs in findRange appear again in the result. For example,
        /// with findRange ["a", "b", "a"] and only "a" in the area, the result is ["a", "a"].
        /// </summary>
        public List<string> GetAllItemNameInArea(List<string> findRange,string areaName)
        {
            var list = new List<string>();
            for (int i = 0; i < findRange.Count; i++)
            {
                // The index is copied to a local so that each lambda below captures its own
                // variable rather than the shared loop counter.
                var index = i;
                
                var hlWardrobeTool = _hlWardrobeTools.FindItemReadOnly((item) => item.ID == findRange[index]);
                
                if (hlWardrobeTool!=null)
                {
                    // If a wardrobe row matches the ID but lies in another area, the festival rows
                    // are not consulted for that ID.
                    if(hlWardrobeTool.FurnitureArea==areaName)
                        list.Add(hlWardrobeTool.ID);
                }
                else
                {
                    var hlFestivalTool = _hlFestivalTools.FindItemReadOnly((item) => item.ID == findRange[index]);
                    if (hlFestivalTool!=null)
                    {
                        if(hlFestivalTool.FurnitureArea==areaName)
                            list.Add(hlFestivalTool.ID);
                    }
                }
            }

            return list;
        }

        public string GetToolPosType(string toolName)
        {
            var hlWardrobeTool = _hlWardrobeTools.FindItemReadOnly((item) => item.ID == toolName);
            if (hlWardrobeTool != null)
            {
                return hlWardrobeTool.ToolPosType;
            }
            else
            {
                var hlFestivalTool = _hlFestivalTools.FindItemReadOnly((item) => item.ID == toolName);
                if (hlFestivalTool != null)
                {
                    return hlFestivalTool.ToolPosType;
                }
            }

            // Also reached when the matching row exists but its ToolPosType is null, so callers
            // cannot tell the two cases apart.
            return null;
        }
        
        public string[] GetToolParts(string toolName)
        {
            var hlWardrobeTool = _hlWardrobeTools.FindItemReadOnly((item) => item.ID == toolName);
            if (hlWardrobeTool != null)
            {
                return hlWardrobeTool.ToolPart;
            }
            else
            {
                var hlFestivalTool = _hlFestivalTools.FindItemReadOnly((item) => item.ID == toolName);
                if (hlFestivalTool != null)
                {
                    return hlFestivalTool.ToolPart;
                }
            }

            // Returns null for an unknown ID, so callers must check before indexing the parts.
            return null;
        }
    }
}
